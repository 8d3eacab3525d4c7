using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

using AvalonDock;

using Draritix.Base.Implementation;
using Draritix.Data;

using Draritix.Producer.Data;

using Properties = Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Preference pane that lists the current user's roles in a grid. The grid is built on the first
/// successful activation and reused on later ones.
/// </summary>
public class RolesPane : AdvancedControl, IConfigurationPane, IDocument
{
    private bool _dataLoaded;
    private IDocumentManager _documentManager;

    /// <summary>
    /// Constructor.
    /// </summary>

    public RolesPane()
    {
    }

    /// <summary>
    /// The document manager being responsible for finding this document and re-using it instead of creating a new one.
    /// </summary>
    public IDocumentManager DocumentManager
    {
        get => _documentManager;

        private set
        {
            _documentManager = value;
        }
    }

    /// <summary>
    /// Whether serialization should be used for the current form state.
    /// </summary>
    /// <returns>True is serialization required. Trivial here.</returns>
    public bool ShouldSerializeDocumentManager()
    {
        // Returning false keeps the designer from writing DocumentManager into form code.
        return false;
    }

    /// <summary>
    /// Title for the tabpage.
    /// </summary>
    public string Title => DataContext.Current.Translations.fenladex_my_roles;

    /// <summary>
    /// Small image for the tabpage.
    /// </summary>
    public Image ImageSmall => Properties.Resources.role_16;

    /// <summary>
    /// Save current state for this document to the backing medium.
    /// </summary>
    /// <returns>True on success, false otherwise.</returns>
    public bool Save()
    {
        return true;
    }

    /// <summary>
    /// Discard any unsaved changes.
    /// </summary>
    public void Discard()
    {
    }

    /// <summary>
    /// Notification that the document document is being activated.
    /// </summary>
    public void Activate()
    {
        try
        {
            // The access check runs on every activation, before the loaded flag is looked at. If
            // it throws, the catch below handles it and no grid is built.
            UtilityBase.Current.CheckFormFunctionAccess(ownerClass, executionOptionsClass, "fenladex_my_role_list");

            if (!_dataLoaded)
            {
                // Clearing first leaves the grid added below as the pane's only control.
                Controls.Clear();

                // Create grid.

                MyRoleList myRolesList = new MyRoleList();
                myRolesList.Dock = DockStyle.Fill;
                myRolesList.Initialize(null);

                // Basic grid.

                QueryObject query = new QueryObject();
                // The query asks for the grid's own default fields, so the fetched columns match
                // what the grid expects.
                query.SelectFields = myRolesList.GetDefaultFields();

                myRolesList.SetDataSource(
                   DataContext.Current.FenladexMyRolesRFactory.FetchMulti(
                      ownerClass, executionOptionsClass, query));

                Controls.Add(myRolesList);

                myRolesList.Activate();

                // This is set only after the grid is added and activated. If any earlier step
                // throws, the flag stays false and the next activation rebuilds the grid.
                _dataLoaded = true;
            }
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass, executionOptionsClass, null, exception);
        }
    }

    /// <summary>
    /// Notification that the document document is being deactivated.
    /// </summary>
    /// <returns>True on success, false when the document could not be deactivated.</returns>
    public bool Deactivate()
    {
        return true;
    }

    /// <summary>
    /// Initialize the tabpage.
    /// </summary>
    /// <param name="documentManager">IDocumentManager instance being able to find and re-use this control via the DocumentManager property.</param>
    public void Initialize([MaybeNull]IDocumentManager documentManager)
    {
        DocumentManager = documentManager;
    }

    /// <summary>
    /// This is the key by which the preferences window finds this pane.
    /// </summary>
    PreferencePanes IConfigurationPane.Pane => PreferencePanes.Roles;
}
