using System;

namespace Draritix.Producer.Windows.Forms
{
    public partial class AttributeRuleEdit
    {
        /// <summary>
        /// Converts the data item in a grid to a factory object.
        /// </summary>
        /// <param name="dataItem">Data item to convert.</param>
        /// <returns>Factory object.</returns>
        protected override Draritix.Data.FilterObject ConvertDataItemToEntity(object dataItem)
        {
            try
            {
                // A null grid item yields no entity and is never passed to the base conversion.
                if (dataItem == null)
                {
                    return null;
                }

                return base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception exception)
            {
                // Conversion errors go to the shared handler and are not rethrown from here, so
                // the caller receives null, just as for a null item.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(exception, false, null, true);
            }

            return null;
        }

        /// <summary>
        /// Initializes the document for the grid shown.
        /// This document defines the user interface.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                bool privilegeIsMissing = false;

                // The privilege name must match the title given to the base constructor. Errors
                // from the check are handled below and do not escape the method.
                bool privileged = UtilityBase.Current.IsUserPrivileged("ATTRIBUTE RULE EDIT", out privilegeIsMissing);

            }
            catch (Exception exception)
            {
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(exception, false, null, true);
            }
        }

        public override System.Drawing.Image IconSmall
        {
            get
            {
                // This is the 16-pixel icon, matching the IconSmall role.
                return Draritix.Producer.Windows.Forms.Properties.Resources.attribute_rule_16;
            }
        }
    }
}
