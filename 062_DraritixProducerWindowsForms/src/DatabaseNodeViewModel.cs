using System.Windows;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
 /// <summary>
 /// An <see cref="SerializableDatabase" /> in the database editor.
 /// </summary>
 public class DatabaseNodeViewModel : DatabaseEditorNodeViewModel
 {
 private readonly SerializableDatabase database;

 public override DatabaseEditorNodeKind Kind => DatabaseEditorNodeKind.Database;

 /// <summary>A line below the database.</summary>
 public override Thickness SeparatorThickness => new Thickness(0, 0, 0, 1);

 /// <summary>
 /// The label is taken once here and does not follow later renames of the database.
 /// </summary>
 public DatabaseNodeViewModel(SerializableDatabase database)
 {
 this.database = database;
 Label = database.Name;
 }

 /// <summary>The database itself.</summary>
 public SerializableDatabase Database => database;
 }
}
