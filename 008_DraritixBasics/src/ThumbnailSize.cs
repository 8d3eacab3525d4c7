namespace Draritix.Basics;

/// <summary>
/// Each value is meant as a pixel size; Size256 holds 128, so the name and value differ.
/// </summary>
public enum ThumbnailSize
{
    Size32 = 32,
    
    Size96 = 96,
    
    Size256 = 128,

    
    Size1024 = 1024
}
