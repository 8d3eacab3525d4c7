/*
 * Two int-backed enums name trace levels and trace tags.
 */
namespace Draritix.Data
{
	public enum DraritixTraceLevel : int
	{
		/// <summary>
		/// Unassigned members number from zero, so Private is 0.
		/// </summary>
		Private,
		Public,
		Error
	}
	public enum DraritixTraceTag : int
	{
		Entry,
		Error,
		Exit
	}
}
