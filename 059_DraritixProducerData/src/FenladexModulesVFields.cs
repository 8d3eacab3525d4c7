using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Interface Model data for the V_FENLADEX_MODULES view.
    /// </summary>
    public class FenladexModulesVFields : EntityFieldCollection
    {
        #region Instantieer (singleton)

        /// <summary>
        /// Sluit verderder initialisaties uit.
        /// </summary>
        private FenladexModulesVFields()
        {
        }

        /// <summary>
        /// Geeft de huidige instantie.
        /// </summary>
        public static FenladexModulesVFields Current
        {
            get
            {
                // The instance is created lazily on the first read and then reused. Every caller
                // after that shares the same field collection, including anything later assigned
                // to DefaultSelectFields.
                if (current == null)
                {
                    // The private constructor allows construction only here, so Current is the one
                    // way to obtain an instance.
                    current = new FenladexModulesVFields();
                }

                // The same object is returned on every later call, so reference comparisons
                // between results of Current hold.
                return current;
            }
        }

        /// <summary>
        /// Prefix voor de toepassing.
        /// </summary>
        public override string ApplicationPrefix
        {
            get 
            {
                // Application code shared with the change-history table name, which starts with
                // the same prefix in lower case.
                return "EDINFRA";
            }
        }

        /// <summary>
        /// Bepaalt of toevoeging is toegestaan.
        /// </summary>
        public override bool CanInsert
        {
            get 
            { 
                // Always false, because the text "0" converts to zero and the comparison then
                // fails, so inserts are refused for this view. Changing the string to any non-zero
                // number would turn inserts on.
                return (Convert.ToInt32("0") != 0); 
            }
        }

        /// <summary>
        /// Bepaalt of wijziging is toegestaan.
        /// </summary>
        public override bool CanUpdate
        {
            get 
            { 
                // Always false for the same reason as CanInsert, so no row of this view may be
                // updated through this collection.
                return (Convert.ToInt32("0") != 0); 
            }
        }

        /// <summary>
        /// Bepaalt of verwijderen is toegestaan.
        /// </summary>
        public override bool CanDelete
        {
            get 
            { 
                // Always false as well. Together with CanInsert and CanUpdate this keeps the
                // module catalogue read-only through this class.
                return (Convert.ToInt32("0") != 0); 
            }
        }

        /// <summary>
        /// Kolom voor de primaire sleutel.
        /// </summary>
        public override EntityField PK
        {
            get 
            { 
                return pk;
            }
        }

        /// <summary>
        /// Kolom voor de natuurlijke sleutel.
        /// </summary>
        public override EntityField NaturalKeyField
        {
            get 
            {
                // The natural key is the single column mde_nk, not a combination of code columns.
                return mde_nk;
            }
        }

        /// <summary>
        /// Kolom voor de label.
        /// </summary>
        public override EntityField LabelField
        {
            get 
            {
                // Screens show a module by mde_label, and the singular and plural labels below
                // name the entity itself.
                return mde_label;
            }
        }

        /// <summary>
        /// Kolom voor het icoon.
        /// </summary>
        public override EntityField IconField
        {
            get 
            {
                // The icon comes from the column whose trailing code is MDEBMP, even though the
                // column stores a URL.
                return mde_icon_url;
            }
        }

        /// <summary>
        /// The primary key column returned by PK. It is declared here without being assigned in
        /// this class.
        /// </summary>
        private EntityField pk;

        /// <summary>
        /// Backing store for NK. It is declared here without being assigned in this class.
        /// </summary>
        private List<EntityField> _nk;
        /// <summary>
        /// Velden van de natuurlijke sleutel.
        /// </summary>
        public override List<EntityField> NK
        {
            get { return _nk; }
        }

        /// <summary>
        /// Backing store for FreeFields. It is declared here without being assigned in this class.
        /// </summary>
        private List<EntityField> _freeFields;
        /// <summary>
        /// Vrije velden
        /// </summary>
        public override List<EntityField> FreeFields
        {
            get { return _freeFields; }
        }

        /// <summary>
        /// Veld voor de datum aanmaak.
        /// </summary>
        public override EntityField AuditDateCreated
        {
            get 
            {
                return mde_date_created;
            }
        }

         /// <summary>
        /// Veld voor de toevoeging in scherm.
        /// </summary>
        public override EntityField AuditCreatedIn
        {
            get 
            {
                return mde_created_in;
            }
        }

       /// <summary>
        /// Veld voor de toevoeging door gebruiker.
        /// </summary>
        public override EntityField AuditCreatedBy
        {
            get 
            {
                return mde_created_by;
            }
        }

        /// <summary>
        /// Veld voor de actie code toevoeging.
        /// </summary>
        public override EntityField AuditTransactionCreated
        {
            get 
            {
                return mde_transaction_created;
            }
        }

        /// <summary>
        /// Veld voor de sessie toevoeging.
        /// </summary>
        public override EntityField AuditSessionCreated
        {
            get 
            {
                return mde_session_created;
            }
        }

        /// <summary>
        /// Veld voor de datum laatste wijziging.
        /// </summary>
        public override EntityField AuditDateLastUpdated
        {
            get 
            {
                // Maps to the column for the date of the last change.
                return mde_date_last_updated;
            }
        }

        /// <summary>
        /// Veld voor de wijziging in scherm.
        /// </summary>
        public override EntityField AuditLastUpdatedIn
        {
            get 
            {
                // The property and column names differ here: AuditLastUpdatedIn maps to
                // mde_updated_in.
                return mde_updated_in;
            }
        }

        /// <summary>
        /// Veld voor de gebruikersnaam die de wijziging heeft aangebracht.
        /// </summary>
        public override EntityField AuditLastUpdatedBy
        {
            get 
            {
                // The property and column names differ here: AuditLastUpdatedBy maps to
                // mde_updated_by.
                return mde_updated_by;
            }
        }

        /// <summary>
        /// Veld voor de actie code wijziging.
        /// </summary>
        public override EntityField AuditTransactionLastUpdated
        {
            get 
            {
                // The property and column names differ here: AuditTransactionLastUpdated maps to
                // mde_transaction_updated.
                return mde_transaction_updated;
            }
        }

        /// <summary>
        /// Veld voor de sessie wijziging.
        /// </summary>
        public override EntityField AuditSessionLastUpdated
        {
            get 
            {
                return mde_session_updated;
            }
        }

        /// <summary>
        /// Veld voor de datum ontstaan in interface.
        /// </summary>
        public override EntityField AuditDateInterfaceCreated
        {
            get 
            {
                // These interface dates are kept apart from the ordinary creation and change
                // dates. They record when the row was first delivered through the interface.
                return mde_date_intrf_created;
            }
        }

        /// <summary>
        /// Veld voor de datum wijzigen in interface.
        /// </summary>
        public override EntityField AuditDateInterfaceLastUpdated
        {
            get 
            {
                // Maps to the column for the date the row was last changed through the interface.
                return mde_date_intrf_last_updated;
            }
        }

        /// <summary>
        /// Veld voor de datatype van de kolom.
        /// </summary>
        public override EntityField FreeColumnType
        {
            get 
            {
                // Gives the data type of the free columns, for example Text or Code.
                return mde_column_type;
            }
        }

        /// <summary>
        /// Kolom prefix voor vrije kolommen in FENLADEX.
        /// </summary>
        public override string FreeColumnPrefix
        {
            get 
            {
                // Kept equal to TableShortKey. The free columns are mde_column1 to mde_column10,
                // and their data type is read from mde_column_type.
                return "MDE";
            }
        }

        /// <summary>
        /// De field for the original system group.
        /// </summary>
        public override EntityField AuditOrigSystemGroup {
            get 
            {
                // Together with AuditOrigSystemReference this links a row to the outside system it
                // came from. The reference column is labelled UUID.
                return mde_orig_system_group;
            }
        }

        /// <summary>
        /// De field for the original system reference.
        /// </summary>
        public override EntityField AuditOrigSystemReference {
            get 
            {
                return mde_orig_system_reference;
            }
        }

        /// <summary>
        /// Geef naam van de tabel.
        /// </summary>
        public override string TableName
        {
            get 
            { 
                // The name is lower case and ends in "_v", which marks the source as a view rather
                // than a base table.
                return "fenladex_modules_v";
            }
        }

        /// <summary>
        /// Geef afkorting van de tabel.
        /// </summary>
        public override string TableShortKey
        {
            get 
            { 
                // The short key matches FreeColumnPrefix and the "mde_" start of most column
                // names. Columns starting with "apn_", "man_" or "mle_" come from other sources
                // joined into the view.
                return "MDE";
            }
        }

        /// <summary>
        /// Geef naam van de tijdreiskopietabel.
        /// </summary>
        public override string TimeTravelTableName
        {
            get 
            { 
                // Change history for this view is kept in the shared table of the EDINFRA
                // application rather than in a table named after the view.
                return "edinfra_mutaties_b";
            }
        }

        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Geef de default select velden.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get
            {
                return defaultSelectFields;
            }
            // Protected, so only this class or a subclass can replace the default selection.
            // Because the instance is shared, a replacement affects every caller.
            protected set 
            {
                // No copy is made, so the collection passed in is kept as it is.
                defaultSelectFields = value;
            }
        }

        /// <summary>
        /// Documentatie van de entiteit.
        /// </summary>
        public override string Documentation
        {
            get 
            {
                // A single dash is returned as a placeholder, meaning no documentation text is
                // filled in.
                return "-";
            }
        }

        /// <summary>
        /// Voorbeeld van de entiteit.
        /// </summary>
        public override string Example
        {
            get 
            {
                // A single dash is returned as a placeholder, meaning no example is filled in.
                return "-";
            }
        }

        /// <summary>
        /// Enkelvoud voor de entiteit
        /// </summary>
        public override string LabelSingular
        {
            get 
            {
                // Display label for one row. LabelPlural gives the form used for lists.
                return "Module";
            }
        }

        /// <summary>
        /// Meervoud voor de entiteit.
        /// </summary>
        public override string LabelPlural
        {
            get 
            {
                return "Modules";
            }
        }
        #endregion

        /// <summary>
        /// Backing store for the shared instance. It stays null until Current is first read.
        /// </summary>
        private static FenladexModulesVFields current;

        /// <summary>
        /// Toepassingscode (TOEPASSING)
        /// </summary>
        public EntityField apn_code
        {
            // Every column property below looks its field up in the base collection by its exact
            // column name. A name that differs from the view column in spelling or case depends
            // entirely on how the indexer resolves names.
            get { return this["apn_code"]; }
        }

        /// <summary>
        /// Reeds opgezet (J/N) (RS)
        /// </summary>
        public EntityField apn_deployed_flag
        {
            get { return this["apn_deployed_flag"]; }
        }

        /// <summary>
        /// Id (ID)
        /// </summary>
        public EntityField apn_id
        {
            get { return this["apn_id"]; }
        }

        /// <summary>
        /// Naam (NAAM)
        /// </summary>
        public EntityField apn_name
        {
            get { return this["apn_name"]; }
        }

        /// <summary>
        /// Prefix (PRE)
        /// </summary>
        public EntityField apn_prefix
        {
            get { return this["apn_prefix"]; }
        }

        /// <summary>
        /// Aanpassingen toegestaan (B/N) (MANUAPN)
        /// </summary>
        public EntityField man_apn_changes_allowed_flag
        {
            get { return this["man_apn_changes_allowed_flag"]; }
        }

        /// <summary>
        /// Automatisch aangevult (J/N) (MDEAUT)
        /// </summary>
        public EntityField mde_autocompleted_flag
        {
            get { return this["mde_autocompleted_flag"]; }
        }

        /// <summary>
        /// Binaire Code (VOLGEND BSNR) (MDEBIN)
        /// </summary>
        public EntityField mde_binary_code
        {
            get { return this["mde_binary_code"]; }
        }

        /// <summary>
        /// Code (CODE)
        /// </summary>
        public EntityField mde_code
        {
            get { return this["mde_code"]; }
        }

        /// <summary>
        /// Columnnaam 1 (COL1)
        /// </summary>
        public EntityField mde_column1
        {
            get { return this["mde_column1"]; }
        }

        /// <summary>
        /// Columnnaam 10 (COL10)
        /// </summary>
        public EntityField mde_column10
        {
            get { return this["mde_column10"]; }
        }

        /// <summary>
        /// Columnnaam 2 (COL2)
        /// </summary>
        public EntityField mde_column2
        {
            get { return this["mde_column2"]; }
        }

        /// <summary>
        /// Columnnaam 3 (COL3)
        /// </summary>
        public EntityField mde_column3
        {
            get { return this["mde_column3"]; }
        }

        /// <summary>
        /// Columnnaam 4 (COL4)
        /// </summary>
        public EntityField mde_column4
        {
            get { return this["mde_column4"]; }
        }

        /// <summary>
        /// Columnnaam 5 (COL5)
        /// </summary>
        public EntityField mde_column5
        {
            get { return this["mde_column5"]; }
        }

        /// <summary>
        /// Columnnaam 6 (COL6)
        /// </summary>
        public EntityField mde_column6
        {
            get { return this["mde_column6"]; }
        }

        /// <summary>
        /// Columnnaam 7 (COL7)
        /// </summary>
        public EntityField mde_column7
        {
            get { return this["mde_column7"]; }
        }

        /// <summary>
        /// Columnnaam 8 (COL8)
        /// </summary>
        public EntityField mde_column8
        {
            get { return this["mde_column8"]; }
        }

        /// <summary>
        /// Columnnaam 9 (COL9)
        /// </summary>
        public EntityField mde_column9
        {
            get { return this["mde_column9"]; }
        }

        /// <summary>
        /// Datatype (Text/Code/...) (COLTYP)
        /// </summary>
        public EntityField mde_column_type
        {
            get { return this["mde_column_type"]; }
        }

        /// <summary>
        /// Records aanmaken (J/N) (MDECRE)
        /// </summary>
        public EntityField mde_create_flag
        {
            get { return this["mde_create_flag"]; }
        }

        /// <summary>
        /// Toevoeging esnr. (ADD SNR) (MDEADU)
        /// </summary>
        public EntityField mde_created_by
        {
            // Despite the comment above, this column is used as AuditCreatedBy.
            get { return this["mde_created_by"]; }
        }

        /// <summary>
        /// Toevoeging in scherm (ADD SCR) (MDEKLE)
        /// </summary>
        public EntityField mde_created_in
        {
            get { return this["mde_created_in"]; }
        }

        /// <summary>
        /// Toevoeging op datum (ADD) (MDEKLD)
        /// </summary>
        public EntityField mde_date_created
        {
            get { return this["mde_date_created"]; }
        }

        /// <summary>
        /// Datum aangevoerd (MDEITD)
        /// </summary>
        public EntityField mde_date_intrf_created
        {
            get { return this["mde_date_intrf_created"]; }
        }

        /// <summary>
        /// Datum gewijzigd in interface (MDEITU)
        /// </summary>
        public EntityField mde_date_intrf_last_updated
        {
            get { return this["mde_date_intrf_last_updated"]; }
        }

        /// <summary>
        /// Wijziging esnr. (CHG SNR) (MDEGWU)
        /// </summary>
        public EntityField mde_date_last_updated
        {
            // Despite the comment above, this column is used as AuditDateLastUpdated.
            get { return this["mde_date_last_updated"]; }
        }

        /// <summary>
        /// Definitie (VOLGEND BSNR) (MDEDEF)
        /// </summary>
        public EntityField mde_definition
        {
            get { return this["mde_definition"]; }
        }

        /// <summary>
        /// Omschrijving (MDEOMS)
        /// </summary>
        public EntityField mde_description
        {
            get { return this["mde_description"]; }
        }

        /// <summary>
        /// Omschrijving i18n (MDEOML)
        /// </summary>
        public EntityField mde_description_i18n
        {
            get { return this["mde_description_i18n"]; }
        }

        /// <summary>
        /// Documentatie (VOLGEND BSNR) (MDEDOC)
        /// </summary>
        public EntityField mde_documentation
        {
            get { return this["mde_documentation"]; }
        }

        /// <summary>
        /// Icoon URL (MDEBMP)
        /// </summary>
        public EntityField mde_icon_url
        {
            get { return this["mde_icon_url"]; }
        }

        /// <summary>
        /// Id (MDEID)
        /// </summary>
        public EntityField mde_id
        {
            // Row id of the module itself. The fields apn_id and mle_id are ids from the joined
            // sources.
            get { return this["mde_id"]; }
        }

        /// <summary>
        /// Implementatienaam (IMPLTN)
        /// </summary>
        public EntityField mde_implementation_name
        {
            get { return this["mde_implementation_name"]; }
        }

        /// <summary>
        /// Label (LABEL)
        /// </summary>
        public EntityField mde_label
        {
            get { return this["mde_label"]; }
        }

        /// <summary>
        /// Legacy naam (VOLGEND BSNR) (MDELEG)
        /// </summary>
        public EntityField mde_legacy_name
        {
            get { return this["mde_legacy_name"]; }
        }

        /// <summary>
        /// Natuurlijke sleutel (NK)
        /// </summary>
        public EntityField mde_nk
        {
            get { return this["mde_nk"]; }
        }

        /// <summary>
        /// Externe systeemgroep (GROUP)
        /// </summary>
        public EntityField mde_orig_system_group
        {
            get { return this["mde_orig_system_group"]; }
        }

        /// <summary>
        /// Externe systeemnummer (UUID)
        /// </summary>
        public EntityField mde_orig_system_reference
        {
            get { return this["mde_orig_system_reference"]; }
        }

        /// <summary>
        /// Sessienummer toevoeging (JOBADD)
        /// </summary>
        public EntityField mde_session_created
        {
            get { return this["mde_session_created"]; }
        }

        /// <summary>
        /// Sessienummer wijziging (JOBCHG)
        /// </summary>
        public EntityField mde_session_updated
        {
            get { return this["mde_session_updated"]; }
        }

        /// <summary>
        /// Bron code (MDEHUI)
        /// </summary>
        public EntityField mde_source_code
        {
            get { return this["mde_source_code"]; }
        }

        /// <summary>
        /// Actie code toevoeging (MDEADC)
        /// </summary>
        public EntityField mde_transaction_created
        {
            get { return this["mde_transaction_created"]; }
        }

        /// <summary>
        /// Actie code wijziging (MDEGWC)
        /// </summary>
        public EntityField mde_transaction_updated
        {
            get { return this["mde_transaction_updated"]; }
        }

        /// <summary>
        /// Wijziging gebruiker (CHG USR) (MDEKWU)
        /// </summary>
        public EntityField mde_updated_by
        {
            get { return this["mde_updated_by"]; }
        }

        /// <summary>
        /// Wijziging in scherm (CHG SCR) (MDEKLW)
        /// </summary>
        public EntityField mde_updated_in
        {
            get { return this["mde_updated_in"]; }
        }

        /// <summary>
        /// Volgende Code (VOLGEND BSNR) (MDEVLG)
        /// </summary>
        public EntityField mde_volledige_code
        {
            // The column name mixes languages and is used as it stands. Renaming it here breaks
            // the lookup against the view.
            get { return this["mde_volledige_code"]; }
        }

        /// <summary>
        /// Module code (CODE)
        /// </summary>
        public EntityField mle_code
        {
            get { return this["mle_code"]; }
        }

        /// <summary>
        /// Omschrijving (OMSCHRIJVING) (MLEOMS)
        /// </summary>
        public EntityField mle_description
        {
            get { return this["mle_description"]; }
        }

        /// <summary>
        /// Id (MLEID)
        /// </summary>
        public EntityField mle_id
        {
            get { return this["mle_id"]; }
        }
    }
}
