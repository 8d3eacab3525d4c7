/*
 * Builds a read-only details view for application records by declaring, once, which entity fields
 * it shows and how they are grouped. A generic base is bound to the matching collection, entity,
 * factory, fields and relations types. The static constructor fills one shared cell-definition
 * collection with two column groups in its default group. Every instance hands that shared
 * collection and the Producer privilege name to the base constructor. Overrides then supply the
 * help topic, the edit and summary forms, the small icon, and an initialization step that checks
 * the user's privilege and reports any failure through the shared exception handler.
 */
using System;
using System.Drawing;


using Draritix.Producer.Authorization;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;


namespace Draritix.Producer.Windows.Forms.Details
{
/// <summary>
/// The five type arguments must belong to the same application view, because the base uses them
/// together. Mixing types from different views would pair field definitions with the wrong entity
/// or factory.
/// </summary>
public class ApplicationDetails
: DetailsBase
< FenladexApplicationsVCollection
, FenladexApplicationsVEntity
, FenladexApplicationsVFactory
, FenladexApplicationsVFields
, FenladexApplicationsVRelations
>
{
  /// <summary>
  /// This is static, so every ApplicationDetails instance shares the same layout object. It is
  /// assigned only in the static constructor below. Changing its contents at run time would change
  /// the layout of every open and future details view.
  /// </summary>
  private static DetailsCellDefinitionCollection cellDefinitions;

  /// <summary>
  /// The runtime runs a static constructor once, before the first instance is created or any static
  /// member is used. This guarantees that cellDefinitions is fully built before any instance
  /// constructor passes it to the base.
  /// </summary>
  static ApplicationDetails()
  {
    cellDefinitions = new DetailsCellDefinitionCollection();
    // DefaultGroup.Add() returns a new column definition. Each field added to colGroup0 up to the
    // second group's creation belongs to this first column.
    DetailsColumnDefinition colGroup0 = cellDefinitions.DefaultGroup.Add();

    // apn_code
    {
    // Each field gets its own braced block so that the local fieldDef can be declared again in the
    // next block without a name clash. Keep this pattern when adding a field, or the compiler will
    // reject the duplicate declaration.
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_code);
    }

    // apn_prefix
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_prefix);
    }

    // apn_name
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_name);
    }

    // lge_code
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.lge_code);
    }

    // apn_deployed_flag
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_deployed_flag);
    }

    // apn_include_calc_value_flag
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_include_calc_value_flag);
    }

    // apn_include_calc_value_prefix
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_include_calc_value_prefix);
    }

    // apn_include_nk_column_flag
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_include_nk_column_flag);
    }

    // apn_c_identity
    {
    // The fields from here through apn_c_partition carry the apn_c_ prefix, unlike the fields
    // above. They are added to the same first column as apn_code, apn_name and the flags.
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_identity);
    }

    // apn_c_date_created
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_date_created);
    }

    // apn_c_created_by
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_created_by);
    }

    // apn_c_created_in
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_created_in);
    }

    // apn_c_date_last_updated
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_date_last_updated);
    }

    // apn_c_updated_by
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_updated_by);
    }

    // apn_c_updated_in
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_updated_in);
    }

    // apn_c_transaction_created
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_transaction_created);
    }

    // apn_c_transaction_updated
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_transaction_updated);
    }

    // apn_c_orig_system_reference
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_orig_system_reference);
    }

    // apn_c_orig_system_group
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_orig_system_group);
    }

    // apn_c_date_intrf_created
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_date_intrf_created);
    }

    // apn_c_date_intrf_last_updated
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_date_intrf_last_updated);
    }

    // apn_c_column_type
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_column_type);
    }

    // apn_c_column_prefix
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_column_prefix);
    }

    // apn_number_free_columns
    {
    // apn_number_free_columns has no c_ marker, yet it sits among the apn_c_ fields. Its position
    // in the sequence of Add calls is the only thing that decides where it appears in the group.
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_number_free_columns);
    }

    // apn_c_h_event
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_h_event);
    }

    // apn_c_h_date_starts
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_h_date_starts);
    }

    // apn_c_h_date_ends
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_h_date_ends);
    }

    // apn_c_h_active_when_filled
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_h_active_when_filled);
    }

    // apn_c_session_created
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_session_created);
    }

    // apn_c_session_updated
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_session_updated);
    }

    // apn_c_label
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_label);
    }

    // apn_c_icon
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_icon);
    }

    // apn_c_partition
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_c_partition);
    }

    // apn_icon_url
    {
    // apn_icon_url and apn_documentation are the last two fields added to colGroup0. A new field
    // meant for the first column must be added before colGroup1 is created.
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_icon_url);
    }

    // apn_documentation
    {
    DetailsFieldDefinition fieldDef =
        colGroup0.Add(FenladexApplicationsVFields.Current.apn_documentation);
    }

    // This second call to DefaultGroup.Add() starts a new column. Every field added from here to
    // the end of the static constructor goes into colGroup1, not colGroup0.
    DetailsColumnDefinition colGroup1 = cellDefinitions.DefaultGroup.Add();

    // apn_code_column_postfix
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_code_column_postfix);
    }

    // apn_autocompleted_flag
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_autocompleted_flag);
    }

    // apn_code_view_name_template
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_code_view_name_template);
    }

    // apn_code_view_template
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_code_view_template);
    }

    // apn_flag_column_postfix
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_flag_column_postfix);
    }

    // apn_flag_value_no
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_flag_value_no);
    }

    // apn_flag_value_yes
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_flag_value_yes);
    }

    // apn_table_name_code_cache
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_table_name_code_cache);
    }

    // apn_table_name_codes
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_table_name_codes);
    }

    // apn_table_name_code_values
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_table_name_code_values);
    }

    // apn_table_name_interactions
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_table_name_interactions);
    }

    // apn_table_name_transactions
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_table_name_transactions);
    }

    // apn_proc_log_are
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_proc_log_are);
    }

    // apn_copyright
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_copyright);
    }

    // apn_expression_point_in_time
    {
    // The apn_expression_ and apn_expr_ fields from here on are all placed in the second column.
    // Nothing here distinguishes them from the table-name and flag fields above, apart from their
    // names.
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_expression_point_in_time);
    }

    // apn_expr_set_point_in_time
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_expr_set_point_in_time);
    }

    // apn_expr_set_session_info
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_expr_set_session_info);
    }

    // apn_expr_unset_session_info
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_expr_unset_session_info);
    }

    // apn_expr_restricted_logon
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_expr_restricted_logon);
    }

    // apn_expr_effective_date
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_expr_effective_date);
    }

    // apn_expr_translate_keys
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_expr_translate_keys);
    }

    // apn_expr_get_all_translations
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_expr_get_all_translations);
    }

    // apn_std_where_clause_view
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_std_where_clause_view);
    }

    // apn_std_select_clause_view
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_std_select_clause_view);
    }

    // apn_c_nk
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_c_nk);
    }

    // apn_expr_get_last_identity
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_expr_get_last_identity);
    }

    // apn_expr_session_user_identity
    {
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_expr_session_user_identity);
    }

    // apn_dotnet_namespace
    {
    // apn_dotnet_namespace is the last field added. The static constructor ends right after it, so
    // the layout is complete before any instance exists.
    DetailsFieldDefinition fieldDef =
        colGroup1.Add(FenladexApplicationsVFields.Current.apn_dotnet_namespace);
    }

  }

  /// <summary>
  /// Instances take no arguments. The layout and the Producer privilege name come from static
  /// sources, so every instance gets the same configuration.
  /// </summary>
  public ApplicationDetails()
    :
    base
      ( cellDefinitions
      , Draritix.Producer.Authorization.PrivilegeNames.Producer
      )
    { }

  /// <summary>
  /// This returns a fixed string, so every instance reports the same help topic whatever record it
  /// shows.
  /// </summary>
  public override string HelpTopic
  {
    get
    {
        return "FenladexApplications Details";
    }
  }


  /// <summary>
  /// This override returns a new ApplicationEditForm on every call. No form instance is cached
  /// here.
  /// </summary>
  protected override IDetailsEditBaseForm CreateEditForm()
  {
    return new ApplicationEditForm();
  }

  /// <summary>
  /// As with CreateEditForm, each call builds a fresh ApplicationSummaryForm. Any reuse of the form
  /// is left to the caller.
  /// </summary>
  protected override ISummaryBaseForm CreateSummaryForm()
  {
    return new ApplicationSummaryForm();
  }
  
  /// <summary>
  /// The privilege check is wrapped in a try block. Any exception it raises is passed to the shared
  /// handler rather than escaping from this override.
  /// </summary>
  protected override void InitializeDocument()
  {
    try
    {
      // The out _ discard drops the second output of IsUserPrivileged. Only the returned bool is
      // kept, in the local hasPrivilege.
      bool hasPrivilege =
        UtilityBase
          .Current .IsUserPrivileged(
            PrivilegeNames.Producer
          , out _
          );
    }
    catch
      ( Exception ex )
    {
      // The exception is passed with three flag or null arguments and a context message. The
      // message names the Windows Forms configuration step, which helps identify where the failure
      // happened.
      UtilityBase
        .Current
        .HandleUnexpectedException
          ( ex
          , false
          , null
          , true
          , "Initializing Draritix Producer Windows Forms Configuration."
          );
    }
  }

  /// <summary>
  /// Each read of this property returns the embedded application_16 resource through the generated
  /// Resources class.
  /// </summary>
  public override Image IconSmall
  {
    get
    {
      return Resources.application_16;
    }
  }

}
}
