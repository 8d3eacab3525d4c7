/*
 * Shows one schema object read-only, taken from either an ObjectDefinition or an IDmlObjectSpec.
 * Each SetDataSource overload stores its argument, clears the other source and calls UpdateState.
 * UpdateState turns whichever source is set into texts and flags and writes them into the
 * two-column grid built by InitializeComponent. Any exception is passed to ApplicationErrorHelper
 * rather than to the caller. The IDocument members only keep the manager handed to Initialize and
 * always allow deactivation.
 */
using System;

using Draritix.Producer.ExtensibilityServer.Inspector;
using Draritix.Data;
using Draritix.Producer.ExtensibilityServer;
using Draritix.Sql;
using Draritix.Producer.Windows.Forms;

// ReSharper disable once CheckNamespace
namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Document which describes a specific data provider element, like view or table.
/// </summary>
public partial class DescribeTableOrView
    : AdvancedControl, IDocument
{
  /// <summary>
  /// At most one of the two sources is non-null after any SetDataSource call. When both are null,
  /// UpdateState fills the grid with empty defaults.
  /// </summary>
  private ObjectDefinition? _objectDefinition;
  private IDmlObjectSpec? _dmlObjectSpec;
  
  /// <summary>
  /// Assigned only through Initialize, because the DocumentManager property has a private setter.
  /// </summary>
  private IDocumentManager? _documentManager;

  /// <summary>
  /// Creates the document instance.
  /// </summary>
  public DescribeTableOrView()
  {
    // Every value cell starts with the text "-" until a data source is set and UpdateState runs.
    InitializeComponent();
  }

  /// <summary>
  /// Shows an object definition.
  /// </summary>
  /// <param name="objectDefinition">Definition of the object, like table, view, response.</param>
  public void SetDataSource(ObjectDefinition objectDefinition)
  {
    try
    {
      _objectDefinition = objectDefinition;
      // Clearing the other source matters because UpdateState checks _objectDefinition first. A
      // stale definition left in place would hide a DML spec set later.
      _dmlObjectSpec = null;
      UpdateState();
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
    }
  }

  /// <summary>
  /// Shows a DML object specification.
  /// </summary>
  /// <param name="dmlObjectSpec">DML object specification to show.</param>
  public void SetDataSource(IDmlObjectSpec dmlObjectSpec)
  {
    try
    {
      // Without this line, an earlier ObjectDefinition would win over the new DML spec in
      // UpdateState.
      _objectDefinition = null;
      _dmlObjectSpec = dmlObjectSpec;
      UpdateState();
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
    }
  }

  /// <summary>
  /// Every branch assigns all eighteen locals before any control is touched. So a failing getter,
  /// such as GetFullQualifiedName, leaves the previous display unchanged, and a successful pass
  /// overwrites every cell, leaving nothing stale from the previous source.
  /// </summary>
  private void UpdateState()
  {
    try
    {
      string? name;
      string? shortName;
      string? callSafeName;
      string? fqn;
      string? tableType;
      string? primaryKeyField;
      string? description;
      string? example;
      string? labelSingular;
      string? labelPlural;
      string? documentation;
      bool isPartitionSpecific;
      bool canSelect;
      bool canInsert;
      bool canUpdate;
      bool canDelete;
      bool clientSideCacheable;
      bool valid;

      if (_objectDefinition != null)
      {
        name = _objectDefinition.TableName;
        shortName = _objectDefinition.ShortName;
        callSafeName = _objectDefinition.CallSafeName;
        fqn = _objectDefinition.GetFullQualifiedName(ownerClass, executionOptionsClass);
        tableType = _objectDefinition.TableType;
        primaryKeyField = _objectDefinition.PrimaryKeyField;
        description = _objectDefinition.Description;
        example = _objectDefinition.Example;
        labelSingular = _objectDefinition.LabelSingular;
        labelPlural = _objectDefinition.LabelPlural;
        documentation = _objectDefinition.Documentation;
        isPartitionSpecific = _objectDefinition.IsPartitionSpecific;
        canSelect = _objectDefinition.CanSelect;
        canInsert = _objectDefinition.CanInsert;
        canUpdate = _objectDefinition.CanUpdate;
        canDelete = _objectDefinition.CanDelete;
        clientSideCacheable = _objectDefinition.ClientSideCacheable;
        // A null Valid is shown as valid, so the check box is ticked.
        valid = _objectDefinition.Valid ?? true;
      }
      else if (_dmlObjectSpec != null)
      {
        name = _dmlObjectSpec.Name;

        // A DML spec supplies only its name. Everything else is fixed: it is shown as a "view"
        // that can only be selected.
        shortName = null;
        callSafeName = null;
        fqn = null;
        tableType = "view";
        primaryKeyField = null;
        description = null;
        example = null;
        labelSingular = null;
        labelPlural = null;
        documentation = null;
        isPartitionSpecific = false;
        canSelect = true;
        canInsert = false;
        canUpdate = false;
        canDelete = false;
        clientSideCacheable = false;
        valid = true;
      }
      else
      {
        // With no source at all, every text is set to null and the flags take the same defaults as
        // the DML branch, but no type is shown.
        name = null;
        shortName = null;
        callSafeName = null;
        fqn = null;
        tableType = null;
        primaryKeyField = null;
        description = null;
        example = null;
        labelSingular = null;
        labelPlural = null;
        documentation = null;
        isPartitionSpecific = false;
        canSelect = true;
        canInsert = false;
        canUpdate = false;
        canDelete = false;
        clientSideCacheable = false;
        valid = true;
      }

      // All check boxes have AutoCheck off in the designer, so only these assignments change them,
      // never a user click.
      nameLabel.Text = name;
      shortNameLabel.Text = shortName;
      callSafeNameLabel.Text = callSafeName;
      fullQualifiedNameLabel.Text = fqn;
      objectTypeLabel.Text = tableType;
      primaryKeyFieldLabel.Text = primaryKeyField;
      descriptionLabel.Text = description;
      exampleLabel.Text = example;
      labelSingularLabel.Text = labelSingular;
      labelPluralLabel.Text = labelPlural;
      documentationLabel.Text = documentation;
      isPartitionSpecificCheckBox.Checked = isPartitionSpecific;
      canSelectCheckBox.Checked = canSelect;
      canInsertCheckBox.Checked = canInsert;
      canUpdateCheckBox.Checked = canUpdate;
      canDeleteCheckBox.Checked = canDelete;
      clientSideCacheableCheckBox.Checked = clientSideCacheable;
      validCheckBox.Checked = valid;
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
    }
  }

  /// <summary>
  /// IDocument implementation.
  /// </summary>
  public IDocumentManager? DocumentManager
  {
    get => _documentManager;
    private set => _documentManager = value;
  }

  /// <summary>
  /// Under the WinForms ShouldSerialize naming convention, returning false keeps the designer from
  /// writing this property into generated code.
  /// </summary>
  public bool ShouldSerializeDocumentManager()
  {
    return false;
  }

  /// <summary>
  /// IDocument implementation which is called when the window is activated.
  /// </summary>
  public void Activate()
  {
  }

  /// <summary>
  /// IDocument implementation which is called when the window is deactivated ("sent to the background").
  /// </summary>
  /// <returns>true to allow the deactivate, false otherwise.</returns>
  public bool Deactivate()
  {
    // Always allows the window to go to the background.
    return true;
  }

  /// <summary>
  /// IDocument implementation which is called when the window is created.
  /// </summary>
  /// <param name="documentManager">Manager to activate the next document.</param>
  public void Initialize(IDocumentManager documentManager)
  {
    DocumentManager = documentManager;
  }
}
