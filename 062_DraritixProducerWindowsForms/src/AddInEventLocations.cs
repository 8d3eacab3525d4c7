namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The moments of a screen at which the add-ins receive an event (UtilityBase.RaiseAddInEvent), by their names: after
    /// the screen's information is loaded, before and after its controls are filled, and after its form is shown.
    /// </summary>
    public static class AddInEventLocations
    {
        public const string AfterLoadBaseDocumentInformation = nameof(AfterLoadBaseDocumentInformation);

        public const string BeforeUpdateControl = nameof(BeforeUpdateControl);

        public const string AfterUpdateControl = nameof(AfterUpdateControl);

        public const string AfterShowForm = nameof(AfterShowForm);
    }
}
