namespace Draritix.Data.Providers.DataCache
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics.CodeAnalysis;

    using Draritix.Basics;

    /// <summary>
    /// This class encapsulates an event log for which the reference objects are filled.
    /// </summary>
    public class DcEventLogR
    {
        /// <summary>
        /// Flat record of one joined row whose columns are grouped by the prefixes elg, dcr, tbe,
        /// tpn and ptn. Every property is a plain pass-through to its field with no checks, so any
        /// value, including null, is kept as given. After the empty constructor, all strings and
        /// nullable values are null and the char fields hold '\0'.
        /// </summary>
        private decimal? _id;
        private string _dcrName;
        private string _tbeFullQualifiedName;
        private string _tbeFactsTableName;
        private string _tbeHistoryTableName;
        private string _ptnName;
        private decimal? _elgId;
        private string _elgTxt;
        private string _elgCategoryCode;
        /// <summary>
        /// This date is kept as text, not as a DateTime, so no parsing or time-zone handling
        /// happens here. ToString prints it exactly as stored.
        /// </summary>
        private string _elgDateStarted;
        private string _elgFreeField1;
        private string _elgFreeField2;
        private string _elgFreeField3;
        private string _elgFreeField4;
        private string _elgFreeField5;
        private decimal? _dcrId;
        private string _dcrTableCode;
        private string _dcrDescription;
        private decimal? _tbeId;
        private string _tbeTableCode;
        /// <summary>
        /// This date is kept as text, unlike the pool dates below, which are nullable DateTime
        /// values.
        /// </summary>
        private string _tbeDateLvLastGotCreated;
        /// <summary>
        /// The flag, state and seeding-approach values are non-nullable chars, so a column never
        /// set reads as '\0' rather than null. Code testing them has to compare against the
        /// expected code characters, because a null check can never be true.
        /// </summary>
        private char _tbeLvOverallActiveFlag;
        private string _tbeLvOverallViewName;
        private char _tbeLvPtnActiveFlag;
        private string _tbeLvPtnViewNamePrefix;
        private string _tbeLvPtnViewNamePostfix;
        private decimal? _tpnId;
        private char _tpnState;
        /// <summary>
        /// The pool and log timestamps are nullable, and null means no value was loaded for that
        /// column.
        /// </summary>
        private DateTime? _tpnDateLastGotCreatedUtc;
        private DateTime? _tpnDateLastGotSeedingUtc;
        private DateTime? _tpnDateLastLoadStartUtc;
        private DateTime? _tpnDateLastGotReadyUtc;
        private DateTime? _tpnDateLastGotObsoletedUtc;
        private DateTime? _tpnDateLastGotDroppedUtc;
        private DateTime? _tpnDateLvLastGotCreatedUtc;
        private DateTime? _tpnDateBecomesObsoleteUtc;
        private DateTime? _tpnDateBecomesDroppableUtc;
        private DateTime? _tpnDateMetadataIsDroppableUtc;
        private char _tpnSeedingApproachUsed;
        /// <summary>
        /// Counts and sizes are decimal?, like the ids, so database numbers are held without
        /// conversion to an integer type. Null means the count was not loaded, which is different
        /// from zero.
        /// </summary>
        private decimal? _tpnCountRows;
        private decimal? _tpnEstimatedSizeCharacters;
        private string _ptnTableCode;
        private string _ptnDescription;
        private string _ptnViewCode;
        private DateTime? _elgDateCreatedUtc;
        private string _elgCreatedBy;
        private string _elgCreatedAt;
        private string _elgSessionCreated;
        private DateTime? _elgDateModifiedUtc;
        private string _elgModifiedBy;
        private string _elgModifiedAt;
        private string _elgSessionModified;
        private string _elgOrigSystemGroup;
        private string _elgOrigSystemReference;

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public DcEventLogR()
        {
        }

        /// <summary>
        /// Numeric identification of entity.
        /// </summary>
        [ObtaRelbaseColumnName("id")]
        public decimal? Id
        {
            // Id and ElgId are separate columns, and ToString prints neither of them. Two entries
            // that differ only in these print the same.
            get => _id;
            set => _id = value;
        }

        /// <summary>
        /// Natural key of the event log.
        /// </summary>
        [ObtaRelbaseColumnName("elg_nk")]
        public string ElgNk { get; set; }

        /// <summary>
        /// Name of entity.
        /// </summary>
        [ObtaRelbaseColumnName("dcr_name")]
        public string DcrName
        {
            get => _dcrName;
            set => _dcrName = value;
        }

        /// <summary>
        /// Fully qualified name of generic entity.
        /// </summary>
        [ObtaRelbaseColumnName("tbe_full_qualified_name")]
        public string TbeFullQualifiedName
        {
            get => _tbeFullQualifiedName;
            set => _tbeFullQualifiedName = value;
        }

        /// <summary>
        /// Name of the facts table.
        /// </summary>
        [ObtaRelbaseColumnName("tbe_facts_table_name")]
        public string TbeFactsTableName
        {
            get => _tbeFactsTableName;
            set => _tbeFactsTableName = value;
        }

        /// <summary>
        /// Name of the history table.
        /// </summary>
        [ObtaRelbaseColumnName("tbe_history_table_name")]
        public string TbeHistoryTableName
        {
            get => _tbeHistoryTableName;
            set => _tbeHistoryTableName = value;
        }

        /// <summary>
        /// Name of partition.
        /// </summary>
        [ObtaRelbaseColumnName("ptn_name")]
        public string PtnName
        {
            get => _ptnName;
            set => _ptnName = value;
        }

        /// <summary>
        /// Identification of the event log.
        /// </summary>
        [ObtaRelbaseColumnName("elg_id")]
        public decimal? ElgId
        {
            // This is the event log's own identification, kept apart from Id, which carries the
            // "id" column of the joined row.
            get => _elgId;
            set => _elgId = value;
        }

        /// <summary>
        /// Text describing the event.
        /// </summary>
        [ObtaRelbaseColumnName("elg_txt")]
        public string ElgTxt
        {
            get => _elgTxt;
            set => _elgTxt = value;
        }

        /// <summary>
        /// Coded indication of the category of the event log.
        /// </summary>
        [ObtaRelbaseColumnName("elg_category_code")]
        public string ElgCategoryCode
        {
            get => _elgCategoryCode;
            set => _elgCategoryCode = value;
        }

        /// <summary>
        /// Date when the actions started.
        /// </summary>
        [ObtaRelbaseColumnName("elg_date_started")]
        public string ElgDateStarted
        {
            get => _elgDateStarted;
            set => _elgDateStarted = value;
        }

        /// <summary>
        /// User-provided free field 1.
        /// </summary>
        [ObtaRelbaseColumnName("elg_free_field_1")]
        public string ElgFreeField1
        {
            get => _elgFreeField1;
            set => _elgFreeField1 = value;
        }

        /// <summary>
        /// User-provided free field 2.
        /// </summary>
        [ObtaRelbaseColumnName("elg_free_field_2")]
        public string ElgFreeField2
        {
            get => _elgFreeField2;
            set => _elgFreeField2 = value;
        }

        /// <summary>
        /// User-provided free field 3.
        /// </summary>
        [ObtaRelbaseColumnName("elg_free_field_3")]
        public string ElgFreeField3
        {
            get => _elgFreeField3;
            set => _elgFreeField3 = value;
        }

        /// <summary>
        /// User-provided free field 4.
        /// </summary>
        [ObtaRelbaseColumnName("elg_free_field_4")]
        public string ElgFreeField4
        {
            get => _elgFreeField4;
            set => _elgFreeField4 = value;
        }

        /// <summary>
        /// User-provided free field 5.
        /// </summary>
        [ObtaRelbaseColumnName("elg_free_field_5")]
        public string ElgFreeField5
        {
            get => _elgFreeField5;
            set => _elgFreeField5 = value;
        }

        /// <summary>
        /// Foreign key to entity definition.
        /// </summary>
        [ObtaRelbaseColumnName("dcr_id")]
        public decimal? DcrId
        {
            get => _dcrId;
            set => _dcrId = value;
        }

        /// <summary>
        /// Table code of the entity definition.
        /// </summary>
        [ObtaRelbaseColumnName("dcr_table_code")]
        public string DcrTableCode
        {
            get => _dcrTableCode;
            set => _dcrTableCode = value;
        }

        /// <summary>
        /// Description of entity.
        /// </summary>
        [ObtaRelbaseColumnName("dcr_description")]
        public string DcrDescription
        {
            get => _dcrDescription;
            set => _dcrDescription = value;
        }

        /// <summary>
        /// Foreign key to generic entity.
        /// </summary>
        [ObtaRelbaseColumnName("tbe_id")]
        public decimal? TbeId
        {
            get => _tbeId;
            set => _tbeId = value;
        }

        /// <summary>
        /// Table code of the generic entity.
        /// </summary>
        [ObtaRelbaseColumnName("tbe_table_code")]
        public string TbeTableCode
        {
            get => _tbeTableCode;
            set => _tbeTableCode = value;
        }

        /// <summary>
        /// Date when the latest version most recently got created.
        /// </summary>
        [ObtaRelbaseColumnName("tbe_date_lv_last_got_created")]
        public string TbeDateLvLastGotCreated
        {
            get => _tbeDateLvLastGotCreated;
            set => _tbeDateLvLastGotCreated = value;
        }

        /// <summary>
        /// Flag indicating if the overall latest version is activated.
        /// </summary>
        [ObtaRelbaseColumnName("tbe_lv_overall_active_flag")]
        public char TbeLvOverallActiveFlag
        {
            get => _tbeLvOverallActiveFlag;
            set => _tbeLvOverallActiveFlag = value;
        }

        /// <summary>
        /// Name of the view for the overall latest version to get the data from.
        /// </summary>
        [ObtaRelbaseColumnName("tbe_lv_overall_view_name")]
        public string TbeLvOverallViewName
        {
            get => _tbeLvOverallViewName;
            set => _tbeLvOverallViewName = value;
        }

        /// <summary>
        /// Flag indicating if the partition latest version is activated.
        /// </summary>
        [ObtaRelbaseColumnName("tbe_lv_ptn_active_flag")]
        public char TbeLvPtnActiveFlag
        {
            get => _tbeLvPtnActiveFlag;
            set => _tbeLvPtnActiveFlag = value;
        }

        /// <summary>
        /// Name (first part) of the view for the partition latest version to get the data from.
        /// </summary>
        [ObtaRelbaseColumnName("tbe_lv_ptn_view_name_prefix")]
        public string TbeLvPtnViewNamePrefix
        {
            // Only the two parts of the view name are stored; nothing in this class joins them
            // into a full view name.
            get => _tbeLvPtnViewNamePrefix;
            set => _tbeLvPtnViewNamePrefix = value;
        }

        /// <summary>
        /// Name (last part) of the view for the partition latest version to get the data from.
        /// </summary>
        [ObtaRelbaseColumnName("tbe_lv_ptn_view_name_postfix")]
        public string TbeLvPtnViewNamePostfix
        {
            get => _tbeLvPtnViewNamePostfix;
            set => _tbeLvPtnViewNamePostfix = value;
        }

        /// <summary>
        /// Foreign key to entity data pool.
        /// </summary>
        [ObtaRelbaseColumnName("tpn_id")]
        public decimal? TpnId
        {
            get => _tpnId;
            set => _tpnId = value;
        }

        /// <summary>
        /// Coded state of the data pool.
        /// </summary>
        [ObtaRelbaseColumnName("tpn_state")]
        public char TpnState
        {
            get => _tpnState;
            set => _tpnState = value;
        }

        /// <summary>
        /// Last date that the pool got created.
        /// </summary>
        [ObtaRelbaseColumnName("tpn_date_last_got_created")]
        public DateTime? TpnDateLastGotCreatedUtc
        {
            // The value is stored exactly as given and nothing here converts it to UTC, so the Utc
            // suffix holds only if the code filling the record supplies UTC values. The property
            // name carries a Utc suffix that the column name in the attribute does not.
            get => _tpnDateLastGotCreatedUtc;
            set => _tpnDateLastGotCreatedUtc = value;
        }

        /// <summary>
        /// Last date that the pool got seeded.
        /// </summary>
        [ObtaRelbaseColumnName("tpn_date_last_got_seeding")]
        public DateTime? TpnDateLastGotSeedingUtc
        {
            get => _tpnDateLastGotSeedingUtc;
            set => _tpnDateLastGotSeedingUtc = value;
        }

        /// <summary>
        /// Last date that a load of the pool started.
        /// </summary>
        [ObtaRelbaseColumnName("tpn_date_last_load_start")]
        public DateTime? TpnDateLastLoadStartUtc
        {
            get => _tpnDateLastLoadStartUtc;
            set => _tpnDateLastLoadStartUtc = value;
        }

        /// <summary>
        /// Last date that the pool got ready.
        /// </summary>
        [ObtaRelbaseColumnName("tpn_date_last_got_ready")]
        public DateTime? TpnDateLastGotReadyUtc
        {
            get => _tpnDateLastGotReadyUtc;
            set => _tpnDateLastGotReadyUtc = value;
        }

        /// <summary>
        /// Last date that the pool got obsolete.
        /// </summary>
        [ObtaRelbaseColumnName("tpn_date_last_got_obsoleted")]
        public DateTime? TpnDateLastGotObsoletedUtc
        {
            get => _tpnDateLastGotObsoletedUtc;
            set => _tpnDateLastGotObsoletedUtc = value;
        }

        /// <summary>
        /// Last date that the pool got dropped.
        /// </summary>
        [ObtaRelbaseColumnName("tpn_date_last_got_dropped")]
        public DateTime? TpnDateLastGotDroppedUtc
        {
            get => _tpnDateLastGotDroppedUtc;
            set => _tpnDateLastGotDroppedUtc = value;
        }

        /// <summary>
        /// Date when the latest version of the pool most recently got created.
        /// </summary>
        [ObtaRelbaseColumnName("tpn_date_lv_last_got_created")]
        public DateTime? TpnDateLvLastGotCreatedUtc
        {
            get => _tpnDateLvLastGotCreatedUtc;
            set => _tpnDateLvLastGotCreatedUtc = value;
        }

        /// <summary>
        /// Date that the pool becomes obsolete.
        /// </summary>
        [ObtaRelbaseColumnName("tpn_date_becomes_obsolete")]
        public DateTime? TpnDateBecomesObsoleteUtc
        {
            // The planned obsolete, droppable and metadata-droppable dates are stored
            // independently, and nothing here checks their order against each other.
            get => _tpnDateBecomesObsoleteUtc;
            set => _tpnDateBecomesObsoleteUtc = value;
        }

        /// <summary>
        /// Date that the pool becomes droppable.
        /// </summary>
        [ObtaRelbaseColumnName("tpn_date_becomes_droppable")]
        public DateTime? TpnDateBecomesDroppableUtc
        {
            get => _tpnDateBecomesDroppableUtc;
            set => _tpnDateBecomesDroppableUtc = value;
        }

        /// <summary>
        /// Date that the metadata of the pool is droppable.
        /// </summary>
        [ObtaRelbaseColumnName("tpn_date_metadata_is_droppable")]
        public DateTime? TpnDateMetadataIsDroppableUtc
        {
            get => _tpnDateMetadataIsDroppableUtc;
            set => _tpnDateMetadataIsDroppableUtc = value;
        }

        /// <summary>
        /// Coded indication of the seeding approach used to create the pool.
        /// </summary>
        [ObtaRelbaseColumnName("tpn_seeding_approach_used")]
        public char TpnSeedingApproachUsed
        {
            get => _tpnSeedingApproachUsed;
            set => _tpnSeedingApproachUsed = value;
        }

        /// <summary>
        /// Number of rows in the pool.
        /// </summary>
        [ObtaRelbaseColumnName("tpn_count_rows")]
        public decimal? TpnCountRows
        {
            get => _tpnCountRows;
            set => _tpnCountRows = value;
        }

        /// <summary>
        /// Estimated size of the pool in characters.
        /// </summary>
        [ObtaRelbaseColumnName("tpn_estimated_size_characters")]
        public decimal? TpnEstimatedSizeCharacters
        {
            get => _tpnEstimatedSizeCharacters;
            set => _tpnEstimatedSizeCharacters = value;
        }

        /// <summary>
        /// Table code of the partition.
        /// </summary>
        [ObtaRelbaseColumnName("ptn_table_code")]
        public string PtnTableCode
        {
            get => _ptnTableCode;
            set => _ptnTableCode = value;
        }

        /// <summary>
        /// Description of partition.
        /// </summary>
        [ObtaRelbaseColumnName("ptn_description")]
        public string PtnDescription
        {
            get => _ptnDescription;
            set => _ptnDescription = value;
        }

        /// <summary>
        /// View code of the partition.
        /// </summary>
        [ObtaRelbaseColumnName("ptn_view_code")]
        public string PtnViewCode
        {
            get => _ptnViewCode;
            set => _ptnViewCode = value;
        }

        /// <summary>
        /// Creation date of event log entry.
        /// </summary>
        [ObtaRelbaseColumnName("elg_date_created")]
        public DateTime? ElgDateCreatedUtc
        {
            get => _elgDateCreatedUtc;
            set => _elgDateCreatedUtc = value;
        }

        /// <summary>
        /// User id owning this entry.
        /// </summary>
        [ObtaRelbaseColumnName("elg_created_by")]
        public string ElgCreatedBy
        {
            get => _elgCreatedBy;
            set => _elgCreatedBy = value;
        }

        /// <summary>
        /// Host name of computer of creator.
        /// </summary>
        [ObtaRelbaseColumnName("elg_created_at")]
        public string ElgCreatedAt
        {
            get => _elgCreatedAt;
            set => _elgCreatedAt = value;
        }

        /// <summary>
        /// The session id at creation time.
        /// </summary>
        [ObtaRelbaseColumnName("elg_session_created")]
        public string ElgSessionCreated
        {
            get => _elgSessionCreated;
            set => _elgSessionCreated = value;
        }

        /// <summary>
        /// Date last modified.
        /// </summary>
        [ObtaRelbaseColumnName("elg_date_modified")]
        public DateTime? ElgDateModifiedUtc
        {
            get => _elgDateModifiedUtc;
            set => _elgDateModifiedUtc = value;
        }

        /// <summary>
        /// User id owning last update.
        /// </summary>
        [ObtaRelbaseColumnName("elg_modified_by")]
        public string ElgModifiedBy
        {
            get => _elgModifiedBy;
            set => _elgModifiedBy = value;
        }

        /// <summary>
        /// Host name of computer of modifier.
        /// </summary>
        [ObtaRelbaseColumnName("elg_modified_at")]
        public string ElgModifiedAt
        {
            get => _elgModifiedAt;
            set => _elgModifiedAt = value;
        }

        /// <summary>
        /// The session id at modification time.
        /// </summary>
        [ObtaRelbaseColumnName("elg_session_modified")]
        public string ElgSessionModified
        {
            get => _elgSessionModified;
            set => _elgSessionModified = value;
        }

        /// <summary>
        /// The synchronization origin for this entry.
        /// </summary>
        [ObtaRelbaseColumnName("elg_orig_system_group")]
        public string ElgOrigSystemGroup
        {
            get => _elgOrigSystemGroup;
            set => _elgOrigSystemGroup = value;
        }

        /// <summary>
        /// The synchronization external id for this entry.
        /// </summary>
        [ObtaRelbaseColumnName("elg_orig_system_reference")]
        public string ElgOrigSystemReference
        {
            get => _elgOrigSystemReference;
            set => _elgOrigSystemReference = value;
        }

        /// <summary>
        /// Pretty printer of the event log.
        /// </summary>
        /// <returns>String representation of the event log.</returns>
        public override string? ToString()
        {
            // Null values print as empty text, so every separator stays in place and each value
            // keeps its position. For example, ElgDateStarted "X", category "C", text "T", DcrId
            // 1, TbeId 2 and everything else null give "X category C: T (1-2------)". Decimals
            // print in the current culture and keep their stored scale, so an id read as 7.00
            // prints as "7.00". A free field that itself contains '-' makes the bracketed part
            // impossible to split back into its eight values.
            return $"{ElgDateStarted} category {ElgCategoryCode}: {ElgTxt} ({DcrId}-{TbeId}-{TpnId}-{ElgFreeField1}-{ElgFreeField2}-{ElgFreeField3}-{ElgFreeField4}-{ElgFreeField5})";
        }

    }
}
