using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity class for 'FenladexTablesV'.
    /// </summary>
    public class FenladexTablesVEntity : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexTablesVFields Metadata { get { return FenladexTablesVFields.Current; } }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pointInTime">
        /// Point in time to retrieve the row for or null for the most recent row.
        /// </param>
        /// <param name="fields">
        /// Names of the fields in the row.
        /// </param>
        /// <param name="values">
        /// Values of the row, corresponding to the position in <paramref name="fields"/>.
        /// </param>
        public FenladexTablesVEntity( DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null ) : 
            base(DataContext.Current.FenladexTablesVFactory, pointInTime, fields, values)
        {
        }

        /// <summary>
        /// Clones this entity.
        /// </summary>
        /// <returns>
        /// Clone of this entity, without reference to it.
        /// </returns>
        public FenladexTablesVEntity Clone()
        {
            // The cast relies on base.Clone producing an instance of the runtime type, so no extra
            // cast is needed by callers. This method hides the base member and does not override
            // it. A call through an EntityBase reference returns the base type.
            return (FenladexTablesVEntity) base.Clone();
        }
        #region Member fields

        /// <summary>
        /// Code van de betreffende Oracle gebruiker, strikt 4 karakters.<br />
        /// Een numerieke waarde in de range 00-29 betekent applicatie.
        /// </summary>
        public string apn_code
        {
            get
            {
                // The summary requires exactly four characters and treats the numeric values 00 to
                // 29 as application users. For example, "0012" would count as an application user
                // and "0030" would not. None of this is checked on set.
                return GetField<string>(FenladexTablesVFields.Current.apn_code);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.apn_code, value);
            }
        }

        /// <summary>
        /// Vlag om de voorliggende structuur te activeren.
        /// </summary>
        public bool? apn_deployed_flag
        {
            get
            {
                return GetField<bool?>(FenladexTablesVFields.Current.apn_deployed_flag);
            }

            set
            {
                // This is a nullable flag. Null is distinct from false, and code that tests it
                // should decide how to treat the missing case.
                SetField(FenladexTablesVFields.Current.apn_deployed_flag, value);
            }
        }

        /// <summary>
        /// This field has no summary. It is stored as a nullable decimal like every other numeric
        /// key in this class.
        /// </summary>
        public decimal? apn_id
        {
            get
            {
                return GetField<decimal?>(FenladexTablesVFields.Current.apn_id);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.apn_id, value);
            }
        }

        /// <summary>
        /// Prefix voor elementen die VTAB worden met additionele prefix.<br />
        /// De bedoeling is om met dit prefix een eenduidig onderscheid te maken tussen EXTERNAL met VTAB en eigen tabellen.
        /// </summary>
        public string apn_include_calc_value_prefix
        {
            get
            {
                // This prefix is separate from apn_prefix. Setting one does not change the other.
                return GetField<string>(FenladexTablesVFields.Current.apn_include_calc_value_prefix);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.apn_include_calc_value_prefix, value);
            }
        }

        /// <summary>
        /// This field has no summary. It is a plain string field with no trimming or length check
        /// on set.
        /// </summary>
        public string apn_name
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.apn_name);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.apn_name, value);
            }
        }

        /// <summary>
        /// Prefix van de betreffende Oracle gebruiker.<br />
        /// Wordt aangevuld met underscore indien nog niet aanwezig voor correcte weergave.
        /// </summary>
        public string apn_prefix
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.apn_prefix);
            }

            set
            {
                // The summary says an underscore is appended when it is missing. This setter does
                // not add one, so that rule has to be kept wherever the value is produced.
                SetField(FenladexTablesVFields.Current.apn_prefix, value);
            }
        }

        /// <summary>
        /// The ldy_* members have no summaries. They are read and written through the same
        /// descriptor lookup as the tbe_* fields.
        /// </summary>
        public string ldy_code
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.ldy_code);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.ldy_code, value);
            }
        }

        public string ldy_icon_url
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.ldy_icon_url);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.ldy_icon_url, value);
            }
        }

        public string ldy_label
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.ldy_label);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.ldy_label, value);
            }
        }

        /// <summary>
        /// This field has no summary. It is a nullable flag, where null is a third state besides
        /// true and false.
        /// </summary>
        public bool? man_apn_changes_allowed_flag
        {
            get
            {
                return GetField<bool?>(FenladexTablesVFields.Current.man_apn_changes_allowed_flag);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.man_apn_changes_allowed_flag, value);
            }
        }

        /// <summary>
        /// Vlag die aangeeft of de introductie ook documenten en afbeeldingen uploadt.
        /// </summary>
        public bool? tbe_attach_documents_flag
        {
            get
            {
                return GetField<bool?>(FenladexTablesVFields.Current.tbe_attach_documents_flag);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_attach_documents_flag, value);
            }
        }

        /// <summary>
        /// Vlag die aangeeft dat het element automatisch is aangemaakt.
        /// </summary>
        public bool? tbe_autocompleted_flag
        {
            get
            {
                return GetField<bool?>(FenladexTablesVFields.Current.tbe_autocompleted_flag);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_autocompleted_flag, value);
            }
        }

        /// <summary>
        /// Icoon van het content type.
        /// </summary>
        public string tbe_c_icon
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_c_icon);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_c_icon, value);
            }
        }

        /// <summary>
        /// Label (naam) van het content type.
        /// </summary>
        public string tbe_c_label
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_c_label);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_c_label, value);
            }
        }

        /// <summary>
        /// Code van het element.<br />
        /// Code moet uniek zijn (insensitive), maar wordt alleen aangemaakt
        /// indien de deployment anders moeilijk wordt.
        /// </summary>
        public string tbe_code
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_code);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_code, value);
            }
        }

        /// <summary>
        /// The ten generic column fields are declared in ordinal string order, so column10 comes
        /// before column2. Their meaning is not fixed by this class.
        /// </summary>
        public string tbe_column1
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_column1);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_column1, value);
            }
        }

        public string tbe_column10
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_column10);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_column10, value);
            }
        }

        public string tbe_column2
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_column2);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_column2, value);
            }
        }

        public string tbe_column3
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_column3);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_column3, value);
            }
        }

        public string tbe_column4
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_column4);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_column4, value);
            }
        }

        public string tbe_column5
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_column5);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_column5, value);
            }
        }

        public string tbe_column6
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_column6);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_column6, value);
            }
        }

        public string tbe_column7
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_column7);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_column7, value);
            }
        }

        public string tbe_column8
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_column8);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_column8, value);
            }
        }

        public string tbe_column9
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_column9);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_column9, value);
            }
        }

        /// <summary>
        /// This field has no summary. It is stored as a plain string.
        /// </summary>
        public string tbe_column_type
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_column_type);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_column_type, value);
            }
        }

        /// <summary>
        /// Vlag die aangeeft dat deze entity fysiek aangemaakt moet worden.
        /// </summary>
        public bool? tbe_create_flag
        {
            get
            {
                // This is one of several independent flags. The setters do not enforce any
                // combination, such as history requiring create.
                return GetField<bool?>(FenladexTablesVFields.Current.tbe_create_flag);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_create_flag, value);
            }
        }

        /// <summary>
        /// Vlag die aangeeft die deze entity een datum-appending tabel is met een onderliggende history-tabel.
        /// </summary>
        public bool? tbe_create_history_flag
        {
            get
            {
                // This flag is separate from tbe_show_history_flag. Setting one leaves the other
                // as it was.
                return GetField<bool?>(FenladexTablesVFields.Current.tbe_create_history_flag);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_create_history_flag, value);
            }
        }

        /// <summary>
        /// Naam van de gebruiker die de aanmaak van de rij op heeft gedragen.<br />
        /// Wordt in een trigger gezet.
        /// </summary>
        public string tbe_created_by
        {
            get
            {
                // The summary says a trigger sets this. A value assigned here may be replaced once
                // the row is written.
                return GetField<string>(FenladexTablesVFields.Current.tbe_created_by);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_created_by, value);
            }
        }

        /// <summary>
        /// Naam van de functionaliteit waarin de rij is aangemaakt.<br />
        /// Wordt in een trigger gezet.
        /// </summary>
        public string tbe_created_in
        {
            get
            {
                // The summary says a trigger sets this. A value assigned here may be replaced on
                // write.
                return GetField<string>(FenladexTablesVFields.Current.tbe_created_in);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_created_in, value);
            }
        }

        /// <summary>
        /// Vlag die aangeeft dat de tabel primair data bevat.
        /// </summary>
        public string tbe_data_ind
        {
            get
            {
                // The summary describes a flag, but the field is typed as a string rather than
                // bool?. Callers compare text values, not true and false.
                return GetField<string>(FenladexTablesVFields.Current.tbe_data_ind);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_data_ind, value);
            }
        }

        /// <summary>
        /// Datum van het aanmaken van het element.
        /// </summary>
        public DateTime? tbe_date_created
        {
            get
            {
                return GetField<DateTime?>(FenladexTablesVFields.Current.tbe_date_created);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_date_created, value);
            }
        }

        /// <summary>
        /// This field has no summary. It sits beside tbe_date_intrf_last_updated and is set
        /// independently of it.
        /// </summary>
        public DateTime? tbe_date_intrf_created
        {
            get
            {
                return GetField<DateTime?>(FenladexTablesVFields.Current.tbe_date_intrf_created);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_date_intrf_created, value);
            }
        }

        /// <summary>
        /// Datum laatste actie.
        /// </summary>
        public DateTime? tbe_date_intrf_last_updated
        {
            get
            {
                return GetField<DateTime?>(FenladexTablesVFields.Current.tbe_date_intrf_last_updated);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_date_intrf_last_updated, value);
            }
        }

        /// <summary>
        /// Datum van de laatste wijziging van het element.
        /// </summary>
        public DateTime? tbe_date_last_updated
        {
            get
            {
                // The date fields are not filled in automatically by this class. Only an explicit
                // set or the loaded row supplies them.
                return GetField<DateTime?>(FenladexTablesVFields.Current.tbe_date_last_updated);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_date_last_updated, value);
            }
        }

        /// <summary>
        /// Deze kolommen (kommagescheiden lijst) worden gebruikt bij de REF join statement.
        /// </summary>
        public string tbe_default_ref_columns
        {
            get
            {
                // The summary describes a comma-separated list, but it is stored as one string.
                // Splitting and validating the column names is left to the reader.
                return GetField<string>(FenladexTablesVFields.Current.tbe_default_ref_columns);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_default_ref_columns, value);
            }
        }

        /// <summary>
        /// Deze kolommen (kommagescheiden lijst) worden gebruikt bij de SELECT.
        /// </summary>
        public string tbe_default_select_columns
        {
            get
            {
                // This is also a comma-separated list held as a single string. An empty or null
                // value is not replaced by a default here.
                return GetField<string>(FenladexTablesVFields.Current.tbe_default_select_columns);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_default_select_columns, value);
            }
        }

        /// <summary>
        /// Definitie van tabel.
        /// </summary>
        public string tbe_definition
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_definition);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_definition, value);
            }
        }

        /// <summary>
        /// Vlag die aangeeft dat de entity derived wordt (view of query).
        /// </summary>
        public bool? tbe_derived_flag
        {
            get
            {
                return GetField<bool?>(FenladexTablesVFields.Current.tbe_derived_flag);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_derived_flag, value);
            }
        }

        /// <summary>
        /// Benodigde documentatie t.a.v. het element.
        /// </summary>
        public string tbe_documentation
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_documentation);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_documentation, value);
            }
        }

        /// <summary>
        /// Locatie c.q. volledige pad van de documentatie.<br />
        /// Deze wordt gebruikt bij de link in de SENSTOOL diagnostiek.
        /// </summary>
        public string tbe_documentation_l
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_documentation_l);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_documentation_l, value);
            }
        }

        /// <summary>
        /// Voorbeelden van de inhoud van de tabel.<br />
        /// Deze geven een indicatie van de aard van de data in de tabel.
        /// </summary>
        public string tbe_example
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_example);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_example, value);
            }
        }

        /// <summary>
        /// Voorbeelden van de inhoud van de tabel binnen de ingestelde taal.<br />
        /// Deze geven een indicatie van de aard van de data in de tabel.
        /// </summary>
        public string tbe_example_i18n
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_example_i18n);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_example_i18n, value);
            }
        }

        /// <summary>
        /// Vlag die aangeeft dat het element verwijderd mag worden.<br />
        /// Dynamische SQL mag hier doorheen gaan.
        /// </summary>
        public bool? tbe_grant_delete_flag
        {
            get
            {
                // The four grant flags and the mutate flag are stored independently. For example,
                // delete may be true while select is false, and nothing here prevents that.
                return GetField<bool?>(FenladexTablesVFields.Current.tbe_grant_delete_flag);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_grant_delete_flag, value);
            }
        }

        /// <summary>
        /// Vlag die aangeeft dat het element aangemaakt mag worden.<br />
        /// Dynamische SQL mag hier doorheen gaan.
        /// </summary>
        public bool? tbe_grant_insert_flag
        {
            get
            {
                return GetField<bool?>(FenladexTablesVFields.Current.tbe_grant_insert_flag);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_grant_insert_flag, value);
            }
        }

        /// <summary>
        /// Vlag die aangeeft dat naast insert en update ook delete mag worden gebruikt voor wijzigingen.
        /// </summary>
        public bool? tbe_grant_mutate_flag
        {
            get
            {
                // The summary ties this flag to insert and update. The setter does not check
                // tbe_grant_insert_flag or tbe_grant_update_flag.
                return GetField<bool?>(FenladexTablesVFields.Current.tbe_grant_mutate_flag);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_grant_mutate_flag, value);
            }
        }

        /// <summary>
        /// Vlag die aangeeft dat het element gelezen mag worden.<br />
        /// Dynamische SQL mag hier doorheen gaan.
        /// </summary>
        public bool? tbe_grant_select_flag
        {
            get
            {
                return GetField<bool?>(FenladexTablesVFields.Current.tbe_grant_select_flag);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_grant_select_flag, value);
            }
        }

        /// <summary>
        /// Vlag die aangeeft dat het element gewijzigd mag worden.<br />
        /// Dynamische SQL mag hier doorheen gaan.
        /// </summary>
        public bool? tbe_grant_update_flag
        {
            get
            {
                return GetField<bool?>(FenladexTablesVFields.Current.tbe_grant_update_flag);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_grant_update_flag, value);
            }
        }

        /// <summary>
        /// Locatie om icoon van te downloaden.
        /// </summary>
        public string tbe_icon_url
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_icon_url);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_icon_url, value);
            }
        }

        /// <summary>
        /// Identifier van het element.<br />
        /// De applicatie gebruikt deze id en niet de naam/code.<br />
        /// De naam is mede afhankelijk van het algemene automatische naamgeving en customer
        /// onderdelen en dus gevoelig voor eventuele veranderingen. Daarnaast wordt de waarde
        /// getoond in de status- en logregels met als doel deze waarde gebruiker in SENSTOOL
        /// diagnostiek (loggen) te gebruiken in gesprekken met helpdesk.
        /// </summary>
        public decimal? tbe_id
        {
            get
            {
                // Per the summary, the application relies on this id rather than on the name or
                // code, which can change. Joins and lookups should key on this field.
                return GetField<decimal?>(FenladexTablesVFields.Current.tbe_id);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_id, value);
            }
        }

        /// <summary>
        /// Vlag die aangeeft dat de tabel direct vullen via de interface integratie queues.<br />
        /// Bij een waarde 'Y' kan de tabel vanuit de propagatie gevuld worden.
        /// </summary>
        public bool? tbe_is_interface_flag
        {
            get
            {
                // The summary speaks of the value 'Y'. Here the field is a bool?, so that text is
                // converted before it reaches this property.
                return GetField<bool?>(FenladexTablesVFields.Current.tbe_is_interface_flag);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_is_interface_flag, value);
            }
        }

        /// <summary>
        /// Label van het element in het enkelvoud.
        /// </summary>
        public string tbe_label
        {
            get
            {
                // The plain, plural, i18n and _ref label variants are all separate fields.
                // Changing one does not update the others.
                return GetField<string>(FenladexTablesVFields.Current.tbe_label);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_label, value);
            }
        }

        /// <summary>
        /// Label van het element in het meervoud.
        /// </summary>
        public string tbe_label_plural
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_label_plural);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_label_plural, value);
            }
        }

        /// <summary>
        /// Label van het element in het meervoud binnen de ingestelde taal.
        /// </summary>
        public string tbe_label_plural_i18n
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_label_plural_i18n);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_label_plural_i18n, value);
            }
        }

        public string tbe_label_plural_i18n_ref
        {
            get
            {
                // This field has no summary. It is a separate string from tbe_label_plural_i18n
                // and tbe_label_plural_ref.
                return GetField<string>(FenladexTablesVFields.Current.tbe_label_plural_i18n_ref);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_label_plural_i18n_ref, value);
            }
        }

        /// <summary>
        /// Label van het element (of reference) in het meervoud, eentalig.
        /// </summary>
        public string tbe_label_plural_ref
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_label_plural_ref);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_label_plural_ref, value);
            }
        }

        /// <summary>
        /// Label van het element in het enkelvoud, eentalig.
        /// </summary>
        public string tbe_label_singular
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_label_singular);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_label_singular, value);
            }
        }

        /// <summary>
        /// Label van het element in het enkelvoud binnen de ingestelde taal.
        /// </summary>
        public string tbe_label_singular_i18n
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_label_singular_i18n);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_label_singular_i18n, value);
            }
        }

        public string tbe_label_singular_i18n_ref
        {
            get
            {
                // This field has no summary. It is kept apart from the other singular label
                // variants.
                return GetField<string>(FenladexTablesVFields.Current.tbe_label_singular_i18n_ref);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_label_singular_i18n_ref, value);
            }
        }

        /// <summary>
        /// Label van het element (of reference) in het enkelvoud, eentalig.
        /// </summary>
        public string tbe_label_singular_ref
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_label_singular_ref);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_label_singular_ref, value);
            }
        }

        /// <summary>
        /// Naam van het element dat in de OLD versie van het systeem werd gebruikt.
        /// </summary>
        public string tbe_legacy_name
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_legacy_name);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_legacy_name, value);
            }
        }

        /// <summary>
        /// Deze naam wordt ook gebruikt voor de deployment van nieuwe databasestructuren.<br />
        /// Tabel name in upper-case. Voor tabellen die eigendom zijn van de applicatie
        /// wordt deze afgeleid van het veld TBE_NAME. Bij een code &lt; 30 wordt deze
        /// afgeleid met APN_PREFIX en TBE_NAME. Bij een code &gt;= 30 geldt alleen de
        /// TBE_NAME. Het veld TBE_NAME dient dan derhalve conform Oracle
        /// naamgevingsconventies te worden opgesteld.
        /// </summary>
        public string tbe_name
        {
            get
            {
                // The summary explains how the physical table name is derived from this value. For
                // example, with a code below 30 the name is built from APN_PREFIX plus TBE_NAME.
                // That derivation does not happen in this setter.
                return GetField<string>(FenladexTablesVFields.Current.tbe_name);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_name, value);
            }
        }

        /// <summary>
        /// Natural sort-key van het object.<br />
        /// Vooral bedoeld voor 'nette' display.
        /// </summary>
        public string tbe_nk
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_nk);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_nk, value);
            }
        }

        /// <summary>
        /// Aantal records in de derived entity.
        /// </summary>
        public decimal? tbe_number_rows
        {
            get
            {
                // This count applies to the derived entity. It is separate from table_num_rows on
                // the physical entity, and nothing links the two.
                return GetField<decimal?>(FenladexTablesVFields.Current.tbe_number_rows);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_number_rows, value);
            }
        }

        /// <summary>
        /// Naam van het systeem.<br />
        /// Systeem waarvan de waarde / informatie is afgeleid. Deze kolom dient gevuld te
        /// worden indien de doelmodel / tabel informatie bevat die overgenomen wordt vanuit
        /// een ander systeem / database en als doel heeft om als uitgangspunt te worden
        /// opgeslagen. Op basis van deze gegevens kan rapportage extracties doen (naast de
        /// vaste standaard MAP) die deze bronsystemen combineren in één output.<br />
        /// Applicatie - Applicatie waarvan de waarde / informatie is afgeleid.
        /// </summary>
        public string tbe_orig_system_group
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_orig_system_group);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_orig_system_group, value);
            }
        }

        /// <summary>
        /// Naam van de tabel / kolom waarvan de waarde / informatie is afgeleid.
        /// </summary>
        public string tbe_orig_system_reference
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_orig_system_reference);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_orig_system_reference, value);
            }
        }

        /// <summary>
        /// Of tabel fysiek gepartitioneerd mag worden.
        /// </summary>
        public bool? tbe_partition_flag
        {
            get
            {
                return GetField<bool?>(FenladexTablesVFields.Current.tbe_partition_flag);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_partition_flag, value);
            }
        }

        /// <summary>
        /// Identifier van de user-session waarin een rij is aangemaakt.
        /// </summary>
        public string tbe_session_created
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_session_created);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_session_created, value);
            }
        }

        /// <summary>
        /// Identifier van de user-session die de laatste wijziging aan de rij heeft doorgevoerd.
        /// </summary>
        public string tbe_session_updated
        {
            get
            {
                return GetField<string>(FenladexTablesVFields.Current.tbe_session_updated);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_session_updated, value);
            }
        }

        /// <summary>
        /// Vlag die aangeeft dat de geschiedenis van de rij moet worden getoond.
        /// </summary>
        public bool? tbe_show_history_flag
        {
            get
            {
                return GetField<bool?>(FenladexTablesVFields.Current.tbe_show_history_flag);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_show_history_flag, value);
            }
        }

        /// <summary>
        /// Transactie waarin de rij is aangemaakt.
        /// </summary>
        public decimal? tbe_transaction_created
        {
            get
            {
                // Transaction numbers are held as nullable decimals. Null means none is recorded
                // for this row.
                return GetField<decimal?>(FenladexTablesVFields.Current.tbe_transaction_created);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_transaction_created, value);
            }
        }

        /// <summary>
        /// Transactie waarin de rij is gewijzigd.
        /// </summary>
        public decimal? tbe_transaction_updated
        {
            get
            {
                return GetField<decimal?>(FenladexTablesVFields.Current.tbe_transaction_updated);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_transaction_updated, value);
            }
        }

        /// <summary>
        /// Naam van de gebruiker die de laatste wijziging aan de rij heeft doorgevoerd.<br />
        /// Wordt in een trigger gezet.
        /// </summary>
        public string tbe_updated_by
        {
            get
            {
                // The summary says a trigger sets this. An assigned value may be overwritten when
                // the row is saved.
                return GetField<string>(FenladexTablesVFields.Current.tbe_updated_by);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_updated_by, value);
            }
        }

        /// <summary>
        /// Naam van de functionaliteit waarin de laatste wijziging is uitgevoerd.<br />
        /// Wordt in een trigger gezet.
        /// </summary>
        public string tbe_updated_in
        {
            get
            {
                // The summary says a trigger sets this. An assigned value may be overwritten when
                // the row is saved.
                return GetField<string>(FenladexTablesVFields.Current.tbe_updated_in);
            }

            set
            {
                SetField(FenladexTablesVFields.Current.tbe_updated_in, value);
            }
        }
        #endregion
    } // class
} // namespace
