/*
 * Defines the columns of the bus_persons_r table as a single shared set of nine DatabaseColumn
 * objects, reached through the static Current instance. Before any static member is used, the
 * static constructor runs once. It obtains the instance from Current and adds the nine columns
 * with ordinal positions 0 to 8. It then records the primary key, a natural key built from one
 * column, an empty custom-field list, and finally the default select fields. The column, key and
 * audit members all answer from Current. The remaining overrides return constant table names,
 * resource-token labels and permissions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Business.Data;

public class BusPersonsRFields : EntityFieldCollection
{
  /// <summary>
  /// Because this constructor is private, the instance built inside Current is the only one.
  /// </summary>
  private BusPersonsRFields()
    : base()
  {}

  /// <summary>
  /// Guards creation in Current. It is initialized before the static constructor body starts, so
  /// the lock is usable on the constructor's first call to Current.
  /// </summary>
  private static Object                  currentDoubleCheckedLocker = new object();
  /// <summary>
  /// Stays null until the Current getter assigns it. That first happens during the static
  /// constructor, before any other code can reach the class.
  /// </summary>
  private static BusPersonsRFields    current;

  public static BusPersonsRFields Current
  {
    get
    {
      // The unlocked test is a fast path once the instance exists. The test repeated under the
      // lock keeps two threads that both saw null from creating two instances. Since any outside
      // read of Current waits for the static constructor, which reads Current first, the instance
      // is always built there.
      if (current == null)
      {
          lock (currentDoubleCheckedLocker)
        {
          if (current == null)
          {
            current = new BusPersonsRFields();
          }
        }
      }

      return current;
    }
  }

  static BusPersonsRFields()
  {
    // The same owner and null executionOptions go into every Add call and every column constructor
    // that follows.
    GlobalState owner = GlobalState.ForAuto(string.Empty, ".cctor");
    ExecutionOptions executionOptions = null;

    // 'AllFields'
    bool all = false;
    List<string> enabledList = new List<string>();
    // Because value is empty, the test below sets all to true and enabledList is never filled.
    // Each column's all || enabledList.Contains argument is therefore true.
    string value = "";

    if (string.IsNullOrEmpty(value))
    {
      all = true;
    }
    else
    {
      // For input such as "PSN_FIRST_NAME,PSN_LAST_NAME", this yields the two names. Repeated
      // separators produce no empty entries. Later Contains checks match only names with identical
      // case.
      enabledList.AddRange(value.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
    }

    // Each constructor call reads this value and then increments it. CODE gets 0, ID 1,
    // PSN_DATE_BIRTH 2, and so on to PSN_SITE at 8, so reordering the Add calls changes every
    // position after the moved column.
    int ordinalPosition = 0;

    // CODE, ordinal 0. The code property and GetNaturalKeyField find it under this name.
    Current.Add(owner
      ,executionOptions
      ,new DatabaseColumn(owner
                  ,executionOptions
                  ,ordinalPosition++
                  ,"CODE"
                  ,"string"
                  ,"varchar2"
                  ,240
                  ,all || enabledList.Contains("CODE")
                  ,null
                  ,null
                  ,null
                  ,null
                  ,null
                  ,"{res:bus_code}"
                  ,"{res:bus_codes}"
                  ,null
                  ,null
                  ,null
                  ,null
                  ,false
                  ,true
                  ,false
                  ,false
                  ,null
                  ,99999
                  ,15
                  ,13
                  ,false
                  ,false
                  ,false
                  ,false
                  ,false
                  ,false
                  ,0
                  ,TextPadding.Left
        )
      );

    // ID, ordinal 1. After the last Add, the primary key is taken from the lookup under "id".
    Current.Add(owner
      ,executionOptions
      ,new DatabaseColumn(owner
                  ,executionOptions
                  ,ordinalPosition++
                  ,"ID"
                  ,"string"
                  ,"varchar2"
                  ,30
                  ,all || enabledList.Contains("ID")
                  ,null
                  ,null
                  ,null
                  ,null
                  ,null
                  ,"{res:bus_id}"
                  ,"{res:bus_ids}"
                  ,null
                  ,null
                  ,null
                  ,null
                  ,false
                  ,true
                  ,false
                  ,false
                  ,null
                  ,99999
                  ,null
                  ,null
                  ,false
                  ,false
                  ,false
                  ,false
                  ,false
                  ,false
                  ,0
                  ,TextPadding.Left
        )
      );

    // PSN_DATE_BIRTH, ordinal 2. It passes "date" in the two positions where PSN_DATE_CREATED
    // passes "datetime", and a null int? where string columns pass a number.
    Current.Add(owner
      ,executionOptions
      ,new DatabaseColumn(owner
                  ,executionOptions
                  ,ordinalPosition++
                  ,"PSN_DATE_BIRTH"
                  ,"datetime"
                  ,"date"
                  ,default(int?)
                  ,all || enabledList.Contains("PSN_DATE_BIRTH")
                  ,null
                  ,null
                  ,"date"
                  ,null
                  ,null
                  ,"{res:bus_date_of_birth}"
                  ,null
                  ,null
                  ,null
                  ,null
                  ,null
                  ,false
                  ,true
                  ,false
                  ,false
                  ,null
                  ,99999
                  ,null
                  ,null
                  ,false
                  ,false
                  ,false
                  ,false
                  ,false
                  ,false
                  ,0
                  ,TextPadding.Left
        )
      );

    // PSN_DATE_CREATED, ordinal 3. It is the column AuditDateCreated returns.
    Current.Add(owner
      ,executionOptions
      ,new DatabaseColumn(owner
                  ,executionOptions
                  ,ordinalPosition++
                  ,"PSN_DATE_CREATED"
                  ,"datetime"
                  ,"datetime"
                  ,default(int?)
                  ,all || enabledList.Contains("PSN_DATE_CREATED")
                  ,null
                  ,null
                  ,"datetime"
                  ,null
                  ,null
                  ,"{res:bus_created_at}"
                  ,null
                  ,null
                  ,null
                  ,null
                  ,null
                  ,true
                  ,true
                  ,false
                  ,false
                  ,null
                  ,99999
                  ,null
                  ,null
                  ,false
                  ,false
                  ,false
                  ,false
                  ,false
                  ,false
                  ,0
                  ,TextPadding.Left
        )
      );

    // PSN_FIRST_NAME, ordinal 4. It passes 60 where the 240-valued string columns such as CODE
    // pass 240, and it has its own first-name resource tokens.
    Current.Add(owner
      ,executionOptions
      ,new DatabaseColumn(owner
                  ,executionOptions
                  ,ordinalPosition++
                  ,"PSN_FIRST_NAME"
                  ,"string"
                  ,"varchar2"
                  ,60
                  ,all || enabledList.Contains("PSN_FIRST_NAME")
                  ,null
                  ,null
                  ,"text"
                  ,null
                  ,null
                  ,"{res:bus_first_name}"
                  ,"{res:bus_first_names}"
                  ,null
                  ,null
                  ,null
                  ,null
                  ,true
                  ,true
                  ,true
                  ,true
                  ,null
                  ,20
                  ,4
                  ,3
                  ,true
                  ,true
                  ,true
                  ,true
                  ,false
                  ,false
                  ,0
                  ,TextPadding.Left
        )
      );

    // PSN_LABEL, ordinal 5. It carries the same two resource tokens as LabelSingular and
    // LabelPlural.
    Current.Add(owner
      ,executionOptions
      ,new DatabaseColumn(owner
                  ,executionOptions
                  ,ordinalPosition++
                  ,"PSN_LABEL"
                  ,"string"
                  ,"varchar2"
                  ,240
                  ,all || enabledList.Contains("PSN_LABEL")
                  ,null
                  ,null
                  ,"text"
                  ,null
                  ,null
                  ,"{res:bus_person}"
                  ,"{res:bus_persons}"
                  ,null
                  ,null
                  ,null
                  ,null
                  ,true
                  ,true
                  ,false
                  ,false
                  ,null
                  ,10
                  ,15
                  ,13
                  ,true
                  ,true
                  ,true
                  ,true
                  ,false
                  ,false
                  ,0
                  ,TextPadding.Left
        )
      );

    // PSN_LAST_NAME, ordinal 6. Like PSN_FIRST_NAME, it passes 60 after "varchar2".
    Current.Add(owner
      ,executionOptions
      ,new DatabaseColumn(owner
                  ,executionOptions
                  ,ordinalPosition++
                  ,"PSN_LAST_NAME"
                  ,"string"
                  ,"varchar2"
                  ,60
                  ,all || enabledList.Contains("PSN_LAST_NAME")
                  ,null
                  ,null
                  ,"text"
                  ,null
                  ,null
                  ,"{res:bus_last_name}"
                  ,"{res:bus_last_names}"
                  ,null
                  ,null
                  ,null
                  ,null
                  ,true
                  ,true
                  ,true
                  ,true
                  ,null
                  ,30
                  ,10
                  ,10
                  ,true
                  ,true
                  ,true
                  ,true
                  ,false
                  ,false
                  ,0
                  ,TextPadding.Left
        )
      );

    // PSN_PARTITION, ordinal 7. It uses the partition resource tokens.
    Current.Add(owner
      ,executionOptions
      ,new DatabaseColumn(owner
                  ,executionOptions
                  ,ordinalPosition++
                  ,"PSN_PARTITION"
                  ,"string"
                  ,"varchar2"
                  ,240
                  ,all || enabledList.Contains("PSN_PARTITION")
                  ,null
                  ,null
                  ,null
                  ,null
                  ,null
                  ,"{res:bus_partition}"
                  ,"{res:bus_partitions}"
                  ,null
                  ,null
                  ,null
                  ,null
                  ,false
                  ,false
                  ,true
                  ,false
                  ,null
                  ,99999
                  ,null
                  ,null
                  ,false
                  ,false
                  ,false
                  ,false
                  ,false
                  ,false
                  ,0
                  ,TextPadding.Left
        )
      );

    // PSN_SITE, ordinal 8. It is the final column and uses the site resource tokens.
    Current.Add(owner
      ,executionOptions
      ,new DatabaseColumn(owner
                  ,executionOptions
                  ,ordinalPosition++
                  ,"PSN_SITE"
                  ,"string"
                  ,"varchar2"
                  ,240
                  ,all || enabledList.Contains("PSN_SITE")
                  ,null
                  ,null
                  ,null
                  ,null
                  ,null
                  ,"{res:bus_site}"
                  ,"{res:bus_sites}"
                  ,null
                  ,null
                  ,null
                  ,null
                  ,false
                  ,false
                  ,true
                  ,false
                  ,null
                  ,99999
                  ,null
                  ,null
                  ,false
                  ,false
                  ,false
                  ,false
                  ,false
                  ,false
                  ,0
                  ,TextPadding.Left
        )
      );

    // Must come after all nine Add calls so that the name lookup finds the column. The stored
    // reference is what GetPrimaryKeyField and PK return.
    Current.pk = Current["id"];
    
    // Builds the natural key as a list holding the single column found under "code".
    Current._nk = new DatabaseColumnList { Current["code"] };

    // Custom fields
    Current._freeFields = new DatabaseColumnList();

    // The final constructor step, run once the columns, pk and _nk are set. It receives the
    // enabledList used for the column flags, which is empty here since all was set to true.
    Current.SetDefaultSelectFields(enabledList);
  }

  /// <summary>
  /// Constant table settings. This table accepts inserts, updates and deletes.
  /// </summary>
  public override string  ApplicationPrefix   { get { return "bus"; } }
  public override bool    CanInsert           { get { return true; } }
  public override bool    CanUpdate           { get { return true; } }
  public override bool    CanDelete           { get { return true; } }

  /// <summary>
  /// Ignores owner and executionOptions and returns the column stored in pk by the static
  /// constructor. For that reason, PK passes nulls.
  /// </summary>
  public override DatabaseColumn GetPrimaryKeyField(
    GlobalState                               owner
    ,ExecutionOptions                         executionOptions)
  {
    return Current.pk;
  }

  /// <summary>
  /// Goes through the code property, so each call repeats the indexer lookup of "CODE" instead of
  /// reading a stored reference.
  /// </summary>
  public override DatabaseColumn GetNaturalKeyField(
    GlobalState                               owner
    ,ExecutionOptions                         executionOptions)
  {
    return Current.code;
  }

  /// <summary>
  /// Neither a label nor an icon column is declared, so both return null.
  /// </summary>
  public override EntityField LabelField   { get { return null; } }
  public override EntityField IconField    { get { return null; } }

  /// <summary>
  /// Assigned once by the static constructor. GetNaturalKeyFields hands back this same list object.
  /// </summary>
  private DatabaseColumnList _nk;

  /// <summary>
  /// The database columns making up the natural key.
  /// </summary>
  public override System.Collections.Generic.List<DatabaseColumn> GetNaturalKeyFields(
    GlobalState                               owner
    ,ExecutionOptions                         executionOptions)
  {
    return Current._nk;
  }

  /// <summary>
  /// The static constructor leaves this empty, so FreeFields returns a list with no items.
  /// </summary>
  private DatabaseColumnList _freeFields;

  public override List<EntityField> FreeFields
  {
    get
    {
      // Produces an EntityField list from the stored DatabaseColumn entries, one entry per column.
      return Current._freeFields.ConvertAll<EntityField>(column => column);
    }
  }

  /// <summary>
  /// Points at PSN_DATE_CREATED through its property. Every other audit member returns null.
  /// </summary>
  public override EntityField AuditDateCreated
  {
    get
    {
      return Current.psn_date_created;
    }
  }

  public override EntityField AuditCreatedIn             { get { return null; } }
  public override EntityField AuditCreatedBy             { get { return null; } }
  public override EntityField AuditTransactionCreated    { get { return null; } }
  public override EntityField AuditSessionCreated        { get { return null; } }
  public override EntityField AuditDateLastUpdated       { get { return null; } }
  public override EntityField AuditLastUpdatedIn         { get { return null; } }
  public override EntityField AuditLastUpdatedBy         { get { return null; } }
  public override EntityField AuditTransactionLastUpdated{ get { return null; } }
  public override EntityField AuditSessionLastUpdated    { get { return null; } }
  public override EntityField AuditDateInterfaceCreated  { get { return null; } }
  public override EntityField AuditDateInterfaceLastUpdated{ get { return null; } }
  public override EntityField FreeColumnType             { get { return null; } }
  /// <summary>
  /// Returns a prefix even though FreeColumnType returns null. It starts with the same PSN prefix
  /// as the table's own columns.
  /// </summary>
  public override string         FreeColumnPrefix           { get { return "PSN_COLUMN"; } }
  public override EntityField AuditOrigSystemGroup       { get { return null; } }
  public override EntityField AuditOrigSystemReference   { get { return null; } }

  /// <summary>
  /// The new modifier hides instead of overriding. A call through an EntityFieldCollection-typed
  /// reference does not reach this string, while a call through a BusPersonsRFields-typed reference
  /// does.
  /// </summary>
  public new string FullQualifiedName
  {
    get
    {
      return @"bus_persons_r";
    }
  }

  /// <summary>
  /// The short key matches the PSN_ prefix that every column except CODE and ID carries.
  /// </summary>
  public override string TableShortKey
  {
    get
    {
      return @"psn";
    }
  }

  /// <summary>
  /// Hidden with new in the same way as FullQualifiedName, so which string a caller gets depends on
  /// the reference type it uses.
  /// </summary>
  public new string FullQualifiedTimeTravelName
  {
    get
    {
      return @"busppersons_r";
    }
  }

  /// <summary>
  /// Reads the field of the instance it is called on rather than Current's, which is the same
  /// object because only Current exists. Only the protected setter writes the field in this class,
  /// so it is null until that setter is used.
  /// </summary>
  public override ReadOnlyCollection<EntityField> DefaultSelectFields
  {
    get
    {
      return defaultSelectFields;
    }
    protected set
    {
      defaultSelectFields = value;
    }
  }

  private ReadOnlyCollection<EntityField> defaultSelectFields;

  /// <summary>
  /// Fixed descriptive text. Example below is fixed as well.
  /// </summary>
  public override string Documentation
  {
    get
    {
      return "Persons.";
    }
  }

  public override string Example
  {
    get
    {
      return "None.";
    }
  }

  /// <summary>
  /// Same token as PSN_LABEL's first resource argument. LabelPlural matches its second.
  /// </summary>
  public override string LabelSingular
  {
    get
    {
      return "{res:bus_person}";
    }
  }

  public override string LabelPlural
  {
    get
    {
      return "{res:bus_persons}";
    }
  }

  /// <summary>
  /// Set by the static constructor. GetPrimaryKeyField returns this reference, whereas the column
  /// properties below look their names up again on every read.
  /// </summary>
  private DatabaseColumn pk;

  /// <summary>
  /// Every column property below indexes Current with the upper-case column name each time it is
  /// read.
  /// </summary>
  public DatabaseColumn code
  {
    get
    {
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

  /// <summary>
  /// Returns the date-of-birth column, the one declared with "date" rather than "datetime".
  /// </summary>
  public DatabaseColumn psn_date_birth
  {
    get
    {
      return Current["PSN_DATE_BIRTH"];
    }
  }

  public DatabaseColumn psn_date_created
  {
    get
    {
      return Current["PSN_DATE_CREATED"];
    }
  }

  public DatabaseColumn psn_first_name
  {
    get
    {
      return Current["PSN_FIRST_NAME"];
    }
  }

  public DatabaseColumn psn_label
  {
    get
    {
      return Current["PSN_LABEL"];
    }
  }

  public DatabaseColumn psn_last_name
  {
    get
    {
      return Current["PSN_LAST_NAME"];
    }
  }

  public DatabaseColumn psn_partition
  {
    get
    {
      return Current["PSN_PARTITION"];
    }
  }

  public DatabaseColumn psn_site
  {
    get
    {
      return Current["PSN_SITE"];
    }
  }

  /// <summary>
  /// Passes null for both arguments, which GetPrimaryKeyField ignores. NaturalKeyField does the
  /// same with GetNaturalKeyField.
  /// </summary>
  public override EntityField PK => GetPrimaryKeyField(null, null);

  public override EntityField NaturalKeyField => GetNaturalKeyField(null, null);

  /// <summary>
  /// GetNaturalKeyFields returns the stored list, and ConvertAll copies it into a new
  /// List&lt;EntityField&gt;. Changes to the returned list therefore do not reach _nk.
  /// </summary>
  public override System.Collections.Generic.List<EntityField> NK => GetNaturalKeyFields(null, null).ConvertAll<EntityField>(column => column);

}
