/*
 * Shows the user-to-role assignments from the FenladexUserRolesV view as a list form built on
 * ListBase, with three columns defined once in the static constructor. Callers bind the list to a
 * single role or a single user through SetDataSource. The matching Convert overload turns that
 * role or user into a filter on its id, sorted by role code and then user name. The two Create
 * overrides supply the summary and add/edit forms to the base class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Host;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.UserInterface;
using Draritix.Windows.Forms;

#pragma warning disable 1591

namespace Draritix.Producer.Windows.Forms.Lists
{
  /// <summary>
  /// List form for User Role.
  /// </summary>
  public class UserRoleList : ListBase<FenladexUserRolesVCollection, FenladexUserRolesVEntity,
    FenladexUserRolesVFactory, FenladexUserRolesVFields, FenladexUserRolesVRelations>
  {
    /// <summary>
    /// Static, so every instance shares one collection; it is filled before any instance is built
    /// and then handed to the base constructor.
    /// </summary>
    private static ColumnDefinitionCollection columnDefinitions;

    static UserRoleList()
    {
      columnDefinitions = new ColumnDefinitionCollection();
      // The three Add calls differ only in the field and the fifth argument (60, 60, 80); all
      // other arguments are identical.
      columnDefinitions.Add(FenladexUserRolesVFields.Current.usr_code, null, null, null, 60, ColumnOptions.None, null, true, false, false, true, null, null, null, null, null, null, null, null, null, null, null, null);
      columnDefinitions.Add(FenladexUserRolesVFields.Current.rle_code, null, null, null, 60, ColumnOptions.None, null, true, false, false, true, null, null, null, null, null, null, null, null, null, null, null, null);
      columnDefinitions.Add(FenladexUserRolesVFields.Current.ure_documentation, null, null, null, 80, ColumnOptions.None, null, true, false, false, true, null, null, null, null, null, null, null, null, null, null, null, null);
    }

    /// <summary>
    /// Passes the shared column definitions and the "user_roles" key to ListBase.
    /// </summary>
    public UserRoleList() :
       base(columnDefinitions, "user_roles")
    {
    }
    public override string HelpTopic
    {
      get { return "producer_user_role"; }
    }
    protected override ISummaryBaseForm CreateSummaryForm()
    {
      return (new UserRoleSummaryForm());
    }
    protected override IDetailsEditBaseForm CreateAddEditForm()
    {
      return (new UserRoleEditForm());
    }
    public void SetDataSource(FenladexRolesVEntity role,
                              EntityRelation relation = null,
                              Object dataItem = null)
    {
      try
      {
        // Any exception from binding goes to HandleUnexpectedException instead of propagating, so
        // the caller never sees it.
        SetDataSourceObject(role, relation, dataItem);
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, SupportDialogSource.DataView);
      }
    }
    public void SetDataSource(FenladexUsersVEntity user,
                              EntityRelation relation = null,
                              Object dataItem = null)
    {
      try
      {
        // Same handling as the role overload, but binds to a user.
        SetDataSourceObject(user, relation, dataItem);
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, SupportDialogSource.DataView);
      }
    }
    public FilterObject Convert(FenladexRolesVEntity source)
    {
      // A null role, or a role without an id, yields a null filter. For example, a role with
      // rle_id 5 gives rle_id == 5, sorted by rle_code and then usr_name.
      if (source == null)
        return (null);
      if (source.rle_id == null)
        return (null);

      FilterObject filterObject = new FilterObject();
      filterObject.Add(FenladexUserRolesVFields.Current.rle_id, CompareOperator.Equals, source.rle_id, (object)null);
      filterObject.AddSort(FenladexUserRolesVFields.Current.rle_code);
      filterObject.AddSort(FenladexUserRolesVFields.Current.usr_name);
      return (filterObject);
    }
    public Draritix.Data.FilterObject Convert(FenladexUsersVEntity source)
    {
      // Mirrors the role overload but filters on usr_id, with the same sort order.
      if (source == null)
        return (null);
      if (source.usr_id == null)
        return (null);

      FilterObject filterObject = new FilterObject();
      filterObject.Add(FenladexUserRolesVFields.Current.usr_id, CompareOperator.Equals, source.usr_id, (object)null);
      filterObject.AddSort(FenladexUserRolesVFields.Current.rle_code);
      filterObject.AddSort(FenladexUserRolesVFields.Current.usr_name);
      return (filterObject);
    }
    protected override void InitializeDocument()
    {
      // Check the privileges.
      try
      {
        Boolean readAccessDenied = false;

        // Queries the producer query privilege for the current user; the out flag receives whether
        // read access is denied.
        UtilityBase.Current.IsUserPrivileged(HostPrivilegeDefinitions.DRARITIX_FUNCTION_PRODUCER_QUERY, out readAccessDenied);
      }
      catch (Exception ex)
      {
        // Failures of the privilege check are handled here and not rethrown.
        UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, SupportDialogSource.DataView);
      }
    }

    public override Image IconSmall
    {
      get { return Draritix.Producer.Windows.Forms.Properties.Resources.folder_frm_ure_all; }
    }

    public override string BaseTitle
    {
      // Read through the current translations, so the title follows the active language.
      get { return DataContext.Current.Translations.fenladex_user_roles; }
    }

  }
}

#pragma warning restore 1591
