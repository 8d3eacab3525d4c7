namespace ArgumentAccess;

/// <summary>
/// The kind of Webflow object a fixed table reads or writes: the tag of its object definition. Written from its callers:
/// WebflowProvider's reader of the rows (ReadObjects) chooses its request by it, the writes choose theirs by it, and the
/// registration tags each table with one. The collection tables are tagged with their <see cref="RequestOptions"/>.
/// </summary>
internal enum EndpointKind
{
  Site,
  Locale,
  Site_CustomDomain,
  Site_Webhook,
  Page,
  Collection,
  Collection_Field,

  /// <summary>
  /// The options of the option fields of the collections.
  /// </summary>
  Collection_Field_Live,
  Collection_Item,
  Collection_Item_Live,
  Asset,
  AssetFolder,
  Form,
  Form_Field,
  Form_Submission,
  Form_Submission_Detail,
  Component,
  Comment,
  CustomFont,
  RegisteredScript,
  Site_Script,
  Page_Script,
  Product,
  Product_Sku,
  Order,
  Order_Item,
  Ecommerce_Settings,
  Token_Info,
  Authorized_User,
}
