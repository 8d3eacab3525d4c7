/*
 * Thirteen trigger points, numbered 0 to 12: before and after download, upload and sync, workbook
 * and database events, and instead-of delete, update and insert.
 */
namespace Draritix.Producer.Control
{
    public enum TriggerType
    {
        BeforeDownload = 0,
        AfterDownload = 1,
        BeforeUpload = 2,
        AfterUpload = 3,
        BeforeSync = 4,
        AfterSync = 5,
        BeforeCloseWorkbook = 6,
        AfterConnectDatabase = 7,
        AfterOpenWorkbook = 8,
        AfterPartitionChange = 9,
        InsteadOfDelete = 10,
        InsteadOfUpdate = 11,
        InsteadOfInsert = 12,
    }
}
