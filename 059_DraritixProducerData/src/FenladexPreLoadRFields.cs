/*
 * Describes the read-only view FENLADEX_PRE_LOAD_R as a collection of named EntityField entries
 * for the framework's entity and factory code, served as one shared instance through Current. The
 * constructor registers every column under its upper-case name. The typed accessors and PK then
 * look those entries up on Current by the same name. Each metadata override returns a constant or
 * null: the view has no natural key, label field, audit columns or free columns. Insert, update
 * and delete are all reported as not allowed.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexPreLoadR' (view FENLADEX_PRE_LOAD_R), as its entity and factory use them.
    /// </summary>
    public class FenladexPreLoadRFields : EntityFieldCollection
    {
        /// <summary>
        /// Null until Current is first read; after that every read returns this same object.
        /// </summary>
        private static FenladexPreLoadRFields current;

        /// <summary>
        /// Left empty by the constructor, so NK reports no natural-key columns.
        /// </summary>
        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// This class never assigns the backing field; it gets a value only through the protected
        /// setter of DefaultSelectFields.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// The constructor is public, so extra instances can be built, but every accessor below
        /// reads Current rather than this and so answers with the shared instance's entries.
        /// </summary>
        public FenladexPreLoadRFields()
        {
            // Names are registered in string order, not numeric order: ACTION_PARAMETER1 is
            // followed by ACTION_PARAMETER10 to 19, then ACTION_PARAMETER2. Each name here must
            // equal the key its accessor looks up.
            foreach (string column in new string[] { "ID", "CODE", "ACTION_PARAMETER1", "ACTION_PARAMETER10", "ACTION_PARAMETER11", "ACTION_PARAMETER12", "ACTION_PARAMETER13", "ACTION_PARAMETER14", "ACTION_PARAMETER15", "ACTION_PARAMETER16", "ACTION_PARAMETER17", "ACTION_PARAMETER18", "ACTION_PARAMETER19", "ACTION_PARAMETER2", "ACTION_PARAMETER20", "ACTION_PARAMETER21", "ACTION_PARAMETER22", "ACTION_PARAMETER23", "ACTION_PARAMETER24", "ACTION_PARAMETER25", "ACTION_PARAMETER26", "ACTION_PARAMETER27", "ACTION_PARAMETER28", "ACTION_PARAMETER29", "ACTION_PARAMETER3", "ACTION_PARAMETER30", "ACTION_PARAMETER4", "ACTION_PARAMETER5", "ACTION_PARAMETER6", "ACTION_PARAMETER7", "ACTION_PARAMETER8", "ACTION_PARAMETER9", "ACTION_REQUESTED" })
            {
                this[column] = new EntityField(column);
            }

            // Both lists are empty, so callers that walk NK or FreeFields see no entries rather
            // than null.
            nk = new List<EntityField>();
            freeFields = new List<EntityField>();
        }

        /// <summary>
        /// The instance is assigned only after its constructor returns, so code inside the
        /// constructor must use this; reading Current there would start another construction.
        /// </summary>
        public static FenladexPreLoadRFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexPreLoadRFields();
                }

                return current;
            }
        }

        /// <summary>
        /// The time-travel name is the same view name, so both properties point at one object.
        /// </summary>
        public override string TableName { get { return "FENLADEX_PRE_LOAD_R"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_PRE_LOAD_R"; } }

        /// <summary>
        /// The short key, "action", and the application prefix, "p", are returned as fixed strings.
        /// </summary>
        public override string TableShortKey { get { return "action"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three flags are false, marking the view as read-only to whatever consults them.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        /// <summary>
        /// Both documentation texts are empty strings.
        /// </summary>
        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_PRE_LOAD_R"; } }
        public override string LabelPlural { get { return "FENLADEX_PRE_LOAD_R"; } }

        /// <summary>
        /// Resolves through Current to the entry registered as "ID".
        /// </summary>
        public override EntityField PK { get { return Current.id; } }

        /// <summary>
        /// Null, because the constructor registers no natural-key column; NK is likewise empty.
        /// </summary>
        public override EntityField NaturalKeyField { get { return null; } }

        public override EntityField LabelField { get { return null; } }

        /// <summary>
        /// Returns the shared instance's list, so adding to it changes what every caller sees.
        /// </summary>
        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// Each audit override below returns null because the view registers no audit columns.
        /// </summary>
        public override EntityField AuditDateCreated { get { return null; } }

        public override EntityField AuditCreatedIn { get { return null; } }

        public override EntityField AuditCreatedBy { get { return null; } }

        public override EntityField AuditTransactionCreated { get { return null; } }

        public override EntityField AuditSessionCreated { get { return null; } }

        public override EntityField AuditDateLastUpdated { get { return null; } }

        public override EntityField AuditLastUpdatedIn { get { return null; } }

        public override EntityField AuditLastUpdatedBy { get { return null; } }

        public override EntityField AuditTransactionLastUpdated { get { return null; } }

        public override EntityField AuditSessionLastUpdated { get { return null; } }

        public override EntityField AuditDateInterfaceCreated { get { return null; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return null; } }

        public override EntityField AuditOrigSystemGroup { get { return null; } }

        public override EntityField AuditOrigSystemReference { get { return null; } }

        /// <summary>
        /// With no free-column type and no prefix, FreeFields stays the only statement about free
        /// columns, and it is empty.
        /// </summary>
        public override EntityField FreeColumnType { get { return null; } }

        public override string FreeColumnPrefix { get { return null; } }

        /// <summary>
        /// Returns null unless something has assigned a value through the protected setter.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each accessor indexes Current by the exact upper-case name registered in the
        /// constructor; renaming one side without the other breaks the lookup.
        /// </summary>
        public EntityField id { get { return Current["ID"]; } }

        public EntityField code { get { return Current["CODE"]; } }

        /// <summary>
        /// The accessors follow the constructor's string order, so action_parameter10 sits between
        /// action_parameter1 and action_parameter2.
        /// </summary>
        public EntityField action_parameter1 { get { return Current["ACTION_PARAMETER1"]; } }

        public EntityField action_parameter10 { get { return Current["ACTION_PARAMETER10"]; } }

        public EntityField action_parameter11 { get { return Current["ACTION_PARAMETER11"]; } }

        public EntityField action_parameter12 { get { return Current["ACTION_PARAMETER12"]; } }

        public EntityField action_parameter13 { get { return Current["ACTION_PARAMETER13"]; } }

        public EntityField action_parameter14 { get { return Current["ACTION_PARAMETER14"]; } }

        public EntityField action_parameter15 { get { return Current["ACTION_PARAMETER15"]; } }

        public EntityField action_parameter16 { get { return Current["ACTION_PARAMETER16"]; } }

        public EntityField action_parameter17 { get { return Current["ACTION_PARAMETER17"]; } }

        public EntityField action_parameter18 { get { return Current["ACTION_PARAMETER18"]; } }

        public EntityField action_parameter19 { get { return Current["ACTION_PARAMETER19"]; } }

        public EntityField action_parameter2 { get { return Current["ACTION_PARAMETER2"]; } }

        public EntityField action_parameter20 { get { return Current["ACTION_PARAMETER20"]; } }

        public EntityField action_parameter21 { get { return Current["ACTION_PARAMETER21"]; } }

        public EntityField action_parameter22 { get { return Current["ACTION_PARAMETER22"]; } }

        public EntityField action_parameter23 { get { return Current["ACTION_PARAMETER23"]; } }

        public EntityField action_parameter24 { get { return Current["ACTION_PARAMETER24"]; } }

        public EntityField action_parameter25 { get { return Current["ACTION_PARAMETER25"]; } }

        public EntityField action_parameter26 { get { return Current["ACTION_PARAMETER26"]; } }

        public EntityField action_parameter27 { get { return Current["ACTION_PARAMETER27"]; } }

        public EntityField action_parameter28 { get { return Current["ACTION_PARAMETER28"]; } }

        public EntityField action_parameter29 { get { return Current["ACTION_PARAMETER29"]; } }

        public EntityField action_parameter3 { get { return Current["ACTION_PARAMETER3"]; } }

        public EntityField action_parameter30 { get { return Current["ACTION_PARAMETER30"]; } }

        public EntityField action_parameter4 { get { return Current["ACTION_PARAMETER4"]; } }

        public EntityField action_parameter5 { get { return Current["ACTION_PARAMETER5"]; } }

        public EntityField action_parameter6 { get { return Current["ACTION_PARAMETER6"]; } }

        public EntityField action_parameter7 { get { return Current["ACTION_PARAMETER7"]; } }

        public EntityField action_parameter8 { get { return Current["ACTION_PARAMETER8"]; } }

        public EntityField action_parameter9 { get { return Current["ACTION_PARAMETER9"]; } }

        /// <summary>
        /// Last registered column; it has no role in the key or audit overrides.
        /// </summary>
        public EntityField action_requested { get { return Current["ACTION_REQUESTED"]; } }
    }
}
