/*
 * Picks one of four templates, set from markup, for each tree item in the database editor.
 * Database nodes and obsolete nodes get their own templates, and data container nodes are split by
 * whether they hold credentials. Any other item gets null.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draritix.Producer.Windows.Forms
{
 /// <summary>
 /// Selects the tree item template of a node in the database editor.
 /// </summary>
 public class DatabaseEditorNodeTemplateSelector : DataTemplateSelector
 {
 public DataTemplate DatabaseTemplate { get; set; }

 public DataTemplate DataContainerTemplate { get; set; }

 public DataTemplate CredentialsTemplate { get; set; }

 public DataTemplate ObsoleteTemplate { get; set; }

 public override DataTemplate SelectTemplate(object item, DependencyObject container)
 {
 if (item is DatabaseNodeViewModel)
 return DatabaseTemplate;

 // Credentials containers are also DataContainerNodeViewModel instances, so the type test alone
 // cannot tell them apart; IsCredentialsKind does.
 if (item is DataContainerNodeViewModel node)
 return node.IsCredentialsKind ? CredentialsTemplate : DataContainerTemplate;

 if (item is ObsoleteNodeViewModel)
 return ObsoleteTemplate;

 return null;
 }
 }
}
