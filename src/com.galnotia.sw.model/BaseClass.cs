/*
 * Gives entity models a Guid Id; the server store matches items by it.
 */
using System;

namespace com.galnotia.sw.model {
    public class BaseClass {
        public Guid Id { get; set; }
    }
}
