using System;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// EOL DMS document to act on DMS rows from transform source.
/// </summary>
public class EolDmsDocument : IDmsDocument, IDmsTemplate
{
  /// <summary>
  /// Identifier of.
  /// </summary>
  Guid _id;

  /// <summary>
  /// Subject of.
  /// </summary>
  string _subject;

  /// <summary>
  /// Name of.
  /// </summary>
  string _name;

  /// <summary>
  /// For application of.
  /// </summary>
  string _forApplication;

  /// <summary>
  /// Creator of.
  /// </summary>
  string _creator;

  /// <summary>
  /// Creation timestamp of.
  /// </summary>
  DateTime? _created;

  /// <summary>
  /// Document type of.
  /// </summary>
  string _type;

  /// <summary>
  /// Account of.
  /// </summary>
  string _account;

  /// <summary>
  /// Division label of.
  /// </summary>
  string _divisionLabel;

  /// <summary>
  /// Can publish of.
  /// </summary>
  bool _canPublish;

  /// <summary>
  /// Identifier of DMS document. 
  /// </summary>
  [ObtaRelbaseColumnName("id")]
  public Guid Id
  {
    // Id is Guid.Empty until set.
    get => _id;
    set => _id = value;
  }

  /// <summary>
  /// Subject of DMS document. 
  /// </summary>
  [ObtaRelbaseColumnName("subject")]
  public string Subject
  {
    get => _subject;
    set => _subject = value;
  }

  /// <summary>
  /// Name of DMS document. 
  /// </summary>
  [ObtaRelbaseColumnName("name")]
  public string Name
  {
    get => _name;
    set => _name = value;
  }

  /// <summary>
  /// For application of DMS document. 
  /// </summary>
  [ObtaRelbaseColumnName("for_application")]
  public string ForApplication
  {
    // The column names follow the attributes, not the property names: ForApplication maps to
    // "for_application" and DivisionLabel to "divisionlabel". Keep these spellings exact.
    get => _forApplication;
    set => _forApplication = value;
  }

  /// <summary>
  /// Creator of DMS document. 
  /// </summary>
  [ObtaRelbaseColumnName("creator")]
  public string Creator
  {
    get => _creator;
    set => _creator = value;
  }

  /// <summary>
  /// Created timestamp of DMS document. 
  /// </summary>
  [ObtaRelbaseColumnName("created")]
  public DateTime? Created
  {
    // Created stays null when no timestamp is supplied rather than taking DateTime.MinValue.
    get => _created;
    set => _created = value;
  }

  /// <summary>
  /// Type of DMS document. 
  /// </summary>
  [ObtaRelbaseColumnName("type")]
  public string Type
  {
    get => _type;
    set => _type = value;
  }

  /// <summary>
  /// Account of DMS document. 
  /// </summary>
  [ObtaRelbaseColumnName("account")]
  public string Account
  {
    get => _account;
    set => _account = value;
  }

  /// <summary>
  /// Division label of DMS document. 
  /// </summary>
  [ObtaRelbaseColumnName("divisionlabel")]
  public string DivisionLabel
  {
    get => _divisionLabel;
    set => _divisionLabel = value;
  }

  /// <summary>
  /// Can publish of DMS document. 
  /// </summary>
  [ObtaRelbaseColumnName("can_publish")]
  public bool CanPublish
  {
    // CanPublish is not nullable and is false when never assigned.
    get => _canPublish;
    set => _canPublish = value;
  }
}
