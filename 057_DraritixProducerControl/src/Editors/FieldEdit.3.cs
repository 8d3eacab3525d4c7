/*
 * A WinForms editor panel for one field record: designer-built controls are bound through a single
 * BindingSource to that record, so edits flow straight into its properties. The constructor builds
 * the layout and starts a background load of database object names for the list-source combo box.
 * The public SetDataSource stores the model cache and field, looks up the field's block, and then
 * calls the private overload. That overload binds the record, shows sync-back controls only when
 * allowed, prepares the expression editor and hooks the position label's formatting. Typing a
 * singular label triggers a delayed background translation lookup, and the result is shown beside
 * the text box on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control.Editors;

public class FieldEdit : EditorBase
{
  /// <summary>
  /// The record being edited; the format handler reads its sorting order and the block lookup reads
  /// its blk_id, so it must be set before either runs.
  /// </summary>
  private iea_fields_v             _currentDatasourceItem;
  /// <summary>
  /// Its Settings feed both the block lookup and the expression parameters.
  /// </summary>
  private ModelCache               _modelCache;
  /// <summary>
  /// Block whose blk_id equals the field's, or null when no blocks were returned or none matched;
  /// it gates sync-back visibility and is passed to the facts start point lookup.
  /// </summary>
  private iea_blocks_v             _currentBlock;
  /// <summary>
  /// Every value control binds to this by property name; it starts typed as iea_fields_v and shows
  /// no values until the private SetDataSource assigns the actual record.
  /// </summary>
  private BindingSource            _iea_fields_vBindingSource;
  /// <summary>
  /// Controls sit in a four-column table: label, a fixed 22-pixel gap, value editor, and an info
  /// button whose tip text comes from a resource key.
  /// </summary>
  private Windows.Forms.InformationButton fid_nameGoto;
  private Windows.Forms.InformationButton fid_label_singularGoto;
  private Windows.Forms.InformationButton fid_internal_datatypeGoto;
  private Windows.Forms.InformationButton fid_precisionGoto;
  private System.Windows.Forms.TableLayoutPanel editorTableLayoutPanel;
  private Windows.Forms.AdvancedTextBox fid_label_singularTextBox;
  private Windows.Forms.InformationButton fid_scaleInformationButton;
  private Windows.Forms.AdvancedLabel fid_internal_datatypeLabel1;
  private Windows.Forms.AdvancedLabel fid_precisionLabel;
  private Windows.Forms.AdvancedLabel fid_internal_datatypeValue;
  private Windows.Forms.AdvancedLabel fid_precisionValue;
  private Windows.Forms.AdvancedLabel fid_nameValue;
  private System.Windows.Forms.TableLayoutPanel fid_label_singularTableLayoutPanel;
  private Windows.Forms.AdvancedLabel fid_label_singular_i18nLabel;
  private Windows.Forms.InformationButton fid_max_lengthInformationButton;
  private Windows.Forms.AdvancedLabel fid_read_only_flagLabel;
  private System.Windows.Forms.CheckBox fid_read_only_flagCheckBox;
  private Windows.Forms.InformationButton fid_read_only_flagInformationButton;
  private Windows.Forms.AdvancedLabel fid_expressionLabel;
  private CodeEditorWithBuildingBlocks fid_expressionEditor;
  private Windows.Forms.InformationButton fid_expressionInformationButton;
  private Windows.Forms.AdvancedLabel fid_expression_flagLabel;
  private System.Windows.Forms.CheckBox fid_expression_flagCheckBox;
  private Windows.Forms.InformationButton fid_expression_flagInformationButton;
  private Windows.Forms.AdvancedLabel fid_expression_sync_back_fieldLabel;
  private Windows.Forms.AdvancedTextBox fid_expression_sync_back_fieldTextBox;
  private Windows.Forms.InformationButton fid_expression_sync_back_fieldInformationButton;
  private Windows.Forms.AdvancedLabel fid_replace_column_expressions_flagLabel;
  private System.Windows.Forms.CheckBox fid_replace_column_expressions_flagCheckBox;
  private Windows.Forms.AdvancedLabel fid_sync_back_flagLabel;
  private System.Windows.Forms.CheckBox fid_sync_back_flagCheckBox;
  private Windows.Forms.InformationButton fid_sync_back_flagInformationButton;
  private Windows.Forms.AdvancedLabel fid_default_valueLabel;
  private Windows.Forms.AdvancedTextBox fid_default_valueTextBox;
  private Windows.Forms.InformationButton fid_default_valueInformationButton;
  private Windows.Forms.AdvancedLabel fid_sorting_orderLabel;
  private Windows.Forms.AdvancedLabel fid_sorting_orderValue;
  private Windows.Forms.InformationButton fid_sorting_orderInformationButton;
  private Windows.Forms.AdvancedLabel fid_list_sourceLabel;
  private System.Windows.Forms.ComboBox fid_list_sourceComboBox;
  private Windows.Forms.InformationButton fid_list_sourceInformationButton;
  private Windows.Forms.AdvancedLabel fid_list_code_fieldLabel;
  private Windows.Forms.AdvancedTextBox fid_list_code_fieldTextBox;
  private Windows.Forms.InformationButton fid_list_code_fieldInformationButton;
  private Windows.Forms.AdvancedLabel fid_list_value_fieldLabel;
  private Windows.Forms.AdvancedTextBox fid_list_value_fieldTextBox;
  private Windows.Forms.InformationButton fid_list_value_fieldInformationButton;
  private Windows.Forms.AdvancedLabel fid_description_originLabel;
  private System.Windows.Forms.ComboBox fid_description_originComboBox;
  private Windows.Forms.InformationButton fid_description_originInformationButton;
  private Windows.Forms.AdvancedLabel fid_description_channelLabel;
  private System.Windows.Forms.ComboBox fid_description_channelComboBox;
  private Windows.Forms.InformationButton fid_description_channelInformationButton;
  private Windows.Forms.AdvancedLabel fid_description_valueLabel;
  private Windows.Forms.AdvancedTextBox fid_description_valueTextBox;
  private Windows.Forms.InformationButton fid_description_valueInformationButton;
  private Windows.Forms.AdvancedLabel fid_description_display_typeLabel;
  private Windows.Forms.AdvancedTextBox fid_description_display_typeTextBox;
  private Windows.Forms.InformationButton fid_description_display_typeInformationButton;
  private Windows.Forms.AdvancedTextBox fid_list_sort_expressionTextBox;
  private Windows.Forms.AdvancedLabel fid_list_sort_expressionLabel1;
  private Windows.Forms.InformationButton fid_list_sort_expressionInformationButton;
  private Windows.Forms.AdvancedLabel fid_nameLabel;
  private Windows.Forms.AdvancedLabel fid_scaleValue;
  private Windows.Forms.AdvancedLabel fid_max_lengthValue;
  private Windows.Forms.AdvancedTextBox fid_list_where_clauseTextBox;
  private Windows.Forms.AdvancedLabel fid_list_where_clauseLabel;
  private Windows.Forms.InformationButton fid_list_where_clauseInformationButton;

  #region MILLIONAIRE_BLOCK_SUPPORT

  /// <summary>
  /// Initializes a new instance of the <see cref="FieldEdit"/> class.
  /// </summary>
  #endregion MILLIONAIRE_BLOCK_SUPPORT
  public FieldEdit()
  {
    // SetDataSourceAsync is not awaited, so the constructor returns while object names are still
    // loading; any failure here is handed to the error helper instead of escaping the constructor.
    try
    {
      #region MILLIONAIRE_BLOCK_SUPPORT

      // This call is required by the Windows.Forms Designer.
      #endregion MILLIONAIRE_BLOCK_SUPPORT
      InitializeComponent();

      /*
       * Laad ondertussen de beschikbare database objecten.
       */
      SetDataSourceAsync();
    }
    catch (Exception ex)
    {
      #region MILLIONAIRE_BLOCK_SUPPORT
      Draritix.Producer.ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
      #endregion MILLIONAIRE_BLOCK_SUPPORT
    }
  }

  #region MILLIONAIRE_BLOCK_SUPPORT

  /// <summary>
  /// Prepares the buildings block then load the data.
  /// </summary>
  /// <param name="owner">The owner.</param>
  /// <param name="modelCache">The model cache.</param>
  /// <param name="model">The model.</param>
  /// <param name="field">The field.</param>
  #endregion MILLIONAIRE_BLOCK_SUPPORT
  public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, ModelCache modelCache, iea_models_v model, iea_fields_v field)
  {
    try
    {
      // Both fields must be stored before the lookup below, which reads
      // _currentDatasourceItem.blk_id.
      _modelCache = modelCache;
      _currentDatasourceItem = field;

      #region MILLIONAIRE_BLOCK_SUPPORT
      /*
       * Zet de datasource van de model bouwstenen.
       */
      #endregion MILLIONAIRE_BLOCK_SUPPORT
      List<iea_blocks_v> blocks = ModelRepository.GetBlocks(owner: owner, executionOptions: executionOptions, settings: _modelCache.Settings);

      // A null list and a list without a match both end with a null block; for example, blk_id 7
      // against blocks 3 and 5 gives null from FirstOrDefault.
      if (blocks == null)
      {
        _currentBlock = null;
      }
      else
      {
        _currentBlock = (from row_iea_blocks_v in blocks
                         where row_iea_blocks_v.blk_id == this._currentDatasourceItem.blk_id
                         select row_iea_blocks_v).FirstOrDefault();
      }

      // Runs only after _currentBlock is settled, because the overload uses it to decide sync-back
      // visibility.
      SetDataSource(owner: owner, executionOptions: executionOptions);
    }
    catch (Exception ex)
    {
      #region MILLIONAIRE_BLOCK_SUPPORT
      Draritix.Producer.ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      #endregion MILLIONAIRE_BLOCK_SUPPORT
    }
  }

  /// <summary>
  /// Adds the facts start point to the displayed position text; it only runs once the private
  /// SetDataSource has subscribed it.
  /// </summary>
  private void fid_sorting_orderValue_Format(object sender, ConvertEventArgs e)
  {
    // Conversions to any other type keep the raw value.
    if (e.DesiredType != typeof(string))
    {
      return;
    }

    // The sorting order is reduced by one before the lookup, so a position of 3 asks for index 2
    // and displays "3 (...)" with the returned start point inside the parentheses.
    string factsStartPoint = Utility.Current.GetFactsStartPoint(ownerClass, executionOptionsClass, this._currentBlock, 0, this._currentDatasourceItem.fid_sorting_order - 1);
    e.Value = string.Format("{0} ({1})", e.Value, factsStartPoint);
  }

  private void SetDataSource(GlobalState owner, ExecutionOptions executionOptions)
  {
    try
    {
      // Replacing the type-only data source with the instance makes every binding pick up the
      // record's current values.
      this._iea_fields_vBindingSource.DataSource = this._currentDatasourceItem;

      // All three conditions must hold: upload privilege, a found block, and a block that allows
      // insert or update. The null check comes first, so the flags are never read from a missing
      // block. A privileged user on a block that allows neither still gets false.
      Boolean isUploadAllowed = Utility.Current.IsUserPrivileged(owner: owner, executionOptions: executionOptions, "fenladex_control_synchronize_upload") && this._currentBlock != null && (this._currentBlock.blk_allow_insert_flag || this._currentBlock.blk_allow_update_flag);

      // The chained assignment gives all six sync-back controls the same visibility.
      fid_expression_sync_back_fieldLabel.Visible = fid_expression_sync_back_fieldTextBox.Visible = fid_expression_sync_back_fieldInformationButton.Visible = fid_sync_back_flagLabel.Visible = fid_sync_back_flagInformationButton.Visible = fid_sync_back_flagCheckBox.Visible = isUploadAllowed;

      // Model parameters are fetched here so the expression editor can offer them.
      ParameterList parameters = ModelRepository.GetParametersFromModelParameters(owner, executionOptions, this._modelCache.Settings);

      fid_expressionEditor.SetDataSource(owner, executionOptions, this._modelCache, this._currentDatasourceItem, false,
                                         true, parameters);

      // Index 0 is the Text binding added to this label in InitializeComponent; each call to this
      // method adds another subscription.
      fid_sorting_orderValue.DataBindings[0].Format += fid_sorting_orderValue_Format;
    }
    catch (Exception ex)
    {
      #region MILLIONAIRE_BLOCK_SUPPORT
      Draritix.Producer.ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      #endregion MILLIONAIRE_BLOCK_SUPPORT
    }
  }

  /// <summary>
  /// Loads the available database objects as list sources.
  /// </summary>
  private async void SetDataSourceAsync()
  {
    // As an async void method, no caller can observe its exceptions, so every failure is reported
    // from the catch below.
    try
    {
      // The metadata call runs on the thread pool. The continuation resumes on the UI context
      // captured by the constructor, so the combo box is updated directly afterwards.
      DatabaseMetadata database = await Task.Run<DatabaseMetadata>(GetDefaultDatabase);

      List<string> qualifiedDatabaseObjectNames = new List<string>();

      // With no database the list stays empty and the combo box ends up cleared.
      if (database != null)
      {
        // Object definitions from every container are flattened into one list of fully qualified
        // names.
        foreach (ObjectDefinition objectDefinition in database.Values.SelectMany(containerMetadata => containerMetadata.ObjectDefinitions))
        {
          qualifiedDatabaseObjectNames.Add(objectDefinition.GetFullQualifiedName(ownerClass, executionOptionsClass));
        }
      }

      // The combo box is Sorted, so the order of the added names does not matter.
      fid_list_sourceComboBox.Items.Clear();
      fid_list_sourceComboBox.Items.AddRange(qualifiedDatabaseObjectNames.ToArray());
    }
    catch (Exception ex)
    {
      #region MILLIONAIRE_BLOCK_SUPPORT
      Draritix.Producer.ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
      #endregion MILLIONAIRE_BLOCK_SUPPORT
    }
  }

  /// <summary>
  /// Debounces translation: each keystroke starts its own delayed task, and only a task whose text
  /// is still current does the lookup.
  /// </summary>
  private void fid_label_singularTextBox_TextChanged(object sender, EventArgs e)
  {
    // The text is read here on the UI thread; the task later compares it against the live value.
    string originalText = this.fid_label_singularTextBox.Text;

    // Fire-and-forget; the task is never awaited, so its errors are handled inside it.
    Task.Run(async () =>
    {
      try
      {
        #region MILLIONAIRE_BLOCK_SUPPORT
        // De vraag 'Is de gebruiker helemaal klaar met invoeren?' blijft natuurlijk een lastige.
        #endregion MILLIONAIRE_BLOCK_SUPPORT

        await Task.Delay(200); // 200ms

        // The control is read through Invoke because this code runs off the UI thread. Typing "a"
        // then "ab" within 200 ms makes the first task see "ab" and quit, while the second task
        // continues.
        string currentText = (string)this.Invoke((Func<string>)(() => this.fid_label_singularTextBox.Text));
        if (!String.Equals(currentText, originalText))
        {
          return; // Lijkt erop dat zojuist nog geschreven wordt.
        }

        // The translation lookup runs on the background thread so the UI is not blocked.
        String translation = ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(ownerClass, executionOptionsClass, currentText);

        // Label updates must go back to the UI thread.
        this.Invoke((MethodInvoker)delegate
                                   {
                                     // The comparison uses the live text box value; when the
                                     // translation equals it, the label shows the
                                     // identical-translation text instead of repeating it.
                                     if (translation == this.fid_label_singularTextBox.Text)
                                     {
                                       this.fid_label_singular_i18nLabel.Text = Draritix.Producer.Data.DataContext.Current
                                                                                       .Translations.fenladex_identical_translation;
                                     }
                                     else
                                     {
                                       this.fid_label_singular_i18nLabel.Text = translation;
                                     }
                                   });
      }
      catch (Exception ex)
      {
        #region MILLIONAIRE_BLOCK_SUPPORT
        // Errors from the background task end here; nothing else observes the task.
        Draritix.Producer.ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
        #endregion MILLIONAIRE_BLOCK_SUPPORT
      }
    });
  }

  #region MILLIONAIRE_BLOCK_SUPPORT

  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  #endregion MILLIONAIRE_BLOCK_SUPPORT
  private void InitializeComponent()
  {
    this.fid_nameLabel = new Windows.Forms.AdvancedLabel();
    this.fid_scaleValue = new Windows.Forms.AdvancedLabel();
    this._iea_fields_vBindingSource = new BindingSource(this.components);
    this.fid_max_lengthValue = new Windows.Forms.AdvancedLabel();
    this.fid_internal_datatypeLabel1 = new Windows.Forms.AdvancedLabel();
    this.fid_precisionLabel = new Windows.Forms.AdvancedLabel();
    this.fid_nameGoto = new Windows.Forms.InformationButton();
    this.fid_label_singularGoto = new Windows.Forms.InformationButton();
    this.fid_internal_datatypeGoto = new Windows.Forms.InformationButton();
    this.fid_precisionGoto = new Windows.Forms.InformationButton();
    this.editorTableLayoutPanel = new TableLayoutPanel();
    this.fid_list_sort_expressionTextBox = new Windows.Forms.AdvancedTextBox();
    this.fid_sorting_orderLabel = new Windows.Forms.AdvancedLabel();
    this.fid_sorting_orderValue = new Windows.Forms.AdvancedLabel();
    this.fid_sorting_orderInformationButton = new Windows.Forms.InformationButton();
    this.fid_nameValue = new Windows.Forms.AdvancedLabel();
    this.fid_label_singularTableLayoutPanel = new TableLayoutPanel();
    this.fid_label_singularTextBox = new Windows.Forms.AdvancedTextBox();
    this.fid_label_singular_i18nLabel = new Windows.Forms.AdvancedLabel();
    this.fid_internal_datatypeValue = new Windows.Forms.AdvancedLabel();
    this.fid_read_only_flagLabel = new Windows.Forms.AdvancedLabel();
    this.fid_read_only_flagCheckBox = new System.Windows.Forms.CheckBox();
    this.fid_read_only_flagInformationButton = new Windows.Forms.InformationButton();
    this.fid_expressionLabel = new Windows.Forms.AdvancedLabel();
    this.fid_expressionEditor = new CodeEditorWithBuildingBlocks();
    this.fid_expressionInformationButton = new Windows.Forms.InformationButton();
    this.fid_expression_flagLabel = new Windows.Forms.AdvancedLabel();
    this.fid_expression_flagCheckBox = new System.Windows.Forms.CheckBox();
    this.fid_expression_flagInformationButton = new Windows.Forms.InformationButton();
    this.fid_replace_column_expressions_flagLabel = new Windows.Forms.AdvancedLabel();
    this.fid_replace_column_expressions_flagCheckBox = new System.Windows.Forms.CheckBox();
    this.fid_expression_sync_back_fieldLabel = new Windows.Forms.AdvancedLabel();
    this.fid_expression_sync_back_fieldTextBox = new Windows.Forms.AdvancedTextBox();
    this.fid_expression_sync_back_fieldInformationButton = new Windows.Forms.InformationButton();
    this.fid_precisionValue = new Windows.Forms.AdvancedLabel();
    this.fid_scaleInformationButton = new Windows.Forms.InformationButton();
    this.fid_max_lengthInformationButton = new Windows.Forms.InformationButton();
    this.fid_sync_back_flagLabel = new Windows.Forms.AdvancedLabel();
    this.fid_sync_back_flagCheckBox = new System.Windows.Forms.CheckBox();
    this.fid_sync_back_flagInformationButton = new Windows.Forms.InformationButton();
    this.fid_default_valueLabel = new Windows.Forms.AdvancedLabel();
    this.fid_default_valueTextBox = new Windows.Forms.AdvancedTextBox();
    this.fid_default_valueInformationButton = new Windows.Forms.InformationButton();
    this.fid_list_sourceLabel = new Windows.Forms.AdvancedLabel();
    this.fid_list_sourceComboBox = new System.Windows.Forms.ComboBox();
    this.fid_list_sourceInformationButton = new Windows.Forms.InformationButton();
    this.fid_list_code_fieldLabel = new Windows.Forms.AdvancedLabel();
    this.fid_list_code_fieldTextBox = new Windows.Forms.AdvancedTextBox();
    this.fid_list_code_fieldInformationButton = new Windows.Forms.InformationButton();
    this.fid_list_value_fieldLabel = new Windows.Forms.AdvancedLabel();
    this.fid_list_value_fieldTextBox = new Windows.Forms.AdvancedTextBox();
    this.fid_list_value_fieldInformationButton = new Windows.Forms.InformationButton();
    this.fid_description_originLabel = new Windows.Forms.AdvancedLabel();
    this.fid_description_originComboBox = new System.Windows.Forms.ComboBox();
    this.fid_description_originInformationButton = new Windows.Forms.InformationButton();
    this.fid_description_channelLabel = new Windows.Forms.AdvancedLabel();
    this.fid_description_channelComboBox = new System.Windows.Forms.ComboBox();
    this.fid_description_channelInformationButton = new Windows.Forms.InformationButton();
    this.fid_description_valueLabel = new Windows.Forms.AdvancedLabel();
    this.fid_description_valueTextBox = new Windows.Forms.AdvancedTextBox();
    this.fid_description_valueInformationButton = new Windows.Forms.InformationButton();
    this.fid_description_display_typeLabel = new Windows.Forms.AdvancedLabel();
    this.fid_description_display_typeTextBox = new Windows.Forms.AdvancedTextBox();
    this.fid_description_display_typeInformationButton = new Windows.Forms.InformationButton();
    this.fid_list_sort_expressionLabel1 = new Windows.Forms.AdvancedLabel();
    this.fid_list_sort_expressionInformationButton = new Windows.Forms.InformationButton();
    this.fid_list_where_clauseTextBox = new Windows.Forms.AdvancedTextBox();
    this.fid_list_where_clauseLabel = new Windows.Forms.AdvancedLabel();
    this.fid_list_where_clauseInformationButton = new Windows.Forms.InformationButton();
    Windows.Forms.AdvancedLabel fid_label_singularLabel = new Windows.Forms.AdvancedLabel();
    Windows.Forms.AdvancedLabel fid_scaleLabel = new Windows.Forms.AdvancedLabel();
    Windows.Forms.AdvancedLabel fid_max_lengthLabel = new Windows.Forms.AdvancedLabel();
    ((System.ComponentModel.ISupportInitialize)(this._iea_fields_vBindingSource)).BeginInit();
    this.editorTableLayoutPanel.SuspendLayout();
    this.fid_label_singularTableLayoutPanel.SuspendLayout();
    this.SuspendLayout();
    // 
    // fid_nameLabel
    // 
    this.fid_nameLabel.AutoSize = true;
    this.fid_nameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
    this.fid_nameLabel.Location = new System.Drawing.Point(3, 32);
    this.fid_nameLabel.Name = "fid_nameLabel";
    this.fid_nameLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_nameLabel.Size = new System.Drawing.Size(103, 17);
    this.fid_nameLabel.TabIndex = 3;
    this.fid_nameLabel.Text = "{res:fenladex_name}";
    // 
    // fid_label_singularLabel
    // 
    fid_label_singularLabel.AutoSize = true;
    fid_label_singularLabel.Location = new System.Drawing.Point(3, 60);
    fid_label_singularLabel.Name = "fid_label_singularLabel";
    fid_label_singularLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    fid_label_singularLabel.Size = new System.Drawing.Size(125, 17);
    fid_label_singularLabel.TabIndex = 6;
    fid_label_singularLabel.Text = "{res:fenladex_label_singular}";
    // 
    // fid_scaleLabel
    // 
    fid_scaleLabel.AutoSize = true;
    fid_scaleLabel.Location = new System.Drawing.Point(3, 336);
    fid_scaleLabel.Name = "fid_scaleLabel";
    fid_scaleLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    fid_scaleLabel.Size = new System.Drawing.Size(86, 17);
    fid_scaleLabel.TabIndex = 29;
    fid_scaleLabel.Text = "{res:fenladex_scale}";
    // 
    // fid_scaleValue
    // 
    this.fid_scaleValue.AutoSize = true;
    this.fid_scaleValue.DataBindings.Add(new Binding("Text", this._iea_fields_vBindingSource, "fid_scale", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_scaleValue.Location = new System.Drawing.Point(175, 336);
    this.fid_scaleValue.Name = "fid_scaleValue";
    this.fid_scaleValue.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_scaleValue.Size = new System.Drawing.Size(0, 17);
    this.fid_scaleValue.TabIndex = 30;
    // 
    // _iea_fields_vBindingSource
    // 
    this._iea_fields_vBindingSource.DataSource = typeof(iea_fields_v);
    // 
    // fid_max_lengthValue
    // 
    this.fid_max_lengthValue.AutoSize = true;
    this.fid_max_lengthValue.DataBindings.Add(new Binding("Text", this._iea_fields_vBindingSource, "fid_max_length", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_max_lengthValue.Location = new System.Drawing.Point(175, 364);
    this.fid_max_lengthValue.Name = "fid_max_lengthValue";
    this.fid_max_lengthValue.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_max_lengthValue.Size = new System.Drawing.Size(0, 17);
    this.fid_max_lengthValue.TabIndex = 33;
    // 
    // fid_max_lengthLabel
    // 
    fid_max_lengthLabel.AutoSize = true;
    fid_max_lengthLabel.Location = new System.Drawing.Point(3, 364);
    fid_max_lengthLabel.Name = "fid_max_lengthLabel";
    fid_max_lengthLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    fid_max_lengthLabel.Size = new System.Drawing.Size(139, 17);
    fid_max_lengthLabel.TabIndex = 32;
    fid_max_lengthLabel.Text = "{res:fenladex_maximum_length}";
    // 
    // fid_internal_datatypeLabel1
    // 
    this.fid_internal_datatypeLabel1.AutoSize = true;
    this.fid_internal_datatypeLabel1.Location = new System.Drawing.Point(3, 98);
    this.fid_internal_datatypeLabel1.Name = "fid_internal_datatypeLabel1";
    this.fid_internal_datatypeLabel1.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_internal_datatypeLabel1.Size = new System.Drawing.Size(102, 17);
    this.fid_internal_datatypeLabel1.TabIndex = 9;
    this.fid_internal_datatypeLabel1.Text = "{res:fenladex_datatype}";
    // 
    // fid_precisionLabel
    // 
    this.fid_precisionLabel.AutoSize = true;
    this.fid_precisionLabel.Location = new System.Drawing.Point(3, 308);
    this.fid_precisionLabel.Name = "fid_precisionLabel";
    this.fid_precisionLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_precisionLabel.Size = new System.Drawing.Size(103, 17);
    this.fid_precisionLabel.TabIndex = 26;
    this.fid_precisionLabel.Text = "{res:fenladex_precision}";
    // 
    // fid_nameGoto
    // 
    this.fid_nameGoto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_nameGoto.InfoText = "{res:fenladex_composition_fid_name_tip}";
    this.fid_nameGoto.Location = new System.Drawing.Point(682, 36);
    this.fid_nameGoto.Margin = new System.Windows.Forms.Padding(4);
    this.fid_nameGoto.Name = "fid_nameInformationButton";
    this.fid_nameGoto.Size = new System.Drawing.Size(20, 20);
    this.fid_nameGoto.TabIndex = 5;
    this.fid_nameGoto.TabStop = false;
    // 
    // fid_label_singularGoto
    // 
    this.fid_label_singularGoto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_label_singularGoto.InfoText = "{res:fenladex_composition_fid_label_singular_tip}";
    this.fid_label_singularGoto.Location = new System.Drawing.Point(682, 64);
    this.fid_label_singularGoto.Margin = new System.Windows.Forms.Padding(4);
    this.fid_label_singularGoto.Name = "fid_label_singularInformationButton";
    this.fid_label_singularGoto.Size = new System.Drawing.Size(20, 20);
    this.fid_label_singularGoto.TabIndex = 8;
    this.fid_label_singularGoto.TabStop = false;
    // 
    // fid_internal_datatypeGoto
    // 
    this.fid_internal_datatypeGoto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_internal_datatypeGoto.InfoText = "{res:fenladex_composition_fid_internal_datatype_tip}";
    this.fid_internal_datatypeGoto.Location = new System.Drawing.Point(682, 102);
    this.fid_internal_datatypeGoto.Margin = new System.Windows.Forms.Padding(4);
    this.fid_internal_datatypeGoto.Name = "fid_internal_datatypeInformationButton";
    this.fid_internal_datatypeGoto.Size = new System.Drawing.Size(20, 20);
    this.fid_internal_datatypeGoto.TabIndex = 11;
    this.fid_internal_datatypeGoto.TabStop = false;
    // 
    // fid_precisionGoto
    // 
    this.fid_precisionGoto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_precisionGoto.InfoText = "{res:fenladex_composition_fid_precision_tip}";
    this.fid_precisionGoto.Location = new System.Drawing.Point(682, 312);
    this.fid_precisionGoto.Margin = new System.Windows.Forms.Padding(4);
    this.fid_precisionGoto.Name = "fid_precisionInformationButton";
    this.fid_precisionGoto.Size = new System.Drawing.Size(20, 20);
    this.fid_precisionGoto.TabIndex = 28;
    this.fid_precisionGoto.TabStop = false;
    // 
    // editorTableLayoutPanel
    // 
    this.editorTableLayoutPanel.ColumnCount = 4;
    this.editorTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
    this.editorTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Absolute, 22F));
    this.editorTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.editorTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Absolute, 22F));
    this.editorTableLayoutPanel.Controls.Add(this.fid_sorting_orderLabel, 0, 0);
    this.editorTableLayoutPanel.Controls.Add(this.fid_sorting_orderValue, 2, 0);
    this.editorTableLayoutPanel.Controls.Add(this.fid_sorting_orderInformationButton, 3, 0);
    this.editorTableLayoutPanel.Controls.Add(this.fid_nameLabel, 0, 1);
    this.editorTableLayoutPanel.Controls.Add(this.fid_nameValue, 2, 1);
    this.editorTableLayoutPanel.Controls.Add(this.fid_nameGoto, 3, 1);
    this.editorTableLayoutPanel.Controls.Add(fid_label_singularLabel, 0, 2);
    this.editorTableLayoutPanel.Controls.Add(this.fid_label_singularTableLayoutPanel, 2, 2);
    this.editorTableLayoutPanel.Controls.Add(this.fid_label_singularGoto, 3, 2);
    this.editorTableLayoutPanel.Controls.Add(this.fid_internal_datatypeLabel1, 0, 3);
    this.editorTableLayoutPanel.Controls.Add(this.fid_internal_datatypeValue, 2, 3);
    this.editorTableLayoutPanel.Controls.Add(this.fid_internal_datatypeGoto, 3, 3);
    this.editorTableLayoutPanel.Controls.Add(this.fid_read_only_flagLabel, 0, 4);
    this.editorTableLayoutPanel.Controls.Add(this.fid_read_only_flagCheckBox, 2, 4);
    this.editorTableLayoutPanel.Controls.Add(this.fid_read_only_flagInformationButton, 3, 4);
    this.editorTableLayoutPanel.Controls.Add(this.fid_expressionLabel, 0, 5);
    this.editorTableLayoutPanel.Controls.Add(this.fid_expressionEditor, 2, 5);
    this.editorTableLayoutPanel.Controls.Add(this.fid_expressionInformationButton, 3, 5);
    this.editorTableLayoutPanel.Controls.Add(this.fid_expression_flagLabel, 0, 6);
    this.editorTableLayoutPanel.Controls.Add(this.fid_expression_flagCheckBox, 2, 6);
    this.editorTableLayoutPanel.Controls.Add(this.fid_expression_flagInformationButton, 3, 6);
    this.editorTableLayoutPanel.Controls.Add(this.fid_replace_column_expressions_flagLabel, 0, 7);
    this.editorTableLayoutPanel.Controls.Add(this.fid_replace_column_expressions_flagCheckBox, 2, 7);
    this.editorTableLayoutPanel.Controls.Add(this.fid_expression_sync_back_fieldLabel, 0, 8);
    this.editorTableLayoutPanel.Controls.Add(this.fid_expression_sync_back_fieldTextBox, 2, 8);
    this.editorTableLayoutPanel.Controls.Add(this.fid_expression_sync_back_fieldInformationButton, 3, 8);
    this.editorTableLayoutPanel.Controls.Add(this.fid_precisionLabel, 0, 9);
    this.editorTableLayoutPanel.Controls.Add(this.fid_precisionValue, 2, 9);
    this.editorTableLayoutPanel.Controls.Add(this.fid_precisionGoto, 3, 9);
    this.editorTableLayoutPanel.Controls.Add(fid_scaleLabel, 0, 10);
    this.editorTableLayoutPanel.Controls.Add(this.fid_scaleValue, 2, 10);
    this.editorTableLayoutPanel.Controls.Add(this.fid_scaleInformationButton, 3, 10);
    this.editorTableLayoutPanel.Controls.Add(fid_max_lengthLabel, 0, 11);
    this.editorTableLayoutPanel.Controls.Add(this.fid_max_lengthValue, 2, 11);
    this.editorTableLayoutPanel.Controls.Add(this.fid_max_lengthInformationButton, 3, 11);
    this.editorTableLayoutPanel.Controls.Add(this.fid_sync_back_flagLabel, 0, 12);
    this.editorTableLayoutPanel.Controls.Add(this.fid_sync_back_flagCheckBox, 2, 12);
    this.editorTableLayoutPanel.Controls.Add(this.fid_sync_back_flagInformationButton, 3, 12);
    this.editorTableLayoutPanel.Controls.Add(this.fid_default_valueLabel, 0, 13);
    this.editorTableLayoutPanel.Controls.Add(this.fid_default_valueTextBox, 2, 13);
    this.editorTableLayoutPanel.Controls.Add(this.fid_default_valueInformationButton, 3, 13);
    this.editorTableLayoutPanel.Controls.Add(this.fid_list_sourceLabel, 0, 14);
    this.editorTableLayoutPanel.Controls.Add(this.fid_list_sourceComboBox, 2, 14);
    this.editorTableLayoutPanel.Controls.Add(this.fid_list_sourceInformationButton, 3, 14);
    this.editorTableLayoutPanel.Controls.Add(this.fid_list_code_fieldLabel, 0, 15);
    this.editorTableLayoutPanel.Controls.Add(this.fid_list_code_fieldTextBox, 2, 15);
    this.editorTableLayoutPanel.Controls.Add(this.fid_list_code_fieldInformationButton, 3, 15);
    this.editorTableLayoutPanel.Controls.Add(this.fid_list_value_fieldLabel, 0, 16);
    this.editorTableLayoutPanel.Controls.Add(this.fid_list_value_fieldTextBox, 2, 16);
    this.editorTableLayoutPanel.Controls.Add(this.fid_list_value_fieldInformationButton, 3, 16);
    this.editorTableLayoutPanel.Controls.Add(this.fid_description_originLabel, 0, 19);
    this.editorTableLayoutPanel.Controls.Add(this.fid_description_originComboBox, 2, 19);
    this.editorTableLayoutPanel.Controls.Add(this.fid_description_originInformationButton, 3, 19);
    this.editorTableLayoutPanel.Controls.Add(this.fid_description_channelLabel, 0, 20);
    this.editorTableLayoutPanel.Controls.Add(this.fid_description_channelComboBox, 2, 20);
    this.editorTableLayoutPanel.Controls.Add(this.fid_description_channelInformationButton, 3, 20);
    this.editorTableLayoutPanel.Controls.Add(this.fid_description_valueLabel, 0, 21);
    this.editorTableLayoutPanel.Controls.Add(this.fid_description_valueTextBox, 2, 21);
    this.editorTableLayoutPanel.Controls.Add(this.fid_description_valueInformationButton, 3, 21);
    this.editorTableLayoutPanel.Controls.Add(this.fid_description_display_typeLabel, 0, 22);
    this.editorTableLayoutPanel.Controls.Add(this.fid_description_display_typeTextBox, 2, 22);
    this.editorTableLayoutPanel.Controls.Add(this.fid_description_display_typeInformationButton, 3, 22);
    this.editorTableLayoutPanel.Controls.Add(this.fid_list_sort_expressionLabel1, 0, 18);
    this.editorTableLayoutPanel.Controls.Add(this.fid_list_sort_expressionTextBox, 2, 18);
    this.editorTableLayoutPanel.Controls.Add(this.fid_list_sort_expressionInformationButton, 3, 18);
    this.editorTableLayoutPanel.Controls.Add(this.fid_list_where_clauseLabel, 0, 17);
    this.editorTableLayoutPanel.Controls.Add(this.fid_list_where_clauseTextBox, 2, 17);
    this.editorTableLayoutPanel.Controls.Add(this.fid_list_where_clauseInformationButton, 3, 17);
    this.editorTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
    this.editorTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
    this.editorTableLayoutPanel.Name = "editorTableLayoutPanel";
    this.editorTableLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.editorTableLayoutPanel.RowCount = 23;
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle());
    this.editorTableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
    this.editorTableLayoutPanel.Size = new System.Drawing.Size(700, 750);
    this.editorTableLayoutPanel.TabIndex = 0;
    // 
    // fid_list_sort_expressionTextBox
    // 
    this.fid_list_sort_expressionTextBox.DataBindings.Add(new Binding("Text", this._iea_fields_vBindingSource, "fid_list_sort_expression", true));
    this.fid_list_sort_expressionTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
    this.fid_list_sort_expressionTextBox.Location = new System.Drawing.Point(175, 535);
    this.fid_list_sort_expressionTextBox.Name = "fid_list_sort_expressionTextBox";
    this.fid_list_sort_expressionTextBox.Size = new System.Drawing.Size(500, 20);
    this.fid_list_sort_expressionTextBox.TabIndex = 54;
    // 
    // fid_sorting_orderLabel
    // 
    this.fid_sorting_orderLabel.AutoSize = true;
    this.fid_sorting_orderLabel.Location = new System.Drawing.Point(3, 4);
    this.fid_sorting_orderLabel.Name = "fid_sorting_orderLabel";
    this.fid_sorting_orderLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_sorting_orderLabel.Size = new System.Drawing.Size(97, 17);
    this.fid_sorting_orderLabel.TabIndex = 0;
    this.fid_sorting_orderLabel.Text = "{res:fenladex_position}";
    // 
    // fid_sorting_orderValue
    // 
    this.fid_sorting_orderValue.AutoSize = true;
    this.fid_sorting_orderValue.DataBindings.Add(new Binding("Text", this._iea_fields_vBindingSource, "fid_sorting_order", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_sorting_orderValue.Location = new System.Drawing.Point(175, 4);
    this.fid_sorting_orderValue.Name = "fid_sorting_orderValue";
    this.fid_sorting_orderValue.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_sorting_orderValue.Size = new System.Drawing.Size(0, 17);
    this.fid_sorting_orderValue.TabIndex = 1;
    // 
    // fid_sorting_orderInformationButton
    // 
    this.fid_sorting_orderInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_sorting_orderInformationButton.InfoText = "{res:fenladex_fid_sorting_order_tip}";
    this.fid_sorting_orderInformationButton.Location = new System.Drawing.Point(682, 8);
    this.fid_sorting_orderInformationButton.Margin = new System.Windows.Forms.Padding(4);
    this.fid_sorting_orderInformationButton.Name = "fid_sorting_orderInformationButton";
    this.fid_sorting_orderInformationButton.Size = new System.Drawing.Size(20, 20);
    this.fid_sorting_orderInformationButton.TabIndex = 2;
    this.fid_sorting_orderInformationButton.TabStop = false;
    // 
    // fid_nameValue
    // 
    this.fid_nameValue.AutoSize = true;
    this.fid_nameValue.DataBindings.Add(new Binding("Text", this._iea_fields_vBindingSource, "fid_name", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_nameValue.Location = new System.Drawing.Point(175, 32);
    this.fid_nameValue.Name = "fid_nameValue";
    this.fid_nameValue.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_nameValue.Size = new System.Drawing.Size(0, 17);
    this.fid_nameValue.TabIndex = 4;
    // 
    // fid_label_singularTableLayoutPanel
    // 
    this.fid_label_singularTableLayoutPanel.ColumnCount = 2;
    this.fid_label_singularTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
    this.fid_label_singularTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
    this.fid_label_singularTableLayoutPanel.Controls.Add(this.fid_label_singularTextBox, 0, 0);
    this.fid_label_singularTableLayoutPanel.Controls.Add(this.fid_label_singular_i18nLabel, 1, 0);
    this.fid_label_singularTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
    this.fid_label_singularTableLayoutPanel.Location = new System.Drawing.Point(172, 60);
    this.fid_label_singularTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
    this.fid_label_singularTableLayoutPanel.Name = "fid_label_singularTableLayoutPanel";
    this.fid_label_singularTableLayoutPanel.RowCount = 1;
    this.fid_label_singularTableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
    this.fid_label_singularTableLayoutPanel.Size = new System.Drawing.Size(506, 38);
    this.fid_label_singularTableLayoutPanel.TabIndex = 7;
    // 
    // fid_label_singularTextBox
    // 
    this.fid_label_singularTextBox.DataBindings.Add(new Binding("Text", this._iea_fields_vBindingSource, "fid_label_singular", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_label_singularTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
    this.fid_label_singularTextBox.Location = new System.Drawing.Point(3, 3);
    this.fid_label_singularTextBox.Name = "fid_label_singularTextBox";
    this.fid_label_singularTextBox.Size = new System.Drawing.Size(247, 20);
    this.fid_label_singularTextBox.TabIndex = 0;
    this.fid_label_singularTextBox.TextChanged += new EventHandler(fid_label_singularTextBox_TextChanged);
    // 
    // fid_label_singular_i18nLabel
    // 
    this.fid_label_singular_i18nLabel.AutoSize = true;
    this.fid_label_singular_i18nLabel.Location = new System.Drawing.Point(256, 0);
    this.fid_label_singular_i18nLabel.Name = "fid_label_singular_i18nLabel";
    this.fid_label_singular_i18nLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_label_singular_i18nLabel.Size = new System.Drawing.Size(0, 17);
    this.fid_label_singular_i18nLabel.TabIndex = 1;
    // 
    // fid_internal_datatypeValue
    // 
    this.fid_internal_datatypeValue.AutoSize = true;
    this.fid_internal_datatypeValue.DataBindings.Add(new Binding("Text", this._iea_fields_vBindingSource, "fid_internal_datatype", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_internal_datatypeValue.Location = new System.Drawing.Point(175, 98);
    this.fid_internal_datatypeValue.Name = "fid_internal_datatypeLabel";
    this.fid_internal_datatypeValue.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_internal_datatypeValue.Size = new System.Drawing.Size(0, 17);
    this.fid_internal_datatypeValue.TabIndex = 10;
    // 
    // fid_read_only_flagLabel
    // 
    this.fid_read_only_flagLabel.AutoSize = true;
    this.fid_read_only_flagLabel.Location = new System.Drawing.Point(3, 126);
    this.fid_read_only_flagLabel.Name = "fid_read_only_flagLabel";
    this.fid_read_only_flagLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_read_only_flagLabel.Size = new System.Drawing.Size(107, 17);
    this.fid_read_only_flagLabel.TabIndex = 12;
    this.fid_read_only_flagLabel.Text = "{res:fenladex_read_only}";
    // 
    // fid_read_only_flagCheckBox
    // 
    this.fid_read_only_flagCheckBox.AutoSize = true;
    this.fid_read_only_flagCheckBox.DataBindings.Add(new Binding("CheckState", this._iea_fields_vBindingSource, "fid_read_only_flag", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_read_only_flagCheckBox.Location = new System.Drawing.Point(175, 129);
    this.fid_read_only_flagCheckBox.Name = "fid_read_only_flagCheckBox";
    this.fid_read_only_flagCheckBox.Size = new System.Drawing.Size(15, 14);
    this.fid_read_only_flagCheckBox.TabIndex = 13;
    this.fid_read_only_flagCheckBox.UseVisualStyleBackColor = true;
    // 
    // fid_read_only_flagInformationButton
    // 
    this.fid_read_only_flagInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_read_only_flagInformationButton.InfoText = "{res:fenladex_fid_read_only_flag_tip}";
    this.fid_read_only_flagInformationButton.Location = new System.Drawing.Point(682, 130);
    this.fid_read_only_flagInformationButton.Margin = new System.Windows.Forms.Padding(4);
    this.fid_read_only_flagInformationButton.Name = "fid_read_only_flagInformationButton";
    this.fid_read_only_flagInformationButton.Size = new System.Drawing.Size(20, 20);
    this.fid_read_only_flagInformationButton.TabIndex = 14;
    this.fid_read_only_flagInformationButton.TabStop = false;
    // 
    // fid_expressionLabel
    // 
    this.fid_expressionLabel.AutoSize = true;
    this.fid_expressionLabel.Location = new System.Drawing.Point(3, 154);
    this.fid_expressionLabel.Name = "fid_expressionLabel";
    this.fid_expressionLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_expressionLabel.Size = new System.Drawing.Size(111, 17);
    this.fid_expressionLabel.TabIndex = 15;
    this.fid_expressionLabel.Text = "{res:fenladex_expression}";
    // 
    // fid_expressionEditor
    // 
    this.fid_expressionEditor.AutoSize = true;
    this.fid_expressionEditor.DataBindings.Add(new Binding("EditorText", this._iea_fields_vBindingSource, "fid_expression", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_expressionEditor.Dock = System.Windows.Forms.DockStyle.Fill;
    this.fid_expressionEditor.Location = new System.Drawing.Point(175, 157);
    this.fid_expressionEditor.MinimumSize = new System.Drawing.Size(0, 60);
    this.fid_expressionEditor.Name = "fid_expressionEditor";
    this.fid_expressionEditor.Size = new System.Drawing.Size(500, 60);
    this.fid_expressionEditor.TabIndex = 16;
    // 
    // fid_expressionInformationButton
    // 
    this.fid_expressionInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_expressionInformationButton.InfoText = "{res:fenladex_fid_expression_tip}";
    this.fid_expressionInformationButton.Location = new System.Drawing.Point(682, 158);
    this.fid_expressionInformationButton.Margin = new System.Windows.Forms.Padding(4);
    this.fid_expressionInformationButton.Name = "fid_expressionInformationButton";
    this.fid_expressionInformationButton.Size = new System.Drawing.Size(20, 20);
    this.fid_expressionInformationButton.TabIndex = 17;
    this.fid_expressionInformationButton.TabStop = false;
    // 
    // fid_expression_flagLabel
    // 
    this.fid_expression_flagLabel.AutoSize = true;
    this.fid_expression_flagLabel.Location = new System.Drawing.Point(3, 220);
    this.fid_expression_flagLabel.Name = "fid_expression_flagLabel";
    this.fid_expression_flagLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_expression_flagLabel.Size = new System.Drawing.Size(95, 17);
    this.fid_expression_flagLabel.TabIndex = 18;
    this.fid_expression_flagLabel.Text = "{res:fenladex_formula}";
    // 
    // fid_expression_flagCheckBox
    // 
    this.fid_expression_flagCheckBox.AutoSize = true;
    this.fid_expression_flagCheckBox.DataBindings.Add(new Binding("Checked", this._iea_fields_vBindingSource, "fid_expression_flag", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_expression_flagCheckBox.Location = new System.Drawing.Point(175, 223);
    this.fid_expression_flagCheckBox.Name = "fid_expression_flagCheckBox";
    this.fid_expression_flagCheckBox.Size = new System.Drawing.Size(15, 14);
    this.fid_expression_flagCheckBox.TabIndex = 19;
    this.fid_expression_flagCheckBox.UseVisualStyleBackColor = true;
    // 
    // fid_expression_flagInformationButton
    // 
    this.fid_expression_flagInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_expression_flagInformationButton.InfoText = "{res:fenladex_fid_expression_flag_tip}";
    this.fid_expression_flagInformationButton.Location = new System.Drawing.Point(682, 224);
    this.fid_expression_flagInformationButton.Margin = new System.Windows.Forms.Padding(4);
    this.fid_expression_flagInformationButton.Name = "fid_expression_flagInformationButton";
    this.fid_expression_flagInformationButton.Size = new System.Drawing.Size(20, 20);
    this.fid_expression_flagInformationButton.TabIndex = 20;
    this.fid_expression_flagInformationButton.TabStop = false;
    // 
    // fid_replace_column_expressions_flagLabel
    // 
    this.fid_replace_column_expressions_flagLabel.AutoSize = true;
    this.fid_replace_column_expressions_flagLabel.Location = new System.Drawing.Point(3, 248);
    this.fid_replace_column_expressions_flagLabel.Name = "fid_replace_column_expressions_flagLabel";
    this.fid_replace_column_expressions_flagLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_replace_column_expressions_flagLabel.Size = new System.Drawing.Size(144, 30);
    this.fid_replace_column_expressions_flagLabel.TabIndex = 21;
    this.fid_replace_column_expressions_flagLabel.Text = "{res:fenladex_replace_column_expressions}";
    // 
    // fid_replace_column_expressions_flagCheckBox
    // 
    this.fid_replace_column_expressions_flagCheckBox.AutoSize = true;
    this.fid_replace_column_expressions_flagCheckBox.DataBindings.Add(new Binding("CheckState", this._iea_fields_vBindingSource, "fid_replace_column_expressions_flag", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_replace_column_expressions_flagCheckBox.Location = new System.Drawing.Point(175, 251);
    this.fid_replace_column_expressions_flagCheckBox.Name = "fid_replace_column_expressions_flagCheckBox";
    this.fid_replace_column_expressions_flagCheckBox.Size = new System.Drawing.Size(15, 14);
    this.fid_replace_column_expressions_flagCheckBox.TabIndex = 22;
    this.fid_replace_column_expressions_flagCheckBox.UseVisualStyleBackColor = true;
    // 
    // fid_expression_sync_back_fieldLabel
    // 
    this.fid_expression_sync_back_fieldLabel.AutoSize = true;
    this.fid_expression_sync_back_fieldLabel.Location = new System.Drawing.Point(3, 278);
    this.fid_expression_sync_back_fieldLabel.Name = "fid_expression_sync_back_fieldLabel";
    this.fid_expression_sync_back_fieldLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_expression_sync_back_fieldLabel.Size = new System.Drawing.Size(141, 30);
    this.fid_expression_sync_back_fieldLabel.TabIndex = 23;
    this.fid_expression_sync_back_fieldLabel.Text = "{res:fenladex_expression_sync_back_field}";
    // 
    // fid_expression_sync_back_fieldTextBox
    // 
    this.fid_expression_sync_back_fieldTextBox.DataBindings.Add(new Binding("Text", this._iea_fields_vBindingSource, "fid_expression_sync_back_field", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_expression_sync_back_fieldTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
    this.fid_expression_sync_back_fieldTextBox.Location = new System.Drawing.Point(175, 281);
    this.fid_expression_sync_back_fieldTextBox.Name = "fid_expression_sync_back_fieldTextBox";
    this.fid_expression_sync_back_fieldTextBox.Size = new System.Drawing.Size(500, 20);
    this.fid_expression_sync_back_fieldTextBox.TabIndex = 24;
    // 
    // fid_expression_sync_back_fieldInformationButton
    // 
    this.fid_expression_sync_back_fieldInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_expression_sync_back_fieldInformationButton.InfoText = "{res:fenladex_fid_expression_sync_back_field_tip}";
    this.fid_expression_sync_back_fieldInformationButton.Location = new System.Drawing.Point(682, 282);
    this.fid_expression_sync_back_fieldInformationButton.Margin = new System.Windows.Forms.Padding(4);
    this.fid_expression_sync_back_fieldInformationButton.Name = "fid_expression_sync_back_fieldInformationButton";
    this.fid_expression_sync_back_fieldInformationButton.Size = new System.Drawing.Size(20, 20);
    this.fid_expression_sync_back_fieldInformationButton.TabIndex = 25;
    this.fid_expression_sync_back_fieldInformationButton.TabStop = false;
    // 
    // fid_precisionValue
    // 
    this.fid_precisionValue.AutoSize = true;
    this.fid_precisionValue.DataBindings.Add(new Binding("Text", this._iea_fields_vBindingSource, "fid_precision", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_precisionValue.Location = new System.Drawing.Point(175, 308);
    this.fid_precisionValue.Name = "fid_precisionValue";
    this.fid_precisionValue.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_precisionValue.Size = new System.Drawing.Size(0, 17);
    this.fid_precisionValue.TabIndex = 27;
    // 
    // fid_scaleInformationButton
    // 
    this.fid_scaleInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_scaleInformationButton.InfoText = "{res:fenladex_composition_fid_scale_tip}";
    this.fid_scaleInformationButton.Location = new System.Drawing.Point(682, 340);
    this.fid_scaleInformationButton.Margin = new System.Windows.Forms.Padding(4);
    this.fid_scaleInformationButton.Name = "fid_scaleInformationButton";
    this.fid_scaleInformationButton.Size = new System.Drawing.Size(20, 20);
    this.fid_scaleInformationButton.TabIndex = 31;
    this.fid_scaleInformationButton.TabStop = false;
    // 
    // fid_max_lengthInformationButton
    // 
    this.fid_max_lengthInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_max_lengthInformationButton.InfoText = "{res:fenladex_composition_fid_max_length_tip}";
    this.fid_max_lengthInformationButton.Location = new System.Drawing.Point(682, 368);
    this.fid_max_lengthInformationButton.Margin = new System.Windows.Forms.Padding(4);
    this.fid_max_lengthInformationButton.Name = "fid_max_lengthInformationButton";
    this.fid_max_lengthInformationButton.Size = new System.Drawing.Size(20, 20);
    this.fid_max_lengthInformationButton.TabIndex = 34;
    this.fid_max_lengthInformationButton.TabStop = false;
    // 
    // fid_sync_back_flagLabel
    // 
    this.fid_sync_back_flagLabel.AutoSize = true;
    this.fid_sync_back_flagLabel.Location = new System.Drawing.Point(3, 392);
    this.fid_sync_back_flagLabel.Name = "fid_sync_back_flagLabel";
    this.fid_sync_back_flagLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_sync_back_flagLabel.Size = new System.Drawing.Size(113, 17);
    this.fid_sync_back_flagLabel.TabIndex = 35;
    this.fid_sync_back_flagLabel.Text = "{res:fenladex_sync_back}";
    // 
    // fid_sync_back_flagCheckBox
    // 
    this.fid_sync_back_flagCheckBox.AutoSize = true;
    this.fid_sync_back_flagCheckBox.DataBindings.Add(new Binding("CheckState", this._iea_fields_vBindingSource, "fid_sync_back_flag", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_sync_back_flagCheckBox.Location = new System.Drawing.Point(175, 395);
    this.fid_sync_back_flagCheckBox.Name = "fid_sync_back_flagCheckBox";
    this.fid_sync_back_flagCheckBox.Size = new System.Drawing.Size(15, 14);
    this.fid_sync_back_flagCheckBox.TabIndex = 36;
    this.fid_sync_back_flagCheckBox.UseVisualStyleBackColor = true;
    // 
    // fid_sync_back_flagInformationButton
    // 
    this.fid_sync_back_flagInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_sync_back_flagInformationButton.InfoText = "{res:fenladex_fid_sync_back_flag_tip}";
    this.fid_sync_back_flagInformationButton.Location = new System.Drawing.Point(682, 396);
    this.fid_sync_back_flagInformationButton.Margin = new System.Windows.Forms.Padding(4);
    this.fid_sync_back_flagInformationButton.Name = "fid_sync_back_flagInformationButton";
    this.fid_sync_back_flagInformationButton.Size = new System.Drawing.Size(20, 20);
    this.fid_sync_back_flagInformationButton.TabIndex = 37;
    this.fid_sync_back_flagInformationButton.TabStop = false;
    // 
    // fid_default_valueLabel
    // 
    this.fid_default_valueLabel.AutoSize = true;
    this.fid_default_valueLabel.Location = new System.Drawing.Point(3, 420);
    this.fid_default_valueLabel.Name = "fid_default_valueLabel";
    this.fid_default_valueLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_default_valueLabel.Size = new System.Drawing.Size(125, 17);
    this.fid_default_valueLabel.TabIndex = 38;
    this.fid_default_valueLabel.Text = "{res:fenladex_default_value}";
    // 
    // fid_default_valueTextBox
    // 
    this.fid_default_valueTextBox.DataBindings.Add(new Binding("Text", this._iea_fields_vBindingSource, "fid_default_value", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_default_valueTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
    this.fid_default_valueTextBox.Location = new System.Drawing.Point(175, 423);
    this.fid_default_valueTextBox.Name = "fid_default_valueTextBox";
    this.fid_default_valueTextBox.Size = new System.Drawing.Size(500, 20);
    this.fid_default_valueTextBox.TabIndex = 39;
    // 
    // fid_default_valueInformationButton
    // 
    this.fid_default_valueInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_default_valueInformationButton.InfoText = "{res:fenladex_fid_default_value_tip}";
    this.fid_default_valueInformationButton.Location = new System.Drawing.Point(682, 424);
    this.fid_default_valueInformationButton.Margin = new System.Windows.Forms.Padding(4);
    this.fid_default_valueInformationButton.Name = "fid_default_valueInformationButton";
    this.fid_default_valueInformationButton.Size = new System.Drawing.Size(20, 20);
    this.fid_default_valueInformationButton.TabIndex = 40;
    this.fid_default_valueInformationButton.TabStop = false;
    // 
    // fid_list_sourceLabel
    // 
    this.fid_list_sourceLabel.AutoSize = true;
    this.fid_list_sourceLabel.Location = new System.Drawing.Point(3, 448);
    this.fid_list_sourceLabel.Name = "fid_list_sourceLabel";
    this.fid_list_sourceLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_list_sourceLabel.Size = new System.Drawing.Size(111, 17);
    this.fid_list_sourceLabel.TabIndex = 41;
    this.fid_list_sourceLabel.Text = "{res:fenladex_list_source}";
    // 
    // fid_list_sourceComboBox
    // 
    this.fid_list_sourceComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
    this.fid_list_sourceComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
    this.fid_list_sourceComboBox.DataBindings.Add(new Binding("Text", this._iea_fields_vBindingSource, "fid_list_source", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_list_sourceComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
    this.fid_list_sourceComboBox.Location = new System.Drawing.Point(175, 451);
    this.fid_list_sourceComboBox.Name = "fid_list_sourceComboBox";
    this.fid_list_sourceComboBox.Size = new System.Drawing.Size(500, 21);
    this.fid_list_sourceComboBox.Sorted = true;
    this.fid_list_sourceComboBox.TabIndex = 42;
    // 
    // fid_list_sourceInformationButton
    // 
    this.fid_list_sourceInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_list_sourceInformationButton.InfoText = "{res:fenladex_fid_list_source_tip}";
    this.fid_list_sourceInformationButton.Location = new System.Drawing.Point(682, 452);
    this.fid_list_sourceInformationButton.Margin = new System.Windows.Forms.Padding(4);
    this.fid_list_sourceInformationButton.Name = "fid_list_sourceInformationButton";
    this.fid_list_sourceInformationButton.Size = new System.Drawing.Size(20, 20);
    this.fid_list_sourceInformationButton.TabIndex = 43;
    this.fid_list_sourceInformationButton.TabStop = false;
    // 
    // fid_list_code_fieldLabel
    // 
    this.fid_list_code_fieldLabel.AutoSize = true;
    this.fid_list_code_fieldLabel.Location = new System.Drawing.Point(3, 476);
    this.fid_list_code_fieldLabel.Name = "fid_list_code_fieldLabel";
    this.fid_list_code_fieldLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_list_code_fieldLabel.Size = new System.Drawing.Size(128, 17);
    this.fid_list_code_fieldLabel.TabIndex = 44;
    this.fid_list_code_fieldLabel.Text = "{res:fenladex_list_code_field}";
    // 
    // fid_list_code_fieldTextBox
    // 
    this.fid_list_code_fieldTextBox.DataBindings.Add(new Binding("Text", this._iea_fields_vBindingSource, "fid_list_code_field", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_list_code_fieldTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
    this.fid_list_code_fieldTextBox.Location = new System.Drawing.Point(175, 479);
    this.fid_list_code_fieldTextBox.Name = "fid_list_code_fieldTextBox";
    this.fid_list_code_fieldTextBox.Size = new System.Drawing.Size(500, 20);
    this.fid_list_code_fieldTextBox.TabIndex = 45;
    // 
    // fid_list_code_fieldInformationButton
    // 
    this.fid_list_code_fieldInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_list_code_fieldInformationButton.InfoText = "{res:fenladex_fid_list_code_field_tip}";
    this.fid_list_code_fieldInformationButton.Location = new System.Drawing.Point(682, 480);
    this.fid_list_code_fieldInformationButton.Margin = new System.Windows.Forms.Padding(4);
    this.fid_list_code_fieldInformationButton.Name = "fid_list_code_fieldInformationButton";
    this.fid_list_code_fieldInformationButton.Size = new System.Drawing.Size(20, 20);
    this.fid_list_code_fieldInformationButton.TabIndex = 46;
    this.fid_list_code_fieldInformationButton.TabStop = false;
    // 
    // fid_list_value_fieldLabel
    // 
    this.fid_list_value_fieldLabel.AutoSize = true;
    this.fid_list_value_fieldLabel.Location = new System.Drawing.Point(3, 504);
    this.fid_list_value_fieldLabel.Name = "fid_list_value_fieldLabel";
    this.fid_list_value_fieldLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_list_value_fieldLabel.Size = new System.Drawing.Size(130, 17);
    this.fid_list_value_fieldLabel.TabIndex = 47;
    this.fid_list_value_fieldLabel.Text = "{res:fenladex_list_value_field}";
    // 
    // fid_list_value_fieldTextBox
    // 
    this.fid_list_value_fieldTextBox.DataBindings.Add(new Binding("Text", this._iea_fields_vBindingSource, "fid_list_value_field", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_list_value_fieldTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
    this.fid_list_value_fieldTextBox.Location = new System.Drawing.Point(175, 507);
    this.fid_list_value_fieldTextBox.Name = "fid_list_value_fieldTextBox";
    this.fid_list_value_fieldTextBox.Size = new System.Drawing.Size(500, 20);
    this.fid_list_value_fieldTextBox.TabIndex = 48;
    // 
    // fid_list_value_fieldInformationButton
    // 
    this.fid_list_value_fieldInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_list_value_fieldInformationButton.InfoText = "{res:fenladex_fid_list_value_field_tip}";
    this.fid_list_value_fieldInformationButton.Location = new System.Drawing.Point(682, 508);
    this.fid_list_value_fieldInformationButton.Margin = new System.Windows.Forms.Padding(4);
    this.fid_list_value_fieldInformationButton.Name = "fid_list_value_fieldInformationButton";
    this.fid_list_value_fieldInformationButton.Size = new System.Drawing.Size(20, 20);
    this.fid_list_value_fieldInformationButton.TabIndex = 49;
    this.fid_list_value_fieldInformationButton.TabStop = false;
    // 
    // fid_description_originLabel
    // 
    this.fid_description_originLabel.AutoSize = true;
    this.fid_description_originLabel.Location = new System.Drawing.Point(3, 592);
    this.fid_description_originLabel.Name = "fid_description_originLabel";
    this.fid_description_originLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_description_originLabel.Size = new System.Drawing.Size(143, 17);
    this.fid_description_originLabel.TabIndex = 56;
    this.fid_description_originLabel.Text = "{res:fenladex_description_origin}";
    // 
    // fid_description_originComboBox
    // 
    this.fid_description_originComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
    this.fid_description_originComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
    this.fid_description_originComboBox.DataBindings.Add(new Binding("SelectedValue", this._iea_fields_vBindingSource, "fid_description_origin", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_description_originComboBox.DisplayMember = "Value";
    this.fid_description_originComboBox.FormattingEnabled = true;
    this.fid_description_originComboBox.Location = new System.Drawing.Point(175, 595);
    this.fid_description_originComboBox.Name = "fid_description_originComboBox";
    this.fid_description_originComboBox.Size = new System.Drawing.Size(121, 21);
    this.fid_description_originComboBox.TabIndex = 57;
    this.fid_description_originComboBox.ValueMember = "Key";
    // 
    // fid_description_originInformationButton
    // 
    this.fid_description_originInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_description_originInformationButton.InfoText = "{res:fenladex_fid_description_origin_tip}";
    this.fid_description_originInformationButton.Location = new System.Drawing.Point(682, 596);
    this.fid_description_originInformationButton.Margin = new System.Windows.Forms.Padding(4);
    this.fid_description_originInformationButton.Name = "fid_description_originInformationButton";
    this.fid_description_originInformationButton.Size = new System.Drawing.Size(20, 20);
    this.fid_description_originInformationButton.TabIndex = 58;
    this.fid_description_originInformationButton.TabStop = false;
    // 
    // fid_description_channelLabel
    // 
    this.fid_description_channelLabel.AutoSize = true;
    this.fid_description_channelLabel.Location = new System.Drawing.Point(3, 620);
    this.fid_description_channelLabel.Name = "fid_description_channelLabel";
    this.fid_description_channelLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_description_channelLabel.Size = new System.Drawing.Size(144, 30);
    this.fid_description_channelLabel.TabIndex = 59;
    this.fid_description_channelLabel.Text = "{res:fenladex_description_channel}";
    // 
    // fid_description_channelComboBox
    // 
    this.fid_description_channelComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
    this.fid_description_channelComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
    this.fid_description_channelComboBox.DataBindings.Add(new Binding("SelectedValue", this._iea_fields_vBindingSource, "fid_description_channel", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_description_channelComboBox.DisplayMember = "Value";
    this.fid_description_channelComboBox.FormattingEnabled = true;
    this.fid_description_channelComboBox.Location = new System.Drawing.Point(175, 623);
    this.fid_description_channelComboBox.Name = "fid_description_channelComboBox";
    this.fid_description_channelComboBox.Size = new System.Drawing.Size(121, 21);
    this.fid_description_channelComboBox.TabIndex = 60;
    this.fid_description_channelComboBox.ValueMember = "Key";
    // 
    // fid_description_channelInformationButton
    // 
    this.fid_description_channelInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_description_channelInformationButton.InfoText = "{res:fenladex_fid_description_channel_tip}";
    this.fid_description_channelInformationButton.Location = new System.Drawing.Point(682, 624);
    this.fid_description_channelInformationButton.Margin = new System.Windows.Forms.Padding(4);
    this.fid_description_channelInformationButton.Name = "fid_description_channelInformationButton";
    this.fid_description_channelInformationButton.Size = new System.Drawing.Size(20, 20);
    this.fid_description_channelInformationButton.TabIndex = 61;
    this.fid_description_channelInformationButton.TabStop = false;
    // 
    // fid_description_valueLabel
    // 
    this.fid_description_valueLabel.AutoSize = true;
    this.fid_description_valueLabel.Location = new System.Drawing.Point(3, 650);
    this.fid_description_valueLabel.Name = "fid_description_valueLabel";
    this.fid_description_valueLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_description_valueLabel.Size = new System.Drawing.Size(144, 17);
    this.fid_description_valueLabel.TabIndex = 62;
    this.fid_description_valueLabel.Text = "{res:fenladex_description_value}";
    // 
    // fid_description_valueTextBox
    // 
    this.fid_description_valueTextBox.DataBindings.Add(new Binding("Text", this._iea_fields_vBindingSource, "fid_description_value", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_description_valueTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
    this.fid_description_valueTextBox.Location = new System.Drawing.Point(175, 653);
    this.fid_description_valueTextBox.Name = "fid_description_valueTextBox";
    this.fid_description_valueTextBox.Size = new System.Drawing.Size(500, 20);
    this.fid_description_valueTextBox.TabIndex = 63;
    // 
    // fid_description_valueInformationButton
    // 
    this.fid_description_valueInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_description_valueInformationButton.InfoText = "{res:fenladex_fid_description_value_tip}";
    this.fid_description_valueInformationButton.Location = new System.Drawing.Point(682, 654);
    this.fid_description_valueInformationButton.Margin = new System.Windows.Forms.Padding(4);
    this.fid_description_valueInformationButton.Name = "fid_description_valueInformationButton";
    this.fid_description_valueInformationButton.Size = new System.Drawing.Size(20, 20);
    this.fid_description_valueInformationButton.TabIndex = 64;
    this.fid_description_valueInformationButton.TabStop = false;
    // 
    // fid_description_display_typeLabel
    // 
    this.fid_description_display_typeLabel.AutoSize = true;
    this.fid_description_display_typeLabel.Location = new System.Drawing.Point(3, 678);
    this.fid_description_display_typeLabel.Name = "fid_description_display_typeLabel";
    this.fid_description_display_typeLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_description_display_typeLabel.Size = new System.Drawing.Size(141, 30);
    this.fid_description_display_typeLabel.TabIndex = 65;
    this.fid_description_display_typeLabel.Text = "{res:fenladex_description_display_type}";
    // 
    // fid_description_display_typeTextBox
    // 
    this.fid_description_display_typeTextBox.DataBindings.Add(new Binding("Text", this._iea_fields_vBindingSource, "fid_description_display_type", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_description_display_typeTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
    this.fid_description_display_typeTextBox.Location = new System.Drawing.Point(175, 681);
    this.fid_description_display_typeTextBox.Name = "fid_description_display_typeTextBox";
    this.fid_description_display_typeTextBox.Size = new System.Drawing.Size(500, 20);
    this.fid_description_display_typeTextBox.TabIndex = 66;
    // 
    // fid_description_display_typeInformationButton
    // 
    this.fid_description_display_typeInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_description_display_typeInformationButton.InfoText = "{res:fenladex_fid_description_display_type_tip}";
    this.fid_description_display_typeInformationButton.Location = new System.Drawing.Point(682, 682);
    this.fid_description_display_typeInformationButton.Margin = new System.Windows.Forms.Padding(4);
    this.fid_description_display_typeInformationButton.Name = "fid_description_display_typeInformationButton";
    this.fid_description_display_typeInformationButton.Size = new System.Drawing.Size(20, 20);
    this.fid_description_display_typeInformationButton.TabIndex = 67;
    this.fid_description_display_typeInformationButton.TabStop = false;
    // 
    // fid_list_sort_expressionLabel1
    // 
    this.fid_list_sort_expressionLabel1.AutoSize = true;
    this.fid_list_sort_expressionLabel1.Location = new System.Drawing.Point(3, 562);
    this.fid_list_sort_expressionLabel1.Name = "fid_list_sort_expressionLabel1";
    this.fid_list_sort_expressionLabel1.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_list_sort_expressionLabel1.Size = new System.Drawing.Size(142, 30);
    this.fid_list_sort_expressionLabel1.TabIndex = 53;
    this.fid_list_sort_expressionLabel1.Text = "{res:fenladex_list_sort_expression}";
    // 
    // fid_list_sort_expressionInformationButton
    // 
    this.fid_list_sort_expressionInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_list_sort_expressionInformationButton.InfoText = "{res:fenladex_fid_list_sort_expression_tip}";
    this.fid_list_sort_expressionInformationButton.Location = new System.Drawing.Point(682, 566);
    this.fid_list_sort_expressionInformationButton.Margin = new System.Windows.Forms.Padding(4);
    this.fid_list_sort_expressionInformationButton.Name = "fid_list_sort_expressionInformationButton";
    this.fid_list_sort_expressionInformationButton.Size = new System.Drawing.Size(20, 20);
    this.fid_list_sort_expressionInformationButton.TabIndex = 55;
    this.fid_list_sort_expressionInformationButton.TabStop = false;
    // 
    // fid_list_where_clauseTextBox
    // 
    this.fid_list_where_clauseTextBox.DataBindings.Add(new Binding("Text", this._iea_fields_vBindingSource, "fid_list_where_clause", true, DataSourceUpdateMode.OnPropertyChanged));
    this.fid_list_where_clauseTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
    this.fid_list_where_clauseTextBox.Location = new System.Drawing.Point(175, 565);
    this.fid_list_where_clauseTextBox.Name = "fid_list_where_clauseTextBox";
    this.fid_list_where_clauseTextBox.Size = new System.Drawing.Size(500, 20);
    this.fid_list_where_clauseTextBox.TabIndex = 51;
    // 
    // fid_list_where_clauseLabel
    // 
    this.fid_list_where_clauseLabel.AutoSize = true;
    this.fid_list_where_clauseLabel.Location = new System.Drawing.Point(3, 532);
    this.fid_list_where_clauseLabel.Name = "fid_list_where_clauseLabel1";
    this.fid_list_where_clauseLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
    this.fid_list_where_clauseLabel.Size = new System.Drawing.Size(141, 30);
    this.fid_list_where_clauseLabel.TabIndex = 50;
    this.fid_list_where_clauseLabel.Text = "{res:fenladex_list_where_expression}";
    // 
    // fid_list_where_clauseInformationButton
    // 
    this.fid_list_where_clauseInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
    fid_list_where_clauseInformationButton.InfoText = "{res:fenladex_fid_list_where_clause_tip}";
    this.fid_list_where_clauseInformationButton.Location = new System.Drawing.Point(682, 536);
    this.fid_list_where_clauseInformationButton.Margin = new System.Windows.Forms.Padding(4);
    this.fid_list_where_clauseInformationButton.Name = "fid_list_where_clauseInformationButton";
    this.fid_list_where_clauseInformationButton.Size = new System.Drawing.Size(20, 20);
    this.fid_list_where_clauseInformationButton.TabIndex = 52;
    this.fid_list_where_clauseInformationButton.TabStop = false;
    // 
    // FieldEdit
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.AutoScroll = true;
    this.AutoScrollMinSize = new System.Drawing.Size(400, 650);
    this.Controls.Add(this.editorTableLayoutPanel);
    this.Name = "FieldEdit";
    this.Size = new System.Drawing.Size(700, 750);
    ((System.ComponentModel.ISupportInitialize)(this._iea_fields_vBindingSource)).EndInit();
    this.editorTableLayoutPanel.ResumeLayout(false);
    this.editorTableLayoutPanel.PerformLayout();
    this.fid_label_singularTableLayoutPanel.ResumeLayout(false);
    this.fid_label_singularTableLayoutPanel.PerformLayout();
    this.ResumeLayout(false);
  }

  /// <summary>
  /// Called on a thread pool thread through Task.Run in SetDataSourceAsync; a null result makes the
  /// list-source combo box end up empty.
  /// </summary>
  private DatabaseMetadata GetDefaultDatabase()
  {
    return Draritix.Producer.Data.DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass).GetDatabaseMetadata(ownerClass, executionOptionsClass, null);
  }
}
