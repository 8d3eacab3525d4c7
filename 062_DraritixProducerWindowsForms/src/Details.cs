/*
 * Declares four detail forms, for settings, table columns, tables and transactions, each a closed
 * generic subclass of DetailsBase over its own collection, entity, factory, fields, relations and
 * entity-information types. Each form overrides two members: GetCellDefinitions builds a new
 * collection holding one column in the default group and fills it with one cell per field in a
 * fixed sequence, and HelpTopic returns a constant key. The field descriptors are read from the
 * static Current property of the same fields type that the class passes to DetailsBase as its
 * fourth type argument, so cells always refer to fields of the entity the form is built for. The
 * inherited ownerClass and executionOptionsClass values are handed unchanged to every constructor
 * and Add call, and the classes declare no fields of their own.
 */
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Draritix.Producer.Data;
using Draritix.Data;
using Draritix.Data.Windows;

namespace Draritix.Producer.Windows.Forms
{
  #region class SettingsDetails : DetailsBase<FenladexSettingsVCollection, FenladexSettingsVEntity, FenladexSettingsVFactory, FenladexSettingsVFields, FenladexSettingsVRelations, FenladexSettingsVEntityInformation>
  /// <summary>
  /// Provides a user interface detail form for the Producer 'Settings'.
  /// </summary>
  public class SettingsDetails : DetailsBase<FenladexSettingsVCollection, FenladexSettingsVEntity, FenladexSettingsVFactory, FenladexSettingsVFields, FenladexSettingsVRelations, FenladexSettingsVEntityInformation>
  {
    #region protected override DetailsCellDefinitionCollection GetCellDefinitions()
    /// <summary>
    /// Returns the entity dependent cell definitions for the detail form.
    /// </summary>
    protected override DetailsCellDefinitionCollection GetCellDefinitions()
    {
      // The collection is created from the inherited ownerClass and executionOptionsClass values.
      // The same pair is then passed to the group's Add and to every cell's Add, so all
      // definitions built in this method share one owner and one set of execution options.
      DetailsCellDefinitionCollection detailCellsDefinitions        = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);
      // Exactly one column is added to the collection's DefaultGroup, and every field below goes
      // into that column; no other group or column is created. A further column would come from
      // another Add call on a group, in the same way as this line.
      DetailsColumnDefinition         detailColumnDefinition        = detailCellsDefinitions.DefaultGroup.Add(ownerClass, executionOptionsClass);
      // Each cell takes its field descriptor from FenladexSettingsVFields.Current. It leaves the
      // two arguments after the field null, passes DetailsFieldOptions.None, and leaves the eight
      // trailing arguments null, so the field is the only argument that differs from one cell to
      // the next. The thirteen calls run from stg_shared_flag here to stg_logon_message at the
      // end, in that order.
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexSettingsVFields.Current.stg_shared_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexSettingsVFields.Current.stg_register_ian_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexSettingsVFields.Current.stg_register_tan_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      // stg_max_age_password_days and stg_authentication_order sit between the registration flags
      // and the LDAP fields, and they get the same null arguments and DetailsFieldOptions.None as
      // every other settings cell.
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexSettingsVFields.Current.stg_max_age_password_days, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexSettingsVFields.Current.stg_authentication_order, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      // The LDAP fields, from stg_ldap_dn_system through stg_ldap_wallet_pwd, are added as one run
      // of seven consecutive calls. Inserting a field inside this run shifts every later cell one
      // place down the column's sequence.
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexSettingsVFields.Current.stg_ldap_dn_system, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexSettingsVFields.Current.stg_ldap_dn, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexSettingsVFields.Current.stg_ldap_host, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexSettingsVFields.Current.stg_ldap_port, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexSettingsVFields.Current.stg_ldap_ssl_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexSettingsVFields.Current.stg_ldap_wallet_file, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexSettingsVFields.Current.stg_ldap_wallet_pwd, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      // This is the thirteenth and last settings cell. A settings field added after this line
      // comes after stg_logon_message in the single column.
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexSettingsVFields.Current.stg_logon_message, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);

      // The collection is returned exactly as built. Because it is created with new at the top of
      // the method and not stored, each call to GetCellDefinitions yields a fresh collection with
      // fresh group, column and cell definitions.
      return detailCellsDefinitions;
    }
    #endregion protected override DetailsCellDefinitionCollection GetCellDefinitions()

    /// <summary>
    /// Returns the help topic associated with this detail form.
    /// </summary>
    public override string HelpTopic
    {
      get
      {
        // A constant key that differs from the keys of the other three forms. Any caller reading
        // HelpTopic on this form receives exactly this string, so changing it changes the key
        // those callers look up.
        return "fenladex_producer_settings_details";
      }
    }

    /// <summary>
    /// Initialises a new instance of this detail form.
    /// </summary>
    public SettingsDetails()
    {
    }
  }
  #endregion class SettingsDetails : DetailsBase<FenladexSettingsVCollection, FenladexSettingsVEntity, FenladexSettingsVFactory, FenladexSettingsVFields, FenladexSettingsVRelations, FenladexSettingsVEntityInformation>

  #region class TableColumnDetails : DetailsBase<FenladexTableColumnsVCollection, FenladexTableColumnsVEntity, FenladexTableColumnsVFactory, FenladexTableColumnsVFields, FenladexTableColumnsVRelations, FenladexTableColumnsVEntityInformation>
  /// <summary>
  /// Provides a user interface detail form for the Producer 'Table Columns'.
  /// </summary>
  public class TableColumnDetails : DetailsBase<FenladexTableColumnsVCollection, FenladexTableColumnsVEntity, FenladexTableColumnsVFactory, FenladexTableColumnsVFields, FenladexTableColumnsVRelations, FenladexTableColumnsVEntityInformation>
  {
    #region protected override DetailsCellDefinitionCollection GetCellDefinitions()
    /// <summary>
    /// Returns the entity dependent cell definitions for the detail form.
    /// </summary>
    protected override DetailsCellDefinitionCollection GetCellDefinitions()
    {
      // Same construction as the settings form: one collection built from the inherited ownerClass
      // and executionOptionsClass, which are repeated unchanged in every call below.
      DetailsCellDefinitionCollection detailCellsDefinitions        = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);
      // A single column in the default group receives all thirty-six table column fields. With no
      // second column, the cells form one sequence from apn_code to tcn_default_value_expression.
      DetailsColumnDefinition         detailColumnDefinition        = detailCellsDefinitions.DefaultGroup.Add(ownerClass, executionOptionsClass);
      // apn_code is the first cell and the only field in this method without the tcn_ prefix. Like
      // every other descriptor here, it comes from FenladexTableColumnsVFields.Current, the fields
      // type given to DetailsBase for this form.
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.apn_code, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_name, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_legacy_name, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      // The five data type fields follow as one run: tcn_data_type, tcn_data_length,
      // tcn_data_length_type, tcn_data_precision and tcn_data_scale. Each uses
      // DetailsFieldOptions.None with all optional arguments null.
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_data_type, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_data_length, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_data_length_type, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_data_precision, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_data_scale, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      // Four label fields, singular, plural and their _ref forms, come next, followed by
      // tcn_label_heading, giving five consecutive label cells.
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_label_singular, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_label_plural, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_label_singular_ref, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_label_plural_ref, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_label_heading, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_create_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_definition, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_definition_manual, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_example, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_add_order, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_conversion, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_documentation, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      // The six flag fields from tcn_nullable_flag through tcn_derived_flag are added one after
      // another with identical arguments, so only the field descriptor tells their cells apart.
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_nullable_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_confidential_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_user_changeable_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_translatable_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_spell_check_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_derived_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      // The nine display fields, from tcn_display_order through tcn_display_record_flag, form one
      // consecutive run.
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_display_order, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_display_control_name, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_display_control_options, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_display_length_avg, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_display_length_sd, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_display_filter_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_display_results_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_display_lov_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_display_record_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      // This is the thirty-sixth and last cell. A field appended after this line ends up after
      // tcn_default_value_expression at the end of the single column.
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTableColumnsVFields.Current.tcn_default_value_expression, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);

      // Returned as built. Each call creates a new collection, because nothing in this class keeps
      // a reference to the result.
      return detailCellsDefinitions;
    }
    #endregion protected override DetailsCellDefinitionCollection GetCellDefinitions()

    /// <summary>
    /// Returns the help topic associated with this detail form.
    /// </summary>
    public override string HelpTopic
    {
      get
      {
        // A constant help key for the table column form, distinct from the keys returned by the
        // settings, table and transaction forms.
        return "fenladex_producer_table_column_details";
      }
    }

    /// <summary>
    /// Initialises a new instance of this detail form.
    /// </summary>
    public TableColumnDetails()
    {
    }
  }
  #endregion class TableColumnDetails : DetailsBase<FenladexTableColumnsVCollection, FenladexTableColumnsVEntity, FenladexTableColumnsVFactory, FenladexTableColumnsVFields, FenladexTableColumnsVRelations, FenladexTableColumnsVEntityInformation>

  #region class TableDetails : DetailsBase<FenladexTablesVCollection, FenladexTablesVEntity, FenladexTablesVFactory, FenladexTablesVFields, FenladexTablesVRelations, FenladexTablesVEntityInformation>
  /// <summary>
  /// Provides a user interface detail form for the Producer 'Tables'.
  /// </summary>
  public class TableDetails : DetailsBase<FenladexTablesVCollection, FenladexTablesVEntity, FenladexTablesVFactory, FenladexTablesVFields, FenladexTablesVRelations, FenladexTablesVEntityInformation>
  {
    #region protected override DetailsCellDefinitionCollection GetCellDefinitions()
    /// <summary>
    /// Returns the entity dependent cell definitions for the detail form.
    /// </summary>
    protected override DetailsCellDefinitionCollection GetCellDefinitions()
    {
      // The collection again comes from the inherited ownerClass and executionOptionsClass, and
      // that pair is repeated in every Add call in this method.
      DetailsCellDefinitionCollection detailCellsDefinitions        = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);
      // One column in the default group holds all twenty-six table fields, from apn_code through
      // tbe_icon_url, in the order of the calls below.
      DetailsColumnDefinition         detailColumnDefinition        = detailCellsDefinitions.DefaultGroup.Add(ownerClass, executionOptionsClass);
      // apn_code leads, as on the table column form, and is followed by the tbe_ fields. Every
      // descriptor is taken from FenladexTablesVFields.Current, which matches this form's fourth
      // DetailsBase type argument.
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.apn_code, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_code, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_name, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_legacy_name, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_default_ref_columns, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_default_select_columns, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      // The four label fields follow the two default column fields, giving the same singular,
      // plural and _ref sequence used on the table column form.
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_label_singular, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_label_plural, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_label_singular_ref, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_label_plural_ref, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      // Five flags run from tbe_create_flag through tbe_partition_flag, each passed with
      // DetailsFieldOptions.None and all optional arguments null.
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_create_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_is_interface_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_create_history_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_show_history_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_partition_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_number_rows, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_definition, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_example, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_documentation, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      // The four grant flags, select, insert, update and delete, are added consecutively, so they
      // sit next to each other in the column's sequence.
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_grant_select_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_grant_insert_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_grant_update_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_grant_delete_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_attach_documents_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_data_ind, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      // This is the twenty-sixth and last table cell. A table field added after this line follows
      // tbe_icon_url.
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_icon_url, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);

      // The newly built collection is returned without being stored, so each call produces
      // separate definitions.
      return detailCellsDefinitions;
    }
    #endregion protected override DetailsCellDefinitionCollection GetCellDefinitions()

    /// <summary>
    /// Returns the help topic associated with this detail form.
    /// </summary>
    public override string HelpTopic
    {
      get
      {
        // A constant help key for the table form that does not match any of the other three keys
        // in this namespace.
        return "fenladex_producer_table_details";
      }
    }

    /// <summary>
    /// Initialises a new instance of this detail form.
    /// </summary>
    public TableDetails()
    {
    }
  }
  #endregion class TableDetails : DetailsBase<FenladexTablesVCollection, FenladexTablesVEntity, FenladexTablesVFactory, FenladexTablesVFields, FenladexTablesVRelations, FenladexTablesVEntityInformation>

  #region class TransactionDetails : DetailsBase<FenladexTransactionsVCollection, FenladexTransactionsVEntity, FenladexTransactionsVFactory, FenladexTransactionsVFields, FenladexTransactionsVRelations, FenladexTransactionsVEntityInformation>
  /// <summary>
  /// Provides a user interface detail form for the Producer 'Transactions'.
  /// </summary>
  public class TransactionDetails : DetailsBase<FenladexTransactionsVCollection, FenladexTransactionsVEntity, FenladexTransactionsVFactory, FenladexTransactionsVFields, FenladexTransactionsVRelations, FenladexTransactionsVEntityInformation>
  {
    #region protected override DetailsCellDefinitionCollection GetCellDefinitions()
    /// <summary>
    /// Returns the entity dependent cell definitions for the detail form.
    /// </summary>
    protected override DetailsCellDefinitionCollection GetCellDefinitions()
    {
      // Same pattern as the other forms: the collection is built from the inherited ownerClass and
      // executionOptionsClass, which are passed unchanged to every later call.
      DetailsCellDefinitionCollection detailCellsDefinitions        = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);
      // A single column in the default group receives the nine transaction fields, from
      // tan_logon_code through tan_sessionid.
      DetailsColumnDefinition         detailColumnDefinition        = detailCellsDefinitions.DefaultGroup.Add(ownerClass, executionOptionsClass);
      // Descriptors come from FenladexTransactionsVFields.Current, the fields type given to
      // DetailsBase for this form. As in the other forms, every cell uses DetailsFieldOptions.None
      // and leaves all optional arguments null.
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTransactionsVFields.Current.tan_logon_code, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTransactionsVFields.Current.tan_module, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTransactionsVFields.Current.tan_machine, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTransactionsVFields.Current.tan_table_name, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTransactionsVFields.Current.tan_action, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTransactionsVFields.Current.tan_transaction_number, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      // tan_time is the seventh of the nine cells. It sits between tan_transaction_number and
      // tan_table_reference because of the order of these calls.
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTransactionsVFields.Current.tan_time, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTransactionsVFields.Current.tan_table_reference, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      // This is the ninth and last transaction cell. A field added after this line is placed after
      // tan_sessionid.
      detailColumnDefinition.Add(ownerClass, executionOptionsClass, FenladexTransactionsVFields.Current.tan_sessionid, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);

      // The collection is returned as built and is not cached, so every call to GetCellDefinitions
      // yields a new set of definitions.
      return detailCellsDefinitions;
    }
    #endregion protected override DetailsCellDefinitionCollection GetCellDefinitions()

    /// <summary>
    /// Returns the help topic associated with this detail form.
    /// </summary>
    public override string HelpTopic
    {
      get
      {
        // A constant help key for the transaction form. It is distinct from the settings, table
        // column and table keys, so each form reports its own topic.
        return "fenladex_producer_transaction_details";
      }
    }

    /// <summary>
    /// Initialises a new instance of this detail form.
    /// </summary>
    public TransactionDetails()
    {
    }
  }
  #endregion class TransactionDetails : DetailsBase<FenladexTransactionsVCollection, FenladexTransactionsVEntity, FenladexTransactionsVFactory, FenladexTransactionsVFields, FenladexTransactionsVRelations, FenladexTransactionsVEntityInformation>
}
