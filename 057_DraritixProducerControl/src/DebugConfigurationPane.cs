/*
 * Builds a preference pane that edits three debug settings on Utility.Current: create backup on
 * sync, a block code for debug formulas, and a maximum thread count. The controls are created
 * once, on the first successful Activate, inside a two-column table. Each control is bound through
 * one shared BindingSource, so edits flow back to Utility.Current as they change. Save also forces
 * the thread-count binding to write its value, while Discard and Deactivate do nothing beyond
 * returning. The block choices come from the currently loaded model, if any.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Producer.Control.Utilities;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Data.Execution.Events;
using Draritix.Producer.Explorer;
using Draritix.Producer.Windows.Forms.Configuration;
using Draritix.Producer.Windows.Forms.Document;
using Draritix.Producer.Windows.Forms.Utilities;

namespace Draritix.Producer.Control;

/// <summary>
/// Configuration pane for the debug settings.
/// </summary>
public class DebugConfigurationPane : AdvancedControl, IConfigurationPane, IDocument
{
    /// <summary>
    /// Set only after the whole layout is built, so an Activate call that fails is retried on the
    /// next call.
    /// </summary>
    private bool                       _initialized;
    private IDocumentManager           _documentManager;
    private BindingSource              _bindingSource;
    /// <summary>
    /// Kept so that Save can push the thread count explicitly.
    /// </summary>
    private Binding                    _maximumNumberOfThreadsBinding;

    public DebugConfigurationPane()
    {
    }

    public IDocumentManager DocumentManager
    {
        get
        {
            return _documentManager;
        }
          
        private set
        {
            _documentManager = value;
        }
        
    }

    public string Title
    {
        get
        {
            return DataContext.Current.Translations.fenladex_debug;
        }
    }

    public Image ImageSmall
    {
        get
        {
            return Properties.Resources.debug_16;
        }
    }

    PreferencePanes IConfigurationPane.Pane
    {
        get
        {
            return PreferencePanes.DraritixControlDebug;
        }
    }

    /// <summary>
    /// Write errors are reported, but Save still returns true, so closing the preferences is never
    /// blocked by this pane.
    /// </summary>
    public bool Save()
    {
        try
        {
            _maximumNumberOfThreadsBinding?.WriteValue();
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
        }

        return true;
    }

    [SuppressMessage("Performance",
        "CA1822:Remove unused member to improve performance",
        Justification = "Not used.")]
    public void Discard()
    {
    }

    public void Activate()
    {
        try
        {
            if (!_initialized)
            {
                // Removes any controls left by an earlier attempt that failed before _initialized
                // was set.
                Controls.Clear();

                // All bindings share this source over Utility.Current, so the three controls read
                // and write the same object.
                _bindingSource = new BindingSource
                                         {
                                             DataSource = Utility.Current
                                         };

                var layoutPanel = new TableLayoutPanel
                                  {
                                      Padding = new Padding(0, 10, 0, 0),
                                      Dock = DockStyle.Fill
                                  };

                // Column 0 holds the labels at a fixed 250 pixels, and column 1 takes all
                // remaining width for the editors.
                layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 250));
                layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

                // Tracks the table row for each setting and is cast to int wherever a control is
                // placed.
                long rowIndex = 0;

                // sync
                {
                    layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                    var label = DataContext.Current.Translations.fenladex_create_backup_on_sync;

                    var labelLabelCreateSimpleKeyValueTable = new Label
                    {
                        Margin   = WindowsUIHelper.Padding3Around,
                        Anchor   = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top,
                        Dock     = DockStyle.Fill,
                        Text     = label
                    };

                    layoutPanel.Controls.Add(labelLabelCreateSimpleKeyValueTable, 0, (int)rowIndex);

                    var valueCreateSimpleKeyValueTable = new CheckBox
                    {
                        AccessibleName = label
                    };

                    // With OnPropertyChanged, CreateBackup is written as soon as the box is ticked
                    // or cleared.
                    valueCreateSimpleKeyValueTable.DataBindings.Add("Checked", _bindingSource, nameof(Utility.CreateBackup), true, DataSourceUpdateMode.OnPropertyChanged);

                    valueCreateSimpleKeyValueTable.AutoSize = true;
                    layoutPanel.Controls.Add(valueCreateSimpleKeyValueTable, 1, (int)rowIndex);
                }

                rowIndex++;

                // enableDebugFormulasBlockCode
                {
                    layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                    var label = DataContext.Current.Translations.fenladex_enable_debug_formulas_block_code;

                    var labelLabelCreateSimpleKeyValueTable = new Label
                    {
                        Margin   = WindowsUIHelper.Padding3Around,
                        Anchor   = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top,
                        Dock     = DockStyle.Fill,
                        Text     = label
                    };

                    layoutPanel.Controls.Add(labelLabelCreateSimpleKeyValueTable, 0, (int)rowIndex);

                    // DropDown style lets the user type a block code that is not in the list, with
                    // suggestions drawn from the list items.
                    var valueCreateSimpleKeyValueTable = new ComboBox
                    {
                        DropDownStyle           = ComboBoxStyle.DropDown,
                        AutoCompleteMode        = AutoCompleteMode.SuggestAppend,
                        AutoCompleteSource      = AutoCompleteSource.ListItems,
                        AccessibleName          = label,
                    };
                    valueCreateSimpleKeyValueTable.Items.AddRange(getAllBlocks());
                    
                    var binding = new Binding("Text", _bindingSource, nameof(Utility.DebugFormulaBlock), true, DataSourceUpdateMode.OnPropertyChanged);
                    // A null DebugFormulaBlock shows as empty text, and clearing the text writes
                    // null back rather than an empty string.
                    binding.NullValue           = string.Empty;
                    binding.DataSourceNullValue = null;
                    valueCreateSimpleKeyValueTable.DataBindings.Add(binding);

                    valueCreateSimpleKeyValueTable.Anchor   = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                    valueCreateSimpleKeyValueTable.Dock     = DockStyle.Fill;
                    
                    layoutPanel.Controls.Add(valueCreateSimpleKeyValueTable, 1, (int)rowIndex);
                }

                rowIndex++;
                // The style for the thread row is added here, before its controls, unlike the two
                // rows above, which add theirs inside their own blocks.
                layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                // tbNumberOfThreads
                {
                    var label = DataContext.Current.Translations.fenladex_maximum_number_of_threads;

                    var labelLabelCreateSimpleKeyValueTable = new Label
                                                              {
                                                                  Margin = WindowsUIHelper.Padding3Around,
                                                                  Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top,
                                                                  Dock = DockStyle.Fill,
                                                                  Text = label
                                                              };

                    layoutPanel.Controls.Add(labelLabelCreateSimpleKeyValueTable, 0, (int)rowIndex);

                    // The maximum is the larger of the logical core count and the stored setting,
                    // so a stored 12 on an 8-core machine still fits. NumericUpDown throws when
                    // Value exceeds Maximum, so the stored value must stay within range.
                    var valueCreateSimpleKeyValueTable = new NumericUpDown
                                                         {
                                                             Minimum = 1,
                                                             Maximum =
                                                                 Math.Max(
                                                                     ApplicationHelper.LogicalCoreCount,
                                                                     Utility.Current.MaximumNumberOfThreads),

                                                             AccessibleName = label,
                                                             AccessibleRole = AccessibleRole.SpinButton
                                                         };

                    _maximumNumberOfThreadsBinding = new Binding("Value", _bindingSource, nameof(Utility.MaximumNumberOfThreads), true, DataSourceUpdateMode.OnPropertyChanged);
                    valueCreateSimpleKeyValueTable.DataBindings.Add(_maximumNumberOfThreadsBinding);

                    valueCreateSimpleKeyValueTable.Anchor = AnchorStyles.Left | AnchorStyles.Top;

                    layoutPanel.Controls.Add(valueCreateSimpleKeyValueTable, 1, (int)rowIndex);
                }

                rowIndex++;
                // A final percentage row absorbs the leftover height, so the three auto-sized rows
                // stay at the top.
                layoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100.0f));

                // Attach
                Controls.Add(layoutPanel);

                _initialized = true;
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
        }
    }

    public bool Deactivate()
    {
        return true;
    }

    /// <summary>
    /// Only stores the manager; the controls are built later, in Activate.
    /// </summary>
    public void Initialize(IDocumentManager documentManager)
    {
        DocumentManager = documentManager;
    }

    /// <summary>
    /// Determines all available blocks from the composition model cache.
    /// </summary>
    /// <returns>
    /// A list of data blocks.
    /// </returns>
    private object[] getAllBlocks()
    {
        // Only a model cache that is already loaded is used. When none is loaded, null settings
        // are passed on to the repository.
        var explorerModelCache = Globals.Ribbons.ActionsRibbon.GetModelCacheIfLoaded();

        var blocks =
            ModelRepository.GetBlocks(ownerClass, executionOptionsClass, explorerModelCache?.Settings);

        // When the repository returns null, the combo box gets an empty list.
        if (blocks is null)
        {
            return Array.Empty<object>();
        }

        // Empty codes are dropped, exact duplicates are removed case-sensitively, and the rest are
        // sorted ignoring case. For example, b, A, b and an empty code give A, b. Codes are boxed
        // to object to suit Items.AddRange.
        return
            (from block in blocks
             select block.blk_code).
            Where(code => !string.IsNullOrEmpty(code)).
            Distinct(StringComparer.Ordinal).
            OrderBy(code => code, StringComparer.CurrentCultureIgnoreCase).
            Select(code => (object)code).
            ToArray();
    }
}
