using Draritix.Data;


namespace Draritix.Producer;



/// <summary>
///     Represents a database in the tree of the database editor.
/// </summary>
public class DatabaseNodeViewModel : DatabaseEditorNodeViewModel
{
  /// <summary>
  ///     Gets the separator shown above the node.
  /// </summary>
  public override double SeparatorHeight => 1;

  /// <summary>
  ///     Creates an instance of the DatabaseNodeViewModel class.
  /// </summary>
  /// <param name="database">The database shown by the node.</param>
  public DatabaseNodeViewModel(SerializableDatabase database)
  {
    // The label is taken once from the name; later renames of the database are not reflected.
    Database = database;
    Label    = database.Name;
  }


  /// <summary>
  ///     Gets the database shown by the node.
  /// </summary>
  public SerializableDatabase Database { get; }


  /// <summary>
  ///     Gets the kind of the node.
  /// </summary>
  public override DatabaseEditorNodeKind Kind => DatabaseEditorNodeKind.Database;
}
