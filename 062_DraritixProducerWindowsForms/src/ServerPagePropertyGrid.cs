/*
 * Sets up an editable property grid for FenladexServerPagesV records, with the same structure as
 * the other grids. A shared general category is built once per type and passed to PropertyGridBase
 * with this class's full name. Factory supplies the DataContext factory, and
 * ConvertDataItemToEntity maps a null item to a False filter before deferring to the base.
 * Exceptions are passed to UtilityBase.Current.HandleUnexpectedException.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    public class ServerPagePropertyGrid : PropertyGridBase<FenladexServerPagesVCollection, FenladexServerPagesVEntity, FenladexServerPagesVFactory, FenladexServerPagesVFields, FenladexServerPagesVRelations>
    {
        /// <summary>
        /// Built once by the static constructor and reused by every instance.
        /// </summary>
        private static PropertyCategoryDefinitionCollection cellDefinitions;

        static ServerPagePropertyGrid()
        {
            cellDefinitions = new PropertyCategoryDefinitionCollection();
            PropertyCategoryDefinition generalCategory = cellDefinitions.Add(Lookups.EmbeddedStringReader.GetResourceString(32899), DataContext.Current.TranslationKeys.fenladex_general);

            // Only apn_code gets the extra arguments: the picklist factory plus its apn_label and
            // apn_code fields; the other four fields take just the Editable option.
            generalCategory.Add(FenladexServerPagesVFields.Current.apn_code, null, PropertyFieldOptions.Editable, null, null, null, null, null, DataContext.Current.FenladexApnPicklistRFactory, FenladexApnPicklistRFields.Current.apn_label, FenladexApnPicklistRFields.Current.apn_code);
            generalCategory.Add(FenladexServerPagesVFields.Current.spe_code, null, PropertyFieldOptions.Editable);
            generalCategory.Add(FenladexServerPagesVFields.Current.spe_description, null, PropertyFieldOptions.Editable);
            generalCategory.Add(FenladexServerPagesVFields.Current.spe_specification, null, PropertyFieldOptions.Editable);
            generalCategory.Add(FenladexServerPagesVFields.Current.spe_documentation, null, PropertyFieldOptions.Editable);
        }

        /// <summary>
        /// ReflectedType here is this class, giving
        /// "Draritix.Producer.Windows.Forms.ServerPagePropertyGrid" as the base's name.
        /// </summary>
        public ServerPagePropertyGrid()
            : base(cellDefinitions, MethodBase.GetCurrentMethod().ReflectedType.FullName)
        {
        }

        public override FenladexServerPagesVFactory Factory
        {
            get { return DataContext.Current.FenladexServerPagesVFactory; }
        }

        public override string HelpTopic
        {
            get { return "Draritix_SP_Producer/teb9925420021478caa5000c2e877c181.htm"; }
        }

        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            try
            {
                if (dataItem == null)
                {
                    // Null input short-circuits to the False filter, so the base conversion never
                    // sees null.
                    return DataContext.Current.FenladexServerPagesVFilterFactory.False;
                }

                return base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception ex)
            {
                bool re = UtilityBase.Current.HandleUnexpectedException(ex, false);
            }

            // Only reached when the try block threw and the handler returned.
            return null;
        }

        /// <summary>
        /// Initialize the document. For example, properties are updated.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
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
