namespace Draritix.Data;


/// <summary>
/// The kind of value an attribute holds. The *List kinds hold several values.
/// </summary>
public enum ProviderAttributeValueKind
{
  Text,
  Directory,
  DirectoryList,
  File,
  FileList,
  Url,
  UrlList,
  Choice,
  ChoiceList,
  List
}
