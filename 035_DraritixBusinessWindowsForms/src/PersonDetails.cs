/*
 * Builds the details view for person entities on DetailsBase. GetCellDefinitions lays out six
 * fields in one column, and InitializeDocument adds a quick-actions drop-down to the custom
 * toolbar. That drop-down is filled lazily when it opens, getting a vCard item only for privileged
 * users. The button field is created in InitializeDocument and read by both handlers, so they rely
 * on that method having run first. Each handler passes any exception to ApplicationErrorHelper
 * instead of letting it escape.
 */
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.EnvironmentInformation;
using Draritix.Producer.Windows.Forms;
using System;

namespace Draritix.Business.Windows.Forms
{
  using Draritix.Basics;
  using Draritix.Producer.Exceptions;
  using Draritix.Producer.Type;
  using Draritix.Producer.Windows.Forms;
  using System.Drawing;
  using System.Windows.Forms;

  public class PersonDetails
    : DetailsBase < BusPersonsRCollection, BusPersonsREntity, BusPersonsRFactory, BusPersonsRFields, BusPersonsRRelations, BusPersonsREntityInformation >
  {
    /// <summary>
    /// Assigned only in InitializeDocument; until then it is null.
    /// </summary>
    ToolStripDropDownButton tsbQuickActions;

    /// <inheritdoc />
    protected override DetailsCellDefinitionCollection GetCellDefinitions()
    {
      DetailsCellDefinitionCollection resFields = new DetailsCellDefinitionCollection(owner, executionOptions);

      DetailsColumnDefinition group1 = resFields.DefaultGroup.Add(owner, executionOptions);

      group1.Add(owner, executionOptions, BusPersonsRFields.Current.code);
      group1.Add(owner, executionOptions, BusPersonsRFields.Current.psn_first_name);
      group1.Add(owner, executionOptions, BusPersonsRFields.Current.psn_last_name);
      // Both date fields pass "date" as the last argument, while the other four fields use the
      // short overload.
      group1.Add(owner, executionOptions, BusPersonsRFields.Current.psn_date_created, null, null, default(DetailsFieldOptions), "date");
      group1.Add(owner, executionOptions, BusPersonsRFields.Current.psn_date_birth, null, null, default(DetailsFieldOptions), "date");
      group1.Add(owner, executionOptions, BusPersonsRFields.Current.psn_partition);

      return resFields;
    }

    public override string HelpTopic
    {
      get
      {
        return null;
      }
    }

    /// <inheritdoc />
    protected override void InitializeDocument()
    {
      try
      {
        tsbQuickActions             = new ToolStripDropDownButton();
        tsbQuickActions.Text        = DataContext.Current.Translations.fenladex_quick_actions;
        tsbQuickActions.Image       = Draritix.Business.Windows.Forms.Properties.Resources.bus_psn_32;
        tsbQuickActions.DropDownDirection = ToolStripDropDownDirection.Right;

        // The attach and detach delegates are registered as a pair, so the base can add and remove
        // the DropDownOpening subscription symmetrically.
        RegisterEventHandler(
          delegate
          {
            tsbQuickActions.DropDownOpening += TsbQuickActions_DropDownOpening;
          },
          delegate
          {
            tsbQuickActions.DropDownOpening -= TsbQuickActions_DropDownOpening;
          });

        CustomToolStripButtons.AddUnchecked(tsbQuickActions);
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
      }
    }

    private void TsbQuickActions_DropDownOpening(object sender, EventArgs e)
    {
      try
      {
        // The Count == 0 test stops a repeat opening from adding a second vCard item. For an
        // unprivileged user the list stays empty, so the privilege check runs again on every
        // opening.
        if ((tsbQuickActions.DropDownItems.Count == 0) && Utility.Current.IsUserPrivileged(owner, executionOptions, "bus_ola_psn_details_open_vcard"))
        {
          tsbQuickActions.DropDownItems.Add(DataContext.Current.Translations.bus_open_vcard, Draritix.Producer.Windows.Forms.Properties.Resources.mime_text_x_vcard, TsbOpenVCard_Click);
        }
      }
      catch (Exception x)
      {
        ApplicationErrorHelper.HandleUnexpectedException (owner, executionOptions, null, x);
      }
    }

    private void TsbOpenVCard_Click(object sender, EventArgs e)
    {
      try
      {
        if (sender is ToolStripItem tsitem)
        {
          // The vCard uses only the current Item's first and last names; the two remaining
          // arguments are passed as null.
          Utility.Current.CreateAndOpenVCard (owner, executionOptions, Item.psn_first_name, Item.psn_last_name, null, null);
        }
      }
      catch (Exception x)
      {
        ApplicationErrorHelper.HandleUnexpectedException (owner, executionOptions, null, x);
      }
    }

  }
}
