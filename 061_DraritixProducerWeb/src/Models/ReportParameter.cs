/*
 * Holds the definition of one report input: its name and label, which control shows it and whether
 * it is shown, a default value, and optionally the source and the code and description columns of
 * a picklist.
 */
namespace Draritix.Producer.Web.Models
{
    public class ReportParameter
    {
        /// <summary>
        /// The three picklist arguments default to null, so a parameter without a picklist needs
        /// only the first five; FieldType is not set here and stays null until assigned.
        /// </summary>
        public ReportParameter(string name,
                               string label,
                               string displayControl,
                               object defaultValue,
                               bool display,
                               string picklistSource = null,
                               string picklistCodeColumn = null,
                               string picklistDescriptionColumn = null)
        {
            Name = name;
            Label = label;
            DisplayControl = displayControl;
            Display = display;
            DefaultValue = defaultValue;
            PicklistSource = picklistSource;
            PicklistCodeColumn = picklistCodeColumn;
            PicklistDescriptionColumn = picklistDescriptionColumn;
        }

        public string Name { get; set; }

        public string Label { get; set; }

        public string PicklistSource { get; set; }

        public string PicklistCodeColumn { get; set; }

        public string PicklistDescriptionColumn { get; set; }
        
        public string FieldType { get; set; }

        /// <summary>
        /// Typed as object, so a value of any type, or null, can be stored; readers must cast it.
        /// </summary>
        public object DefaultValue { get; set; }

        public string DisplayControl { get; set; }

        public bool Display { get; set; }
    }
}
