using System;

using Draritix.Data;


namespace Draritix.Producer;



/// <summary>
///     Represents a connection in the tree of the database editor.
/// </summary>
public class DataContainerNodeViewModel : DatabaseEditorNodeViewModel
{
  /// <summary>
  ///     Gets the width of the indentation of the node.
  /// </summary>
  public override double IndentWidth => 18;

  /// <summary>
  ///     Creates an instance of the DataContainerNodeViewModel class.
  /// </summary>
  /// <param name="dataContainer">The connection shown by the node.</param>
  /// <param name="connectionForm">The form of the connection.</param>
  public DataContainerNodeViewModel(DataContainer dataContainer, ConnectionFormViewModel connectionForm)
  {
    DataContainer = dataContainer;
    ConnectionForm = connectionForm;

    // Computed here and again whenever the alias or database segment changes, since those drive
    // the label.
    Label = LabelOf(dataContainer);
  }

  /// <summary>
  /// Credentials connections are named after their database segment, falling back to a fixed text;
  /// others use the alias, then the provider name.
  /// </summary>
  private static string LabelOf(DataContainer dataContainer)
  {
    if (dataContainer is SerializableCredentialsDataContainer credentialsDataContainer)
    {
      if (!string.IsNullOrEmpty(credentialsDataContainer.DatabaseSegment))
      {
        return credentialsDataContainer.DatabaseSegment;
      }

      return DatabaseEditorTexts.CredentialsNode;
    }

    if (!string.IsNullOrEmpty(dataContainer.Alias))
    {
      return dataContainer.Alias;
    }

    return dataContainer.ProviderName;
  }


  /// <summary>
  ///     Gets the connection shown by the node.
  /// </summary>
  public DataContainer DataContainer { get; }

  /// <summary>
  ///     Gets the form of the connection.
  /// </summary>
  public ConnectionFormViewModel ConnectionForm { get; }


  /// <summary>
  ///     Indicates whether the node represents a credentials connection.
  /// </summary>
  public bool IsCredentialsKind => DataContainer is SerializableCredentialsDataContainer;


  /// <summary>
  ///     Gets or sets the alias of the connection.
  /// </summary>
  public string Alias
  {
    get
    {
      return DataContainer.Alias;
    }
    set
    {
      // Skips equal values: the stored alias is valid, so only its error is cleared and the alias
      // is not reassigned.
      if (string.Equals(DataContainer.Alias, value, StringComparison.Ordinal))
      {
        AliasError = null;
        return;
      }

      // The container may reject the alias by throwing; the message is shown instead of
      // propagating the exception.
      try
      {
        DataContainer.Alias = value;

        AliasError = null;
      }
      catch (Exception exception)
      {
        AliasError = exception.Message;

        // On rejection the label keeps showing the last accepted alias.
        return;
      }

      Label = LabelOf(DataContainer);
    }
  }


  /// <summary>
  ///     Gets or sets the database segment of a credentials connection.
  /// </summary>
  public string DatabaseSegment
  {
    get
    {
      return (DataContainer as SerializableCredentialsDataContainer)?.DatabaseSegment;
    }
    set
    {
      // Ignored for non-credentials connections and for unchanged values, so the label is not
      // recomputed needlessly.
      if (DataContainer is not SerializableCredentialsDataContainer credentialsDataContainer ||
          string.Equals(credentialsDataContainer.DatabaseSegment, value, StringComparison.Ordinal))
      {
        return;
      }

      credentialsDataContainer.DatabaseSegment = value;

      Label = LabelOf(DataContainer);
    }
  }


  /// <summary>
  ///     Gets or sets the server URL of a credentials connection.
  /// </summary>
  public string ServerUrl
  {
    get
    {
      return (DataContainer as SerializableCredentialsDataContainer)?.ServerUrl;
    }
    set
    {
      // Silently ignored for other kinds of connection, since only credentials connections have a
      // server URL.
      if (DataContainer is SerializableCredentialsDataContainer credentialsDataContainer)
      {
        credentialsDataContainer.ServerUrl = value;
      }
    }
  }

  /// <summary>
  ///     Gets or sets the data container list of a credentials connection.
  /// </summary>
  public string DataContainerList
  {
    get
    {
      return (DataContainer as SerializableCredentialsDataContainer)?.DataContainerList;
    }
    set
    {
      if (DataContainer is SerializableCredentialsDataContainer credentialsDataContainer)
      {
        credentialsDataContainer.DataContainerList = value;
      }
    }
  }

  /// <summary>
  ///     Gets or sets the error message of a rejected alias.
  /// </summary>
  public string AliasError
  {
    get
    {
      return GetValue<string>();
    }
    private set
    {
      SetValue(value);
    }
  }

  /// <summary>
  ///     Indicates whether the alias of the connection may be changed.
  /// </summary>
  public bool IsAliasEditable => !IsCredentialsKind;


  /// <summary>
  ///     Gets or sets the order of the connection.
  /// </summary>
  public int Order
  {
    get
    {
      return DataContainer.Order;
    }
    set
    {
      DataContainer.Order = value;
    }
  }


  /// <summary>
  ///     Gets the kind of the node.
  /// </summary>
  public override DatabaseEditorNodeKind Kind => DatabaseEditorNodeKind.DataContainer;
}
