namespace Draritix.Producer.Data
{
    /// <summary>
    /// The display controls that a field's DisplayControl names, as the details edit screens and the image fields of the
    /// screens compare them. A name is written as "Variables:" and the control, the form in which the details edit screen
    /// compares its memo box.
    /// </summary>
    public static class FieldDisplayControl
    {
        public const string BildBox = "Variables:BildBox";

        public const string CheckBox = "Variables:CheckBox";

        public const string CompanyLogoImage = "Variables:CompanyLogoImage";

        public const string ControlBase64ImageData = "Variables:ControlBase64ImageData";

        public const string ControlUrlForImage = "Variables:ControlUrlForImage";

        public const string CustomControl = "Variables:CustomControl";

        public const string DateDropDown = "Variables:DateDropDown";

        public const string DateTimeDropDown = "Variables:DateTimeDropDown";

        public const string EmailBox = "Variables:EmailBox";

        public const string FileUploadControl = "Variables:FileUploadControl";

        public const string GuidImage = "Variables:GuidImage";

        public const string MemoBox = "Variables:MemoBox";

        public const string PasswordBox = "Variables:PasswordBox";

        public const string Picklist = "Variables:Picklist";

        public const string SpinEditBillableDay = "Variables:SpinEditBillableDay";

        public const string SpinEditNumber = "Variables:SpinEditNumber";

        public const string SpinEditNumberKilometer = "Variables:SpinEditNumberKilometer";

        public const string SpinEditPercentage = "Variables:SpinEditPercentage";

        public const string TextBox = "Variables:TextBox";

        public const string TextBoxCode = "Variables:TextBoxCode";

        public const string TextWithButton = "Variables:TextWithButton";

        public const string TimeDropDown = "Variables:TimeDropDown";

        public const string WebsiteBox = "Variables:WebsiteBox";
    }
}
