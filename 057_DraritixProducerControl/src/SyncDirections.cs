namespace Draritix.Producer.Control
{
    public enum SyncDirections
    {
        SyncAll = 0,
        Download = 1,
        Upload = 2,
        Unsupported = SyncAll, // the name Utility's synchronisation gives both directions
    }
}
