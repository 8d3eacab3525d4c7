namespace Draritix.Producer.Control
{
    /// <summary>
    /// The feature mode a workbook's model cache is in (ModelCache.SetMode and UnsetMode; a worksheet function names it as
    /// text): declared nowhere in the add-in (the composition library's copy has None alone). None is no mode; the others
    /// are the modes its callers start and end.
    /// </summary>
    public enum ExternalFeatureMode
    {
        None,
        Normal,
        Edit,
        Design,
        Secure,
        Unprotect,
        Administer,
        ChangeMonitoring
    }
}
