/*
 * A mandate's Id and name, listed per session and registered by Id.
 */
using System;

namespace com.galnotia.sw.model.client.system {
    public class Mandate {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
