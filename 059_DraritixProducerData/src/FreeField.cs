/*
 * Carries display and input settings for a single field as eleven values fixed by the constructor;
 * the class only stores them and applies no rule linking them, such as scale staying within
 * precision or display length within maximum length.
 */
namespace Draritix.Producer.Data
{
    public class FreeField
    {
        /// <summary>
        /// Assigns each parameter to the property of matching name, and nulls are kept, so a
        /// missing flag stays null rather than becoming false.
        /// </summary>
        public FreeField(bool? display_flag, string display_control, string display_label, bool? user_editable_flag, int? display_length_char, int? maximum_length_char, int? number_precision, int? number_scale, bool? nullable_flag, string hover_hint, int? display_order)
        {
            Display_flag = display_flag;
            Display_control = display_control;
            Display_label = display_label;
            User_editable_flag = user_editable_flag;
            Display_length_char = display_length_char;
            Maximum_length_char = maximum_length_char;
            Number_precision = number_precision;
            Number_scale = number_scale;
            Nullable_flag = nullable_flag;
            Hover_hint = hover_hint;
            Display_order = display_order;
        }

        /// <summary>
        /// Setters are private, so values can change only inside the class.
        /// </summary>
        public bool? Display_flag { get; private set; }
        public string Display_control { get; private set; }
        public string Display_label { get; private set; }
        public bool? User_editable_flag { get; private set; }
        public int? Display_length_char { get; private set; }
        public int? Maximum_length_char { get; private set; }
        public int? Number_precision { get; private set; }
        public int? Number_scale { get; private set; }
        public bool? Nullable_flag { get; private set; }
        public string Hover_hint { get; private set; }
        public int? Display_order { get; private set; }
    }
}
