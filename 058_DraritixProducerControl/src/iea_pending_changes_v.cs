// The repository's current schema class iea_pending_changes_v: declared nowhere in the first commit (058 holds the database, fields, hooks
// and parameters of the current schema). Its members are those of the newest version's copy (RepositoryV19/RepositoryV19.cs), which the last
// migration step reads into it by element name, and which its callers name; a value that may be absent is written
// only when it is set (its Specified flag, as the generated copies compute it).

namespace Draritix.Producer.Control
{
    [System.Serializable]
    public class iea_pending_changes_v : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The change notice that the newest version's copy raises from its setters, to which the model editor's tree listens; this
        /// class's setters are plain, so it is not raised.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public long pce_id { get; set; }
        public long pce_seq { get; set; }
        public long blk_id { get; set; }
        public string pce_pk_value { get; set; }
        public string pce_transaction_last_updated { get; set; }
        public iea_pending_changes_vPce_action pce_action { get; set; }
        public System.DateTime pce_first_date_of_change { get; set; }
        public string pce_first_changed_by { get; set; }
        public string pce_first_changed_on { get; set; }
        public System.DateTime pce_last_date_of_change { get; set; }
        public string pce_last_changed_by { get; set; }
        public string pce_last_changed_on { get; set; }
    }

    [System.Serializable]
    public enum iea_pending_changes_vPce_action
    {
        I,
        U,
        D,
        // the names that other versions of the add-in give the actions (one value each; the repository reads and writes I, U, D)
        [System.Xml.Serialization.XmlIgnore] insert = I,
        [System.Xml.Serialization.XmlIgnore] Insert = I,
        [System.Xml.Serialization.XmlIgnore] Insert_as_new = I,
        [System.Xml.Serialization.XmlIgnore] update = U,
        [System.Xml.Serialization.XmlIgnore] Update = U,
        [System.Xml.Serialization.XmlIgnore] UPDATE = U,
        [System.Xml.Serialization.XmlIgnore] pce_action_U = U,
        [System.Xml.Serialization.XmlIgnore] delete = D,
        [System.Xml.Serialization.XmlIgnore] Delete = D,
        [System.Xml.Serialization.XmlIgnore] INSERT = I,
        [System.Xml.Serialization.XmlIgnore] pce_action_C = I,
        [System.Xml.Serialization.XmlIgnore] DELETE = D,
    }
}
