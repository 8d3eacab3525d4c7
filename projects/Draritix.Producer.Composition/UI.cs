// UI, in no file: the labels of the model selection list (SelectModelList's column captions and title), written from
// that list's calls in their plainest form.
namespace Draritix.Producer.Composition
{
    internal static class UI
    {
        internal static string SelectModelList_BaseTitle => "Models";
        internal static string SelectModelList_xls_file_size => "File size";
        internal static string SelectModelList_xls_file_name => "File name";
        internal static string SelectModelList_xls_comments => "Comments";
        internal static string SelectModelList_xls_status => "Status";
        internal static string SelectModelList_xls_type => "Type";
        internal static string SelectModelList_xls_version => "Version";
        internal static string SelectModelList_xls_author_name => "Author";
        internal static string SelectModelList_xls_date_created => "Created";
        internal static string SelectModelList_lge_code => "Language";
        internal static string SelectModelList_xls_label => "Table";
        internal static string SelectModelList_xls_name => "Record";
        internal static string SelectModelList_xls_classifications => "Classifications";
    }
}
