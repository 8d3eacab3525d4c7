namespace Draritix.Data.Providers.Smartsheet;

/// <summary>
/// The kind of Smartsheet object a table reads or writes; the tag of its object definition. Written from its callers:
/// the registration tags each table with one, the reads, inserts, updates and deletes choose their requests by it.
/// </summary>
public enum ObjectKind
{
    Sheet,
    Column,
    Row2,
    Cell,
    Attachment,
    Discussion,
    Comment,
    AutomationRule,
    CrossSheetReference,
    SummaryField,
    Share,
    Workspace,
    Folder,
    FolderItem,
    Report,
    Dashboard,
    User,
    CurrentUser,
    Group,
    GroupMember,
    Contact,
    Favorite,
    Template,
    Webhook,
    SearchResult,
    ServerInfo,
}
