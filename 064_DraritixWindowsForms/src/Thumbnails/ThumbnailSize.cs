/*
 * Lists four thumbnail sizes with explicit ordinal values zero through three.
 */
namespace Draritix.Windows.Forms.Thumbnails
{
	public enum ThumbnailSize
	{
		Size32 = 0,
		Size96 = 1,
		Size256 = 2,
		Size1024 = 3,
	}    
}
