namespace Discretion2
{
    /// <summary>
    /// Content of a file that is produced on demand: its length and any range of its bytes.
    /// </summary>
    internal interface IByteSource
    {
        /// <summary>
        /// Length of the content in bytes.
        /// </summary>
        long Length { get; }

        /// <summary>
        /// Reads up to <paramref name="count"/> bytes from <paramref name="offset"/>; fewer at the end
        /// of the content, none past it.
        /// </summary>
        byte[] Read(long offset, int count);
    }
}
