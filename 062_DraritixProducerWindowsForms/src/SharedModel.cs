namespace Draritix.Producer.Studio
{
    /// <summary>
    /// The names of the repository's views that the Studio's object tree compares a folder's fetch tag with (the names
    /// under which the data context gets their factories).
    /// </summary>
    public static class SharedModel
    {
        public const string FenladexTablesTableName = "fenladex_tables_v";

        public const string FenladexViewsTableName = "fenladex_views_v";

        public const string FenladexUsersTableName = "fenladex_users_v";
    }
}
