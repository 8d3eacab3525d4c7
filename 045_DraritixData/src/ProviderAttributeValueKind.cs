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
  List,

  /// <summary>
  /// A directory that only this access may use.
  /// </summary>
  ACCESS_SPECIFIC_DIRECTORY_PATH,

  /// <summary>
  /// A list of directories that only this access may use.
  /// </summary>
  ACCESS_SPECIFIC_DIRECTORY_PATH_LIST
}
