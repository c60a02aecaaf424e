/*
 * Stored file entry: file name, size in bytes and the owning directory's Id.
 */
using System;

namespace com.galnotia.sw.model.local.morpheus {
    public class Dox : BaseClass {
        public string FileName { get; set; }
        public long Size { get; set; }
        public Guid DirectoryId { get; set; }
    }
}
