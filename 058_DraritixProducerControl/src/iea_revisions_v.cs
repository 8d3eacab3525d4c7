// The repository's current schema class iea_revisions_v: declared nowhere in the first commit. Its members are those its
// callers name (ModelRepository's revisions: id, model, who, where, when and description).
namespace Draritix.Producer.Control
{
    [System.Serializable]
    public class iea_revisions_v
    {
        public long rvn_id { get; set; }
        public long mdl_id { get; set; }
        public string rvn_by { get; set; }
        public string rvn_on { get; set; }
        public System.DateTime rvn_at { get; set; }
        public string rvn_description { get; set; }
    }
}
