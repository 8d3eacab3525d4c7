/*
 * Defines a details editor for glossary records by typing the generic DetailsEditBase with the
 * glossary view's collection, entity, factory, fields and relations classes. A static constructor
 * builds one shared layout of six editable fields, two of which are chosen from picklists: the apn
 * code from a picklist table and the language code from a languages view. A filter callback
 * narrows the language picklist to the apn code of the item being edited, so the apn code already
 * on the item decides which languages are offered. The remaining overrides supply the help topic
 * and the icon, convert a data item while tolerating null, and run a privilege check on
 * initialization.
 */
using System;
using System.Drawing;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Edit glossary details.
    /// </summary>
    public class GlossaryEdit : DetailsEditBase<FenladexGlossariesVCollection, FenladexGlossariesVEntity, FenladexGlossariesVFactory, FenladexGlossariesVFields, FenladexGlossariesVRelations>
    {
        /// <summary>
        /// Shared by every GlossaryEdit instance and assigned only in the static constructor, which
        /// runs once before the type is first used.
        /// </summary>
        private static DetailsEditCellDefinitionCollection cellDefinitions;

        #region Static constructors

        static GlossaryEdit()
        {
            cellDefinitions = new DetailsEditCellDefinitionCollection();

            DetailsEditColumnDefinition defaultColumnDefinition;
            defaultColumnDefinition = cellDefinitions.DefaultGroup.Add();

            // Besides the option set shared by all six fields, this field takes a PicklistOptions
            // built on the apn picklist factory with its label and code fields, so its value is
            // chosen from that table.
            defaultColumnDefinition.Add(
                FenladexGlossariesVFields.Current.apn_code,
                null,
                null,
                null,
                DetailsEditFieldOptions.Read | DetailsEditFieldOptions.Insert | DetailsEditFieldOptions.Update | DetailsEditFieldOptions.HighlightWhenOutOfRange,
                null,
                null,
                null,
                null,
                null,
                null,
                false,
                null,
                new PicklistOptions(
                    DataContext.Current.FenladexApnPicklistRFactory,
                    FenladexApnPicklistRFields.Current.apn_label,
                    FenladexApnPicklistRFields.Current.apn_code));

            defaultColumnDefinition.Add(
                FenladexGlossariesVFields.Current.gsy_code,
                null,
                null,
                null,
                DetailsEditFieldOptions.Read | DetailsEditFieldOptions.Insert | DetailsEditFieldOptions.Update | DetailsEditFieldOptions.HighlightWhenOutOfRange,
                null,
                null,
                null,
                null,
                null,
                null,
                false);

            defaultColumnDefinition.Add(
                  FenladexGlossariesVFields.Current.gsy_description,
                  null,
                  null,
                  null,
                  DetailsEditFieldOptions.Read | DetailsEditFieldOptions.Insert | DetailsEditFieldOptions.Update | DetailsEditFieldOptions.HighlightWhenOutOfRange,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  false);

            // Unlike the apn picklist, this one passes lge_code_GetFilterObject as
            // getFilterObject, so the languages it lists are selected through a filter computed
            // from the current item.
            defaultColumnDefinition.Add(
                  FenladexGlossariesVFields.Current.lge_code,
                  null,
                  null,
                  null,
                  DetailsEditFieldOptions.Read | DetailsEditFieldOptions.Insert | DetailsEditFieldOptions.Update | DetailsEditFieldOptions.HighlightWhenOutOfRange,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  false,
                  null,
                  new PicklistOptions(
                      DataContext.Current.FenladexApnLanguagesVFactory,
                      FenladexApnLanguagesVFields.Current.lge_label,
                      FenladexApnLanguagesVFields.Current.lge_code,
                      getFilterObject: lge_code_GetFilterObject));


            defaultColumnDefinition.Add(
                  FenladexGlossariesVFields.Current.gsy_copyright,
                  null,
                  null,
                  null,
                  DetailsEditFieldOptions.Read | DetailsEditFieldOptions.Insert | DetailsEditFieldOptions.Update | DetailsEditFieldOptions.HighlightWhenOutOfRange,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  false);

            defaultColumnDefinition.Add(
                  FenladexGlossariesVFields.Current.gsy_documentation,
                  null,
                  null,
                  null,
                  DetailsEditFieldOptions.Read | DetailsEditFieldOptions.Insert | DetailsEditFieldOptions.Update | DetailsEditFieldOptions.HighlightWhenOutOfRange,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  false);


        }

        /// <summary>
        /// Passes the shared layout and the same name that InitializeDocument uses for its
        /// privilege check.
        /// </summary>
        public GlossaryEdit()
            : base(cellDefinitions, "Produce Help Glossaries")
        {
        }

        #endregion

        public override string HelpTopic
        {
            get
            {
                return "producer.glossary.detail";
            }
        }

        /// <summary>
        /// Builds the filter for the language picklist. If the sender's control is an
        /// IDetailsEditBase that has a current item, the filter keeps only languages whose apn_code
        /// equals the item's apn_code; an item with apn code X yields only the languages of X. With
        /// no such control or no item, no condition is added and every language matches.
        /// </summary>
        private static FilterObject lge_code_GetFilterObject(object sender, GetFilterObjectEventArgs e)
        {
            FilterObject entity = new FilterObject();

            IDetailsEditBase details = e.Control as IDetailsEditBase;

            if (details != null)
            {
                if (details.Item != null)
                {
                    // Reads the apn code already set on the item being edited; the value goes into
                    // the equality condition exactly as read.
                    string apiCode = details.Item.GetField<string>(FenladexGlossariesVFields.Current.apn_code);

                    Filter entityField = entity.Add(
                        FenladexApnLanguagesVFields.Current.apn_code,
                        CompareOperator.Equals,
                        apiCode);
                }
            }

            // Added outside both checks, so results are sorted by lge_code ascending whether or
            // not the apn condition was added.
            entity.AddSort(
                FenladexApnLanguagesVFields.Current.lge_code,
                SortDirection.Ascending
                );

            return entity;
        }

        /// <summary>
        /// A null item yields FilterObject.SafeEmpty instead of reaching the base conversion; if
        /// the base conversion throws, the shared handler reports it and null is returned, so
        /// callers can receive null.
        /// </summary>
        protected override FilterObject ConvertDataItemToEntity(Object dataItem)
        {
            try
            {
                // For backward compatibility: if no item can be retrieved, there is a null reference.
                return
                    dataItem == null
                        ? FilterObject.SafeEmpty
                        : base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(
                   ex,
                   false);
            }

            return null;
        }

        #region Base implementation - DetailsEditAbstractBase

        /// <summary>
        /// Asks UtilityBase about the privilege carrying this editor's name; an exception from that
        /// call goes to the shared handler instead of interrupting initialization.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                Boolean userPrivileged = false;
                UtilityBase.Current.IsUserPrivileged("Produce Help Glossaries", out userPrivileged);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(
                   ex,
                   false);
            }
        }

        #endregion

        #region Code written manually

        /// <summary>
        /// Small icon for this editor, read from the project resources on each access.
        /// </summary>
        public override Image IconSmall
        {
            get
            {
                return Resources.glossary_16;
            }
        }

        #endregion
    }
}
