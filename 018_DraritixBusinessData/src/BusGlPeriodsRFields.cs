/*
 * Builds one shared description of a general ledger periods table: its twelve columns, its primary
 * and natural key, its labels and table names, all exposed through EntityFieldCollection
 * overrides. The static constructor fills the single instance returned by Current, adding each
 * DatabaseColumn in turn with a running field order. It then looks up the key columns by name and
 * hands the preferred column names to SetDefaultSelectFields. Current creates the instance lazily
 * under a lock, so the column set, keys and default select fields are shared by every caller. The
 * key, audit and accessor members only read columns already registered.
 */
using System;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Business.Data
{
/// <summary>
/// Class providing a wrapper around the entity BUS_GL_PERIODS_R
/// 
/// General Ledger periods.
/// </summary>
public class BusGlPeriodsRFields: EntityFieldCollection
{
	#region Declarations
	/// <summary>
	/// Primary key column, assigned once by the static constructor from the column named id;
	/// GetPrimaryKeyField and PK return it, and it is null until that assignment runs.
	/// </summary>
	private DatabaseColumn                      pk;
	/// <summary>
	/// Natural key columns; the static constructor puts only the code column in it, and
	/// GetNaturalKeyFields hands out this same list instance.
	/// </summary>
	private DatabaseColumnList                  _nk;
	/// <summary>
	/// Created empty and nothing in this class adds to it, so FreeFields always yields an empty
	/// list.
	/// </summary>
	private DatabaseColumnList                  _freeFields;
	/// <summary>
	/// Backing store for DefaultSelectFields; only its protected setter writes it.
	/// </summary>
	private System.Collections.ObjectModel.ReadOnlyCollection<EntityField> defaultSelectFields;

	/// <summary>
	/// Its initializer runs before the static constructor body, so the lock object already exists
	/// when that body first reads Current and the getter locks on it.
	/// </summary>
	private static object                       currentDoubleCheckedLocker = new object();
	#endregion Declarations

	#region Singleton/cctor
	// The Singleton pattern allows direct setting of inline static variables and checking the order in which the .cctor
	// is being executed.

	private static BusGlPeriodsRFields          current;
	
	/// <summary>
	/// Runs once, before the first use of any static member such as Current. Every column is added
	/// before the key lookups and before SetDefaultSelectFields, because those steps read columns
	/// already in the collection. If anything here throws, later uses of the type fail with
	/// TypeInitializationException.
	/// </summary>
	static BusGlPeriodsRFields()
	{
		// The same owner and null execution options are passed to every Add call and every
		// DatabaseColumn constructor below.
		GlobalState owner                       = GlobalState.ForAuto("", ".cctor");
		ExecutionOptions executionOptions       = null;

		// When true, each column's preferred-flag argument becomes true whatever the list holds.
		bool themAll                            = false;
		System.Collections.Generic.List<string> preferredColumns
			                                    = new System.Collections.Generic.List<string>();

		{

string preferredColumnsString               = "";

		
		// A null or empty string means no preference list: every column is treated as preferred
		// and preferredColumns stays empty.
		if (String.IsNullOrEmpty(preferredColumnsString))
		{
		  themAll                               = true;
		}
		else
		{
		  // Example: "CODE, GPD_NAME" splits on space and comma, and RemoveEmptyEntries drops the
		  // empty piece between the comma and the space, leaving CODE and GPD_NAME. List.Contains
		  // compares case-sensitively, so a name must match the upper-case column names used
		  // below.
		  preferredColumns.AddRange(preferredColumnsString.Split(new char[] {' ', ','}, StringSplitOptions.RemoveEmptyEntries));
		}
}


		// Postfix increments give CODE 0, GPD_CODE 1 and so on down to ID 11, so reordering the
		// Add calls renumbers every column after the moved one.
		int fieldOrder                          = 0;

// CODE is a varchar2 string column of length 240; the static constructor later makes it the only
// natural key column.
Current.Add(
            owner,
            executionOptions,
			new DatabaseColumn(
				owner,
				executionOptions,
  				fieldOrder++,
		        "CODE",
		        "string",
		        "varchar2",
		        240,
                themAll || preferredColumns.Contains("CODE"),
                null,                                     // Secondary table/method.
				null,
				null,
				null,
                null,
                "{res:bus_code}",
                "{res:bus_codes}",
                null,
                null,
                null,
                null,
                false,
                true,
                false,								// can be left out in inserts or updates
                false,
                null,								// IId
		        99999,
                4,
                1,
                false,
                false, false, false,
                false,
                false,
                0,
                TextPadding.Left,
                null,
                null,
                null,
                null,
                null, null, null, null, null, null,
                null, null, null, null, null, null,
                null));

// GPD_CODE uses the same type, length and resource keys as CODE, but its boolean arguments differ
// in position, so the two columns are configured differently by DatabaseColumn.
Current.Add(
            owner,
            executionOptions,
			new DatabaseColumn(
				owner,
				executionOptions,
  				fieldOrder++,
		        "GPD_CODE",
		        "string",
		        "varchar2",
		        240,
                themAll || preferredColumns.Contains("GPD_CODE"),
                null,                                     // Secondary table/method.
				null,
				null,
				null,
                null,
                "{res:bus_code}",
                "{res:bus_codes}",
                null,
                null,
                null,
                null,
                false,
                false,
                true,
                true,
                null,								// IId
		        99999,
                4,
                1,
                false,
                false, false, false,
                false,
                false,
                0,
                TextPadding.Left,
                null,
                null,
                null,
                null,
                null, null, null, null, null, null,
                null, null, null, null, null, null,
                null));

// A datetime column, so its length argument is null where the string columns pass 240.
// AuditDateCreated returns this column, and it is the only audit member that is not null.
Current.Add(
            owner,
            executionOptions,
			new DatabaseColumn(
				owner,
				executionOptions,
  				fieldOrder++,
		        "GPD_DATE_CREATED",
		        "datetime",
		        "datetime",
		        null,
                themAll || preferredColumns.Contains("GPD_DATE_CREATED"),
                null,                                     // Secondary table/method.
				null,
				"datetime",
				null,
                null,
                "{res:bus_created_at}",
                null,
                null,
                null,
                null,
                null,
                true,
                true,
                false,								// can be left out in inserts or updates
                false,
                null,								// IId
		        99999,
                null,
                null,
                false,
                false, false, false,
                false,
                false,
                0,
                TextPadding.Left,
                null,
                null,
                null,
                null,
                null, null, null, null, null, null,
                null, null, null, null, null, null,
                null));

// GPD_DATE_FROM and GPD_DATE_TILL are both datetime columns with the same flag pattern as
// GPD_CODE; nothing in this class relates the two dates to each other.
Current.Add(
            owner,
            executionOptions,
			new DatabaseColumn(
				owner,
				executionOptions,
  				fieldOrder++,
		        "GPD_DATE_FROM",
		        "datetime",
		        "datetime",
		        null,
                themAll || preferredColumns.Contains("GPD_DATE_FROM"),
                null,                                     // Secondary table/method.
				null,
				null,
				null,
                null,
                "{res:bus_date_from}",
                null,
                null,
                null,
                null,
                null,
                false,
                false,
                true,
                true,
                null,								// IId
		        99999,
                null,
                null,
                false,
                false, false, false,
                false,
                false,
                0,
                TextPadding.Left,
                null,
                null,
                null,
                null,
                null, null, null, null, null, null,
                null, null, null, null, null, null,
                null));

Current.Add(
            owner,
            executionOptions,
			new DatabaseColumn(
				owner,
				executionOptions,
  				fieldOrder++,
		        "GPD_DATE_TILL",
		        "datetime",
		        "datetime",
		        null,
                themAll || preferredColumns.Contains("GPD_DATE_TILL"),
                null,                                     // Secondary table/method.
				null,
				null,
				null,
                null,
                "{res:bus_date_till}",
                null,
                null,
                null,
                null,
                null,
                false,
                false,
                true,
                true,
                null,								// IId
		        99999,
                null,
                null,
                false,
                false, false, false,
                false,
                false,
                0,
                TextPadding.Left,
                null,
                null,
                null,
                null,
                null, null, null, null, null, null,
                null, null, null, null, null, null,
                null));

// The numeric and boolean arguments after the IId comment differ from those of every other column
// here; their meaning is set by DatabaseColumn.
Current.Add(
            owner,
            executionOptions,
			new DatabaseColumn(
				owner,
				executionOptions,
  				fieldOrder++,
		        "GPD_LABEL",
		        "string",
		        "varchar2",
		        240,
                themAll || preferredColumns.Contains("GPD_LABEL"),
                null,                                     // Secondary table/method.
				null,
				"text",
				null,
                null,
                "{res:bus_cost_centre}",
                "{res:bus_cost_centres}",
                null,
                null,
                null,
                null,
                true,
                true,
                false,
                false,
                null,								// IId
		        10,
                22,
                6,
                true,
                true, true, true,
                false,
                false,
                0,
                TextPadding.Left,
                null,
                null,
                null,
                null,
                null, null, null, null, null, null,
                null, null, null, null, null, null,
                null));

Current.Add(
            owner,
            executionOptions,
			new DatabaseColumn(
				owner,
				executionOptions,
  				fieldOrder++,
		        "GPD_NAME",
		        "string",
		        "varchar2",
		        240,
                themAll || preferredColumns.Contains("GPD_NAME"),
                null,                                     // Secondary table/method.
				null,
				"text",
				null,
                null,
                "{res:bus_name}",
                "{res:bus_names}",
                null,
                null,
                null,
                null,
                false,
                false,
                true,
                true,
                null,								// IId
		        99999,
                15,
                5,
                false,
                false, false, false,
                false,
                false,
                0,
                TextPadding.Left,
                null,
                null,
                null,
                null,
                null, null, null, null, null, null,
                null, null, null, null, null, null,
                null));

Current.Add(
            owner,
            executionOptions,
			new DatabaseColumn(
				owner,
				executionOptions,
  				fieldOrder++,
		        "GPD_PARTITION",
		        "string",
		        "varchar2",
		        240,
                themAll || preferredColumns.Contains("GPD_PARTITION"),
                null,                                     // Secondary table/method.
				null,
				null,
				null,
                null,
                "{res:bus_partition}",
                "{res:bus_partitions}",
                null,
                null,
                null,
                null,
                false,
                false,
                true,
                false,
                null,								// IId
		        99999,
                null,
                null,
                false,
                false, false, false,
                false,
                false,
                0,
                TextPadding.Left,
                null,
                null,
                null,
                null,
                null, null, null, null, null, null,
                null, null, null, null, null, null,
                null));

Current.Add(
            owner,
            executionOptions,
			new DatabaseColumn(
				owner,
				executionOptions,
  				fieldOrder++,
		        "GPD_SITE",
		        "string",
		        "varchar2",
		        240,
                themAll || preferredColumns.Contains("GPD_SITE"),
                null,                                     // Secondary table/method.
				null,
				"text",
				null,
                null,
                "{res:bus_site}",
                "{res:bus_sites}",
                null,
                null,
                null,
                null,
                false,
                false,
                true,
                false,
                null,								// IId
		        99999,
                null,
                null,
                false,
                false, false, false,
                false,
                false,
                0,
                TextPadding.Left,
                null,
                null,
                null,
                null,
                null, null, null, null, null, null,
                null, null, null, null, null, null,
                null));

// GYR_CODE and GYR_ID are the only columns that pass the bus_general_ledger_year resource key, in
// the position where the other columns pass null.
Current.Add(
            owner,
            executionOptions,
			new DatabaseColumn(
				owner,
				executionOptions,
  				fieldOrder++,
		        "GYR_CODE",
		        "string",
		        "varchar2",
		        240,
                themAll || preferredColumns.Contains("GYR_CODE"),
                null,                                     // Secondary table/method.
				null,
				null,
				null,
                null,
                "{res:bus_code}",
                "{res:bus_codes}",
                "{res:bus_general_ledger_year}",
                null,
                null,
                null,
                false,
                false,
                true,
                true,
                null,								// IId
		        99999,
                4,
                1,
                false,
                false, false, false,
                false,
                false,
                0,
                TextPadding.Left,
                null,
                null,
                null,
                null,
                null, null, null, null, null, null,
                null, null, null, null, null, null,
                null));

// A varchar2 column of length 30, the same size as ID.
Current.Add(
            owner,
            executionOptions,
			new DatabaseColumn(
				owner,
				executionOptions,
  				fieldOrder++,
		        "GYR_ID",
		        "string",
		        "varchar2",
		        30,
                themAll || preferredColumns.Contains("GYR_ID"),
                null,                                     // Secondary table/method.
				null,
				null,
				null,
                null,
                "{res:bus_id}",
                null,
                "{res:bus_general_ledger_year}",
                null,
                null,
                null,
                false,
                true,
                false,
                false,
                null,								// IId
		        99999,
                null,
                null,
                false,
                false, false, false,
                false,
                false,
                0,
                TextPadding.Left,
                null,
                null,
                null,
                null,
                null, null, null, null, null, null,
                null, null, null, null, null, null,
                null));

// ID is added last, so it gets field order 11; the static constructor then reads it back as the
// primary key.
Current.Add(
            owner,
            executionOptions,
			new DatabaseColumn(
				owner,
				executionOptions,
  				fieldOrder++,
		        "ID",
		        "string",
		        "varchar2",
		        30,
                themAll || preferredColumns.Contains("ID"),
                null,                                     // Secondary table/method.
				null,
				null,
				null,
                null,
                "{res:bus_id}",
                "{res:bus_ids}",
                null,
                null,
                null,
                null,
                false,
                true,
                false,
                false,
                null,								// IId
		        99999,
                null,
                null,
                false,
                false, false, false,
                false,
                false,
                0,
                TextPadding.Left,
                null,
                null,
                null,
                null,
                null, null, null, null, null, null,
                null, null, null, null, null, null,
                null));


		// The keys are read from the collection by name, so these assignments must stay after the
		// Add calls that register the id and code columns.
		Current.pk                              = Current[
"id"
		];
		
		
		// The natural key has exactly one column, code, which is also the column
		// GetNaturalKeyField returns.
		Current._nk                             = new DatabaseColumnList();
		Current._nk.Add(Current[
"code"
		]);
		
		// Left empty, which is why FreeFields has no entries even though FreeColumnPrefix is set.
		Current._freeFields                     = new DatabaseColumnList();
		
		// Runs last, once every column and key is in place. When no preference string was given,
		// it receives an empty list while every column already carries a true preferred flag.
		Current.SetDefaultSelectFields(preferredColumns);
} // BusGlPeriodsRFields()

	/// <summary>
	/// Only the Current getter can create an instance. The constructor does nothing, so the
	/// instance holds no columns until the static constructor adds them.
	/// </summary>
	private BusGlPeriodsRFields()
	{
	}

/// <summary>
/// Singleton pattern to return the current/single instance of the designated table of EntityFields columns.
/// </summary>
public static BusGlPeriodsRFields Current
{
  // Double-checked creation: the outer check skips the lock once the instance exists, and the
  // inner check stops two racing threads from both creating one.
  get
  {
		if (null == current)
		{
			lock (currentDoubleCheckedLocker)
			{
				// Another thread may have created the instance between the outer check and taking
				// the lock, so the field is tested again under the lock.
				if (null == current)
				{
					current                     = new BusGlPeriodsRFields();
                }
            }
        } // if (null == current)
        
        return current;
  } // get
} // BusGlPeriodsRFields

#endregion Singleton/cctor

	#region Properties
	/// <summary>
	/// Matches the bus_ prefix of every resource key used for labels in this class.
	/// </summary>
	public override string                      ApplicationPrefix           { get { return "bus"; } }
	
	/// <summary>
	/// Insert, update and delete are all reported as allowed for this table.
	/// </summary>
	public override bool                        CanInsert                   { get { return true; } }
	public override bool                        CanUpdate                   { get { return true; } }
	public override bool                        CanDelete                   { get { return true; } }
	
	/// <summary>
	/// Both parameters are ignored; the pk column set by the static constructor is returned, which
	/// is why PK can pass nulls.
	/// </summary>
	public override DatabaseColumn              GetPrimaryKeyField          (GlobalState owner, ExecutionOptions executionOptions) { return pk; }
    /// <summary>
    /// Looks up the CODE column by name on each call, the same column held as the single entry of
    /// _nk.
    /// </summary>
    public override DatabaseColumn              GetNaturalKeyField          (GlobalState owner, ExecutionOptions executionOptions) { return code; }
	public override EntityField              LabelField                  { get { return null; } }
	public override EntityField              IconField                   { get { return null; } }
	
	/// <summary>
	/// Returns the shared _nk list itself, not a copy, so any change a caller makes is seen by
	/// every later reader.
	/// </summary>
	public override System.Collections.Generic.List<DatabaseColumn>          GetNaturalKeyFields         (GlobalState owner, ExecutionOptions executionOptions) { return _nk; }
	/// <summary>
	/// ConvertAll builds a new List of EntityField on each call, so callers can change the result
	/// without touching _freeFields.
	/// </summary>
	public override System.Collections.Generic.List<EntityField>          FreeFields                  { get { return _freeFields.ConvertAll<EntityField>(column => column); } }
	
	public override EntityField              AuditDateCreated            { get { return gpd_date_created; } }
	/// <summary>
	/// Every audit member other than AuditDateCreated returns null, so this table records only its
	/// creation date.
	/// </summary>
	public override EntityField              AuditCreatedIn              { get { return null; } }
	public override EntityField              AuditCreatedBy              { get { return null; } }
	public override EntityField              AuditTransactionCreated     { get { return null; } }
	public override EntityField              AuditSessionCreated         { get { return null; } }
	public override EntityField              AuditDateLastUpdated        { get { return null; } }
	public override EntityField              AuditLastUpdatedIn          { get { return null; } }
	public override EntityField              AuditLastUpdatedBy          { get { return null; } }
	public override EntityField              AuditTransactionLastUpdated { get { return null; } }
	public override EntityField              AuditSessionLastUpdated     { get { return null; } }
	public override EntityField              AuditDateInterfaceCreated   { get { return null; } }
	public override EntityField              AuditDateInterfaceLastUpdated { get { return null; } }
	public override EntityField              FreeColumnType              { get { return null; } }
	public override string                      FreeColumnPrefix            { get { return "GPD_COLUMN"; } }
	public override EntityField              AuditOrigSystemGroup        { get { return null; } }
	public override EntityField              AuditOrigSystemReference    { get { return null; } }
	/// <summary>
	/// Declared with new, so it hides the base member: a caller holding this object through an
	/// EntityFieldCollection reference gets the base value, not this string.
	/// FullQualifiedTimeTravelName behaves the same way.
	/// </summary>
	public new string                      FullQualifiedName           { get { return "bus_gl_periods_r"; } }
	/// <summary>
	/// The same key appears as the GPD_ prefix of most column names.
	/// </summary>
	public override string                      TableShortKey               { get { return "gpd"; } }
	public new string                      FullQualifiedTimeTravelName { get { return "buspgl_periods_r"; } }
	
	/// <summary>
	/// Returns whatever the protected setter last stored, and null before anything has set it.
	/// </summary>
	public override System.Collections.ObjectModel.ReadOnlyCollection<EntityField> 
                                                DefaultSelectFields { 
                                                    get
                                                    {
                                                        return defaultSelectFields;
                                                    }
                                                    
                                                    protected set
                                                    {
                                                        defaultSelectFields = value;
                                                    }
    }
	
	/// <summary>
	/// Documentation and Example return fixed verbatim strings.
	/// </summary>
	public override string Documentation
	{
		get
		{
			return
@"General Ledger periods.";
		} // Documentation
	} // Documentation
	
	public override string Example
	{
		get
		{
			return
@"None.";
		} // Example
	} // Example
	
	/// <summary>
	/// Singular and plural labels are resource keys, in the same {res:...} form as the column
	/// labels.
	/// </summary>
	public override string LabelSingular        { get { return "{res:bus_general_ledger_period}"; } }
	public override string LabelPlural          { get { return "{res:bus_general_ledger_periods}"; } }
	
	
	/// <summary>
	/// Each accessor does a fresh indexer lookup by column name instead of caching the column. It
	/// works once the static constructor has added the column, which reaching an instance through
	/// Current already ensures.
	/// </summary>
	public DatabaseColumn                       code                        { get { return this[
"CODE"
    ]; } }
	public DatabaseColumn                       gpd_code                    { get { return this[
"GPD_CODE"
    ]; } }
	public DatabaseColumn                       gpd_date_created            { get { return this[
"GPD_DATE_CREATED"
    ]; } }
	public DatabaseColumn                       gpd_date_from               { get { return this[
"GPD_DATE_FROM"
    ]; } }
	public DatabaseColumn                       gpd_date_till               { get { return this[
"GPD_DATE_TILL"
    ]; } }
	public DatabaseColumn                       gpd_label                   { get { return this[
"GPD_LABEL"
    ]; } }
	public DatabaseColumn                       gpd_name                    { get { return this[
"GPD_NAME"
    ]; } }
	public DatabaseColumn                       gpd_partition               { get { return this[
"GPD_PARTITION"
    ]; } }
	public DatabaseColumn                       gpd_site                    { get { return this[
"GPD_SITE"
    ]; } }
	public DatabaseColumn                       gyr_code                    { get { return this[
"GYR_CODE"
    ]; } }
	public DatabaseColumn                       gyr_id                      { get { return this[
"GYR_ID"
    ]; } }
	public DatabaseColumn                       id                          { get { return this[
"ID"
    ]; } }
	#endregion Properties

        /// <summary>
        /// PK and NaturalKeyField pass null owner and options, which is fine because the overrides
        /// they call ignore both arguments.
        /// </summary>
        public override EntityField PK => GetPrimaryKeyField(null, null);

        public override EntityField NaturalKeyField => GetNaturalKeyField(null, null);

        /// <summary>
        /// Unlike GetNaturalKeyFields, NK returns a new converted list on each call, so changing it
        /// leaves _nk untouched.
        /// </summary>
        public override System.Collections.Generic.List<EntityField> NK => GetNaturalKeyFields(null, null).ConvertAll<EntityField>(column => column);

} // BusGlPeriodsRFields
} // Draritix.Business.Data
