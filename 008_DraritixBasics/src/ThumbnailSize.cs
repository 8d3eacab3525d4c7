namespace Draritix.Basics;

/// <summary>
/// Each value is the pixel size its name gives.
/// </summary>
public enum ThumbnailSize
{
    Size32 = 32,
    
    Size96 = 96,
    
    Size256 = 256,

    
    Size1024 = 1024
}
