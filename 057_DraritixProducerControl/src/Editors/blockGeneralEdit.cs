/*
 * Edits the general properties of one block record in a form whose text boxes and check boxes are
 * bound, through blockObjectBindingSource, to properties of an iea_blocks_v. The constructor
 * builds the controls, translates some captions and hides the access-control rows for users
 * without a given privilege. Callers then pass the records to the public SetDataSource, which
 * stores them in fields and hands over to the private overload that attaches the block to the
 * binding source and to the orientation-and-size control. Each step catches its exceptions and
 * passes them to ApplicationErrorHelper rather than letting them escape.
 */
using System;
using System.Windows.Forms;

using Excel = Microsoft.Office.Interop.Excel;

using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Basics;

namespace Draritix.Producer.Control.Editors
{
  public partial class BlockGeneralEdit : EditorBase
  {
    /// <summary>
    /// Record being edited; the binding source and the orientation-and-size control both work on
    /// this same instance.
    /// </summary>
    private iea_blocks_v            _block;
    /// <summary>
    /// Settings record used to build the model cache and passed to ModelRepository.GetBlocks.
    /// </summary>
    private iea_database_v          _settings;
    private ModelCache              _modelCache;
    private Excel.Workbook          _workbook;

    /// <summary>
    /// Initializes a new instance of an <see cref="BlockGeneralEdit"/>.
    /// </summary>
    public BlockGeneralEdit()
    {
      try
      {
        // Must run first: every statement below dereferences controls that this call creates.
        InitializeComponent();

        // The designer sets these captions to {res:...} placeholders; these lines replace them
        // with the translated strings for the three access-control check boxes.
        blk_allow_delete_flagCheckBox.Text = DataContext.Current.Translations.fenladex_delete;
        blk_allow_update_flagCheckBox.Text = DataContext.Current.Translations.fenladex_update;
        blk_allow_insert_flagCheckBox.Text = DataContext.Current.Translations.fenladex_insert;

        // Without the named privilege, the heading, the insert, update and delete check boxes and
        // their information buttons are all hidden; their bindings still exist, so the flags keep
        // their values but can't be edited from this control.
        if(!Utility.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_control_synchronize_upload"))
        {
          accessControlLabel.Visible              =
          blk_allow_insert_flagCheckBox.Visible   =
          blk_allow_insert_informationbutton.Visible =
          blk_allow_update_flagCheckBox.Visible   =
          blk_allow_update_informationbutton.Visible =
          blk_allow_delete_flagCheckBox.Visible   =
          blk_allow_delete_informationbutton.Visible  = false;
        }
      }
      catch (Exception error)
      {
        // Errors are reported rather than rethrown, so a failure leaves the control constructed
        // but possibly only partly set up.
        ApplicationErrorHelper.HandleUnexpectedException (ownerClass, executionOptionsClass, null, error);
      }
    }

    /// <summary>
    /// Sets the settings.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="settings">settings record of the workbook.</param>
    /// <param name="block">block record (current).</param>
    /// <param name="workbook">Excel workbook currently in use.</param>
    public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, iea_database_v settings, iea_blocks_v block, Excel.Workbook workbook)
    {
      try
      {
        // The fields must be assigned before the private overload runs, because it reads _settings
        // and _block instead of taking them as arguments.
        _settings                             = settings;
        _block                                = block;
        _workbook                             = workbook;

        // A new cache is built on each call from the settings just passed in.
        _modelCache                           = new ModelCache(settings, null);

        SetDataSource(owner, executionOptions);
      }
      catch (Exception error)
      {
        ApplicationErrorHelper.HandleUnexpectedException (owner, executionOptions, null, error);
      }
    }

    private void SetDataSource(GlobalState owner, ExecutionOptions executionOptions)
    {
      try
      {
        ModelRepository.GetBlocks(owner, executionOptions, _settings);

        // Attaching the block fills every bound control; with
        // DataSourceUpdateMode.OnPropertyChanged, edits flow back into _block as the user types.
        blockObjectBindingSource.DataSource   = _block;
        // The embedded control receives the same block, so its edits and this form's edits land on
        // one object.
        orientationAndSizeControl.SetDataSource(owner, executionOptions, _block);
      }
      catch (Exception error)
      {
        ApplicationErrorHelper.HandleUnexpectedException (owner, executionOptions, null, error);
      }
    }

    /// <summary>
    /// Links the designer bindings, keyed by property names such as blk_code and
    /// blk_allow_insert_flag, to whatever object is set as DataSource; before SetDataSource runs it
    /// holds only the type iea_blocks_v.
    /// </summary>
    private BindingSource                     blockObjectBindingSource;

    private Draritix.Producer.Windows.Forms.AdvancedTextBox blk_codeTextBox;
    private System.Windows.Forms.CheckBox     blk_active_flagCheckBox;
    private System.Windows.Forms.CheckBox     blk_allow_delete_flagCheckBox;
    private System.Windows.Forms.CheckBox     blk_allow_insert_flagCheckBox;
    private System.Windows.Forms.CheckBox     blk_allow_update_flagCheckBox;
    private Draritix.Producer.Windows.Forms.AdvancedTextBox
      blk_named_range_dataTextBox;
    private Draritix.Producer.Windows.Forms.AdvancedTextBox
      blk_named_range_borderTextBox;
    private AdvancedLabel                     blk_label_singularLabel;
    private AdvancedLabel                     blk_label_pluralLabel;
    private OrientationAndSizeControl         orientationAndSizeControl;
    private AdvancedTextBox                   blk_label_pluralTextBox;
    private AdvancedTextBox                   blk_label_singularTextBox;
    private AdvancedLabel                     accessControlLabel;
    private AdvancedLabel                     blk_commentLabel;
    private System.Windows.Forms.RichTextBox  blk_commentTextBox;
    private InformationButton                 blk_commentInformationButton;
    private InformationButton                 blk_named_range_borderInformationButton;
    private InformationButton                 blk_allow_delete_informationbutton;
    private InformationButton                 blk_named_rangeInformationButton;
    private InformationButton                 blk_allow_update_informationbutton;
    private InformationButton                 blk_allow_insert_informationbutton;
    private InformationButton                 blk_label_pluralInformationButton;
    private InformationButton                 blk_label_singularInformationButton;
    private InformationButton                 blk_codeInformationButton;
    private TableLayoutPanel                  tableLayoutPanel1;
    private AdvancedLabel                     blk_codeLabel;
    private AdvancedLabel                     blk_active_flagLabel;
    private AdvancedLabel                     blk_named_range_dataLabel;
    private AdvancedLabel                     blk_named_range_borderLabel;
    private AdvancedLabel                     orientationAndSizeLabel;
  }
}
