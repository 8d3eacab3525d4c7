using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// The display controls of a field under the names of the older details edit screen: the same names that a field's
    /// DisplayControl holds (DisplayControls), and for the controls that only this screen knows, their name in lower case.
    /// </summary>
    public static class FieldDisplayControl
    {
        public const string BildBox = "bildbox";

        public const string CheckBox = DisplayControls.Checkbox;

        public const string CompanyLogoImage = "companylogoimage";

        public const string ControlBase64ImageData = "controlbase64imagedata";

        public const string ControlUrlForImage = DisplayControls.ImageFromUrl;

        public const string CustomControl = DisplayControls.Custom;

        public const string DateDropDown = DisplayControls.Date;

        public const string DateTimeDropDown = DisplayControls.DateTime;

        public const string EmailBox = DisplayControls.EmailAddress;

        public const string FileUploadControl = DisplayControls.File;

        public const string GuidImage = "guidimage";

        public const string MemoBox = DisplayControls.TextArea;

        public const string PasswordBox = "passwordbox";

        public const string Picklist = DisplayControls.Picklist;

        public const string SpinEditBillableDay = "spineditbillableday";

        public const string SpinEditNumber = DisplayControls.Integer;

        public const string SpinEditNumberKilometer = "spineditnumberkilometer";

        public const string SpinEditPercentage = DisplayControls.Percentage;

        public const string TextBox = DisplayControls.Text;

        public const string TextBoxCode = DisplayControls.PlSql;

        public const string TextWithButton = DisplayControls.TextWithButton;

        public const string TimeDropDown = DisplayControls.Time;

        public const string WebsiteBox = DisplayControls.Url;
    }
}
