/*
 * Defines a details view for a settings record by building, once per process, a single column of
 * cell definitions for thirteen settings fields, each with display options read from embedded
 * data. The instance constructor hands that shared collection and an embedded string to the base
 * class. Overrides supply the help topic, the small icon, and new edit and summary forms.
 * InitializeDocument runs a privilege check and routes any exception to the shared
 * unexpected-exception handler.
 */
using Draritix.Data;
using Draritix.Producer.Data;
using Lookups;
using System;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms.Details
{
    public class SettingsDetails : DetailsBase<FenladexSettingsVCollection, FenladexSettingsVEntity, FenladexSettingsVFactory, FenladexSettingsVFields, FenladexSettingsVRelations>
    {
        /// <summary>
        /// Shared by every instance and filled by the static constructor before the first instance
        /// is built, so all settings views use the same definitions.
        /// </summary>
        private static DetailsCellDefinitionCollection cellDefinitions;

        static SettingsDetails()
        {
            cellDefinitions = new DetailsCellDefinitionCollection();
            // Every field goes into one column of the default group, and the order of the Add
            // calls below sets the order in which the fields appear.
            var column = cellDefinitions.DefaultGroup.Add();

            // Each field's options are an embedded integer cast to DetailsFieldOptions, and the
            // offsets step by four per field (49444, 49448, 49452, …). The trailing nulls leave
            // the other cell settings unset.
            column
                .Add(FenladexSettingsVFields.Current.stg_shared_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49444),
                    null, null, null, null, null, null, null, null);

            column
                .Add(FenladexSettingsVFields.Current.stg_register_ian_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49448),
                    null, null, null, null, null, null, null, null);

            column
                .Add(FenladexSettingsVFields.Current.stg_register_tan_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49452),
                    null, null, null, null, null, null, null, null);

            column
                .Add(FenladexSettingsVFields.Current.stg_max_age_password_days, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49456),
                    null, null, null, null, null, null, null, null);

            column
                .Add(FenladexSettingsVFields.Current.stg_authentication_order, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49460),
                    null, null, null, null, null, null, null, null);

            column
                .Add(FenladexSettingsVFields.Current.stg_ldap_dn_system, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49464),
                    null, null, null, null, null, null, null, null);

            column
                .Add(FenladexSettingsVFields.Current.stg_ldap_dn, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49468),
                    null, null, null, null, null, null, null, null);

            column
                .Add(FenladexSettingsVFields.Current.stg_ldap_host, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49472),
                    null, null, null, null, null, null, null, null);

            column
                .Add(FenladexSettingsVFields.Current.stg_ldap_port, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49476),
                    null, null, null, null, null, null, null, null);

            column
                .Add(FenladexSettingsVFields.Current.stg_ldap_ssl_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49480),
                    null, null, null, null, null, null, null, null);

            column
                .Add(FenladexSettingsVFields.Current.stg_ldap_wallet_file, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49484),
                    null, null, null, null, null, null, null, null);

            column
                .Add(FenladexSettingsVFields.Current.stg_ldap_wallet_pwd, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49488),
                    null, null, null, null, null, null, null, null);

            column
                .Add(FenladexSettingsVFields.Current.stg_logon_message, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49492),
                    null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// The same embedded string is passed to the base here and to the privilege check in
        /// InitializeDocument, so the two stay tied to one key.
        /// </summary>
        public SettingsDetails()
            : base(cellDefinitions, EmbeddedStringReader.ReadString(44389))
        {
        }

        public override string HelpTopic
        {
            // The topic text is read from embedded strings on every access rather than stored in a
            // field.
            get { return EmbeddedStringReader.ReadString(67656); }
        }

        /// <summary>
        /// Each call returns a new form instance, so no edit state carries over between openings.
        /// </summary>
        protected override IDetailsEditBaseForm CreateEditForm()
        {
            return new SettingsEditForm();
        }

        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new SettingsSummaryForm();
        }

        protected override void InitializeDocument()
        {
            // An exception from the privilege check is caught here and given to the shared
            // handler, so it does not propagate out of document initialisation.
            try
            {
                var bUserIsPriviledged = EmbeddedDataReader.ReadInt32(49432) != 0;
                var bUserIsPriviledged1 = UtilityBase.Current.IsUserPrivileged(EmbeddedStringReader.ReadString(44389), out bUserIsPriviledged);
            }
            catch (Exception exception)
            {
                // Both boolean arguments come from embedded integers, where any nonzero value
                // means true; the exception itself is passed through unchanged.
                var bHandled = UtilityBase.Current.HandleUnexpectedException(exception, EmbeddedDataReader.ReadInt32(49436) != 0, null, EmbeddedDataReader.ReadInt32(49440) != 0, StringHolder.Value);
            }
        }

        public override System.Drawing.Image IconSmall
        {
            // The icon comes from the project's compiled resources rather than from embedded data.
            get { return Properties.Resources.settings_16; }
        }
    }
}
