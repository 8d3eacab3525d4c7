/*
 * Builds a property grid for language view entities. A static constructor fills one shared
 * category definition with a single general category of seven browsable fields, covering the code,
 * the description, four NLS settings and documentation. None of these fields is tied to a
 * picklist. Each instance hands that definition and the view's name to the base grid, and
 * overrides supply its factory and help topic. Conversion of items and document setup wrap their
 * work in try/catch blocks that pass failures to the shared exception handler instead of throwing.
 */
namespace Draritix.Producer.Windows.Forms
{
    using System;
    using System.Windows.Forms;

    using Draritix.Data;
    using Draritix.Producer.Data;

    /// <summary>
    /// Property grid for Language.
    /// </summary>
    public class LanguagePropertyGrid
        :
            PropertyGridBase<FenladexLanguagesVCollection, FenladexLanguagesVEntity, FenladexLanguagesVFactory, FenladexLanguagesVFields, FenladexLanguagesVRelations>

    {
        /// <summary>
        /// Static and shared: it is built once before the first instance is created, and every
        /// instance passes the same object to its base constructor.
        /// </summary>
        private static PropertyCategoryDefinitionCollection cellDefinitions;

        /// <summary>
        /// Initialize static fields.
        /// </summary>
        static LanguagePropertyGrid()
        {
            #region Create the Categories and fields for the predefined keys

            cellDefinitions = new PropertyCategoryDefinitionCollection();

            {
                // The single category, built from the current-context prefix and the general
                // translation key; the seven fields below are added to it in this order.
                var c1 = cellDefinitions.Add(UtilityBase.ObjectPrefixCurrentContext, Producer.Data.DataContext.Current.TranslationKeys.fenladex_general);
                // Every field here uses the short overload, with no picklist factory or lookup
                // fields.
                c1.Add(

                    FenladexLanguagesVFields.Current.lge_code,
                    null, PropertyFieldOptions.Browsable, null, null, null, null, null
                    );

                c1.Add(

                    FenladexLanguagesVFields.Current.lge_description,
                    null, PropertyFieldOptions.Browsable, null, null, null, null, null
                    );

                // The four lge_oracle_nls fields are added one after another and keep that order
                // within the category.
                c1.Add(

                    FenladexLanguagesVFields.Current.lge_oracle_nls_date_format,
                    null, PropertyFieldOptions.Browsable, null, null, null, null, null
                    );

                c1.Add(

                    FenladexLanguagesVFields.Current.lge_oracle_nls_numeric_chars,
                    null, PropertyFieldOptions.Browsable, null, null, null, null, null
                    );

                c1.Add(

                    FenladexLanguagesVFields.Current.lge_oracle_nls_language,
                    null, PropertyFieldOptions.Browsable, null, null, null, null, null
                    );

                c1.Add(

                    FenladexLanguagesVFields.Current.lge_oracle_nls_territory,
                    null, PropertyFieldOptions.Browsable, null, null, null, null, null
                    );

                c1.Add(

                    FenladexLanguagesVFields.Current.lge_documentation,
                    null, PropertyFieldOptions.Browsable, null, null, null, null, null
                    );
            }

            #endregion
        }

        /// <summary>
        /// Creates an instance of <code>LanguagePropertyGrid</code>.
        /// </summary>
        public LanguagePropertyGrid()
            : base(cellDefinitions, FenladexLanguagesVFields.Current.Name)
        {
        }

        /// <summary>
        /// Returns the data source as an Select oriented instanced.
        /// </summary>
        public override FenladexLanguagesVFactory Factory
        {
            get
            {
                // Fetched from DataContext.Current on every read, with no caching.
                return
                    DataContext.Current.FenladexLanguagesVFactory;
            }
        }

        /// <summary>
        /// The help topic.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                // Constant help topic key for language grids.
                return "LGE_Language";
            }
        }

        #region Override from base

        /// <summary>
        /// Conversion of a dataitem containing an object of <code>FenladexLanguagesVEntity</code>.
        /// </summary>
        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            try
            {
                // A null item returns null and skips the base call.
                if (dataItem == null)
                    return null;

                // Any other item goes through the base conversion as is.
                return
                    // Any other type.
                    base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception ex)
            {
                // Once the handler returns, execution reaches the trailing return null, so a
                // thrown exception and a null item give the same result.
                var d = UtilityBase.Current.HandleUnexpectedException(ex, false);
            }

            return null;
        }

        /// <summary>
        /// Updates the document with item-dependent information.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                bool isPrivileged = false;

                // Privilege check keyed by the view's name, the same name passed to the base
                // constructor.
                bool foundPrivilige =
                    UtilityBase.Current.IsUserPrivileged
                        (
                            FenladexLanguagesVFields.Current.Name,
                            out isPrivileged
                        );
            }
            catch (Exception ex)
            {
                // Failures in the check are passed to the shared handler instead of propagating.
                var d = UtilityBase.Current.HandleUnexpectedException(ex, false);
            }
        }

        #endregion
    }
}
