/*
 * Keeps the column metadata for the bus_organizations_r table in one lazily created instance of
 * EntityFieldCollection. The static constructor fetches that instance through Current and adds
 * eight DatabaseColumn entries in alphabetical order. It then stores ID as the primary key, a
 * natural-key list holding CODE and an empty free-field list, and calls SetDefaultSelectFields
 * last. The remaining members return fixed metadata or read columns back by name from the same
 * instance, so every typed accessor depends on that constructor having run.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;
using System.Collections.ObjectModel;

namespace Draritix.Business.Data
{
  public class BusOrganizationsRFields : EntityFieldCollection
  {
    /// <summary>
    /// Holds the ID column once the static constructor has set it; both GetPrimaryKeyField and PK
    /// return this field.
    /// </summary>
    private DatabaseColumn pk;
    /// <summary>
    /// The static constructor fills this list with the CODE column alone, and GetNaturalKeyFields
    /// returns this same list object.
    /// </summary>
    private DatabaseColumnList _nk;
    /// <summary>
    /// The static constructor creates this list and leaves it without entries.
    /// </summary>
    private DatabaseColumnList _freeFields;
    
    /// <inheritdoc/>
    public override string ApplicationPrefix
    {
      get
      {
        return @"bus";
      }
    }

    /// <inheritdoc/>
    public new string FullQualifiedName
    {
      get
      {
        // Because of new, this value only appears through a reference typed as this class; through
        // an EntityFieldCollection reference, the inherited member answers.
        return "bus_organizations_r";
      }
    }

    /// <inheritdoc/>
    public override string TableShortKey
    {
      get
      {
        // Except for CODE and ID, every column name begins with this key in upper case, OGN_.
        return "ogn";
      }
    }

    /// <inheritdoc/>
    public new string FullQualifiedTimeTravelName
    {
      get
      {
        // Hides the base member in the same way as FullQualifiedName.
        return "busporganizations_r";
      }
    }

    /// <inheritdoc/>
    public override ReadOnlyCollection<EntityField> DefaultSelectFields
    {
      get
      {
        return defaultSelectFields;
      }
      // Only this class and its hierarchy can assign the default selection, which is kept in the
      // instance field declared below.
      protected set
      {
        defaultSelectFields = value;
      }
    }

    /// <summary>
    /// Initialized before the static constructor body runs, so the lock is ready when that body's
    /// first read of Current needs it.
    /// </summary>
    private static object currentDoubleCheckedLocker = new object();
    private static BusOrganizationsRFields current;
    private ReadOnlyCollection<EntityField> defaultSelectFields;

    /// <summary>
    /// Runs exactly once, before any static member is reached from outside, so the first caller of
    /// Current already gets the populated instance.
    /// </summary>
    static BusOrganizationsRFields()
    {
      // Shared context for all the column registrations below, which are paired with null
      // execution options.
      var owner = GlobalState.ForAuto("", ".cctor");
      ExecutionOptions executionOptions = null;

      var defaultAllFields = false;
      var tableFreeColumnsArray = new List<string>();

      {
        // Coalescing the null gives an empty string, so the test below is true.
        var allFieldsFreeColumns = (string)null ?? "";

        // Check whether the free columns are to be added.
          
        if (String.IsNullOrEmpty(allFieldsFreeColumns))
        {
          // Since this flag is set, every column's boolean argument below is true, whatever the
          // list contains.
          defaultAllFields = true;
        }
        else
        {
          // For a value like "ID,OGN_NAME", the split gives ID and OGN_NAME. Contains later
          // compares each column name against these entries ordinally, so the case must match.
          tableFreeColumnsArray.AddRange(allFieldsFreeColumns.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
        }
      }

      {
        // Each Add uses the current value and then increments it, so CODE is 0, ID 1, OGN_CODE 2,
        // OGN_DATE_CREATED 3, and OGN_SITE ends at 7.
        var sequenceNull = 0;

        // Add the columns.
        Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequenceNull++, "CODE", "string", "varchar2", 240, defaultAllFields || tableFreeColumnsArray.Contains("CODE"), null, null, null, null, null, "{res:bus_code}", "{res:bus_codes}", null, null, null, null, false, true, false, false, null, 99999, 10, 2, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
        // ID gets sequence 1 here, right after CODE, and is the only string column limited to 30
        // characters.
        Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequenceNull++, "ID", "string", "varchar2", 30, defaultAllFields || tableFreeColumnsArray.Contains("ID"), null, null, null, null, null, "{res:bus_id}", "{res:bus_ids}", null, null, null, null, false, true, false, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
        Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequenceNull++, "OGN_CODE", "string", "varchar2", 240, defaultAllFields || tableFreeColumnsArray.Contains("OGN_CODE"), null, null, null, null, null, "{res:bus_code}", "{res:bus_codes}", null, null, null, null, false, false, true, true, null, 99999, 10, 2, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
        // The single datetime column has no length; AuditDateCreated maps to it.
        Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequenceNull++, "OGN_DATE_CREATED", "datetime", "datetime", null, defaultAllFields || tableFreeColumnsArray.Contains("OGN_DATE_CREATED"), null, null, "datetime", null, null, "{res:bus_created_at}", null, null, null, null, null, true, true, false, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
        Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequenceNull++, "OGN_LABEL", "string", "varchar2", 240, defaultAllFields || tableFreeColumnsArray.Contains("OGN_LABEL"), null, null, "text", null, null, "{res:bus_organisation}", "{res:bus_organisations}", null, null, null, null, true, true, false, false, null, 10, 39, 14, true, true, true, true, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
        Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequenceNull++, "OGN_NAME", "string", "varchar2", 240, defaultAllFields || tableFreeColumnsArray.Contains("OGN_NAME"), null, null, "text", null, null, "{res:bus_name}", "{res:bus_names}", null, null, null, null, false, false, true, true, null, 99999, 26, 12, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
        Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequenceNull++, "OGN_PARTITION", "string", "varchar2", 240, defaultAllFields || tableFreeColumnsArray.Contains("OGN_PARTITION"), null, null, null, null, null, "{res:bus_partition}", "{res:bus_partitions}", null, null, null, null, false, false, true, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
        Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequenceNull++, "OGN_SITE", "string", "varchar2", 240, defaultAllFields || tableFreeColumnsArray.Contains("OGN_SITE"), null, null, null, null, null, "{res:bus_site}", "{res:bus_sites}", null, null, null, null, false, false, true, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));

        // Has to follow the Add calls, because the lookup reads a column added above.
        Current.pk = Current["id"];
      }

      Current._nk = new DatabaseColumnList();
      // The natural key consists of CODE alone; GetNaturalKeyField finds the same column through
      // the code property.
      Current._nk.Add(Current["code"]);
      Current._freeFields = new DatabaseColumnList();

      // Called after the keys are set, with the parsed list, which is empty on the path traced
      // above.
      Current.SetDefaultSelectFields(tableFreeColumnsArray);
    }

    /// <summary>
    /// Private, which leaves Current as the only way to create an instance.
    /// </summary>
    private BusOrganizationsRFields()
    {
    }

    /// <summary>
    /// Gets the current global state entity field collection singleton.
    /// </summary>
    public static BusOrganizationsRFields Current
    {
      get
      {
        // After the first creation, this outer test avoids taking the lock.
        if (current == null)
        {
          lock (currentDoubleCheckedLocker)
          {
            // The second test inside the lock stops two threads that passed the outer test
            // together from creating two instances.
            if (current == null)
            {
              // The new object has no columns until the static constructor adds them.
              current = new BusOrganizationsRFields();
            }
          }
        }

        return current;
      }
    }

    /// <inheritdoc/>
    public override Boolean CanInsert
    {
      get
      {
        // Inserts, updates and deletes are all reported as allowed for this table.
        return true;
      }
    }

    /// <inheritdoc/>
    public override Boolean CanUpdate
    {
      get
      {
        return true;
      }
    }

    /// <inheritdoc/>
    public override Boolean CanDelete
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Organizations.
    /// </summary>
    public  override string Documentation
    {
      get
      {
        return
          // Documentation.
          @"Organizations.";
      }
    }

    /// <summary>
    /// None.
    /// </summary>
    public override string Example
    {
      get
      {
        return
          // Example.
          @"None.";
      }
    }

    /// <summary>
    /// {res:bus_organization}.
    /// </summary>
    public override string LabelSingular
    {
      get
      {
        return
          // Singular label.
          @"{res:bus_organization}";
      }
    }

    /// <summary>
    /// {res:bus_organizations}.
    /// </summary>
    public override string LabelPlural
    {
      get
      {
        return
          // Plural label.
          @"{res:bus_organizations}";
      }
    }

    /// <inheritdoc/>
    public override DatabaseColumn GetPrimaryKeyField(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Returns the stored ID column and ignores the owner and the options.
      return pk;
    }

    /// <inheritdoc/>
    public override DatabaseColumn GetNaturalKeyField(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Reads CODE by name on each call; this is the same column held in _nk.
      return Current.code;
    }

    /// <inheritdoc/>
    public override EntityField LabelField
    {
      get
      {
        return null;
      }
    }

    /// <inheritdoc/>
    public override EntityField IconField
    {
      get
      {
        return null;
      }
    }

    /// <inheritdoc/>
    public override System.Collections.Generic.List<DatabaseColumn> GetNaturalKeyFields(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Returns the list object built in the static constructor, not a copy.
      return _nk;
    }

    /// <inheritdoc/>
    public override List<EntityField> FreeFields
    {
      get
      {
        // Produces a fresh, empty list of EntityField on every call, since no columns were added
        // to _freeFields.
        return _freeFields.ConvertAll<EntityField>(column => column);
      }
    }

    /// <inheritdoc/>
    public override EntityField AuditDateCreated
    {
      get
      {
        // The creation date is the only audit property backed by a column here; the other audit
        // properties return null.
        return ogn_date_created;
      }
    }

    /// <inheritdoc/>
    public override EntityField AuditCreatedIn
    {
      get
      {
        return null;
      }
    }

    /// <inheritdoc/>
    public override EntityField AuditCreatedBy
    {
      get
      {
        return null;
      }
    }

    /// <inheritdoc/>
    public override EntityField AuditTransactionCreated
    {
      get
      {
        return null;
      }
    }

    /// <inheritdoc/>
    public override EntityField AuditSessionCreated
    {
      get
      {
        return null;
      }
    }

    /// <inheritdoc/>
    public override EntityField AuditDateLastUpdated
    {
      get
      {
        return null;
      }
    }

    /// <inheritdoc/>
    public override EntityField AuditLastUpdatedIn
    {
      get
      {
        return null;
      }
    }

    /// <inheritdoc/>
    public override EntityField AuditLastUpdatedBy
    {
      get
      {
        return null;
      }
    }

    /// <inheritdoc/>
    public override EntityField AuditTransactionLastUpdated
    {
      get
      {
        return null;
      }
    }

    /// <inheritdoc/>
    public override EntityField AuditSessionLastUpdated
    {
      get
      {
        return null;
      }
    }

    /// <inheritdoc/>
    public override EntityField AuditDateInterfaceCreated
    {
      get
      {
        return null;
      }
    }

    /// <inheritdoc/>
    public override EntityField AuditDateInterfaceLastUpdated
    {
      get
      {
        return null;
      }
    }

    /// <inheritdoc/>
    public override EntityField FreeColumnType
    {
      get
      {
        return null;
      }
    }

    /// <inheritdoc/>
    public override string FreeColumnPrefix
    {
      get
      {
        // Fixed prefix for the base class, made from the upper-case short key.
        return "OGN_COLUMN";
      }
    }

    /// <inheritdoc/>
    public override EntityField AuditOrigSystemGroup
    {
      get
      {
        return null;
      }
    }

    /// <inheritdoc/>
    public override EntityField AuditOrigSystemReference
    {
      get
      {
        return null;
      }
    }

    public DatabaseColumn code
    {
      get
      {
        // Each column property looks up the singleton by its exact upper-case name, as registered
        // in the static constructor.
        return Current["CODE"];
      }
    }

    public DatabaseColumn id
    {
      get
      {
        return Current["ID"];
      }
    }

    public DatabaseColumn ogn_code
    {
      get
      {
        return Current["OGN_CODE"];
      }
    }

    public DatabaseColumn ogn_date_created
    {
      get
      {
        return Current["OGN_DATE_CREATED"];
      }
    }

    public DatabaseColumn ogn_label
    {
      get
      {
        return Current["OGN_LABEL"];
      }
    }

    public DatabaseColumn ogn_name
    {
      get
      {
        return Current["OGN_NAME"];
      }
    }

    public DatabaseColumn ogn_partition
    {
      get
      {
        return Current["OGN_PARTITION"];
      }
    }

    public DatabaseColumn ogn_site
    {
      get
      {
        return Current["OGN_SITE"];
      }
    }


        /// <summary>
        /// Exposes the ID column as an EntityField by calling GetPrimaryKeyField with nulls, which
        /// it ignores.
        /// </summary>
        public override EntityField PK => GetPrimaryKeyField(null, null);

        /// <summary>
        /// Resolves to CODE by way of GetNaturalKeyField.
        /// </summary>
        public override EntityField NaturalKeyField => GetNaturalKeyField(null, null);

        /// <summary>
        /// Copies the natural-key entries into a new list of EntityField, so callers who change the
        /// result leave _nk unchanged.
        /// </summary>
        public override System.Collections.Generic.List<EntityField> NK => GetNaturalKeyFields(null, null).ConvertAll<EntityField>(column => column);

  }
}
