/*
 * Defines a details editor for function records by typing the generic DetailsEditBase with the
 * function view's collection, entity, factory, fields and relations classes. A static constructor
 * builds one cell layout of four editable fields, and every instance passes that shared layout to
 * the base constructor along with a privilege name. The overrides supply the help topic and the
 * small icon. They also convert a data item into a filter while tolerating null, and run a
 * privilege check when the document initializes.
 */
using System;
using System.Drawing;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Edit function details.
    /// </summary>
    public class FunctionEdit : DetailsEditBase<FenladexFunctionsVCollection, FenladexFunctionsVEntity, FenladexFunctionsVFactory, FenladexFunctionsVFields, FenladexFunctionsVRelations>
    {
        /// <summary>
        /// Shared by every instance and assigned only in the static constructor, which the runtime
        /// runs once before the type is first used.
        /// </summary>
        private static DetailsEditCellDefinitionCollection cellDefinitions;

        #region Static constructors

        static FunctionEdit()
        {
            cellDefinitions = new DetailsEditCellDefinitionCollection();

            DetailsEditColumnDefinition defaultColumnDefinition;
            // All fields go into one column of the default group, added in the order code,
            // description, icon URL, documentation.
            defaultColumnDefinition = cellDefinitions.DefaultGroup.Add();

            // Each of the four fields gets the same options: readable, writable on insert and
            // update, and highlighted when out of range; the other arguments stay null or false.
            defaultColumnDefinition.Add(
                FenladexFunctionsVFields.Current.ftn_code,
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
                FenladexFunctionsVFields.Current.ftn_description,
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
                FenladexFunctionsVFields.Current.ftn_icon_url,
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
                FenladexFunctionsVFields.Current.ftn_documentation,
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
        public FunctionEdit()
            : base(cellDefinitions, "Produce Help Editor")
        {            
        }

        #endregion
        
        public override String HelpTopic
        {
            get
            {
                return "producer.function.detail";
            }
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
                UtilityBase.Current.IsUserPrivileged("Produce Help Editor", out userPrivileged);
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
                return Resources.function_16;
            }
        }

        #endregion
    }
}
