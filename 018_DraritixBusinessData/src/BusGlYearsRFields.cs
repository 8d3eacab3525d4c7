/*
 * Keeps the column metadata for the bus_gl_years_r table in one shared instance of
 * EntityFieldCollection. The static constructor obtains that instance through Current and
 * registers eight DatabaseColumn definitions in alphabetical order. It then records ID as the
 * primary key, CODE as the only natural-key column and an empty free-field list, and finally calls
 * SetDefaultSelectFields. After that the members only read state: the overrides return fixed
 * names, labels and flags, and the typed column properties look columns up by name in the same
 * instance.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;
using System.Collections.ObjectModel;

namespace Draritix.Business.Data
{
  public class BusGlYearsRFields : EntityFieldCollection
  {
    /// <summary>
    /// Primary-key column, assigned once by the static constructor after the columns are
    /// registered; GetPrimaryKeyField and PK both return it.
    /// </summary>
    private DatabaseColumn pk;
    /// <summary>
    /// Natural-key columns; the static constructor puts only the CODE column in it, and
    /// GetNaturalKeyFields hands out this list object itself.
    /// </summary>
    private DatabaseColumnList _nk;
    /// <summary>
    /// Free-field columns; the static constructor creates this list and adds nothing to it.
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
        return "bus_gl_years_r";
      }
    }

    /// <inheritdoc/>
    public override string TableShortKey
    {
      get
      {
        // Every column name except CODE and ID starts with the upper-case form of this key, GYR_.
        return "gyr";
      }
    }

    /// <inheritdoc/>
    public new string FullQualifiedTimeTravelName
    {
      get
      {
        // Also hides the base member with new, so the same rule about the reference type applies
        // as for FullQualifiedName.
        return "buspgl_years_r";
      }
    }

    /// <inheritdoc/>
    public override ReadOnlyCollection<EntityField> DefaultSelectFields
    {
      get
      {
        return defaultSelectFields;
      }
      // Writes the field that the getter reads; because it is protected, code outside this class
      // hierarchy can read the default selection but not replace it.
      protected set
      {
        defaultSelectFields = value;
      }
    }

    /// <summary>
    /// Lock object for Current. As a static field initializer it is assigned before the static
    /// constructor body runs, so it already exists when that body first reads Current.
    /// </summary>
    private static object currentDoubleCheckedLocker = new object();
    private static BusGlYearsRFields current;
    private ReadOnlyCollection<EntityField> defaultSelectFields;

    /// <summary>
    /// Runs once, before the type is first used, and that includes an outside caller's first read
    /// of Current. The columns are therefore registered before any caller receives the instance.
    /// </summary>
    static BusGlYearsRFields()
    {
      // This context object is passed to every Add call and every DatabaseColumn constructor
      // below; the execution options stay null throughout.
      var owner = GlobalState.ForAuto("", ".cctor");
      ExecutionOptions executionOptions = null;

      var defaultAllFields = false;
      var tableFreeColumnsArray = new List<string>();

      {
        // The null-coalescing operator turns the null into an empty string, so IsNullOrEmpty is
        // true and the first branch runs.
        var allFieldsFreeColumns = (string)null ?? "";

        // Check whether the free columns are to be added.
          
        if (String.IsNullOrEmpty(allFieldsFreeColumns))
        {
          // With this flag set to true, the boolean argument computed for each column below is
          // true no matter what the list holds.
          defaultAllFields = true;
        }
        else
        {
          // Splits a value such as "CODE, GYR_NAME" on spaces and commas and drops the empty
          // pieces, which gives CODE and GYR_NAME. Entries must match column names exactly,
          // because List.Contains compares strings ordinally and case-sensitively.
          tableFreeColumnsArray.AddRange(allFieldsFreeColumns.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
        }
      }

      {
        // Post-incremented for each column, so the sequence numbers follow the order of the Add
        // calls: CODE gets 0, GYR_CODE 1, GYR_DATE_CREATED 2, and so on up to ID, which gets 7.
        var sequenceNull = 0;

        // Add the columns.
        Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequenceNull++, "CODE", "string", "varchar2", 240, defaultAllFields || tableFreeColumnsArray.Contains("CODE"), null, null, null, null, null, "{res:bus_code}", "{res:bus_codes}", null, null, null, null, false, true, false, false, null, 99999, 4, 1, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
        Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequenceNull++, "GYR_CODE", "string", "varchar2", 240, defaultAllFields || tableFreeColumnsArray.Contains("GYR_CODE"), null, null, null, null, null, "{res:bus_code}", "{res:bus_codes}", null, null, null, null, false, false, true, true, null, 99999, 4, 1, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
        // The only datetime column; it has no length, and AuditDateCreated returns it.
        Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequenceNull++, "GYR_DATE_CREATED", "datetime", "datetime", null, defaultAllFields || tableFreeColumnsArray.Contains("GYR_DATE_CREATED"), null, null, "datetime", null, null, "{res:bus_created_at}", null, null, null, null, null, true, true, false, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
        Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequenceNull++, "GYR_LABEL", "string", "varchar2", 240, defaultAllFields || tableFreeColumnsArray.Contains("GYR_LABEL"), null, null, "text", null, null, "{res:bus_cost_centre}", "{res:bus_cost_centres}", null, null, null, null, true, true, false, false, null, 10, 22, 6, true, true, true, true, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
        Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequenceNull++, "GYR_NAME", "string", "varchar2", 240, defaultAllFields || tableFreeColumnsArray.Contains("GYR_NAME"), null, null, "text", null, null, "{res:bus_name}", "{res:bus_names}", null, null, null, null, false, false, true, true, null, 99999, 15, 5, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
        Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequenceNull++, "GYR_PARTITION", "string", "varchar2", 240, defaultAllFields || tableFreeColumnsArray.Contains("GYR_PARTITION"), null, null, null, null, null, "{res:bus_partition}", "{res:bus_partitions}", null, null, null, null, false, false, true, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
        Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequenceNull++, "GYR_SITE", "string", "varchar2", 240, defaultAllFields || tableFreeColumnsArray.Contains("GYR_SITE"), null, null, "text", null, null, "{res:bus_site}", "{res:bus_sites}", null, null, null, null, false, false, true, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
        // ID is the only string column with a length of 30 instead of 240; below it becomes the
        // primary key.
        Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequenceNull++, "ID", "string", "varchar2", 30, defaultAllFields || tableFreeColumnsArray.Contains("ID"), null, null, null, null, null, "{res:bus_id}", "{res:bus_ids}", null, null, null, null, false, true, false, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));

        // Has to come after the Add calls, because it looks up a column registered above.
        Current.pk = Current["id"];
      }

      Current._nk = new DatabaseColumnList();
      // CODE becomes the only natural-key entry. GetNaturalKeyField reaches the same column
      // through the code property instead of this list.
      Current._nk.Add(Current["code"]);
      Current._freeFields = new DatabaseColumnList();

      // Runs last, once all columns exist, and passes the parsed name list, which is empty along
      // the path traced above.
      Current.SetDefaultSelectFields(tableFreeColumnsArray);
    }

    /// <summary>
    /// Private, so Current is the only way to get an instance.
    /// </summary>
    private BusGlYearsRFields()
    {
    }

    /// <summary>
    /// Gets the current global state entity field collection singleton.
    /// </summary>
    public static BusGlYearsRFields Current
    {
      get
      {
        // Once the instance exists, this check lets later reads skip the lock.
        if (current == null)
        {
          lock (currentDoubleCheckedLocker)
          {
            // Checked again inside the lock, so two threads that both passed the first test still
            // create only one instance.
            if (current == null)
            {
              // Creates an empty collection; the static constructor supplies the columns.
              current = new BusGlYearsRFields();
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
        // This table reports insert, update and delete as all allowed.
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
    /// General Ledger years.
    /// </summary>
    public  override string Documentation
    {
      get
      {
        return
          // Documentation.
          @"General Ledger years.";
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
    /// {res:bus_general_ledger_year}.
    /// </summary>
    public override string LabelSingular
    {
      get
      {
        return
          // Singular label.
          @"{res:bus_general_ledger_year}";
      }
    }

    /// <summary>
    /// {res:bus_general_ledger_years}.
    /// </summary>
    public override string LabelPlural
    {
      get
      {
        return
          // Plural label.
          @"{res:bus_general_ledger_years}";
      }
    }

    /// <inheritdoc/>
    public override DatabaseColumn GetPrimaryKeyField(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Ignores both arguments and returns the ID column that the static constructor stored.
      return pk;
    }

    /// <inheritdoc/>
    public override DatabaseColumn GetNaturalKeyField(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Looks up CODE by name on every call instead of reading _nk[0]; both resolve to the same
      // registered column.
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
      // Returns the stored list itself rather than a copy; the NK property below is the member
      // that builds a separate list.
      return _nk;
    }

    /// <inheritdoc/>
    public override List<EntityField> FreeFields
    {
      get
      {
        // ConvertAll builds a new list of EntityField on every call; the result has no entries,
        // because _freeFields was created empty.
        return _freeFields.ConvertAll<EntityField>(column => column);
      }
    }

    /// <inheritdoc/>
    public override EntityField AuditDateCreated
    {
      get
      {
        // This is the only audit property that returns a column; every other audit property in
        // this class returns null.
        return gyr_date_created;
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
        // A fixed prefix for the base class, built from the upper-case table short key.
        return "GYR_COLUMN";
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

    public DatabaseColumn gyr_date_created
    {
      get
      {
        // Each typed column property indexes the singleton by its upper-case column name, so it
        // returns the column registered under that exact name in the static constructor.
        return Current["GYR_DATE_CREATED"];
      }
    }

    public DatabaseColumn code
    {
      get
      {
        return Current["CODE"];
      }
    }

    public DatabaseColumn gyr_code
    {
      get
      {
        return Current["GYR_CODE"];
      }
    }

    public DatabaseColumn gyr_label
    {
      get
      {
        return Current["GYR_LABEL"];
      }
    }

    public DatabaseColumn gyr_name
    {
      get
      {
        return Current["GYR_NAME"];
      }
    }

    public DatabaseColumn gyr_partition
    {
      get
      {
        return Current["GYR_PARTITION"];
      }
    }

    public DatabaseColumn gyr_site
    {
      get
      {
        return Current["GYR_SITE"];
      }
    }

    public DatabaseColumn id
    {
      get
      {
        return Current["ID"];
      }
    }


        /// <summary>
        /// Passes nulls, which GetPrimaryKeyField ignores, to expose the ID column as an
        /// EntityField.
        /// </summary>
        public override EntityField PK => GetPrimaryKeyField(null, null);

        /// <summary>
        /// Resolves to the CODE column through GetNaturalKeyField.
        /// </summary>
        public override EntityField NaturalKeyField => GetNaturalKeyField(null, null);

        /// <summary>
        /// Wraps the shared natural-key list in a new list of EntityField, so changes to the result
        /// do not reach _nk.
        /// </summary>
        public override System.Collections.Generic.List<EntityField> NK => GetNaturalKeyFields(null, null).ConvertAll<EntityField>(column => column);

  }
}
