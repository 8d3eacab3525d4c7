// The repository's current schema class iea_changed_fields_v: declared nowhere in the first commit (058 holds the database, fields, hooks
// and parameters of the current schema). Its members are those of the newest version's copy (RepositoryV16/iea_changed_fields_v.cs), which the last
// migration step reads into it by element name, and which its callers name; a value that may be absent is written
// only when it is set (its Specified flag, as the generated copies compute it).

namespace Draritix.Producer.Control
{
    [System.Serializable]
    public class iea_changed_fields_v
    {
        public long cfd_id { get; set; }
        public long fid_id { get; set; }
        public long pce_id { get; set; }
        public object cfd_old_value { get; set; }
        public object cfd_new_value { get; set; }
    }
}
