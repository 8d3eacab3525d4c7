using System;
using System.Windows;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
 /// <summary>
 /// A <see cref="DataContainer" /> - credentials or database source - in the database editor.
 /// </summary>
 public class DataContainerNodeViewModel : DatabaseEditorNodeViewModel
 {
 private readonly DataContainer dataContainer;
 private readonly ConnectionFormViewModel connectionForm;

 public override DatabaseEditorNodeKind Kind => DatabaseEditorNodeKind.DataContainer;

 /// <summary>Indented one level under the database item.</summary>
 public override Thickness Indent => new Thickness(18, 0, 0, 0);

 public DataContainerNodeViewModel(DataContainer dataContainer, ConnectionFormViewModel connectionForm)
 {
 this.dataContainer = dataContainer;
 this.connectionForm = connectionForm;
 Label = labelFor(dataContainer);
 }

 /// <summary>
 /// Credentials show their database segment, or the stock credentials text when it is empty; other
 /// containers show their alias, or the provider name when no alias is set.
 /// </summary>
 private static string labelFor(DataContainer dataContainer)
 {
 if (dataContainer is SerializableCredentialsDataContainer credentials)
 return !string.IsNullOrEmpty(credentials.DatabaseSegment) ? credentials.DatabaseSegment : DatabaseEditorTexts.CredentialsNode;

 return !string.IsNullOrEmpty(dataContainer.Alias) ? dataContainer.Alias : dataContainer.ProviderName;
 }

 /// <summary>The data container itself.</summary>
 public DataContainer DataContainer => dataContainer;

 public ConnectionFormViewModel ConnectionForm => connectionForm;

 public bool IsCredentialsKind => dataContainer is SerializableCredentialsDataContainer;

 #region Data container properties

 /// <summary><see cref="DataContainer.Alias" /> with validity checking; an invalid alias
 /// sets <see cref="AliasError" />.</summary>
 public string Alias
 {
 get => dataContainer.Alias;
 set
 {
 // Same value: no write and the label is not rebuilt; the stored alias is valid, so its error is cleared.
 if (string.Equals(dataContainer.Alias, value, StringComparison.Ordinal))
 {
 AliasError = null;
 return;
 }

 try
 {
 // The container setter does the checking; its exception text becomes AliasError and the old label
 // stays.
 dataContainer.Alias = value;
 AliasError = null;
 }
 catch (Exception ex)
 {
 AliasError = ex.Message;
 return;
 }

 Label = labelFor(dataContainer);
 }
 }

 /// <summary>The database segment of a <see cref="SerializableCredentialsDataContainer" />.</summary>
 public string DatabaseSegment
 {
 get => (dataContainer as SerializableCredentialsDataContainer)?.DatabaseSegment;
 set
 {
 var credentials = dataContainer as SerializableCredentialsDataContainer;
 if (credentials is null || string.Equals(credentials.DatabaseSegment, value, StringComparison.Ordinal))
 return;

 credentials.DatabaseSegment = value;
 Label = labelFor(dataContainer);
 }
 }

 /// <summary>
 /// Empty for a container that is not credentials; writing it then is ignored.
 /// </summary>
 public string ServerUrl
 {
 get => (dataContainer as SerializableCredentialsDataContainer)?.ServerUrl;
 set
 {
 var credentials = dataContainer as SerializableCredentialsDataContainer;
 if (credentials is not null)
 credentials.ServerUrl = value;
 }
 }

 /// <summary>
 /// As with ServerUrl, only credentials keep this value.
 /// </summary>
 public string DataContainerList
 {
 get => (dataContainer as SerializableCredentialsDataContainer)?.DataContainerList;
 set
 {
 var credentials = dataContainer as SerializableCredentialsDataContainer;
 if (credentials is not null)
 credentials.DataContainerList = value;
 }
 }

 /// <summary>Checking error of the <see cref="Alias" />.</summary>
 public static readonly DependencyProperty AliasErrorProperty =
 DependencyProperty.Register(
 "AliasError",
 typeof(string),
 typeof(DataContainerNodeViewModel));

 public string AliasError
 {
 get => (string)GetValue(AliasErrorProperty);
 private set => SetValue(AliasErrorProperty, value);
 }

 /// <summary>Only the alias of a container other than credentials can be edited.</summary>
 public bool IsAliasEditable => !IsCredentialsKind;

 /// <summary><see cref="DataContainer.Order" />.</summary>
 public int Order
 {
 get => dataContainer.Order;
 set => dataContainer.Order = value;
 }
 #endregion
 }
}
