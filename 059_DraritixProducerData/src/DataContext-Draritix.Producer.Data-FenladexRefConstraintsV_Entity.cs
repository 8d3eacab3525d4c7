using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
    #region FenladexRefConstraintsVEntity                                             

    /// <summary>
    /// Entity of type 'FenladexRefConstraintsVEntity'.
    /// </summary>
    public class FenladexRefConstraintsVEntity
        : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexRefConstraintsVFields Metadata { get { return FenladexRefConstraintsVFields.Current; } }


        /// <summary>
        /// Construct the <i>entity</i> typed around a database view for correct field typing at compile time.
        /// </summary>
        /// <param name="pointInTime">Retrieve the data for this moment. <d>NULL</d> denotes the current moment.</param>
	    public FenladexRefConstraintsVEntity(DateTime? pointInTime = null) 
                     : base(DataContext.Current.FenladexRefConstraintsVFactory, pointInTime, null, null)
        {
            // Only a supplied moment is stored. When the argument is null, pointInTimeToUse keeps
            // the value the base constructor gave it, which this constructor's documentation
            // treats as the current moment.
        }

        /// <summary>
        /// Builds an entity from values already retrieved, such as a fetched row. pointInTime is
        /// passed to the base unchanged, so null is forwarded as null rather than being filtered as
        /// in the other constructor.
        /// </summary>
        public FenladexRefConstraintsVEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
            : base (DataContext.Current.FenladexRefConstraintsVFactory, pointInTime, fields, values) {
        }

        /// <summary>
        /// Clone this entity including all values.
        /// </summary>
        /// <returns>New entity with the same values as this one.</returns>
		public FenladexRefConstraintsVEntity Clone()
		{
            // The cast succeeds only if the base clone creates an instance of this runtime type;
            // otherwise it throws InvalidCastException. This method hides the base Clone rather
            // than overriding it, so a call made through an EntityBase reference returns the
            // untyped base result.
            return (FenladexRefConstraintsVEntity)base.Clone();
        }

    
        #region FENLADEX_REF_CONSTRAINTS_V.apn_from_code# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'apn_from_code'. This property is checked and enforced on characters.
        /// </summary>
        public string apn_from_code
        {
            // Every accessor passes the field definition of its own column from
            // FenladexRefConstraintsVFields.Current. When a region is copied, the definition must be
            // renamed along with the property, or the property will read and write another column.
            get
			{
                // Text fields are read as string, so a missing value comes back as null.
                return GetField<string>(FenladexRefConstraintsVFields.Current.apn_from_code);
			}
            set
			{
                // The value goes through SetField, so the field's own checks apply. Per the
                // summary, these are checks on characters for text.
                SetField(FenladexRefConstraintsVFields.Current.apn_from_code, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.apn_from_code#

        #region FENLADEX_REF_CONSTRAINTS_V.apn_from_deployed_flag# (flag)

        /// <summary>
        /// Gets or sets field 'apn_from_deployed_flag'. Set to TRUE when FENLADEX functionality is deployed to production.
        /// </summary>
        public bool? apn_from_deployed_flag
        {
            get
			{
                // Flags are read as bool? so that a missing value stays null instead of becoming
                // false. The type argument must remain nullable for that to hold.
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.apn_from_deployed_flag);
			}
            set
			{
                // Assigning null stores an empty flag; it is not the same as storing false.
                SetField(FenladexRefConstraintsVFields.Current.apn_from_deployed_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.apn_from_deployed_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.apn_from_id# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'apn_from_id'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? apn_from_id
        {
            get
			{
                // Numeric columns are read as decimal?, so a missing value is null rather than
                // zero. Whole-number identifiers also use this type.
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.apn_from_id);
			}
            set
			{
                // Numeric values are passed to SetField, which per the summary enforces length and
                // scale on them.
                SetField(FenladexRefConstraintsVFields.Current.apn_from_id, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.apn_from_id#

        #region FENLADEX_REF_CONSTRAINTS_V.apn_from_name# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'apn_from_name'. This property is checked and enforced on characters.
        /// 
        /// Systeemwaarde = APPLICATION.NAME
        /// </summary>
        public string apn_from_name
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.apn_from_name);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.apn_from_name, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.apn_from_name#

        #region FENLADEX_REF_CONSTRAINTS_V.apn_from_prefix# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'apn_from_prefix'. This property is checked and enforced on characters.
        /// </summary>
        public string apn_from_prefix
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.apn_from_prefix);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.apn_from_prefix, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.apn_from_prefix#

        #region FENLADEX_REF_CONSTRAINTS_V.apn_to_code# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'apn_to_code'. This property is checked and enforced on characters.
        /// </summary>
        public string apn_to_code
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.apn_to_code);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.apn_to_code, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.apn_to_code#

        #region FENLADEX_REF_CONSTRAINTS_V.apn_to_deployed_flag# (flag)

        /// <summary>
        /// Gets or sets field 'apn_to_deployed_flag'. Set to TRUE when FENLADEX functionality is deployed to production.
        /// </summary>
        public bool? apn_to_deployed_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.apn_to_deployed_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.apn_to_deployed_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.apn_to_deployed_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.apn_to_id# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'apn_to_id'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? apn_to_id
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.apn_to_id);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.apn_to_id, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.apn_to_id#

        #region FENLADEX_REF_CONSTRAINTS_V.apn_to_name# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'apn_to_name'. This property is checked and enforced on characters.
        /// 
        /// Systeemwaarde = APPLICATION.NAME
        /// </summary>
        public string apn_to_name
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.apn_to_name);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.apn_to_name, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.apn_to_name#

        #region FENLADEX_REF_CONSTRAINTS_V.apn_to_prefix# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'apn_to_prefix'. This property is checked and enforced on characters.
        /// </summary>
        public string apn_to_prefix
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.apn_to_prefix);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.apn_to_prefix, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.apn_to_prefix#

        #region FENLADEX_REF_CONSTRAINTS_V.lde_code# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'lde_code'. This property is checked and enforced on characters.
        /// </summary>
        public string lde_code
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.lde_code);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.lde_code, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.lde_code#

        #region FENLADEX_REF_CONSTRAINTS_V.lde_icon_url# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'lde_icon_url'. This property is checked and enforced on characters.
        /// </summary>
        public string lde_icon_url
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.lde_icon_url);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.lde_icon_url, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.lde_icon_url#

        #region FENLADEX_REF_CONSTRAINTS_V.lde_label# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'lde_label'. This property is checked and enforced on characters.
        /// </summary>
        public string lde_label
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.lde_label);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.lde_label, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.lde_label#

        #region FENLADEX_REF_CONSTRAINTS_V.man_apn_changes_allowed_flag# (flag)

        /// <summary>
        /// Gets or sets field 'man_apn_changes_allowed_flag'. Set to TRUE when changes to the Mutation Group (MGP) are allowed by action perform Administrative Package Change.
        /// </summary>
        public bool? man_apn_changes_allowed_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.man_apn_changes_allowed_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.man_apn_changes_allowed_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.man_apn_changes_allowed_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_autocompleted_flag# (flag)

        /// <summary>
        /// Gets or sets field 'rct_autocompleted_flag'. Set to TRUE when the relation is created during start up of the Automatic Completion of the Repository.
        /// </summary>
        public bool? rct_autocompleted_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.rct_autocompleted_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_autocompleted_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_autocompleted_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_column1# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_column1'. This property is checked and enforced on characters. Dit attribuut geeft het verband (relatie) weer tussen een kolom in de tabel waarvan is afgeleid met een kolom in een andere tabel. Laat dit attribuut leeg als het een samengesteld verband is. Dit attribuut is verplicht in te vullen als TABELLEN.DATA_IND de waarde B heeft. 
        /// </summary>
        public string rct_column1
        {
            get
			{
                // rct_column1 through rct_column10 are separate properties, each bound to its own
                // field definition. No logic here ties their values together.
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_column1);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_column1, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_column1#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_column10# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_column10'. This property is checked and enforced on characters. Dit attribuut geeft het 10e verband (relatie) weer tussen een kolom in de tabel waarvan is afgeleid met een kolom in een andere tabel. Dit attribuut is verplicht in te vullen als TABELLEN.DATA_IND de waarde B heeft.
        /// </summary>
        public string rct_column10
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_column10);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_column10, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_column10#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_column2# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_column2'. This property is checked and enforced on characters. Dit attribuut geeft het 2e verband (relatie) weer tussen een kolom in de tabel waarvan is afgeleid met een kolom in een andere tabel. Dit attribuut is verplicht in te vullen als TABELLEN.DATA_IND de waarde B heeft.
        /// </summary>
        public string rct_column2
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_column2);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_column2, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_column2#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_column3# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_column3'. This property is checked and enforced on characters. Dit attribuut geeft het 3e verband (relatie) weer tussen een kolom in de tabel waarvan is afgeleid met een kolom in een andere tabel. Dit attribuut is verplicht in te vullen als TABELLEN.DATA_IND de waarde B heeft.
        /// </summary>
        public string rct_column3
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_column3);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_column3, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_column3#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_column4# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_column4'. This property is checked and enforced on characters. Dit attribuut geeft het 4e verband (relatie) weer tussen een kolom in de tabel waarvan is afgeleid met een kolom in een andere tabel. Dit attribuut is verplicht in te vullen als TABELLEN.DATA_IND de waarde B heeft.
        /// </summary>
        public string rct_column4
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_column4);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_column4, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_column4#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_column5# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_column5'. This property is checked and enforced on characters. Dit attribuut geeft het 5e verband (relatie) weer tussen een kolom in de tabel waarvan is afgeleid met een kolom in een andere tabel. Dit attribuut is verplicht in te vullen als TABELLEN.DATA_IND de waarde B heeft.
        /// </summary>
        public string rct_column5
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_column5);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_column5, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_column5#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_column6# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_column6'. This property is checked and enforced on characters. Dit attribuut geeft het 6e verband (relatie) weer tussen een kolom in de tabel waarvan is afgeleid met een kolom in een andere tabel. Dit attribuut is verplicht in te vullen als TABELLEN.DATA_IND de waarde B heeft.
        /// </summary>
        public string rct_column6
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_column6);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_column6, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_column6#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_column7# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_column7'. This property is checked and enforced on characters. Dit attribuut geeft het 7e verband (relatie) weer tussen een kolom in de tabel waarvan is afgeleid met een kolom in een andere tabel. Dit attribuut is verplicht in te vullen als TABELLEN.DATA_IND de waarde B heeft.
        /// </summary>
        public string rct_column7
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_column7);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_column7, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_column7#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_column8# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_column8'. This property is checked and enforced on characters. Dit attribuut geeft het 8e verband (relatie) weer tussen een kolom in de tabel waarvan is afgeleid met een kolom in een andere tabel. Dit attribuut is verplicht in te vullen als TABELLEN.DATA_IND de waarde B heeft.
        /// </summary>
        public string rct_column8
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_column8);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_column8, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_column8#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_column9# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_column9'. This property is checked and enforced on characters. Dit attribuut geeft het 9e verband (relatie) weer tussen een kolom in de tabel waarvan is afgeleid met een kolom in een andere tabel. Dit attribuut is verplicht in te vullen als TABELLEN.DATA_IND de waarde B heeft.
        /// </summary>
        public string rct_column9
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_column9);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_column9, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_column9#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_column_type# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_column_type'. This property is checked and enforced on characters.
        /// </summary>
        public string rct_column_type
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_column_type);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_column_type, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_column_type#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_create_flag# (flag)

        /// <summary>
        /// Gets or sets field 'rct_create_flag'.
        /// 
        /// Set to TRUE when a relation may be created between source and target table records.
        /// </summary>
        public bool? rct_create_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.rct_create_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_create_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_create_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_created_by# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_created_by'. This property is checked and enforced on characters.
        /// </summary>
        public string rct_created_by
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_created_by);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_created_by, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_created_by#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_created_in# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_created_in'. This property is checked and enforced on characters.
        /// </summary>
        public string rct_created_in
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_created_in);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_created_in, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_created_in#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_date_created# (moment)

        /// <summary>
        /// Gets or sets moment field 'rct_date_created'.
        /// </summary>
        public DateTime? rct_date_created
        {
            get
			{
                // Moment fields are read as DateTime?, so an absent date is null rather than
                // DateTime.MinValue.
                return GetField<DateTime?>(FenladexRefConstraintsVFields.Current.rct_date_created);
			}
            set
			{
                // Assigning null clears the moment.
                SetField(FenladexRefConstraintsVFields.Current.rct_date_created, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_date_created#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_date_intrf_created# (moment)

        /// <summary>
        /// Gets or sets moment field 'rct_date_intrf_created'.
        /// </summary>
        public DateTime? rct_date_intrf_created
        {
            get
			{
                return GetField<DateTime?>(FenladexRefConstraintsVFields.Current.rct_date_intrf_created);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_date_intrf_created, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_date_intrf_created#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_date_intrf_last_updated# (moment)

        /// <summary>
        /// Gets or sets moment field 'rct_date_intrf_last_updated'.
        /// </summary>
        public DateTime? rct_date_intrf_last_updated
        {
            get
			{
                return GetField<DateTime?>(FenladexRefConstraintsVFields.Current.rct_date_intrf_last_updated);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_date_intrf_last_updated, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_date_intrf_last_updated#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_date_last_updated# (moment)

        /// <summary>
        /// Gets or sets moment field 'rct_date_last_updated'.
        /// </summary>
        public DateTime? rct_date_last_updated
        {
            get
			{
                return GetField<DateTime?>(FenladexRefConstraintsVFields.Current.rct_date_last_updated);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_date_last_updated, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_date_last_updated#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_display_flag# (flag)

        /// <summary>
        /// Gets or sets field 'rct_display_flag'.
        /// 
        /// Set to TRUE when in a drop down list a selection of possible relations can be made.
        /// </summary>
        public bool? rct_display_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.rct_display_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_display_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_display_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_documentation# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_documentation'. This property is checked and enforced on characters.
        /// 
        /// Dit attribuut omschrijft het verband (relatie).
        /// </summary>
        public string rct_documentation
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_documentation);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_documentation, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_documentation#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_documentation_l# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_documentation_l'. This property is checked and enforced on characters.
        /// 
        /// Dit attribuut omschrijft het verband (relatie).
        /// </summary>
        public string rct_documentation_l
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_documentation_l);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_documentation_l, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_documentation_l#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_full_name# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_full_name'. This property is checked and enforced on characters.
        /// </summary>
        public string rct_full_name
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_full_name);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_full_name, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_full_name#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_id# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'rct_id'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? rct_id
        {
            get
			{
                // rct_id uses the same decimal? typing as the other identifiers, so an unset id
                // reads as null and not zero.
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.rct_id);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_id, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_id#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_label# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_label'. This property is checked and enforced on characters.
        /// </summary>
        public string rct_label
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_label);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_label, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_label#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_name# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_name'. This property is checked and enforced on characters. Dit attribuut geeft aan waarvan de tabel is afgeleid (brontabel). ITERA System kent een conventie voor het benoemen van afgeleide tabellen, die als volgt is opgebouwd:
        /// 
        /// <v 1>_[van genoemde tabel]_[afgeleide tabel]
        /// 
        /// waarbij:
        /// 
        /// - &lt;v 1&gt; 1 of 2 hoofdletters uit het kolomdomein TYPE VERBAND (DOMEINEN.COLOMN_NAME)
        /// - _ onderstreping als label-scheidingsteken
        /// - [van genoemde tabel] systeemnaam van brontabel; maximale lengte (63 - aantal bytes van &lt;v 1&gt; - 2 -
        ///                               aantal bytes van [afgeleide tabel])
        /// 
        /// Het is niet toegestaan in één schema meer dan één verband ('relation') te maken met de standaard naam.
        /// Dit attribuut accepteert kleine en hoofdletters ('mixed case').
        /// </summary>
        public string rct_name
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_name);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_name, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_name#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_nk# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_nk'. This property is checked and enforced on characters.
        /// </summary>
        public string rct_nk
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_nk);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_nk, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_nk#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_on_delete_ind# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_on_delete_ind'. This property is checked and enforced on characters.
        /// 
        /// CASCADE; Alle regels in de doeltabel worden verwijderd
        /// NULL;    De bewaker wordt genullificeerd
        /// </summary>
        public string rct_on_delete_ind
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_on_delete_ind);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_on_delete_ind, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_on_delete_ind#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_orig_system_group# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_orig_system_group'. This property is checked and enforced on characters.
        /// </summary>
        public string rct_orig_system_group
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_orig_system_group);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_orig_system_group, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_orig_system_group#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_orig_system_reference# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_orig_system_reference'. This property is checked and enforced on characters.
        /// </summary>
        public string rct_orig_system_reference
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_orig_system_reference);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_orig_system_reference, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_orig_system_reference#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_role_code# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_role_code'. This property is checked and enforced on characters.
        /// 
        /// Volledige naam: ..?.
        /// 
        /// Maximale lengte: 30.
        /// 
        /// Verplicht (niet null).
        /// </summary>
        public string rct_role_code
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_role_code);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_role_code, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_role_code#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_role_label_from# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_role_label_from'. This property is checked and enforced on characters. Indien in dit attribuut het verband wordt gespecificeerd, wordt dat gebruikt als role tekst bij beschrijven / lezen van het frame.
        /// </summary>
        public string rct_role_label_from
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_role_label_from);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_role_label_from, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_role_label_from#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_role_label_from_i18n# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_role_label_from_i18n'. This property is checked and enforced on characters.
        /// </summary>
        public string rct_role_label_from_i18n
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_role_label_from_i18n);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_role_label_from_i18n, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_role_label_from_i18n#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_role_label_to# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_role_label_to'. This property is checked and enforced on characters. Indien in dit attribuut het verband wordt gespecificeerd, wordt dat gebruikt als rol tekst bij beschrijven / lezen van het frame.
        /// </summary>
        public string rct_role_label_to
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_role_label_to);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_role_label_to, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_role_label_to#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_role_label_to_i18n# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_role_label_to_i18n'. This property is checked and enforced on characters.
        /// </summary>
        public string rct_role_label_to_i18n
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_role_label_to_i18n);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_role_label_to_i18n, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_role_label_to_i18n#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_session_created# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_session_created'. This property is checked and enforced on characters.
        /// </summary>
        public string rct_session_created
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_session_created);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_session_created, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_session_created#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_session_updated# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_session_updated'. This property is checked and enforced on characters.
        /// </summary>
        public string rct_session_updated
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_session_updated);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_session_updated, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_session_updated#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_sorting_order# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'rct_sorting_order'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? rct_sorting_order
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.rct_sorting_order);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_sorting_order, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_sorting_order#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_transaction_created# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'rct_transaction_created'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? rct_transaction_created
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.rct_transaction_created);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_transaction_created, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_transaction_created#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_transaction_updated# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'rct_transaction_updated'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? rct_transaction_updated
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.rct_transaction_updated);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_transaction_updated, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_transaction_updated#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_updated_by# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_updated_by'. This property is checked and enforced on characters.
        /// </summary>
        public string rct_updated_by
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_updated_by);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_updated_by, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_updated_by#

        #region FENLADEX_REF_CONSTRAINTS_V.rct_updated_in# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'rct_updated_in'. This property is checked and enforced on characters.
        /// </summary>
        public string rct_updated_in
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.rct_updated_in);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.rct_updated_in, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.rct_updated_in#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_attach_documents_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tbe_from_attach_documents_flag'. Set to TRUE when attachment of documents is allowed.
        /// </summary>
        public bool? tbe_from_attach_documents_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tbe_from_attach_documents_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_attach_documents_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_attach_documents_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_code# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_from_code'. This property is checked and enforced on characters.
        /// </summary>
        public string tbe_from_code
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_from_code);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_code, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_code#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_create_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tbe_from_create_flag'. Set to TRUE when a new record is allowed during replication.
        /// </summary>
        public bool? tbe_from_create_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tbe_from_create_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_create_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_create_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_data_ind# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_from_data_ind'. This property is checked and enforced on characters.
        /// </summary>
        public string tbe_from_data_ind
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_from_data_ind);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_data_ind, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_data_ind#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_default_ref_columns# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_from_default_ref_columns'. This property is checked and enforced on characters.
        /// </summary>
        public string tbe_from_default_ref_columns
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_from_default_ref_columns);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_default_ref_columns, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_default_ref_columns#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_definition# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_from_definition'. This property is checked and enforced on characters.
        /// 
        /// Omschrijving van de tabel.
        /// </summary>
        public string tbe_from_definition
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_from_definition);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_definition, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_definition#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_derived_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tbe_from_derived_flag'. Set to TRUE when this table is derived from one or more higher level tables.
        /// </summary>
        public bool? tbe_from_derived_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tbe_from_derived_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_derived_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_derived_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_example# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_from_example'. Specifies whether this table is an example.
        /// </summary>
        public string tbe_from_example
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_from_example);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_example, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_example#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_grant_delete_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tbe_from_grant_delete_flag'.
        /// 
        /// Set to TRUE when a delete may be performed on this Table during replication.
        /// </summary>
        public bool? tbe_from_grant_delete_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tbe_from_grant_delete_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_grant_delete_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_grant_delete_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_grant_insert_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tbe_from_grant_insert_flag'. Set to TRUE when an insert in the database may be performed on this Table during replication.
        /// </summary>
        public bool? tbe_from_grant_insert_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tbe_from_grant_insert_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_grant_insert_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_grant_insert_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_grant_select_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tbe_from_grant_select_flag'. Set to TRUE when applications may select from this table.
        /// </summary>
        public bool? tbe_from_grant_select_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tbe_from_grant_select_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_grant_select_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_grant_select_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_grant_update_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tbe_from_grant_update_flag'.
        /// 
        /// Set to TRUE when an update in the database may be performed on this Table during replication.
        /// </summary>
        public bool? tbe_from_grant_update_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tbe_from_grant_update_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_grant_update_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_grant_update_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_id# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'tbe_from_id'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? tbe_from_id
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.tbe_from_id);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_id, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_id#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_is_interface_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tbe_from_is_interface_flag'. Set to TRUE when this tableblabla.
        /// </summary>
        public bool? tbe_from_is_interface_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tbe_from_is_interface_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_is_interface_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_is_interface_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_label_plural# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_from_label_plural'. This property is checked and enforced on characters.
        /// </summary>
        public string tbe_from_label_plural
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_from_label_plural);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_label_plural, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_label_plural#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_label_plural_ref# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_from_label_plural_ref'. This property is checked and enforced on characters.
        /// </summary>
        public string tbe_from_label_plural_ref
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_from_label_plural_ref);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_label_plural_ref, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_label_plural_ref#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_label_singular# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_from_label_singular'. This property is checked and enforced on characters.
        /// </summary>
        public string tbe_from_label_singular
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_from_label_singular);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_label_singular, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_label_singular#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_label_singular_ref# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_from_label_singular_ref'. This property is checked and enforced on characters.
        /// </summary>
        public string tbe_from_label_singular_ref
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_from_label_singular_ref);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_label_singular_ref, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_label_singular_ref#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_name# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_from_name'. This property is checked and enforced on characters.
        /// </summary>
        public string tbe_from_name
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_from_name);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_name, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_name#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_from_partition_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tbe_from_partition_flag'. Set to TRUE when the table is partitioned.
        /// </summary>
        public bool? tbe_from_partition_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tbe_from_partition_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_from_partition_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_from_partition_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_attach_documents_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tbe_to_attach_documents_flag'. Set to TRUE when attachment of documents is allowed.
        /// </summary>
        public bool? tbe_to_attach_documents_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tbe_to_attach_documents_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_attach_documents_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_attach_documents_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_code# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_to_code'. This property is checked and enforced on characters.
        /// </summary>
        public string tbe_to_code
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_to_code);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_code, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_code#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_create_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tbe_to_create_flag'. Set to TRUE when a new record is allowed during replication.
        /// </summary>
        public bool? tbe_to_create_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tbe_to_create_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_create_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_create_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_data_ind# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_to_data_ind'. This property is checked and enforced on characters.
        /// </summary>
        public string tbe_to_data_ind
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_to_data_ind);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_data_ind, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_data_ind#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_default_ref_columns# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_to_default_ref_columns'. This property is checked and enforced on characters.
        /// </summary>
        public string tbe_to_default_ref_columns
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_to_default_ref_columns);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_default_ref_columns, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_default_ref_columns#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_definition# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_to_definition'. This property is checked and enforced on characters.
        /// </summary>
        public string tbe_to_definition
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_to_definition);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_definition, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_definition#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_derived_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tbe_to_derived_flag'. Set to TRUE when this table is derived from one or more higher level tables.
        /// </summary>
        public bool? tbe_to_derived_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tbe_to_derived_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_derived_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_derived_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_example# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_to_example'. Specifies whether this table is an example.
        /// </summary>
        public string tbe_to_example
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_to_example);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_example, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_example#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_grant_delete_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tbe_to_grant_delete_flag'.
        /// 
        /// Set to TRUE when a delete may be performed on this Table during replication.
        /// </summary>
        public bool? tbe_to_grant_delete_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tbe_to_grant_delete_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_grant_delete_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_grant_delete_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_grant_insert_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tbe_to_grant_insert_flag'. Set to TRUE when an insert in the database may be performed on this Table during replication.
        /// </summary>
        public bool? tbe_to_grant_insert_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tbe_to_grant_insert_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_grant_insert_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_grant_insert_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_grant_select_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tbe_to_grant_select_flag'. Set to TRUE when applications may select from this table.
        /// </summary>
        public bool? tbe_to_grant_select_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tbe_to_grant_select_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_grant_select_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_grant_select_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_grant_update_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tbe_to_grant_update_flag'.
        /// 
        /// Set to TRUE when an update in the database may be performed on this Table during replication.
        /// </summary>
        public bool? tbe_to_grant_update_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tbe_to_grant_update_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_grant_update_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_grant_update_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_id# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'tbe_to_id'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? tbe_to_id
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.tbe_to_id);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_id, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_id#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_is_interface_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tbe_to_is_interface_flag'. Set to TRUE when this tableblabla.
        /// </summary>
        public bool? tbe_to_is_interface_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tbe_to_is_interface_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_is_interface_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_is_interface_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_label_plural# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_to_label_plural'. This property is checked and enforced on characters.
        /// </summary>
        public string tbe_to_label_plural
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_to_label_plural);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_label_plural, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_label_plural#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_label_plural_ref# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_to_label_plural_ref'. This property is checked and enforced on characters.
        /// </summary>
        public string tbe_to_label_plural_ref
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_to_label_plural_ref);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_label_plural_ref, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_label_plural_ref#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_label_singular# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_to_label_singular'. This property is checked and enforced on characters.
        /// </summary>
        public string tbe_to_label_singular
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_to_label_singular);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_label_singular, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_label_singular#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_label_singular_ref# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_to_label_singular_ref'. This property is checked and enforced on characters.
        /// </summary>
        public string tbe_to_label_singular_ref
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_to_label_singular_ref);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_label_singular_ref, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_label_singular_ref#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_name# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tbe_to_name'. This property is checked and enforced on characters.
        /// </summary>
        public string tbe_to_name
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tbe_to_name);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_name, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_name#

        #region FENLADEX_REF_CONSTRAINTS_V.tbe_to_partition_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tbe_to_partition_flag'. Set to TRUE when the table is partitioned.
        /// </summary>
        public bool? tbe_to_partition_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tbe_to_partition_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tbe_to_partition_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tbe_to_partition_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_conversion# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tcn_from_conversion'. This property is checked and enforced on characters. Obligatory only when value is TO or BOTH. The conversion of this column to the TO column.
        /// </summary>
        public string tcn_from_conversion
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tcn_from_conversion);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_conversion, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_conversion#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_data_length# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'tcn_from_data_length'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? tcn_from_data_length
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.tcn_from_data_length);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_data_length, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_data_length#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_data_length_type# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tcn_from_data_length_type'. This property is checked and enforced on characters.
        /// </summary>
        public string tcn_from_data_length_type
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tcn_from_data_length_type);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_data_length_type, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_data_length_type#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_data_precision# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'tcn_from_data_precision'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? tcn_from_data_precision
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.tcn_from_data_precision);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_data_precision, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_data_precision#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_data_scale# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'tcn_from_data_scale'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? tcn_from_data_scale
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.tcn_from_data_scale);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_data_scale, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_data_scale#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_data_type# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tcn_from_data_type'. This property is checked and enforced on characters.
        /// </summary>
        public string tcn_from_data_type
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tcn_from_data_type);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_data_type, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_data_type#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_definition# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tcn_from_definition'. This property is checked and enforced on characters.
        /// </summary>
        public string tcn_from_definition
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tcn_from_definition);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_definition, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_definition#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_display_control_name# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tcn_from_display_control_name'. This property is checked and enforced on characters.
        /// </summary>
        public string tcn_from_display_control_name
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tcn_from_display_control_name);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_display_control_name, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_display_control_name#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_display_filter_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tcn_from_display_filter_flag'. Set to TRUE when this column should be presented as a filter for objects of type Table / Entity.
        /// </summary>
        public bool? tcn_from_display_filter_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tcn_from_display_filter_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_display_filter_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_display_filter_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_display_length_avg# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'tcn_from_display_length_avg'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? tcn_from_display_length_avg
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.tcn_from_display_length_avg);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_display_length_avg, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_display_length_avg#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_display_length_sd# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'tcn_from_display_length_sd'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? tcn_from_display_length_sd
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.tcn_from_display_length_sd);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_display_length_sd, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_display_length_sd#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_display_lov_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tcn_from_display_lov_flag'. Set to TRUE when a record selector should be shown when this FROM column is used for a Relation to another table / entity.
        /// </summary>
        public bool? tcn_from_display_lov_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tcn_from_display_lov_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_display_lov_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_display_lov_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_display_order# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'tcn_from_display_order'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? tcn_from_display_order
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.tcn_from_display_order);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_display_order, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_display_order#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_display_record_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tcn_from_display_record_flag'. Set to TRUE when this column should be presented for objects of type Table / Entity.
        /// </summary>
        public bool? tcn_from_display_record_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tcn_from_display_record_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_display_record_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_display_record_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_display_results_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tcn_from_display_results_flag'. Set to TRUE when this column should be presented in a result window and when entering a new record. Results windows and new records do not apply to VIEWS or Objects used to present foreign tables (type F).
        /// </summary>
        public bool? tcn_from_display_results_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tcn_from_display_results_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_display_results_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_display_results_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_example# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tcn_from_example'. This property is checked and enforced on characters.
        /// </summary>
        public string tcn_from_example
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tcn_from_example);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_example, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_example#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_id# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'tcn_from_id'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? tcn_from_id
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.tcn_from_id);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_id, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_id#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_name# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tcn_from_name'. This property is checked and enforced on characters. Dit attribuut van de tabel wordt in het verband gebruikt om rijen tussen de tabellen in de geselecteerde relatie (verband) aan elkaar te relateren. Bijvoorbeeld: De relatiekolommen 'DOM_OWNER' en 'DOM_NAME' in de tabel 'DOMEINEN' worden in de geselecteerde relatie gebruikt om rijen in de tabel DOMEINEN te relateren met rijen in de 'TABELLEN' tabel waar 'TABELLEN.DOMAIN_OWNER_NAME' gelijk is aan 'DOMEINEN.DOM_OWNER' en 'TABELLEN.DOMAIN_NAME' gelijk is aan 'DOMEINEN.DOM_NAME'.
        /// </summary>
        public string tcn_from_name
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tcn_from_name);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_name, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_name#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_from_nullable_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tcn_from_nullable_flag'.
        /// 
        /// Set to TRUE when this column is optional (NULL).  When not optional a value must be provided for this column.
        /// </summary>
        public bool? tcn_from_nullable_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tcn_from_nullable_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_from_nullable_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_from_nullable_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_conversion# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tcn_to_conversion'. This property is checked and enforced on characters. Obligatory only when value is FROM or BOTH. The conversion of this column to the FROM column.
        /// </summary>
        public string tcn_to_conversion
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tcn_to_conversion);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_conversion, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_conversion#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_data_length# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'tcn_to_data_length'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? tcn_to_data_length
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.tcn_to_data_length);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_data_length, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_data_length#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_data_length_type# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tcn_to_data_length_type'. This property is checked and enforced on characters.
        /// </summary>
        public string tcn_to_data_length_type
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tcn_to_data_length_type);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_data_length_type, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_data_length_type#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_data_precision# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'tcn_to_data_precision'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? tcn_to_data_precision
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.tcn_to_data_precision);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_data_precision, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_data_precision#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_data_scale# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'tcn_to_data_scale'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? tcn_to_data_scale
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.tcn_to_data_scale);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_data_scale, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_data_scale#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_data_type# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tcn_to_data_type'. This property is checked and enforced on characters.
        /// </summary>
        public string tcn_to_data_type
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tcn_to_data_type);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_data_type, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_data_type#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_definition# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tcn_to_definition'. This property is checked and enforced on characters.
        /// </summary>
        public string tcn_to_definition
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tcn_to_definition);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_definition, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_definition#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_display_control_name# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tcn_to_display_control_name'. This property is checked and enforced on characters.
        /// </summary>
        public string tcn_to_display_control_name
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tcn_to_display_control_name);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_display_control_name, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_display_control_name#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_display_filter_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tcn_to_display_filter_flag'. Set to TRUE when this column should be presented as a filter for objects of type Table / Entity.
        /// </summary>
        public bool? tcn_to_display_filter_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tcn_to_display_filter_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_display_filter_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_display_filter_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_display_length_avg# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'tcn_to_display_length_avg'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? tcn_to_display_length_avg
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.tcn_to_display_length_avg);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_display_length_avg, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_display_length_avg#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_display_length_sd# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'tcn_to_display_length_sd'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? tcn_to_display_length_sd
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.tcn_to_display_length_sd);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_display_length_sd, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_display_length_sd#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_display_lov_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tcn_to_display_lov_flag'. Set to TRUE when a record selector should be shown when this TO column is used for a Relation to another table / entity.
        /// </summary>
        public bool? tcn_to_display_lov_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tcn_to_display_lov_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_display_lov_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_display_lov_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_display_order# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'tcn_to_display_order'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? tcn_to_display_order
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.tcn_to_display_order);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_display_order, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_display_order#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_display_record_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tcn_to_display_record_flag'. Set to TRUE when this column should be presented for objects of type Table / Entity.
        /// </summary>
        public bool? tcn_to_display_record_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tcn_to_display_record_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_display_record_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_display_record_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_display_results_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tcn_to_display_results_flag'. Set to TRUE when this column should be presented in a result window and when entering a new record. Results windows and new records do not apply to VIEWS or Objects used to present foreign tables (type F).
        /// </summary>
        public bool? tcn_to_display_results_flag
        {
            get
			{
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tcn_to_display_results_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_display_results_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_display_results_flag#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_example# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tcn_to_example'. This property is checked and enforced on characters.
        /// </summary>
        public string tcn_to_example
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tcn_to_example);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_example, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_example#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_id# (numeric)

        /// <summary>
        /// Gets or sets numeric field 'tcn_to_id'. This property is checked and enforced on the length and scale.
        /// </summary>
        public decimal? tcn_to_id
        {
            get
			{
                return GetField<decimal?>(FenladexRefConstraintsVFields.Current.tcn_to_id);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_id, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_id#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_name# (textUnboundedUnauditable)

        /// <summary>
        /// Gets or sets textual field 'tcn_to_name'. This property is checked and enforced on characters. Dit attribuut van de tabel wordt in het verband gebruikt om rijen tussen de tabellen in de geselecteerde relatie (verband) aan elkaar te relateren. Bijvoorbeeld: De relatiekolommen 'DOM_OWNER' en 'DOM_NAME' in de tabel 'DOMEINEN' worden in de geselecteerde relatie gebruikt om rijen in de tabel DOMEINEN te relateren met rijen in de 'TABELLEN' tabel waar 'TABELLEN.DOMAIN_OWNER_NAME' gelijk is aan 'DOMEINEN.DOM_OWNER' en 'TABELLEN.DOMAIN_NAME' gelijk is aan 'DOMEINEN.DOM_NAME'.
        /// </summary>
        public string tcn_to_name
        {
            get
			{
                return GetField<string>(FenladexRefConstraintsVFields.Current.tcn_to_name);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_name, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_name#

        #region FENLADEX_REF_CONSTRAINTS_V.tcn_to_nullable_flag# (flag)

        /// <summary>
        /// Gets or sets field 'tcn_to_nullable_flag'.
        /// 
        /// Set to TRUE when this column is optional (NULL).  When not optional a value must be provided for this column.
        /// </summary>
        public bool? tcn_to_nullable_flag
        {
            get
			{
                // This is the last field accessor, and it follows the same rule as the others: the
                // type argument for GetField and the value type for SetField must match the
                // property type. That means bool? for flags, decimal? for numbers, DateTime? for
                // moments and string for text.
                return GetField<bool?>(FenladexRefConstraintsVFields.Current.tcn_to_nullable_flag);
			}
            set
			{
                SetField(FenladexRefConstraintsVFields.Current.tcn_to_nullable_flag, value);
            }
        }
    
        #endregion FENLADEX_REF_CONSTRAINTS_V.tcn_to_nullable_flag#

    }
    
    #endregion FenladexRefConstraintsVEntity

}
