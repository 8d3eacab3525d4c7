/*
 * Builds a property grid for index view entities. A static constructor creates one shared category
 * definition per type, holding a single general category with five browsable fields. Two of those
 * fields are tied to picklist factories. Every instance passes that shared definition and the
 * view's name to the base grid, and supplies its factory and help topic through overrides. Item
 * conversion and document setup wrap base or utility calls in try/catch and send any exception to
 * the shared handler, so none escapes these methods.
 */
namespace Draritix.Producer.Windows.Forms
{
    using System;
    using System.Windows.Forms;

    using Draritix.Data;
    using Draritix.Producer.Data;

    /// <summary>
    /// Property grid for Index.
    /// </summary>
    public class IndexPropertyGrid
        :
            PropertyGridBase<FenladexIndexesVCollection, FenladexIndexesVEntity, FenladexIndexesVFactory, FenladexIndexesVFields, FenladexIndexesVRelations>

    {
        /// <summary>
        /// Shared by all instances of this grid: it is filled once in the static constructor and
        /// handed to every base constructor call, so any change made to it affects every grid of
        /// this type.
        /// </summary>
        private static PropertyCategoryDefinitionCollection cellDefinitions;

        /// <summary>
        /// Initialize static fields.
        /// </summary>
        static IndexPropertyGrid()
        {
            #region Create the Categories and fields for the predefined keys

            cellDefinitions = new PropertyCategoryDefinitionCollection();

            {
                // The only category in this grid, keyed by the current-context prefix and the
                // general translation key; every field added below lands in it, in the order
                // written.
                var c1 = cellDefinitions.Add(UtilityBase.ObjectPrefixCurrentContext, Producer.Data.DataContext.Current.TranslationKeys.fenladex_general);
                // tbe_code uses the longer overload, which also passes the tbe picklist factory
                // followed by its label and code fields, so the field is linked to that picklist.
                c1.Add(

                    FenladexIndexesVFields.Current.tbe_code,
                    null, PropertyFieldOptions.Browsable, null, null, null, null, null,
                    Producer.Data.DataContext.Current.FenladexTbePicklistRFactory, Producer.Data.FenladexTbePicklistRFields.Current.tbe_label, Producer.Data.FenladexTbePicklistRFields.Current.tbe_code, null, null, false
                    );

                // apn_code is linked the same way, to the apn picklist factory and its label and
                // code fields.
                c1.Add(

                    FenladexIndexesVFields.Current.apn_code,
                    null, PropertyFieldOptions.Browsable, null, null, null, null, null,
                    Producer.Data.DataContext.Current.FenladexApnPicklistRFactory, Producer.Data.FenladexApnPicklistRFields.Current.apn_label, Producer.Data.FenladexApnPicklistRFields.Current.apn_code, null, null, false
                    );

                // The remaining fields use the short overload, with no picklist factory.
                c1.Add(

                    FenladexIndexesVFields.Current.idx_name,
                    null, PropertyFieldOptions.Browsable, null, null, null, null, null
                    );

                c1.Add(

                    FenladexIndexesVFields.Current.idx_unique_flag,
                    null, PropertyFieldOptions.Browsable, null, null, null, null, null
                    );

                c1.Add(
                    FenladexIndexesVFields.Current.idx_create_flag,
                    null, PropertyFieldOptions.Browsable, null, null, null, null, null
                    );
            }

            #endregion
        }

        /// <summary>
        /// Creates an instance of <code>IndexPropertyGrid</code>.
        /// </summary>
        public IndexPropertyGrid()
            : base(cellDefinitions, FenladexIndexesVFields.Current.Name)
        {
        }

        /// <summary>
        /// Returns the data source as an Select oriented instanced.
        /// </summary>
        public override FenladexIndexesVFactory Factory
        {
            // Read from DataContext.Current on each access rather than cached, so it follows
            // whatever context is current at the time.
            get
            {
                return
                    DataContext.Current.FenladexIndexesVFactory;
            }
        }

        /// <summary>
        /// The help topic.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                // Fixed help topic key for this grid.
                return "IDX_Index";
            }
        }

        #region Override from base

        /// <summary>
        /// Conversion of a dataitem containing an object of <code>FenladexIndexesVEntity</code>.
        /// </summary>
        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            try
            {
                // A null item gives null straight away, without calling the base conversion.
                if (dataItem == null)
                    return null;

                // Every non-null item is handed to the base conversion unchanged.
                return
                    // Any other type.
                    base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception ex)
            {
                // After the handler runs, control falls through to the final return, so a failed
                // conversion also yields null.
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

                // Privilege lookup keyed by the view's name, the same name passed to the base
                // constructor.
                bool foundPrivilige =
                    UtilityBase.Current.IsUserPrivileged
                        (
                            FenladexIndexesVFields.Current.Name,
                            out isPrivileged
                        );
            }
            catch (Exception ex)
            {
                // Any exception from the lookup goes to the shared handler and is not rethrown.
                var d = UtilityBase.Current.HandleUnexpectedException(ex, false);
            }
        }

        #endregion
    }
}
