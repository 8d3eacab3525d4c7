/*
 * Defines the columns of the bus_partitions_r table as one shared set of eight DatabaseColumn
 * objects, reached through the static Current instance. The static constructor runs once, before
 * any static member is used. It creates the instance through Current and adds the columns in a
 * fixed order with ordinal positions 0 to 7. It then stores the primary key, a one-column natural
 * key and an empty custom-field list, and sets the default select fields last. The key, column and
 * audit members read their state through Current. The table names, labels and insert, update and
 * delete flags are constant overrides.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Business.Data;

public class BusPartitionsRFields : EntityFieldCollection
{
  /// <summary>
  /// Private, so the only instance that can exist is the one the Current getter creates. The base
  /// constructor is called with no arguments.
  /// </summary>
  private BusPartitionsRFields()
    : base()
  {}

  /// <summary>
  /// Lock object for Current. Static field initializers run before the static constructor body, so
  /// this object already exists when the constructor first reads Current.
  /// </summary>
  private static Object                  currentDoubleCheckedLocker = new object();
  /// <summary>
  /// The single shared instance. It is null until Current is first read, and that first read comes
  /// from the static constructor's first Add call.
  /// </summary>
  private static BusPartitionsRFields    current;

  public static BusPartitionsRFields Current
  {
    get
    {
      // The check outside the lock keeps later reads cheap once the instance exists. The check
      // inside the lock stops two threads that both saw null from each creating an instance. Any
      // outside access to Current first triggers the static constructor, which the runtime runs on
      // one thread, so creation always happens there.
      if (current == null)
      {
          lock (currentDoubleCheckedLocker)
        {
          if (current == null)
          {
            current = new BusPartitionsRFields();
          }
        }
      }

      return current;
    }
  }

  static BusPartitionsRFields()
  {
    // owner and the null executionOptions are passed unchanged to every Add call and to every
    // DatabaseColumn constructor below.
    GlobalState owner = GlobalState.ForAuto(string.Empty, ".cctor");
    ExecutionOptions executionOptions = null;

    // 'AllFields'
    bool all = false;
    List<string> enabledList = new List<string>();
    // value is an empty string, so the branch below sets all to true and enabledList stays empty.
    // As a result, every column gets true from its all || enabledList.Contains argument.
    string value = "";

    if (string.IsNullOrEmpty(value))
    {
      all = true;
    }
    else
    {
      // Splits a string such as "CODE, ID" on spaces and commas and drops the empty pieces, giving
      // CODE and ID. Contains then compares names exactly and is case-sensitive.
      enabledList.AddRange(value.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
    }

    // Post-incremented inside each column's constructor call, so CODE gets 0, ID 1 and so on up to
    // PTN_SITE at 7. Inserting a column in the middle shifts the positions of every column after
    // it.
    int ordinalPosition = 0;

    // CODE, ordinal 0. GetNaturalKeyField reads it back through the code property, which looks it
    // up by this exact name.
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
                  ,4
                  ,2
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

    // ID, ordinal 1. Once all columns are added, the primary key is taken from the lookup under
    // "id".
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

    // PTN_CODE, ordinal 2. It uses the same two resource tokens as CODE.
    Current.Add(owner
      ,executionOptions
      ,new DatabaseColumn(owner
                  ,executionOptions
                  ,ordinalPosition++
                  ,"PTN_CODE"
                  ,"string"
                  ,"varchar2"
                  ,240
                  ,all || enabledList.Contains("PTN_CODE")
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
                  ,false
                  ,true
                  ,true
                  ,null
                  ,99999
                  ,4
                  ,2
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

    // PTN_DATE_CREATED, ordinal 3. default(int?) passes a null where the string columns pass a
    // number. AuditDateCreated returns this column.
    Current.Add(owner
      ,executionOptions
      ,new DatabaseColumn(owner
                  ,executionOptions
                  ,ordinalPosition++
                  ,"PTN_DATE_CREATED"
                  ,"datetime"
                  ,"datetime"
                  ,default(int?)
                  ,all || enabledList.Contains("PTN_DATE_CREATED")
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

    // PTN_LABEL, ordinal 4. Its two resource tokens are the same ones that LabelSingular and
    // LabelPlural return, and the same ones PTN_PARTITION uses.
    Current.Add(owner
      ,executionOptions
      ,new DatabaseColumn(owner
                  ,executionOptions
                  ,ordinalPosition++
                  ,"PTN_LABEL"
                  ,"string"
                  ,"varchar2"
                  ,240
                  ,all || enabledList.Contains("PTN_LABEL")
                  ,null
                  ,null
                  ,"text"
                  ,null
                  ,null
                  ,"{res:bus_partition}"
                  ,"{res:bus_partitions}"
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
                  ,22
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

    // PTN_NAME, ordinal 5.
    Current.Add(owner
      ,executionOptions
      ,new DatabaseColumn(owner
                  ,executionOptions
                  ,ordinalPosition++
                  ,"PTN_NAME"
                  ,"string"
                  ,"varchar2"
                  ,240
                  ,all || enabledList.Contains("PTN_NAME")
                  ,null
                  ,null
                  ,"text"
                  ,null
                  ,null
                  ,"{res:bus_name}"
                  ,"{res:bus_names}"
                  ,null
                  ,null
                  ,null
                  ,null
                  ,false
                  ,false
                  ,true
                  ,true
                  ,null
                  ,99999
                  ,15
                  ,8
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

    // PTN_PARTITION, ordinal 6.
    Current.Add(owner
      ,executionOptions
      ,new DatabaseColumn(owner
                  ,executionOptions
                  ,ordinalPosition++
                  ,"PTN_PARTITION"
                  ,"string"
                  ,"varchar2"
                  ,240
                  ,all || enabledList.Contains("PTN_PARTITION")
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

    // PTN_SITE, ordinal 7. It is the last column added.
    Current.Add(owner
      ,executionOptions
      ,new DatabaseColumn(owner
                  ,executionOptions
                  ,ordinalPosition++
                  ,"PTN_SITE"
                  ,"string"
                  ,"varchar2"
                  ,240
                  ,all || enabledList.Contains("PTN_SITE")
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

    // Runs only after every Add call, so the columns already exist when they are looked up by
    // name. GetPrimaryKeyField returns this stored reference, and PK returns it in turn.
    Current.pk = Current["id"];
    
    // The natural key is a one-element list holding the column found under "code".
    // GetNaturalKeyFields returns it, and NK returns a copy of it.
    Current._nk = new DatabaseColumnList { Current["code"] };

    // Custom fields
    Current._freeFields = new DatabaseColumnList();

    // Called last, after the columns and keys are in place, with the same enabledList that drove
    // the per-column flags. That list is empty here because all is true.
    Current.SetDefaultSelectFields(enabledList);
  }

  /// <summary>
  /// The prefix and the three Can flags are constants, so inserts, updates and deletes are all
  /// allowed.
  /// </summary>
  public override string  ApplicationPrefix   { get { return "bus"; } }
  public override bool    CanInsert           { get { return true; } }
  public override bool    CanUpdate           { get { return true; } }
  public override bool    CanDelete           { get { return true; } }

  /// <summary>
  /// Both parameters are ignored. The result is whatever the static constructor stored in pk, which
  /// is why PK can pass null for them.
  /// </summary>
  public override DatabaseColumn GetPrimaryKeyField(
    GlobalState                               owner
    ,ExecutionOptions                         executionOptions)
  {
    return Current.pk;
  }

  /// <summary>
  /// Unlike GetPrimaryKeyField, this does not read a stored field. It performs a new indexer lookup
  /// of "CODE" on every call.
  /// </summary>
  public override DatabaseColumn GetNaturalKeyField(
    GlobalState                               owner
    ,ExecutionOptions                         executionOptions)
  {
    return Current.code;
  }

  /// <summary>
  /// No label or icon column is declared for this table.
  /// </summary>
  public override EntityField LabelField   { get { return null; } }
  public override EntityField IconField    { get { return null; } }

  /// <summary>
  /// Filled once by the static constructor and returned as is, as a List&lt;DatabaseColumn&gt;, by
  /// GetNaturalKeyFields.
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
  /// Left empty by the static constructor, so FreeFields yields a list with no items.
  /// </summary>
  private DatabaseColumnList _freeFields;

  public override List<EntityField> FreeFields
  {
    get
    {
      // Converts each stored DatabaseColumn to an EntityField.
      return Current._freeFields.ConvertAll<EntityField>(column => column);
    }
  }

  /// <summary>
  /// The only audit member that names a column. Every other audit member below returns null.
  /// </summary>
  public override EntityField AuditDateCreated
  {
    get
    {
      return Current.ptn_date_created;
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
  /// A non-null prefix, even though FreeColumnType is null. It shares the PTN prefix of the table's
  /// own column names.
  /// </summary>
  public override string         FreeColumnPrefix           { get { return "PTN_COLUMN"; } }
  public override EntityField AuditOrigSystemGroup       { get { return null; } }
  public override EntityField AuditOrigSystemReference   { get { return null; } }

  /// <summary>
  /// Declared with new rather than override, so only code that holds this object as
  /// BusPartitionsRFields reaches this string. Calls made through a base-class reference bind to
  /// the base member of that name.
  /// </summary>
  public new string FullQualifiedName
  {
    get
    {
      return @"bus_partitions_r";
    }
  }

  /// <summary>
  /// The short key matches the PTN_ prefix of every column name except CODE and ID.
  /// </summary>
  public override string TableShortKey
  {
    get
    {
      return @"ptn";
    }
  }

  /// <summary>
  /// Also hides rather than overrides, so the same binding rule as FullQualifiedName applies.
  /// </summary>
  public new string FullQualifiedTimeTravelName
  {
    get
    {
      return @"busppartitions_r";
    }
  }

  /// <summary>
  /// The getter reads this instance's own field, not Current's. Since Current is the only instance,
  /// the two are the same object. The protected setter is the only assignment to the field in this
  /// class, so it stays null until that setter runs.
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
  /// Documentation and Example are fixed text.
  /// </summary>
  public override string Documentation
  {
    get
    {
      return "Partitions.";
    }
  }

  public override string Example
  {
    get
    {
      return "None.";
    }
  }

  public override string LabelSingular
  {
    get
    {
      return "{res:bus_partition}";
    }
  }

  public override string LabelPlural
  {
    get
    {
      return "{res:bus_partitions}";
    }
  }

  /// <summary>
  /// Stored by the static constructor. GetPrimaryKeyField uses this reference, while the column
  /// properties below repeat their name lookups on every read.
  /// </summary>
  private DatabaseColumn pk;

  /// <summary>
  /// Each column property looks up its column on Current by its upper-case name every time it is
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

  public DatabaseColumn ptn_code
  {
    get
    {
      return Current["PTN_CODE"];
    }
  }

  public DatabaseColumn ptn_date_created
  {
    get
    {
      return Current["PTN_DATE_CREATED"];
    }
  }

  public DatabaseColumn ptn_label
  {
    get
    {
      return Current["PTN_LABEL"];
    }
  }

  public DatabaseColumn ptn_name
  {
    get
    {
      return Current["PTN_NAME"];
    }
  }

  public DatabaseColumn ptn_partition
  {
    get
    {
      return Current["PTN_PARTITION"];
    }
  }

  public DatabaseColumn ptn_site
  {
    get
    {
      return Current["PTN_SITE"];
    }
  }

  /// <summary>
  /// PK, NaturalKeyField and NK call the key methods with null arguments, and those methods ignore
  /// their arguments.
  /// </summary>
  public override EntityField PK => GetPrimaryKeyField(null, null);

  public override EntityField NaturalKeyField => GetNaturalKeyField(null, null);

  /// <summary>
  /// ConvertAll builds a new List&lt;EntityField&gt; on each read, so adding to or removing from NK
  /// leaves the stored natural key list unchanged.
  /// </summary>
  public override System.Collections.Generic.List<EntityField> NK => GetNaturalKeyFields(null, null).ConvertAll<EntityField>(column => column);

}
