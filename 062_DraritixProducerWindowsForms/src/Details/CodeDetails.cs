/*
 * Configures the generic DetailsBase for code records from the codes view, following the same
 * pattern as AttributeRuleDetails. A static constructor builds one shared cell definition
 * collection, and each instance passes it with the code securable constant to the base class. The
 * overrides supply the edit and summary forms, a help topic, an icon and a privilege lookup in
 * InitializeDocument.
 */
using System;
using System.Drawing;

using Draritix.Data.Querying;
using Draritix.Producer.Data;
using Draritix.Data;
using Draritix.Producer.Encapsulation;
using Draritix.Producer.Windows.Forms.Diagnostics;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms.Details
{
    /// <summary>
    /// Code Details
    /// </summary>
    public class CodeDetails
        : DetailsBase
            <FenladexCodesVCollection,
                FenladexCodesVEntity,
                FenladexCodesVFactory,
                FenladexCodesVFields,
                FenladexCodesVRelations>
    {
        /// <summary>
        /// Shared by every CodeDetails instance and filled once by the static constructor.
        /// </summary>
        private static DetailsCellDefinitionCollection
            cellDefinitions;

        /// <summary>
        /// Builds five fields in one column of the default group: apn_code, cde_code and
        /// cde_description are Mandatory, while the icon URL and documentation use Memo.
        /// </summary>
        static CodeDetails()
        {
            cellDefinitions =
                new DetailsCellDefinitionCollection();

            DetailsColumnDefinition
                group0001ColumnDefinition =
                    cellDefinitions.DefaultGroup.Add();

            // Fields are added in call order; every argument apart from the field and the option
            // is null.
            group0001ColumnDefinition.Add(
                FenladexCodesVFields.Current.apn_code,
                null, null,
                DetailsFieldOptions.Mandatory,
                null, null, null, null, null, null, null, null);
            group0001ColumnDefinition.Add(
                FenladexCodesVFields.Current.cde_code,
                null, null,
                DetailsFieldOptions.Mandatory,
                null, null, null, null, null, null, null, null);
            group0001ColumnDefinition.Add(
                FenladexCodesVFields.Current.cde_description,
                null, null,
                DetailsFieldOptions.Mandatory,
                null, null, null, null, null, null, null, null);
            // Only the icon URL and documentation carry Memo, and neither is flagged Mandatory.
            group0001ColumnDefinition.Add(
                FenladexCodesVFields.Current.cde_icon_url,
                null, null,
                DetailsFieldOptions.Memo,
                null, null, null, null, null, null, null, null);
            group0001ColumnDefinition.Add(
                FenladexCodesVFields.Current.cde_documentation,
                null, null,
                DetailsFieldOptions.Memo,
                null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Relies on the static constructor having filled cellDefinitions, which the runtime
        /// guarantees before this constructor runs.
        /// </summary>
        public CodeDetails()
            : base(
                cellDefinitions,
                SecurableConstants.SIC_CODE)
        {
        }

        public override string HelpTopic => "Code";

#pragma warning disable 1591
        /// <summary>
        /// Each call builds a new CodeEditForm; CreateSummaryForm below does the same with
        /// CodeSummaryForm.
        /// </summary>
        protected override IDetailsEditBaseForm CreateEditForm()
        {
            return new CodeEditForm();
        }

        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new CodeSummaryForm();
        }

        /// <summary>
        /// Checks the privilege for SIC_CODE, the same constant passed in the constructor.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                bool
                    canSelect = false;

                bool
                    privileged =
                        UtilityBase.Current.IsUserPrivileged(
                            SecurableConstants.SIC_CODE,
                            out canSelect);
            }
            catch (Exception @ex)
            {
                // Exceptions are passed to the shared handler tagged with SIC_DESIGN and are not
                // rethrown here.
                bool
                    handled =
                        UtilityBase.Current.HandleUnexpectedException(
                            @ex,
                            false,
                            null,
                            false,
                            SecurableConstants.SIC_DESIGN);
            }
        }
#pragma warning restore 1591

#pragma warning disable 1591
        /// <summary>
        /// Small icon for code details, read from the Resources class.
        /// </summary>
        public override Image IconSmall => Resources.code_16;
#pragma warning restore 1591
    }
}
