namespace Draritix.Data.Core
{
    /// <summary>
    /// The value of the hidden attribute HVX that the Atlassian models carry (HideFlags.None: nothing of the model is
    /// hidden), written from that use; no file reads it.
    /// </summary>
    public enum HideFlags
    {
        None = 0,
    }

    /// <summary>
    /// The value of the hidden attribute QVX that the Atlassian models carry (PropertyFlags.Navigation), written from that
    /// use; no file reads it.
    /// </summary>
    public enum PropertyFlags
    {
        Navigation = 1,
    }
}
