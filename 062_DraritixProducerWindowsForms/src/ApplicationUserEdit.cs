/*
 * Defines a details editor for application-user rows. A static constructor builds one shared set
 * of cell definitions, and every instance passes that set to the generic base together with its
 * name key. Four fields sit in the default group, all with display-only default options; the user
 * and application codes carry picklists drawn from their own picklist factories. Entity conversion
 * and document initialization send any exception to the shared unexpected-exception handler.
 */
using System;
using System.Drawing;

using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class ApplicationUserEdit
    : DetailsEditBase<
        FenladexApplicationUsersVCollection,
        FenladexApplicationUsersVEntity,
        FenladexApplicationUsersVFactory,
        FenladexApplicationUsersVFields,
        FenladexApplicationUsersVRelations>
  {
    /// <summary>
    /// Built once in the static constructor and shared by all instances; the instance constructor
    /// hands it to the base.
    /// </summary>
    private static DetailsEditCellDefinitionCollection cellDefinitions;

    static ApplicationUserEdit()
    {
      cellDefinitions = new DetailsEditCellDefinitionCollection();

      var colRoles
        = cellDefinitions.DefaultGroup.Add();

      // The picklist pairs usr_label with usr_code from the user picklist factory.
      colRoles.Add(
        FenladexApplicationUsersVFields.Current.usr_code,
        null,
        null,
        null,
        DetailsEditFieldOptions.DefaultDisplayOnly,
        null,
        null,
        null,
        null,
        null,
        null,
        true,
        null,
        new PicklistOptions(
          DataContext.Current.FenladexUsrPicklistRFactory,
          FenladexUsrPicklistRFields.Current.usr_label,
          FenladexUsrPicklistRFields.Current.usr_code));

      colRoles.Add(
        FenladexApplicationUsersVFields.Current.apn_code,
        null,
        null,
        null,
        DetailsEditFieldOptions.DefaultDisplayOnly,
        null,
        null,
        null,
        null,
        null,
        null,
        true,
        null,
        new PicklistOptions(
          DataContext.Current.FenladexApnPicklistRFactory,
          FenladexApnPicklistRFields.Current.apn_label,
          FenladexApnPicklistRFields.Current.apn_code));

      colRoles.Add(
        FenladexApplicationUsersVFields.Current.aur_changes_allowed_flag,
        null,
        null,
        null,
        DetailsEditFieldOptions.DefaultDisplayOnly,
        null,
        null);

      colRoles.Add(
        FenladexApplicationUsersVFields.Current.aur_documentation,
        null,
        null,
        null,
        DetailsEditFieldOptions.DefaultDisplayOnly,
        null,
        null);
    }

    public ApplicationUserEdit()
      : base(cellDefinitions, "ApplicationUserEdit")
    {
    }

    public override string HelpTopic
    {
      get { return "ApplicationUserEdit"; }
    }

    protected override FilterObject ConvertDataItemToEntity(object dataItem)
    {
      try
      {
        // A null data item returns null at once, without calling the base conversion.
        if (dataItem == null)
        {
          return null;
        }

        return base.ConvertDataItemToEntity(dataItem);
      }
      catch (Exception exception)
      {
        // After the handler runs, execution falls through to return null, so callers get null both
        // for null input and on failure.
        UtilityBase.Current.HandleUnexpectedException(
          exception,
          false);
      }

      return null;
    }

    protected override void InitializeDocument()
    {
      // Any exception from the privilege check goes to the shared handler and is not rethrown.
      try
      {
        var hasAuthorization = true;

        UtilityBase.Current.IsUserPrivileged("ApplicationUserEdit", out hasAuthorization);
      }
      catch (Exception exception)
      {
        UtilityBase.Current.HandleUnexpectedException(
          exception,
          false);
      }
    }

    public override Image IconSmall
    {
      get { return Properties.Resources.application_user_16; }
    }
  }
}
