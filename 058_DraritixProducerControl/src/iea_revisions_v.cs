// The repository's current schema class iea_revisions_v and the database's list of them (read by ModelRepository's
// revisions), declared nowhere in the first commit. Its members are those its callers name: id, model, who, where, when
// and description; the list's elements are named "revision", as in the newest version's collection.
using System.Collections.Generic;
using System.Xml.Serialization;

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

        /// <summary>
        /// A copy of the row, as the newest version's copy makes it (the import of another workbook's model adds copies).
        /// </summary>
        public virtual iea_revisions_v Clone() => (iea_revisions_v)MemberwiseClone();
    }

    public partial class iea_database_v
    {
        [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("revision", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<iea_revisions_v> revisions { get; set; } = new List<iea_revisions_v>();
    }
}
