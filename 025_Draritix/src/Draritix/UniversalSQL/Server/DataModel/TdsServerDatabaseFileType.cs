namespace Draritix.UniversalSQL.Server.DataModel
{
    /// <summary>
    /// The type of the file.
    /// </summary>
    public enum TdsServerDatabaseFileType : byte
    {
        /// <summary>
        /// Rows files include logical files that contain data and objects such as tables, indexes, stored procedures, and views. Rows files can only belong to the ROWS filegroup. A row file cannot be removed from a database when a transaction accesses any data stored on it.
        /// </summary>
        Rows = 0,

        /// <summary>
        /// Log files include logical files that contain the log information that is used to recover the database. There must be at least one log file for each database.
        /// </summary>
        Log = 1,

        /// <summary>
        /// Logical files that store FILESTREAM binary large object (BLOB) data on the file system. There can only be one FileStream file per database.
        /// </summary>
        FileStream = 2,

        /// <summary>
        /// Full-text type files support full-text catalogs. You cannot specify FILEGROUP or FILESTREAM options when you add a full-text file. Instead, the full-text file is automatically made a member of the full-text filegroup.
        /// </summary>
        FullText = 4
    }
}
