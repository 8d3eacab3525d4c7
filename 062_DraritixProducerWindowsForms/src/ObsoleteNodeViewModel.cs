using System.Windows;

namespace Draritix.Producer.Windows.Forms
{
 /// <summary>
 /// The node of the obsolete items under a database in the database editor.
 /// </summary>
 public class ObsoleteNodeViewModel : DatabaseEditorNodeViewModel
 {
 /// <summary>
 /// Counts held for display; they are fixed at construction.
 /// </summary>
 private readonly int failOverCount;
 private readonly int providerCount;

 public override DatabaseEditorNodeKind Kind => DatabaseEditorNodeKind.Obsolete;

 /// <summary>The same indentation as the <see cref="DataContainerNodeViewModel" /> items.</summary>
 public override Thickness Indent => new Thickness(18, 0, 0, 0);

 public ObsoleteNodeViewModel(int failOverCount, int providerCount, string label)
 {
 this.failOverCount = failOverCount;
 this.providerCount = providerCount;
 Label = label;
 }

 public int FailOverCount => failOverCount;

 public int ProviderCount => providerCount;
 }
}
