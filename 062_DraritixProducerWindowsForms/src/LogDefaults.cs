namespace Draritix.Producer.Windows.Forms.Logging
{
    /// <summary>
    /// The categories that the screens name when they report an error (the parameters of HandleUnexpectedException).
    /// </summary>
    public static class LogDefaults
    {
        public static class Categories
        {
            public static class UiActions
            {
                /// <summary>
                /// A details document failed to initialize (its access rights check).
                /// </summary>
                public const string DetailsDocumentInitialize = "DetailsDocumentInitialize";
            }
        }
    }
}
