/*
 * Sets up an editable property grid for FenladexInteractionsV records. A shared general category
 * of nine editable fields is built once per type and handed to PropertyGridBase along with this
 * class's full name. Factory supplies the DataContext factory the base works with.
 * ConvertDataItemToEntity handles a null item before deferring to the base. Both overrides pass
 * exceptions to UtilityBase.Current.HandleUnexpectedException rather than letting them escape.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    public class InteractionPropertyGrid : PropertyGridBase<FenladexInteractionsVCollection, FenladexInteractionsVEntity, FenladexInteractionsVFactory, FenladexInteractionsVFields, FenladexInteractionsVRelations>
    {
        /// <summary>
        /// Shared by every instance and filled once by the static constructor, which runs before
        /// the first instance constructor passes it to the base.
        /// </summary>
        private static PropertyCategoryDefinitionCollection cellDefinitions;

        static InteractionPropertyGrid()
        {
            cellDefinitions = new PropertyCategoryDefinitionCollection();
            // Named from embedded resource 32899 and paired with the general translation key; each
            // field below goes in with a null second argument and only the Editable option.
            PropertyCategoryDefinition generalCategory = cellDefinitions.Add(Lookups.EmbeddedStringReader.GetResourceString(32899), DataContext.Current.TranslationKeys.fenladex_general);

            generalCategory.Add(FenladexInteractionsVFields.Current.ian_logon_code, null, PropertyFieldOptions.Editable);
            generalCategory.Add(FenladexInteractionsVFields.Current.ian_module, null, PropertyFieldOptions.Editable);
            generalCategory.Add(FenladexInteractionsVFields.Current.ian_machine, null, PropertyFieldOptions.Editable);
            generalCategory.Add(FenladexInteractionsVFields.Current.ian_query, null, PropertyFieldOptions.Editable);
            generalCategory.Add(FenladexInteractionsVFields.Current.ian_action, null, PropertyFieldOptions.Editable);
            generalCategory.Add(FenladexInteractionsVFields.Current.ian_interaction_number, null, PropertyFieldOptions.Editable);
            generalCategory.Add(FenladexInteractionsVFields.Current.ian_time, null, PropertyFieldOptions.Editable);
            generalCategory.Add(FenladexInteractionsVFields.Current.ian_last_transaction_number, null, PropertyFieldOptions.Editable);
            generalCategory.Add(FenladexInteractionsVFields.Current.ian_sessionid, null, PropertyFieldOptions.Editable);
        }

        /// <summary>
        /// For a constructor ReflectedType is this class, so the base receives
        /// "Draritix.Producer.Windows.Forms.InteractionPropertyGrid".
        /// </summary>
        public InteractionPropertyGrid()
            : base(cellDefinitions, MethodBase.GetCurrentMethod().ReflectedType.FullName)
        {
        }

        public override FenladexInteractionsVFactory Factory
        {
            get { return DataContext.Current.FenladexInteractionsVFactory; }
        }

        public override string HelpTopic
        {
            get { return "draritix_incto_produce_4/t21deccded043fe9550ebdc42db137bd.htm"; }
        }

        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            try
            {
                if (dataItem == null)
                {
                    // A null item yields the filter factory's False filter instead of reaching the
                    // base conversion.
                    return DataContext.Current.FenladexInteractionsVFilterFactory.False;
                }

                return base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception ex)
            {
                bool re = UtilityBase.Current.HandleUnexpectedException(ex, false);
            }

            // Reached only after an exception has gone to the handler, so callers then get null.
            return null;
        }

        /// <summary>
        /// Initialize the document. For example, properties are updated.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                // The starting true is overwritten through the out argument before it is read.
                bool result = true;

                // Verify the required credentials to perform an Update.
                if (UtilityBase.Current.IsUserPrivileged(MethodBase.GetCurrentMethod().ReflectedType.FullName, out result))
                {
                    if (result)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                bool re = UtilityBase.Current.HandleUnexpectedException(ex, false);
            }
        }
    }
}
