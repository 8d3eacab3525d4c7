using System.Windows;
using System.Windows.Media;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
 /// <summary>
 /// The base of the tree items of the database editor.
 /// </summary>
 public abstract class DatabaseEditorNodeViewModel : AsyncDependencyObject
 {
 /// <summary>The property <see cref="Label" />.</summary>
 public static readonly DependencyProperty LabelProperty =
 DependencyProperty.Register(
 nameof(Label),
 typeof(string),
 typeof(DatabaseEditorNodeViewModel));

 /// <summary>The property <see cref="Icon" />.</summary>
 public static readonly DependencyProperty IconProperty =
 DependencyProperty.Register(
 nameof(Icon),
 typeof(ImageSource),
 typeof(DatabaseEditorNodeViewModel));

 /// <summary>
 /// Which template and handling a node gets; each subclass gives a fixed value.
 /// </summary>
 public abstract DatabaseEditorNodeKind Kind { get; }

 /// <summary>Horizontal indentation according to the tree level.</summary>
 public virtual Thickness Indent => new Thickness(0);

 /// <summary>Horizontal line below the node; non zero for a database node.</summary>
 public virtual Thickness SeparatorThickness => new Thickness(0);

 /// <summary>The text shown for the node.</summary>
 public string Label
 {
 get => (string)GetValue(LabelProperty);
 set => SetValue(LabelProperty, value);
 }

 /// <summary>
 /// The image shown next to the Label; may be null.
 /// </summary>
 public System.Windows.Media.ImageSource Icon
 {
 get => (System.Windows.Media.ImageSource)GetValue(IconProperty);
 set => SetValue(IconProperty, value);
 }
 }
}
