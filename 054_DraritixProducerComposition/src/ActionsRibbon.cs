/*
 * Runs an Office ribbon (a VSTO RibbonBase) whose click handlers pass commands to the
 * Utility.Current and GlobalsHandler.Current singletons, most of them acting on the active
 * document. On load it subscribes to status changes from DataContextProvider.Current, and after a
 * logon, a disconnect or a metadata reset it calls InitializeConnectionState and
 * LoadDocumentSettings again. The Insert Building Block menu is cleared and rebuilt each time it
 * loads, from the active document's model cache. Each generated button carries its data in Tag,
 * and the insert handlers cast it back to build the bracketed text they put into the document. A
 * pool of custom buttons can be claimed under a key and released again, and the customizations
 * group is shown only while at least one of those buttons is visible.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Integration;
using NMatrix.Schematron;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Core;
using Draritix.Producer.Composition.Properties;
using Draritix.Data;

namespace Draritix.Producer.Composition
{
    /// <summary>
    /// Composition ribbon.
    /// </summary>
    public abstract partial class ActionsRibbon : RibbonBase
    {
        /// <summary>
        /// Handles ribbon load.
        /// </summary>
        private void Ribbon_Load(object e, RibbonUIEventArgs x)
        {
            // Any exception from the subscription or the two refresh calls is passed to
            // HandleUnexpectedException, so it never leaves the ribbon Load event.
            try
            {
                // Subscribing here means later logon, disconnect and reset events repeat the
                // refresh this method does at load time.
                DataContextProvider.Current.StatusChange += Current_StatusChange;

                // At load the document settings are read before the connection state is
                // initialised. The status handler below uses the opposite order.
                LoadDocumentSettings(GlobalsHandler.Current.ActiveDocument);
                InitializeConnectionState();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles status changes of the actions framework.
        /// </summary>
        bool Current_StatusChange(object sender, Draritix.Data.StatusChangeEventArgs statusMessages)
        {
            // The handler reaches the final return true on every path, including after an
            // exception has been caught.
            try
            {
                // Only four event types are named here. Any other value matches no case and does
                // nothing.
                switch (statusMessages.EventType)
                {
                    // Status reports are received but ignored on purpose, so they trigger no
                    // refresh.
                    case Draritix.Data.EventType.StatusReport:
                        {
                            break;
                        }
                    // After a successful logon the connection state is refreshed first. The active
                    // document's settings are reloaded after it, so they are read with the new
                    // connection in place.
                    case Draritix.Data.EventType.LogOnSucceeded:
                        {
                            InitializeConnectionState();
                            LoadDocumentSettings(GlobalsHandler.Current.ActiveDocument);
                            break;
                        }
                    // A disconnect runs the same two refresh calls as a logon, in the same order.
                    case Draritix.Data.EventType.Disconnected:
                        {
                            InitializeConnectionState();
                            LoadDocumentSettings(GlobalsHandler.Current.ActiveDocument);
                            break;
                        }
                    // When the data container metadata is reset, the ribbon is refreshed the same
                    // way as after a logon.
                    case Draritix.Data.EventType.ResetDataContainerMetadata:
                        {
                            InitializeConnectionState();
                            LoadDocumentSettings(GlobalsHandler.Current.ActiveDocument);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }

            // The returned value does not depend on which case ran or whether an exception was
            // caught.
            return true;
        }

        /// <summary>
        /// Activates the given tab through RibbonUI, preferring its CustomId and falling back to
        /// its OfficeId. A null tab, or a tab whose ids are both null or empty, leaves the ribbon
        /// unchanged.
        /// </summary>
        public void ActivateTab(RibbonTab ribbonTab)
        {
            if (ribbonTab != null)
            {
                if (!string.IsNullOrEmpty(ribbonTab.ControlId.CustomId))
                {
                    RibbonUI.ActivateTab(ribbonTab.ControlId.CustomId);
                }
                else if (!string.IsNullOrEmpty(ribbonTab.ControlId.OfficeId))
                {
                    RibbonUI.ActivateTab(ribbonTab.ControlId.OfficeId);
                }
            }
        }

        /// <summary>
        /// Handles publication.
        /// </summary>
        private void Publish_Click(object e, RibbonControlEventArgs x)
        {
            // InitializeComponent attaches this handler to the Data Management button. It requires
            // a connection, lets the user pick a template, writes it to a temp file, opens it and
            // publishes it when it has a repository.
            try
            {
                // Without a connection the handler stops before anything is logged or any dialog
                // opens.
                if (!Utility.Current.CheckConnection())
                {
                    return;
                }

                // The logged action text is a fixed prefix followed by the string form of the
                // sender control.
                DataContext.Current.ActionProcedures.SetActionForLogging($"INSTRUCTIES {e}");

                OpenTemplateFromDmsForm openTemplateFromDmsForm = new OpenTemplateFromDmsForm();

                // Any dialog result other than OK ends the handler with nothing written or opened.
                if (openTemplateFromDmsForm.ShowDialog() == DialogResult.OK)
                {
                    FenladexCompositionTemplatesREntity selectedTemplate = openTemplateFromDmsForm.SelectedTemplate;

                    if (selectedTemplate != null)
                    {
                        // The extension and base name both come from the template's stored file
                        // name. For example, "report.docx" gives ".docx" and "report".
                        string extension = System.IO.Path.GetExtension(selectedTemplate.dct_file_name);
                        // The target file name is requested inside ApplicationTempModelDirectory,
                        // built from the template's base name and extension.
                        string fileName = Utility.Current.GetNonExistingFileName(Utility.Current.ApplicationTempModelDirectory, extension, System.IO.Path.GetFileNameWithoutExtension(selectedTemplate.dct_file_name));

                        byte[] documentBytes = selectedTemplate.dct_file_content;

                        // The template bytes must be on disk before OpenDocument is called,
                        // because OpenDocument is given the path and not the bytes.
                        System.IO.File.WriteAllBytes(fileName, documentBytes);
                        object @object = GlobalsHandler.Current.OpenDocument(fileName);

                        // Publishing runs only if a document is active after opening and it
                        // carries a repository. Otherwise the template stays open without being
                        // published.
                        if (GlobalsHandler.Current.ActiveDocument != null && Utility.Current.HasRepository(GlobalsHandler.Current.ActiveDocument))
                        {
                            bool success = Utility.Current.Publish(false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles save document.
        /// </summary>
        private void SaveDocument_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                // The suggested file name is read first from the document property named by
                // FILE_NAME_DOCUMENT_PROPERTY.
                Dictionary<string, object> documentProperties = Utility.Current.GetDocumentProperties(GlobalsHandler.Current.ActiveDocument);
                // If the key is absent, TryGetValue leaves the value null, and the fallback below
                // applies.
                documentProperties.TryGetValue(Utility.Current.FILE_NAME_DOCUMENT_PROPERTY, out object fileNameInDocumentProperty);

                // A stored value that is not a string makes this cast throw. The catch below then
                // handles it, and the save dialog is not shown.
                string fileNameDefault = (string) fileNameInDocumentProperty;

                if (string.IsNullOrEmpty(fileNameDefault))
                {
                    // Falls back to the open file's name without its directory. For example,
                    // "C:\temp\letter.docx" becomes "letter.docx".
                    fileNameDefault = System.IO.Path.GetFileName(GlobalsHandler.Current.CurrentOpenFileName);
                }

                string fileName = fileNameDefault;
                Dictionary<string, object> documentProperties2 = documentProperties;

                List<DocumentFormat> documentFormatsToSave = new List<DocumentFormat>();

                // Each format gets a delegate rather than bytes. The document is read in Text or
                // Word format only when the delegate is invoked.
                documentFormatsToSave.Add(new DocumentFormat(FileFormats.Text, () => GlobalsHandler.Current.GetCurrentDocumentBytes(FileFormats.Text), true));
                documentFormatsToSave.Add(new DocumentFormat(FileFormats.Word, () => GlobalsHandler.Current.GetCurrentDocumentBytes(FileFormats.Word), true));
                
                // The wrapper bundles the file name, the document properties and the two formats,
                // to serve as the save form's data source.
                var document = new DocumentWrapper(fileName, documentProperties2, documentFormatsToSave);
                var saveDocumentsForm = new SaveDocumentsForm();
                // The data source is set before ShowDialog so the form has its content when it
                // appears.
                saveDocumentsForm.SetDataSource(document);

                DialogResult result = saveDocumentsForm.ShowDialog();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles database management.
        /// </summary>
        private void OpenDataManagement_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                // InitializeComponent attaches this handler to the Version Info item of the Office
                // menu. It shows DataManagementForm modally.
                DataManagementForm dataManagementForm = new DataManagementForm();
                DialogResult dialogResult = dataManagementForm.ShowDialog();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles publication.
        /// </summary>
        private void Publish_Click2(object e, RibbonControlEventArgs x)
        {
            try
            {
                // Attached to the Create document button. It publishes the current document
                // directly, with no connection check and no template dialog in this handler.
                bool success = Utility.Current.Publish(false);
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles the connection form.
        /// </summary>
        private void Connect_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                // The result of CheckConnection is not used here. The ribbon refresh comes from
                // Current_StatusChange when a LogOnSucceeded event arrives.
                Utility.Current.CheckConnection();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles disconnect.
        /// </summary>
        private void Disconnect_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                // The ribbon controls are changed only after DisconnectConnection returns. If it
                // throws, the split button and the disconnect item keep their previous state.
                Utility.Current.DisconnectConnection();

                // The split button goes back to its disconnected image, and its label and super
                // tip come from the translation set.
                btn_connect_split_button.Image = Draritix.Producer.Composition.Properties.Resources.connect_disconnected_32;
                btn_connect_split_button.Label = DataContext.Current.Translations.fenladex_connect;
                btn_connect_split_button.SuperTip = DataContext.Current.Translations.fenladex_connect_supertip;

                // Disconnect stays disabled until some other code enables it again, since nothing
                // in this handler does.
                btn_disconnect.Enabled = false;
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles configuration dialog.
        /// </summary>
        private void OpenConfigurationDialog_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                // Attached to the Connect to Multiple Databases item under the connect split
                // button.
                Utility.Current.OpenConfigurationDialog();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles preferences form.
        /// </summary>
        private void OpenPreferencesForm_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                // The preferences dialog opens only when CheckConnection reports a connection.
                // This handler is attached to the Version information button.
                if (Utility.Current.CheckConnection())
                {
                    Utility.Current.OpenPreferencesDialog();
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles model edit.
        /// </summary>
        private void ModelEdit_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                object activeDocument = GlobalsHandler.Current.ActiveDocument;

                // With no active document nothing happens, not even a settings refresh.
                if (activeDocument != null)
                {
                    Utility.Current.OpenRepositoryEditor(activeDocument);

                    // Settings are reloaded after the repository editor returns, so the ribbon
                    // shows any changes made in it.
                    LoadDocumentSettings(activeDocument);
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles convert to model.
        /// </summary>
        private void ConvertToModel_Click(object e, RibbonControlEventArgs x)
        {
            // Declared outside the try block so that the finally block can also assign it.
            object activeDocument;

            try
            {
                activeDocument = GlobalsHandler.Current.ActiveDocument;

                // The repository is created first and then read back. Only a successful read leads
                // to unprotecting the document and stamping the author.
                Utility.Current.CreateRepository(activeDocument);

                if (Utility.Current.ReadRepository(activeDocument))
                {
                    Utility.Current.UnprotectDocument(activeDocument);

                    // A missing cache or missing settings skips the author update but still
                    // reloads the document settings.
                    ModelCache modelCache = Utility.Current.GetModelCache(activeDocument);

                    if (modelCache?.Settings != null)
                    {
                        icn_models_v modelRow = Utility.Current.GetModel(modelCache.Settings);

                        if (modelRow != null)
                        {
                            // The author is set to the current user's full name on the model row
                            // returned by GetModel.
                            modelRow.mdl_author = Utility.Current.UserFullName;
                        }
                    }

                    // Runs only when ReadRepository returned true. After a failed read the ribbon
                    // is not refreshed here.
                    LoadDocumentSettings(activeDocument);
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
            finally
            {
                activeDocument = GlobalsHandler.Current.ActiveDocument;
            }
        }

        /// <summary>
        /// Handles remove model.
        /// </summary>
        private void RemoveModel_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                object activeDocument = GlobalsHandler.Current.ActiveDocument;

                // The second button (No) is the default, so pressing Enter cancels the removal.
                // Only an explicit Yes removes the repository.
                if (System.Windows.Forms.MessageBox.Show(DataContext.Current.Translations.fenladex_confirm_delete_model, Utility.Current.ApplicationName, System.Windows.Forms.MessageBoxButtons.YesNo
                    , System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
                {
                    Utility.Current.RemoveRepository(activeDocument);

                    // Settings are reloaded after removal so the ribbon reflects a document
                    // without a model.
                    LoadDocumentSettings(activeDocument);
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles model upgrade.
        /// </summary>
        private void UpgradeModel_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                object activeDocument = GlobalsHandler.Current.ActiveDocument;

                // Documents without a repository are left alone.
                if (Utility.Current.HasRepository(activeDocument))
                {
                    // Upgrades the repository, then reads it again.
                    Utility.Current.UpgradeRepository(activeDocument);

                    // The success of the re-read is not checked, and the settings are reloaded
                    // either way.
                    bool success = Utility.Current.ReadRepository(activeDocument);

                    LoadDocumentSettings(activeDocument);
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles model validation.
        /// </summary>
        private void ValidateModel_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                object activeDocument = GlobalsHandler.Current.ActiveDocument;

                // Validation runs only when the active document has a repository. Otherwise the
                // click does nothing.
                if (Utility.Current.HasRepository(activeDocument))
                {
                    Utility.Current.ValidateRepository(activeDocument);
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles edit mode toggle.
        /// </summary>
        private void ToggleEditMode_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                try
                {
                    // Guards against re-entry. While the flag is set, a second click event returns
                    // at once instead of toggling again.
                    if (_internal_checkbox_trigger)
                    {
                        return;
                    }

                    _internal_checkbox_trigger = true;

                    object activeDocument = GlobalsHandler.Current.ActiveDocument;

                    // With no cached model the click changes nothing and does not refresh the
                    // ribbon.
                    if (_modelCache != null)
                    {
                        // Leaving edit mode needs no password. Entering it unprotects the document
                        // only after CheckModelEditPassword returns true.
                        if (!_modelCache.EditMode)
                        {
                            if (Utility.Current.CheckModelEditPassword(activeDocument))
                            {
                                Utility.Current.UnprotectDocument(activeDocument);
                            }
                        }
                        else
                        {
                            Utility.Current.ProtectDocument(activeDocument);
                        }

                        // The settings are reloaded whether or not the password check passed, so
                        // the toggle can show the real edit state.
                        LoadDocumentSettings(activeDocument);
                    }
                }
                catch (Exception ex)
                {
                    Utility.Current.HandleUnexpectedException(ex);
                }
            }
            finally
            {
                // The flag is cleared in the outer finally, so an exception or an early return
                // cannot leave it set.
                _internal_checkbox_trigger = false;
            }
        }

        /// <summary>
        /// Handles refresh.
        /// </summary>
        private void Custom(object sender, RibbonControlEventArgs x)
        {
            // Attached to ItemsLoading of the dynamic Insert Building Block menu. The menu content
            // is rebuilt from the active document's model each time it loads.
            try
            {
                // Clearing first keeps repeated openings from piling up copies. Without an active
                // document or repository, the menu stays empty.
                DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.Items.Clear();

                object activeDocument = GlobalsHandler.Current.ActiveDocument;

                if (activeDocument != null && Utility.Current.HasRepository(activeDocument))
                {
                    ModelCache modelCache = Utility.Current.GetModelCache(activeDocument);

                    if (modelCache != null &&  modelCache.Settings != null)
                    {
                        // Blocks are ordered by blk_code and parameters by prr_code. Fields need
                        // no ordering here because each block's fields are sorted by name in the
                        // lookup below.
                        List<icn_blocks_v> blocks = Utility.Current.GetBlocks(modelCache.Settings).OrderBy(e1 => e1.blk_code).ToList();
                        List<icn_parameters_v> parameters = Utility.Current.GetParameters(modelCache.Settings).OrderBy(e1 => e1.prr_code).ToList();
                        List<icn_fields_v> fields = Utility.Current.GetFields(modelCache.Settings).ToList();

                        // Maps a blk_id to that block's fields, keyed and sorted by fid_name.
                        var blockLookup = new Dictionary<long, SortedList<string, icn_fields_v>>();

                        foreach (var field in fields)
                        {
                            if (!blockLookup.TryGetValue(field.blk_id, out var fieldLet))
                            {
                                fieldLet = new SortedList<string, icn_fields_v>();
                                blockLookup.Add(field.blk_id, fieldLet);
                            }

                            // SortedList.Add throws on a second field with the same fid_name in
                            // one block. The catch then ends the build while the menu is still
                            // empty.
                            fieldLet.Add(field.fid_name, field);
                        }

                        // A model without blocks gets one disabled placeholder button instead of
                        // block menus.
                        if (blocks.Count <= 0)
                        {
                            var ribbonButtonEmptyBlocks = Factory.CreateRibbonButton();
                            ribbonButtonEmptyBlocks.ControlSize = RibbonControlSize.RibbonControlSizeRegular;
                            ribbonButtonEmptyBlocks.Enabled = false;
                            ribbonButtonEmptyBlocks.Label = DataContext.Current.Translations.fenladex_model_has_no_blocks;
                            ribbonButtonEmptyBlocks.Image = Draritix.Producer.Composition.Properties.Resources.block_16;

                            DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.Items.Add(ribbonButtonEmptyBlocks);
                        }
                        else
                        {
                            foreach (icn_blocks_v block in blocks)
                            {
                                var ribbonMenuBlock = Factory.CreateRibbonMenu();
                                ribbonMenuBlock.ControlSize = RibbonControlSize.RibbonControlSizeRegular;
                                ribbonMenuBlock.Dynamic = true;
                                // The label is the translated plural name followed by the code in
                                // brackets. For example, "Customers" and "CUST" give "Customers
                                // [CUST]".
                                ribbonMenuBlock.Label = string.Format("{0} [{1}]", DataContext.Current.GetTranslation(block.blk_label_plural), block.blk_code);
                                ribbonMenuBlock.Image = Draritix.Producer.Composition.Properties.Resources.block_16;

                                {
                                    // Each block menu starts with a for-each entry. Its Tag holds
                                    // the block for RibbonButtonInsertForEachBlock_Click.
                                    var ribbonButtonBlockForEach = Factory.CreateRibbonButton();
                                    ribbonButtonBlockForEach.ControlSize = RibbonControlSize.RibbonControlSizeRegular;
                                    ribbonButtonBlockForEach.Label = DataContext.Current.Translations.fenladex_create_foreach_block;
                                    ribbonButtonBlockForEach.Image = Draritix.Producer.Composition.Properties.Resources.foreach_16;
                                    ribbonButtonBlockForEach.Tag = block;
                                    ribbonButtonBlockForEach.Click += RibbonButtonInsertForEachBlock_Click;

                                    ribbonMenuBlock.Items.Add(ribbonButtonBlockForEach);
                                }

                                // A block with no entry in the lookup gets a disabled "no fields"
                                // button after the for-each entry.
                                if (!blockLookup.TryGetValue(block.blk_id, out var fieldLet0)
                                    || fieldLet0.Count <= 0)
                                {
                                    var ribbonButtonEmptyBlocks = Factory.CreateRibbonButton();
                                    ribbonButtonEmptyBlocks.ControlSize = RibbonControlSize.RibbonControlSizeRegular;
                                    ribbonButtonEmptyBlocks.Enabled = false;
                                    ribbonButtonEmptyBlocks.Label = DataContext.Current.Translations.fenladex_block_has_no_fields;
                                    ribbonButtonEmptyBlocks.Image = Draritix.Producer.Composition.Properties.Resources.field_16;

                                    ribbonMenuBlock.Items.Add(ribbonButtonEmptyBlocks);
                                }
                                else
                                {
                                    // A separator divides the for-each entry from the field
                                    // submenus.
                                    ribbonMenuBlock.Items.Add(Factory.CreateRibbonSeparator());

                                    foreach (var fieldWithName in fieldLet0)
                                    {
                                        var ribbonMenuField = Factory.CreateRibbonMenu();
                                        ribbonMenuField.ControlSize = RibbonControlSize.RibbonControlSizeRegular;
                                        ribbonMenuField.Dynamic = true;

                                        // A field with a singular label shows "translated label
                                        // [name]". A field without one shows only its fid_name.
                                        if (!string.IsNullOrEmpty(fieldWithName.Value.fid_label_singular))
                                        {
                                            ribbonMenuField.Label = string.Format("{0} [{1}]", DataContext.Current.GetTranslation(fieldWithName.Value.fid_label_singular), fieldWithName.Value.fid_name);
                                        }
                                        else
                                        {
                                            ribbonMenuField.Label = fieldWithName.Value.fid_name;
                                        }
                                        ribbonMenuField.Image = Draritix.Producer.Composition.Properties.Resources.field_16;

                                        ribbonMenuBlock.Items.Add(ribbonMenuField);

                                        int scopeCount = 0;

                                        // Each field submenu offers nine scopes, each with its
                                        // translated text, added in the order the dictionary
                                        // yields them.
                                        Dictionary<ScopeType, string> scopeTexts = new Dictionary<ScopeType, string>();
                                        scopeTexts.Add(ScopeType.Current, DataContext.Current.Translations.fenladex_current_value);
                                        scopeTexts.Add(ScopeType.All, DataContext.Current.Translations.fenladex_all_values);
                                        scopeTexts.Add(ScopeType.Unique, DataContext.Current.Translations.fenladex_unique_values);
                                        scopeTexts.Add(ScopeType.First, DataContext.Current.Translations.fenladex_first_value);
                                        scopeTexts.Add(ScopeType.Last, DataContext.Current.Translations.fenladex_last_value);                                                                                
                                        scopeTexts.Add(ScopeType.Previous, DataContext.Current.Translations.fenladex_previous_value);
                                        scopeTexts.Add(ScopeType.Next, DataContext.Current.Translations.fenladex_next_value);
                                        scopeTexts.Add(ScopeType.Least, DataContext.Current.Translations.fenladex_least_value);
                                        scopeTexts.Add(ScopeType.Greatest, DataContext.Current.Translations.fenladex_greatest_value);

                                        foreach (var scopeText in scopeTexts)
                                        {
                                            // A separator goes before each scope whose position is
                                            // not a multiple of 4. Tracing positions 0 to 8 gives
                                            // separators before 1, 2, 3, 5, 6 and 7. That leaves
                                            // positions 3 and 4, and 7 and 8, next to each other
                                            // with no separator.
                                            if (scopeCount % 4 != 0)
                                            {
                                                ribbonMenuField.Items.Add(Factory.CreateRibbonSeparator());
                                            }

                                            var ribbonButtonInsert = Factory.CreateRibbonButton();
                                            ribbonButtonInsert.ControlSize = RibbonControlSize.RibbonControlSizeRegular;
                                            ribbonButtonInsert.Label = scopeText.Value;
                                            // The Tag pairs the field with the scope for
                                            // RibbonButtonInsert_Click to read.
                                            ribbonButtonInsert.Tag = new KeyValuePair<icn_fields_v, ScopeType>(fieldWithName.Value, scopeText.Key);
                                            ribbonButtonInsert.Click += RibbonButtonInsert_Click;

                                            ribbonMenuField.Items.Add(ribbonButtonInsert);

                                            ++scopeCount;
                                        }
                                    }
                                }

                                // The block menu is added to the top menu only after all its items
                                // are built.
                                DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.Items.Add(ribbonMenuBlock);
                            }
                        }

                        // Separators divide the top menu into blocks, parameters, system
                        // parameters and resources, in that order.
                        DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.Items.Add(Factory.CreateRibbonSeparator());

                        // A model without parameters gets a disabled placeholder. Otherwise each
                        // parameter becomes a button directly in the top menu.
                        if (parameters.Count <= 0)
                        {
                            var ribbonButtonEmptyParameters = Factory.CreateRibbonButton();
                            ribbonButtonEmptyParameters.ControlSize = RibbonControlSize.RibbonControlSizeRegular;
                            ribbonButtonEmptyParameters.Enabled = false;
                            ribbonButtonEmptyParameters.Label = DataContext.Current.Translations.fenladex_model_has_no_parameters;
                            ribbonButtonEmptyParameters.Image = Draritix.Producer.Composition.Properties.Resources.parameter_16;

                            DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.Items.Add(ribbonButtonEmptyParameters);
                        }
                        else
                        {
                            foreach (icn_parameters_v parameter in parameters)
                            {
                                var ribbonButtonParameter = Factory.CreateRibbonButton();
                                ribbonButtonParameter.ControlSize = RibbonControlSize.RibbonControlSizeRegular;
                                // Labelled as "translated description [code]". The Tag holds the
                                // parameter for RibbonButtonInsertParameter_Click.
                                ribbonButtonParameter.Label = string.Format("{0} [{1}]", DataContext.Current.GetTranslation(parameter.prr_description), parameter.prr_code);
                                ribbonButtonParameter.Image = Draritix.Producer.Composition.Properties.Resources.parameter_16;
                                ribbonButtonParameter.Tag = parameter;
                                ribbonButtonParameter.Click += RibbonButtonInsertParameter_Click;

                                DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.Items.Add(ribbonButtonParameter);
                            }
                        }

                        DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.Items.Add(Factory.CreateRibbonSeparator());

                        // The system parameter tree is added recursively. Its root entries go
                        // straight into this menu when the root node has no value.
                        addToCompositionMenu(DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock, Utility.Current.SystemParameters);

                        DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.Items.Add(Factory.CreateRibbonSeparator());

                        #region Resources.
                        // Resources are read only now and ordered by rse_name.
                        List<icn_resources_v> resources = Utility.Current.GetResources(modelCache.Settings).OrderBy(e1 => e1.rse_name).ToList();

                        if (resources.Count <= 0)
                        {
                            var ribbonButtonEmptyResources = Factory.CreateRibbonButton();
                            ribbonButtonEmptyResources.ControlSize = RibbonControlSize.RibbonControlSizeRegular;
                            ribbonButtonEmptyResources.Enabled = false;
                            ribbonButtonEmptyResources.Label = DataContext.Current.Translations.fenladex_model_has_no_resources;
                            ribbonButtonEmptyResources.Image = Draritix.Producer.Composition.Properties.Resources.resource_16;

                            DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.Items.Add(ribbonButtonEmptyResources);
                        }
                        else
                        {
                            // Unlike parameters, all resources go into one submenu labelled from
                            // the translations.
                            var ribbonMenuResources = Factory.CreateRibbonMenu();
                            ribbonMenuResources.ControlSize = RibbonControlSize.RibbonControlSizeRegular;
                            ribbonMenuResources.Dynamic = true;
                            ribbonMenuResources.Label = DataContext.Current.Translations.fenladex_resources;
                            ribbonMenuResources.Image = Draritix.Producer.Composition.Properties.Resources.resource_16;

                            DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.Items.Add(ribbonMenuResources);

                            foreach (icn_resources_v resource in resources)
                            {
                                var ribbonButtonResource = Factory.CreateRibbonButton();
                                ribbonButtonResource.ControlSize = RibbonControlSize.RibbonControlSizeRegular;
                                ribbonButtonResource.Label = string.Format("{0} [{1}]", DataContext.Current.GetTranslation(resource.rse_description), resource.rse_name);
                                ribbonButtonResource.Image = Draritix.Producer.Composition.Properties.Resources.resource_16;
                                // The Tag holds the resource for RibbonButtonInsertResource_Click.
                                ribbonButtonResource.Tag = resource;
                                ribbonButtonResource.Click += RibbonButtonInsertResource_Click;

                                ribbonMenuResources.Items.Add(ribbonButtonResource);
                            }
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Recursively copies a tree into a ribbon menu. A node with children becomes a submenu
        /// when it has a value, or is merged into the parent menu when its value is null. A node
        /// without children becomes a button whose Tag is its formula. For example, a null root
        /// with a child "Dates" holding leaves "Today" and "Now" yields one submenu "Dates" with
        /// two buttons.
        /// </summary>
        private void addToCompositionMenu(RibbonMenu menu
            , Tree<string, SystemParameterWrapper> tree
            )
        {
            // Trace.Assert reports a failed check but does not stop execution, so the null guard
            // below is still needed.
            Trace.Assert(menu != null, "Menu mag niet leeg zijn.");
            Trace.Assert(tree != null, "De boomstructuur mag niet leeg zijn.");

            if (tree != null
                && menu != null
                ) 
            {
                // Only nodes with children become menus. Their children are handled by the
                // recursive calls below.
                if (tree.Values.Count > 0)
                {
                    RibbonMenu menuAfterRefresh;

                    if (tree.Value != null)
                    {
                        menuAfterRefresh = Factory.CreateRibbonMenu();
                        menuAfterRefresh.ControlSize = RibbonControlSize.RibbonControlSizeRegular;
                        menuAfterRefresh.Dynamic = true;
                        menuAfterRefresh.Label = DataContext.Current.GetTranslation(tree.Value.Label);
                        menuAfterRefresh.Image = Draritix.Producer.Composition.Properties.Resources.expression_16;

                        menu.Items.Add(menuAfterRefresh);
                    }
                    else
                    {
                        // A node without a value adds no menu level of its own, and its children
                        // land in the parent menu.
                        menuAfterRefresh = menu;
                    }

                    foreach (var child in tree.Values)
                    {
                        addToCompositionMenu(menuAfterRefresh, child);
                    }
                }
                else
                {
                    // A leaf reads tree.Value without a null check. A leaf with no value throws
                    // here, and Custom's catch handles it.
                    var button = Factory.CreateRibbonButton();
                    button.ControlSize = RibbonControlSize.RibbonControlSizeRegular;
                    button.Enabled = true;
                    button.Label = DataContext.Current.GetTranslation(tree.Value.Label);
                    button.Image = Draritix.Producer.Composition.Properties.Resources.expression_16;
                    // The formula string in the Tag is what RibbonButtonParameter_Click inserts.
                    button.Tag = tree.Value.Formula;
                    button.Click += RibbonButtonParameter_Click;

                    menu.Items.Add(button);
                }
            }
        }

        /// <summary>
        /// Handles block insert.
        /// </summary>
        private void RibbonButtonInsertForEachBlock_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                // The direct cast throws for a sender that is not a RibbonButton. The null check
                // below covers only a null sender.
                RibbonButton ribbonButton = (RibbonButton) e;

                if (ribbonButton != null)
                {
                    icn_blocks_v block = (icn_blocks_v) ribbonButton.Tag;

                    if (block != null)
                    {
                        // Wraps the selection in an opening tag and a closing tag. For block code
                        // "ORD" the selection gets "[FOR EACH ORD]" before it and "[RECORD END]"
                        // after it.
                        string contents = string.Format(@"[FOR EACH {0}]", block.blk_code);
                        string footer = @"[RECORD END]";

                        GlobalsHandler.Current.InsertTextAroundSelection(contents, footer);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles parameter insert.
        /// </summary>
        private void RibbonButtonInsertParameter_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                RibbonButton ribbonButton = (RibbonButton) e;

                if (ribbonButton != null)
                {
                    icn_parameters_v parameter = (icn_parameters_v) ribbonButton.Tag;

                    if (parameter != null)
                    {
                        // Inserts at the cursor, without touching any selection. For parameter
                        // code "DATE" the text is "[PARAMETER DATE]".
                        string contents = string.Format(@"[PARAMETER {0}]", parameter.prr_code);

                        GlobalsHandler.Current.InsertTextAtCursorLocation(contents);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles resource insert.
        /// </summary>
        private void RibbonButtonInsertResource_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                RibbonButton ribbonButton = (RibbonButton)e;

                if (ribbonButton != null)
                {
                    icn_resources_v resource = (icn_resources_v)ribbonButton.Tag;

                    if (resource != null)
                    {
                        // For a resource named "logo" the inserted text is "[RESOURCE logo]".
                        string contents = string.Format(@"[RESOURCE {0}]", resource.rse_name);

                        GlobalsHandler.Current.InsertTextAtCursorLocation(contents);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles parameter insert.
        /// </summary>
        private void RibbonButtonParameter_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                RibbonButton ribbonButton = (RibbonButton)e;

                if (ribbonButton != null)
                {
                    // The Tag holds the formula that addToCompositionMenu stored. A null or empty
                    // formula inserts nothing.
                    string formula = (string)ribbonButton.Tag;

                    if (!string.IsNullOrEmpty(formula))
                    {
                        // Formatting with "{0}" yields the formula string unchanged.
                        string contents = string.Format(@"{0}", formula);

                        GlobalsHandler.Current.InsertTextAtCursorLocation(contents);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles opening of the query tool.
        /// </summary>

        private void OpenQueryTool_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                if (Utility.Current.CheckConnection())
                {
                    // The query tool gets a global state created for the OpenQueryTool method and
                    // the current execution options. It opens only when there is a connection.
                    Utility.Current.OpenQueryTool(Draritix.Basics.GlobalState.ForMethod(nameof(Utility.OpenQueryTool)), Draritix.Basics.ExecutionOptions.Current);
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles opening of the Studio.
        /// </summary>

        private void OpenStudio_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                if (Utility.Current.CheckConnection())
                {
                    // Opens a new, non-modal Studio window on every click while connected. Earlier
                    // windows are not reused.
                    MainWindow studio = new MainWindow();
                    studio.Show();
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles help.
        /// </summary>
        private void OpenHelp_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                // Opens help with a null argument.
                Utility.Current.OpenHelp(null);
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles open model repository.
        /// </summary>
        private void OpenModelEditForm_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                object activeDocument = GlobalsHandler.Current.ActiveDocument;

                // Only documents with a repository open the model repository form.
                if (Utility.Current.HasRepository(activeDocument))
                {
                    // Debug.Assert checks the cached model only in debug builds. Release builds
                    // pass a null cache straight to the form.
                    Debug.Assert(_modelCache != null, "Modelcache mag niet leeg zijn.");

                    ModelRepositoryForm modelRepositoryForm = new ModelRepositoryForm();
                    // The form shows the field _modelCache, not the ModelCache property, which
                    // would fetch the cache of the active document again.
                    modelRepositoryForm.SetDataSource(_modelCache);

                    DialogResult modelDialogResult = modelRepositoryForm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Handles the trace listener form.
        /// </summary>
        private void TraceListenter_Click(object e, RibbonControlEventArgs x)
        {
            try
            {
                // Keeps a single trace listener window. An existing instance is brought forward
                // rather than a second one being created.
                if (DebugTraceListenerForm.Current != null)
                {
                    DebugTraceListenerForm.Current.Activate();
                }
                else
                {
                    DebugTraceListenerForm debugTraceListenerForm = new DebugTraceListenerForm();
                    debugTraceListenerForm.Show();
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// The current model cache.
        /// </summary>
        public ModelCache ModelCache => Utility.Current.GetModelCache(GlobalsHandler.Current.ActiveDocument);

        /// <summary>
        /// The cached model that the edit mode toggle and the repository form read.
        /// </summary>
        private ModelCache _modelCache;
        /// <summary>
        /// Maps each caller's key to the custom button it has claimed.
        /// </summary>
        private Dictionary<string, RibbonButton> _customRibbonButtons = new Dictionary<string, RibbonButton>();
        /// <summary>
        /// The pool of buttons that ActivateRibbonButton can hand out.
        /// </summary>
        private List<RibbonButton> _preDefinedCustomRibbonButtons = new List<RibbonButton>();
        /// <summary>
        /// Set while ToggleEditMode_Click runs, to stop a nested click from toggling again.
        /// </summary>
        private bool _internal_checkbox_trigger = false;
        /// <summary>
        /// Disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Actives given custom button.
        /// </summary>
        public void ActivateRibbonButton(string key, string text, Image image, CustomButtonClickEventHandler eventHandler)
        {
            try
            {
                // Walks the pool in order and acts on the first button not yet claimed. If every
                // button is claimed, nothing happens.
                foreach (var button in _preDefinedCustomRibbonButtons)
                {
                    if (_customRibbonButtons.ContainsValue(button))
                    {
                        continue;
                    }

                    // A key that is already registered leaves everything unchanged. The break
                    // below still ends the loop, so no second button is claimed.
                    if (!_customRibbonButtons.ContainsKey(key))
                    {
                        button.Label = text;
                        // A null image falls back to the default 32-pixel custom button image.
                        button.Image = image != null ? image : Draritix.Producer.Composition.Properties.Resources.default_custom_button_image_32;
                        // The Tag pairs the key with the caller's handler for
                        // CustomRibbonButton_Click to read.
                        button.Tag = new KeyValuePair<string, CustomButtonClickEventHandler>(key, eventHandler);
                        button.Visible = true;

                        // The group is shown as soon as any button is claimed.
                        btn_group_customizations.Visible = true;

                        _customRibbonButtons.Add(key, button);
                    }

                    // The break ensures a single call claims at most one button.
                    break;
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Deactivates given custom button.
        /// </summary>
        public void DeactivateRibbonButton(string key)
        {
            try
            {
                // An unknown key changes nothing.
                if (_customRibbonButtons.TryGetValue(key, out var ribbonButton))
                {
                    bool success = _customRibbonButtons.Remove(key);

                    // The button is hidden and removed from the map, so ActivateRibbonButton can
                    // hand it out again.
                    ribbonButton.Visible = false;

                    bool groupStillVisible = false;

                    // Every item of the group is cast to RibbonButton, which holds for the ten
                    // buttons added in InitializeComponent. For example, with two buttons claimed
                    // and one released, the other is still visible, so the group stays shown.
                    foreach (RibbonControl ribbonControl in btn_group_customizations.Items)
                    {
                        var anyVisibleRibbonButton = (RibbonButton) ribbonControl;

                        if (anyVisibleRibbonButton.Visible)
                        {
                            groupStillVisible = true;
                            break;
                        }
                    }

                    // The group is hidden only when none of its buttons remains visible.
                    btn_group_customizations.Visible = groupStillVisible;
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Returns the customizations group.
        /// </summary>
        public RibbonGroup CustomizationsGroup => btn_group_customizations;

        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit dispose, and only when it was created.
            // The base class disposes the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.DatabaseTab = this.Factory.CreateRibbonTab();
            this.DatabaseTabDatabaseGroup = this.Factory.CreateRibbonGroup();
            this.DatabaseTabDatabaseGroup_OpenDataManagement = this.Factory.CreateRibbonButton();
            this.btn_save_as = this.Factory.CreateRibbonButton();
            this.DatabaseTabPublishGroup = this.Factory.CreateRibbonGroup();
            this.btn_publish = this.Factory.CreateRibbonButton();
            this.butCurrentCompositionTemplateGroup = this.Factory.CreateRibbonGroup();
            this.DatabaseTabCurrentCompositionTemplateGroup_LabelModelTitle = this.Factory.CreateRibbonLabel();
            this.DatabaseTabCurrentCompositionTemplateGroup_LabelModelInfo = this.Factory.CreateRibbonLabel();
            this.btn_group_customizations = this.Factory.CreateRibbonGroup();
            this.btn_custom_01 = this.Factory.CreateRibbonButton();
            this.btn_custom_02 = this.Factory.CreateRibbonButton();
            this.btn_custom_03 = this.Factory.CreateRibbonButton();
            this.btn_custom_04 = this.Factory.CreateRibbonButton();
            this.btn_custom_05 = this.Factory.CreateRibbonButton();
            this.btn_custom_06 = this.Factory.CreateRibbonButton();
            this.btn_custom_07 = this.Factory.CreateRibbonButton();
            this.btn_custom_08 = this.Factory.CreateRibbonButton();
            this.btn_custom_09 = this.Factory.CreateRibbonButton();
            this.btn_custom_10 = this.Factory.CreateRibbonButton();
            this.DatabaseTabConnectGroup = this.Factory.CreateRibbonGroup();
            this.btn_connect_split_button = this.Factory.CreateRibbonSplitButton();
            this.btn_disconnect = this.Factory.CreateRibbonButton();
            this.btn_connect = this.Factory.CreateRibbonButton();
            this.btn_open_configuration_dialog = this.Factory.CreateRibbonButton();
            this.DatabaseTabLink = this.Factory.CreateRibbonGroup();
            this.DatabaseTabLink1_OpenPreferencesForm = this.Factory.CreateRibbonButton();
            this.DatabaseTabTools = this.Factory.CreateRibbonTab();
            this.DatabaseTabCurrentCompositionTemplateGroup = this.Factory.CreateRibbonGroup();
            this.DatabaseTabCurrentCompositionTemplateGroup_checkbox_edit_mode = this.Factory.CreateRibbonToggleButton();
            this.openModelEditButton = this.Factory.CreateRibbonButton();
            this.DatabaseTabCurrentCompositionTemplateGroup_Validate = this.Factory.CreateRibbonButton();
            this.DatabaseTabCurrentCompositionTemplateGroup_Convert = this.Factory.CreateRibbonButton();
            this.DatabaseTabCurrentCompositionTemplateGroup_Upgrade = this.Factory.CreateRibbonButton();
            this.DatabaseTabCurrentCompositionTemplateGroup_Remove = this.Factory.CreateRibbonButton();
            this.DatabaseTabToolsGroup = this.Factory.CreateRibbonGroup();
            this.DatabaseTabDatabaseGroup_OpenQueryTool = this.Factory.CreateRibbonButton();
            this.DatabaseTabCurrentCompositionTemplateGroup_Insert = this.Factory.CreateRibbonButton();
            this.DiagnosticsTabDiagnosticsGroup = this.Factory.CreateRibbonGroup();
            this.DatabaseTabCurrentCompositionTemplateGroup_RibbonButtonOpenModelEditForm = this.Factory.CreateRibbonButton();
            this.TraceListener_DebugView = this.Factory.CreateRibbonButton();
            this.btnCustomizations = this.Factory.CreateRibbonMenu();
            this.btnOpenConfigurationDialog = this.Factory.CreateRibbonButton();
            this.documentGroup = this.Factory.CreateRibbonGroup();
            this.DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock = this.Factory.CreateRibbonMenu();
            this.ribbonToggleButton1 = this.Factory.CreateRibbonButton();
            this.DatabaseTab.SuspendLayout();
            this.DatabaseTabDatabaseGroup.SuspendLayout();
            this.DatabaseTabPublishGroup.SuspendLayout();
            this.butCurrentCompositionTemplateGroup.SuspendLayout();
            this.btn_group_customizations.SuspendLayout();
            this.DatabaseTabConnectGroup.SuspendLayout();
            this.DatabaseTabLink.SuspendLayout();
            this.DatabaseTabTools.SuspendLayout();
            this.DatabaseTabCurrentCompositionTemplateGroup.SuspendLayout();
            this.DatabaseTabToolsGroup.SuspendLayout();
            this.DiagnosticsTabDiagnosticsGroup.SuspendLayout();
            this.documentGroup.SuspendLayout();
            // 
            // DatabaseTab
            // 
            this.DatabaseTab.Groups.Add(this.DatabaseTabDatabaseGroup);
            this.DatabaseTab.Groups.Add(this.DatabaseTabPublishGroup);
            this.DatabaseTab.Groups.Add(this.butCurrentCompositionTemplateGroup);
            this.DatabaseTab.Groups.Add(this.btn_group_customizations);
            this.DatabaseTab.Groups.Add(this.DatabaseTabConnectGroup);
            this.DatabaseTab.Groups.Add(this.DatabaseTabLink);
            this.DatabaseTab.KeyTip = "I";
            this.DatabaseTab.Label = "Draritix";
            this.DatabaseTab.Name = "Integration";
            // 
            // DatabaseTabDatabaseGroup
            // 
            this.DatabaseTabDatabaseGroup.Items.Add(this.DatabaseTabDatabaseGroup_OpenDataManagement);
            this.DatabaseTabDatabaseGroup.Items.Add(this.btn_save_as);
            this.DatabaseTabDatabaseGroup.Label = "Database";
            this.DatabaseTabDatabaseGroup.Name = "Integration";
            // 
            // DatabaseTabDatabaseGroup_OpenDataManagement
            // 
            this.DatabaseTabDatabaseGroup_OpenDataManagement.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.DatabaseTabDatabaseGroup_OpenDataManagement.Description = "Manage Database";
            this.DatabaseTabDatabaseGroup_OpenDataManagement.KeyTip = "Bd";
            this.DatabaseTabDatabaseGroup_OpenDataManagement.Label = "Data Management";
            this.DatabaseTabDatabaseGroup_OpenDataManagement.Name = "Integration_database_group_open_configuration_dialog";
            this.DatabaseTabDatabaseGroup_OpenDataManagement.OfficeImageId = "DatabaseConnectionProperties";
            this.DatabaseTabDatabaseGroup_OpenDataManagement.ShowImage = true;
            this.DatabaseTabDatabaseGroup_OpenDataManagement.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.Publish_Click);
            // 
            // btn_save_as
            // 
            this.btn_save_as.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_save_as.Description = "Save document";
            this.btn_save_as.KeyTip = "P";
            this.btn_save_as.Label = "Save as";
            this.btn_save_as.Name = "DatabaseTabCurrentCompositionTemplateGroup_OpenSave";
            this.btn_save_as.Image = global::Draritix.Producer.Composition.Properties.Resources.data_management_32;
            this.btn_save_as.ShowImage = true;
            this.btn_save_as.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.SaveDocument_Click);
            // 
            // DatabaseTabPublishGroup
            // 
            this.DatabaseTabPublishGroup.Items.Add(this.btn_publish);
            this.DatabaseTabPublishGroup.Label = "Publish";
            this.DatabaseTabPublishGroup.Name = "Integration_publish_group";
            // 
            // btn_publish
            // 
            this.btn_publish.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_publish.Image = global::Draritix.Producer.Composition.Properties.Resources.publish_32;							
            this.btn_publish.KeyTip = "P";
            this.btn_publish.Label = "Create document";
            this.btn_publish.Name = "Integration_publish_group_publish";
            this.btn_publish.OfficeImageId = "PendingPublication";
            this.btn_publish.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.Publish_Click2);
            // 
            // butCurrentCompositionTemplateGroup
            // 
            this.butCurrentCompositionTemplateGroup.Items.Add(this.DatabaseTabCurrentCompositionTemplateGroup_LabelModelTitle);
            this.butCurrentCompositionTemplateGroup.Items.Add(this.DatabaseTabCurrentCompositionTemplateGroup_LabelModelInfo);
            this.butCurrentCompositionTemplateGroup.Items.Add(this.ribbonToggleButton1);
            this.butCurrentCompositionTemplateGroup.KeyTip = "P";
            this.butCurrentCompositionTemplateGroup.Label = "Composition Model";
            this.butCurrentCompositionTemplateGroup.Name = "Integration_database_group";
            // 
            // DatabaseTabCurrentCompositionTemplateGroup_LabelModelTitle
            // 
            this.DatabaseTabCurrentCompositionTemplateGroup_LabelModelTitle.Label = "Title";
            this.DatabaseTabCurrentCompositionTemplateGroup_LabelModelTitle.Name = "ActionsFrameworkTab_DatabaseTabCurrentCompositionTemplateGroup_LabelModelTitle";
            // 
            // DatabaseTabCurrentCompositionTemplateGroup_LabelModelInfo
            // 
            this.DatabaseTabCurrentCompositionTemplateGroup_LabelModelInfo.Label = "Every click of yours down is an action, in Belgian NOT an operation!";
            this.DatabaseTabCurrentCompositionTemplateGroup_LabelModelInfo.Name = "ActionsFrameworkTab_DatabaseTabCurrentCompositionTemplateGroup_LabelModelInfo";
            // 
            // btn_group_customizations
            // 
            this.btn_group_customizations.Items.Add(this.btn_custom_01);
            this.btn_group_customizations.Items.Add(this.btn_custom_02);
            this.btn_group_customizations.Items.Add(this.btn_custom_03);
            this.btn_group_customizations.Items.Add(this.btn_custom_04);
            this.btn_group_customizations.Items.Add(this.btn_custom_05);
            this.btn_group_customizations.Items.Add(this.btn_custom_06);
            this.btn_group_customizations.Items.Add(this.btn_custom_07);
            this.btn_group_customizations.Items.Add(this.btn_custom_08);
            this.btn_group_customizations.Items.Add(this.btn_custom_09);
            this.btn_group_customizations.Items.Add(this.btn_custom_10);
            this.btn_group_customizations.KeyTip = "P";
            this.btn_group_customizations.Label = "Customizations";
            this.btn_group_customizations.Name = "DatabaseTabCustomizationsGroup";
            this.btn_group_customizations.Visible = false;
            // 
            // btn_custom_01
            // 
            this.btn_custom_01.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_custom_01.Label = "Custom 1";
            this.btn_custom_01.Name = "btn_custom_01";
            this.btn_custom_01.ShowImage = true;
            this.btn_custom_01.Visible = false;
            this.btn_custom_01.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.CustomRibbonButton_Click);
            // 
            // btn_custom_02
            // 
            this.btn_custom_02.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_custom_02.Label = "Custom 2";
            this.btn_custom_02.Name = "btn_custom_02";
            this.btn_custom_02.ShowImage = true;
            this.btn_custom_02.Visible = false;
            this.btn_custom_02.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.CustomRibbonButton_Click);
            // 
            // btn_custom_03
            // 
            this.btn_custom_03.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_custom_03.Label = "Custom 3";
            this.btn_custom_03.Name = "btn_custom_03";
            this.btn_custom_03.ShowImage = true;
            this.btn_custom_03.Visible = false;
            this.btn_custom_03.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.CustomRibbonButton_Click);
            // 
            // btn_custom_04
            // 
            this.btn_custom_04.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_custom_04.Label = "Custom 4";
            this.btn_custom_04.Name = "btn_custom_04";
            this.btn_custom_04.ShowImage = true;
            this.btn_custom_04.Visible = false;
            this.btn_custom_04.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.CustomRibbonButton_Click);
            // 
            // btn_custom_05
            // 
            this.btn_custom_05.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_custom_05.Label = "Custom 5";
            this.btn_custom_05.Name = "btn_custom_05";
            this.btn_custom_05.ShowImage = true;
            this.btn_custom_05.Visible = false;
            this.btn_custom_05.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.CustomRibbonButton_Click);
            // 
            // btn_custom_06
            // 
            this.btn_custom_06.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_custom_06.Label = "Custom 6";
            this.btn_custom_06.Name = "btn_custom_06";
            this.btn_custom_06.ShowImage = true;
            this.btn_custom_06.Visible = false;
            this.btn_custom_06.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.CustomRibbonButton_Click);
            // 
            // btn_custom_07
            // 
            this.btn_custom_07.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_custom_07.Label = "Custom 7";
            this.btn_custom_07.Name = "btn_custom_07";
            this.btn_custom_07.ShowImage = true;
            this.btn_custom_07.Visible = false;
            this.btn_custom_07.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.CustomRibbonButton_Click);
            // 
            // btn_custom_08
            // 
            this.btn_custom_08.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_custom_08.Label = "Custom 8";
            this.btn_custom_08.Name = "btn_custom_08";
            this.btn_custom_08.ShowImage = true;
            this.btn_custom_08.Visible = false;
            this.btn_custom_08.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.CustomRibbonButton_Click);
            // 
            // btn_custom_09
            // 
            this.btn_custom_09.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_custom_09.Label = "Custom 9";
            this.btn_custom_09.Name = "btn_custom_09";
            this.btn_custom_09.ShowImage = true;
            this.btn_custom_09.Visible = false;
            this.btn_custom_09.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.CustomRibbonButton_Click);
            // 
            // btn_custom_10
            // 
            this.btn_custom_10.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_custom_10.Label = "Custom 10";
            this.btn_custom_10.Name = "btn_custom_10";
            this.btn_custom_10.ShowImage = true;
            this.btn_custom_10.Visible = false;
            this.btn_custom_10.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.CustomRibbonButton_Click);
            // 
            // DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock
            // 
            this.DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.Dynamic = true;
            this.DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.Image = global::Draritix.Producer.Composition.Properties.Resources.building_block_32;							
            this.DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.KeyTip = "Ib";
            this.DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.Label = "Insert Building Block";
            this.DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.Name = "DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock";
            this.DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.ShowImage = true;
            this.DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.ItemsLoading += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.Custom);
            // 
            // ribbonToggleButton1
            // 
            this.ribbonToggleButton1.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.ribbonToggleButton1.Image = global::Draritix.Producer.Composition.Properties.Resources.instructions_32;							
            this.ribbonToggleButton1.KeyTip = "Ib";
            this.ribbonToggleButton1.Label = "Insert Building Block";
            this.ribbonToggleButton1.Name = "ribbonToggleButton1";
            this.ribbonToggleButton1.ShowImage = true;
            this.ribbonToggleButton1.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.OpenInstructions_Click);
            // 
            // DatabaseTabConnectGroup
            // 
            this.DatabaseTabConnectGroup.Items.Add(this.btn_connect_split_button);
            this.DatabaseTabConnectGroup.Items.Add(this.btn_open_configuration_dialog);
            this.DatabaseTabConnectGroup.KeyTip = "P";
            this.DatabaseTabConnectGroup.Label = "Studio";
            this.DatabaseTabConnectGroup.Name = "DatabaseTabConnectGroup";
            // 
            // btn_connect_split_button
            // 
            this.btn_connect_split_button.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_connect_split_button.Image = global::Draritix.Producer.Composition.Properties.Resources.connect_32;				
            this.btn_connect_split_button.Items.Add(this.btn_disconnect);
            this.btn_connect_split_button.Items.Add(this.btn_connect);
            this.btn_connect_split_button.ItemSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeRegular;
            this.btn_connect_split_button.KeyTip = "P";
            this.btn_connect_split_button.Label = "Connect to Firebird";
            this.btn_connect_split_button.Name = "DatabaseTabConnectGroup_OpenConnect";
            this.btn_connect_split_button.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.Connect_Click);
            // 
            // btn_disconnect
            // 
            this.btn_disconnect.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_disconnect.Image = global::Draritix.Producer.Composition.Properties.Resources.disconnect_32;							
            this.btn_disconnect.KeyTip = "P";
            this.btn_disconnect.Label = "Disconnect from Firebird";
            this.btn_disconnect.Name = "DatabaseTabConnectGroup_OpenDisconnect";
            this.btn_disconnect.ShowImage = true;
            this.btn_disconnect.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.Disconnect_Click);
            // 
            // btn_connect
            // 
            this.btn_connect.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeRegular;
            this.btn_connect.Image = global::Draritix.Producer.Composition.Properties.Resources.settings_32;							
            this.btn_connect.KeyTip = "P";
            this.btn_connect.Label = "Connect to Multiple Databases";
            this.btn_connect.Name = "DatabaseTabConnectGroup_OpenConnect2";
            this.btn_connect.ShowImage = true;
            this.btn_connect.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.OpenConfigurationDialog_Click);
            // 
            // btn_open_configuration_dialog
            // 
            this.btn_open_configuration_dialog.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeRegular;
            this.btn_open_configuration_dialog.Image = global::Draritix.Producer.Composition.Properties.Resources.preferences_32;							
            this.btn_open_configuration_dialog.Label = "Version information";
            this.btn_open_configuration_dialog.Name = "DatabaseTabConnectGroup_OpenPreferences";
            this.btn_open_configuration_dialog.ShowImage = true;
            this.btn_open_configuration_dialog.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.OpenPreferencesForm_Click);
            // 
            // DatabaseTabLink
            // 
            this.DatabaseTabLink.Items.Add(this.DatabaseTabLink1_OpenPreferencesForm);
            this.DatabaseTabLink.Label = "Help";
            this.DatabaseTabLink.Name = "group3";
            // 
            // DatabaseTabLink1_OpenPreferencesForm
            // 
            this.DatabaseTabLink1_OpenPreferencesForm.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeRegular;
            this.DatabaseTabLink1_OpenPreferencesForm.Image = global::Draritix.Producer.Composition.Properties.Resources.help_32;							
            this.DatabaseTabLink1_OpenPreferencesForm.KeyTip = "Ho";
            this.DatabaseTabLink1_OpenPreferencesForm.Label = "Help";
            this.DatabaseTabLink1_OpenPreferencesForm.Name = "DatabaseTabLink1_OpenPreferencesForm";
            this.DatabaseTabLink1_OpenPreferencesForm.ShowImage = true;
            this.DatabaseTabLink1_OpenPreferencesForm.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.OpenHelp_Click);
            // 
            // DatabaseTabTools
            // 
            this.DatabaseTabTools.Groups.Add(this.DatabaseTabCurrentCompositionTemplateGroup);
            this.DatabaseTabTools.Groups.Add(this.documentGroup);
            this.DatabaseTabTools.Groups.Add(this.DatabaseTabToolsGroup);
            this.DatabaseTabTools.Groups.Add(this.DiagnosticsTabDiagnosticsGroup);
            this.DatabaseTabTools.Label = "Tools";
            this.DatabaseTabTools.Name = "Integration_tools";
            // 
            // DatabaseTabCurrentCompositionTemplateGroup
            // 
            this.DatabaseTabCurrentCompositionTemplateGroup.Items.Add(this.DatabaseTabCurrentCompositionTemplateGroup_checkbox_edit_mode);
            this.DatabaseTabCurrentCompositionTemplateGroup.Items.Add(this.openModelEditButton);
            this.DatabaseTabCurrentCompositionTemplateGroup.Items.Add(this.DatabaseTabCurrentCompositionTemplateGroup_Validate);
            this.DatabaseTabCurrentCompositionTemplateGroup.Items.Add(this.DatabaseTabCurrentCompositionTemplateGroup_Convert);
            this.DatabaseTabCurrentCompositionTemplateGroup.Items.Add(this.DatabaseTabCurrentCompositionTemplateGroup_Upgrade);
            this.DatabaseTabCurrentCompositionTemplateGroup.Items.Add(this.DatabaseTabCurrentCompositionTemplateGroup_Remove);
            this.DatabaseTabCurrentCompositionTemplateGroup.Label = "Model";
            this.DatabaseTabCurrentCompositionTemplateGroup.Name = "DatabaseTabCurrentCompositionTemplateGroup";
            // 
            // documentGroup
            // 
            this.documentGroup.Items.Add(this.DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock);
            this.documentGroup.Label = "Document";
            this.documentGroup.Name = "group5";
            // 
            // DatabaseTabCurrentCompositionTemplateGroup_checkbox_edit_mode
            // 
            this.DatabaseTabCurrentCompositionTemplateGroup_checkbox_edit_mode.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeRegular;
            this.DatabaseTabCurrentCompositionTemplateGroup_checkbox_edit_mode.KeyTip = "Ee";
            this.DatabaseTabCurrentCompositionTemplateGroup_checkbox_edit_mode.Label = "Edit mode";
            this.DatabaseTabCurrentCompositionTemplateGroup_checkbox_edit_mode.Name = "DatabaseTabCurrentCompositionTemplateGroup_checkbox_edit_mode";
            this.DatabaseTabCurrentCompositionTemplateGroup_checkbox_edit_mode.OfficeImageId = "PlayMacro";
            this.DatabaseTabCurrentCompositionTemplateGroup_checkbox_edit_mode.ShowImage = true;
            this.DatabaseTabCurrentCompositionTemplateGroup_checkbox_edit_mode.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ToggleEditMode_Click);
            // 
            // openModelEditButton
            // 
            this.openModelEditButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.openModelEditButton.Image = global::Draritix.Producer.Composition.Properties.Resources.edit_model_32;							
            this.openModelEditButton.KeyTip = "Wb";
            this.openModelEditButton.Label = "Edit";
            this.openModelEditButton.Name = "openModelEditButton";
            this.openModelEditButton.ShowImage = true;
            this.openModelEditButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ModelEdit_Click);
            // 
            // DatabaseTabCurrentCompositionTemplateGroup_Validate
            // 
            this.DatabaseTabCurrentCompositionTemplateGroup_Validate.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.DatabaseTabCurrentCompositionTemplateGroup_Validate.Image = global::Draritix.Producer.Composition.Properties.Resources.check_database_32;							
            this.DatabaseTabCurrentCompositionTemplateGroup_Validate.KeyTip = "Ed";
            this.DatabaseTabCurrentCompositionTemplateGroup_Validate.Label = "Check Model";
            this.DatabaseTabCurrentCompositionTemplateGroup_Validate.Name = "DatabaseTabCurrentCompositionTemplateGroup_Validate";
            this.DatabaseTabCurrentCompositionTemplateGroup_Validate.ShowImage = true;
            this.DatabaseTabCurrentCompositionTemplateGroup_Validate.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ValidateModel_Click);
            // 
            // DatabaseTabCurrentCompositionTemplateGroup_Convert
            // 
            this.DatabaseTabCurrentCompositionTemplateGroup_Convert.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.DatabaseTabCurrentCompositionTemplateGroup_Convert.Image = global::Draritix.Producer.Composition.Properties.Resources.convert_to_composition_model_32;							
            this.DatabaseTabCurrentCompositionTemplateGroup_Convert.KeyTip = "Ec";
            this.DatabaseTabCurrentCompositionTemplateGroup_Convert.Label = "Convert to Composition Model";
            this.DatabaseTabCurrentCompositionTemplateGroup_Convert.Name = "DatabaseTabCurrentCompositionTemplateGroup_Convert";
            this.DatabaseTabCurrentCompositionTemplateGroup_Convert.ShowImage = true;
            this.DatabaseTabCurrentCompositionTemplateGroup_Convert.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ConvertToModel_Click);
            // 
            // DatabaseTabCurrentCompositionTemplateGroup_Upgrade
            // 
            this.DatabaseTabCurrentCompositionTemplateGroup_Upgrade.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.DatabaseTabCurrentCompositionTemplateGroup_Upgrade.Image = global::Draritix.Producer.Composition.Properties.Resources.upgrade_database_32;							
            this.DatabaseTabCurrentCompositionTemplateGroup_Upgrade.KeyTip = "Eu";
            this.DatabaseTabCurrentCompositionTemplateGroup_Upgrade.Label = "Upgrade Model";
            this.DatabaseTabCurrentCompositionTemplateGroup_Upgrade.Name = "DatabaseTabCurrentCompositionTemplateGroup_Upgrade";
            this.DatabaseTabCurrentCompositionTemplateGroup_Upgrade.ShowImage = true;
            this.DatabaseTabCurrentCompositionTemplateGroup_Upgrade.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.UpgradeModel_Click);
            // 
            // DatabaseTabCurrentCompositionTemplateGroup_Remove
            // 
            this.DatabaseTabCurrentCompositionTemplateGroup_Remove.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.DatabaseTabCurrentCompositionTemplateGroup_Remove.Image = global::Draritix.Producer.Composition.Properties.Resources.remove_composition_model_32;							
            this.DatabaseTabCurrentCompositionTemplateGroup_Remove.KeyTip = "Er";
            this.DatabaseTabCurrentCompositionTemplateGroup_Remove.Label = "Remove Composition Model";
            this.DatabaseTabCurrentCompositionTemplateGroup_Remove.Name = "DatabaseTabCurrentCompositionTemplateGroup_Remove";
            this.DatabaseTabCurrentCompositionTemplateGroup_Remove.ShowImage = true;
            this.DatabaseTabCurrentCompositionTemplateGroup_Remove.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.RemoveModel_Click);
            // 
            // DatabaseTabToolsGroup
            // 
            this.DatabaseTabToolsGroup.Items.Add(this.DatabaseTabDatabaseGroup_OpenQueryTool);
            this.DatabaseTabToolsGroup.Items.Add(this.DatabaseTabCurrentCompositionTemplateGroup_Insert);
            this.DatabaseTabToolsGroup.Label = "Tools";
            this.DatabaseTabToolsGroup.Name = "Integration_tools_group";
            // 
            // DatabaseTabDatabaseGroup_OpenQueryTool
            // 
            this.DatabaseTabDatabaseGroup_OpenQueryTool.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.DatabaseTabDatabaseGroup_OpenQueryTool.Image = global::Draritix.Producer.Composition.Properties.Resources.sql_query_32;
            this.DatabaseTabDatabaseGroup_OpenQueryTool.KeyTip = "Sq";
            this.DatabaseTabDatabaseGroup_OpenQueryTool.Label = "SQL Query Tool";
            this.DatabaseTabDatabaseGroup_OpenQueryTool.Name = "Integration_database_group_open_querytool";
            this.DatabaseTabDatabaseGroup_OpenQueryTool.ShowImage = true;
            this.DatabaseTabDatabaseGroup_OpenQueryTool.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.OpenQueryTool_Click);
            // 
            // DatabaseTabCurrentCompositionTemplateGroup_Insert
            // 
            this.DatabaseTabCurrentCompositionTemplateGroup_Insert.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.DatabaseTabCurrentCompositionTemplateGroup_Insert.Image = global::Draritix.Producer.Composition.Properties.Resources.studio_32;				
            this.DatabaseTabCurrentCompositionTemplateGroup_Insert.KeyTip = "St";
            this.DatabaseTabCurrentCompositionTemplateGroup_Insert.Label = "Studio";
            this.DatabaseTabCurrentCompositionTemplateGroup_Insert.Name = "Integration_tools_group_open_studio";
            this.DatabaseTabCurrentCompositionTemplateGroup_Insert.ShowImage = true;
            this.DatabaseTabCurrentCompositionTemplateGroup_Insert.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.OpenStudio_Click);
            // 
            // DiagnosticsTabDiagnosticsGroup
            // 
            this.DiagnosticsTabDiagnosticsGroup.Items.Add(this.DatabaseTabCurrentCompositionTemplateGroup_RibbonButtonOpenModelEditForm);
            this.DiagnosticsTabDiagnosticsGroup.Items.Add(this.TraceListener_DebugView);
            this.DiagnosticsTabDiagnosticsGroup.KeyTip = "D";
            this.DiagnosticsTabDiagnosticsGroup.Label = "Diagnostics";
            this.DiagnosticsTabDiagnosticsGroup.Name = "DiagnosticsTabDiagnosticsGroup";
            // 
            // DatabaseTabCurrentCompositionTemplateGroup_RibbonButtonOpenModelEditForm
            // 
            this.DatabaseTabCurrentCompositionTemplateGroup_RibbonButtonOpenModelEditForm.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeRegular;
            this.DatabaseTabCurrentCompositionTemplateGroup_RibbonButtonOpenModelEditForm.Image = global::Draritix.Producer.Composition.Properties.Resources.database_32;							
            this.DatabaseTabCurrentCompositionTemplateGroup_RibbonButtonOpenModelEditForm.KeyTip = "Df";
            this.DatabaseTabCurrentCompositionTemplateGroup_RibbonButtonOpenModelEditForm.Label = "&Database";
            this.DatabaseTabCurrentCompositionTemplateGroup_RibbonButtonOpenModelEditForm.Name = "DatabaseTabCurrentCompositionTemplateGroup_RibbonButtonOpenModelEditForm";
            this.DatabaseTabCurrentCompositionTemplateGroup_RibbonButtonOpenModelEditForm.ShowImage = true;
            this.DatabaseTabCurrentCompositionTemplateGroup_RibbonButtonOpenModelEditForm.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.OpenModelEditForm_Click);
            // 
            // TraceListener_DebugView
            // 
            this.TraceListener_DebugView.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.TraceListener_DebugView.Image = global::Draritix.Producer.Composition.Properties.Resources.debug;							
            this.TraceListener_DebugView.KeyTip = "Tl";
            this.TraceListener_DebugView.Label = "&Debugging View";
            this.TraceListener_DebugView.Name = "TraceListenerMenuButton_DebugView";
            this.TraceListener_DebugView.ShowImage = true;
            this.TraceListener_DebugView.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.TraceListenter_Click);
            // 
            // btnCustomizations
            // 
            this.btnCustomizations.Image = global::Draritix.Producer.Composition.Properties.Resources.composition_addin_32;							
            this.btnCustomizations.Items.Add(this.btnOpenConfigurationDialog);
            this.btnCustomizations.ItemSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnCustomizations.KeyTip = "P";
            this.btnCustomizations.Label = "Draritix";
            this.btnCustomizations.Name = "Ribbon1";
            this.btnCustomizations.ShowImage = true;
            this.btnCustomizations.Title = "Office Composition";
            // 
            // btnOpenConfigurationDialog
            // 
            this.btnOpenConfigurationDialog.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnOpenConfigurationDialog.Image = global::Draritix.Producer.Composition.Properties.Resources.about_32;							
            this.btnOpenConfigurationDialog.KeyTip = "Vi";
            this.btnOpenConfigurationDialog.Label = "&Version Info";
            this.btnOpenConfigurationDialog.Name = "DatabaseTabDatabaseGroup_OpenConfigurationDialog";
            this.btnOpenConfigurationDialog.ShowImage = true;
            this.btnOpenConfigurationDialog.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.OpenDataManagement_Click);
            // 
            // ActionsRibbon
            // 
            this.Name = "ActionsRibbon";
            this.OfficeMenu.Items.Add(this.btnCustomizations);
            this.RibbonType = GlobalsHandler.Current.RibbonType;
            this.Tabs.Add(this.DatabaseTab);
            this.Tabs.Add(this.DatabaseTabTools);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.Ribbon_Load);
            this.DatabaseTab.ResumeLayout(false);
            this.DatabaseTab.PerformLayout();
            this.DatabaseTabDatabaseGroup.ResumeLayout(false);
            this.DatabaseTabDatabaseGroup.PerformLayout();
            this.DatabaseTabPublishGroup.ResumeLayout(false);
            this.DatabaseTabPublishGroup.PerformLayout();
            this.butCurrentCompositionTemplateGroup.ResumeLayout(false);
            this.butCurrentCompositionTemplateGroup.PerformLayout();
            this.btn_group_customizations.ResumeLayout(false);
            this.btn_group_customizations.PerformLayout();
            this.DatabaseTabConnectGroup.ResumeLayout(false);
            this.DatabaseTabConnectGroup.PerformLayout();
            this.DatabaseTabLink.ResumeLayout(false);
            this.DatabaseTabLink.PerformLayout();
            this.DatabaseTabTools.ResumeLayout(false);
            this.DatabaseTabTools.PerformLayout();
            this.DatabaseTabCurrentCompositionTemplateGroup.ResumeLayout(false);
            this.DatabaseTabCurrentCompositionTemplateGroup.PerformLayout();
            this.DatabaseTabToolsGroup.ResumeLayout(false);
            this.DatabaseTabToolsGroup.PerformLayout();
            this.DiagnosticsTabDiagnosticsGroup.ResumeLayout(false);
            this.DiagnosticsTabDiagnosticsGroup.PerformLayout();
            this.documentGroup.ResumeLayout(false);
            this.documentGroup.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Ribbon controls created, laid out and wired to their handlers in InitializeComponent.
        /// </summary>
        internal RibbonTab DatabaseTab;
        internal RibbonButton DatabaseTabDatabaseGroup_OpenDataManagement;
        internal RibbonButton btn_save_as;
        internal RibbonGroup DatabaseTabPublishGroup;
        internal RibbonMenu btnCustomizations;
        internal RibbonButton btn_connect;
        internal RibbonGroup DatabaseTabConnectGroup;
        internal RibbonButton btn_publish;
        internal RibbonButton btnOpenConfigurationDialog;
        internal RibbonGroup DatabaseTabLink;
        internal RibbonButton DatabaseTabLink1_OpenPreferencesForm;
        internal RibbonLabel DatabaseTabCurrentCompositionTemplateGroup_LabelModelTitle;
        internal RibbonLabel DatabaseTabCurrentCompositionTemplateGroup_LabelModelInfo;
        internal RibbonGroup butCurrentCompositionTemplateGroup;
        internal RibbonButton btn_open_configuration_dialog;
        internal RibbonTab DatabaseTabTools;
        internal RibbonGroup DiagnosticsTabDiagnosticsGroup;
        internal RibbonButton DatabaseTabCurrentCompositionTemplateGroup_RibbonButtonOpenModelEditForm;
        internal RibbonButton TraceListener_DebugView;
        internal RibbonGroup DatabaseTabCurrentCompositionTemplateGroup;
        internal RibbonButton openModelEditButton;
        internal RibbonButton DatabaseTabCurrentCompositionTemplateGroup_Validate;
        internal RibbonButton DatabaseTabCurrentCompositionTemplateGroup_Convert;
        internal RibbonButton DatabaseTabCurrentCompositionTemplateGroup_Upgrade;
        internal RibbonButton DatabaseTabCurrentCompositionTemplateGroup_Remove;
        internal RibbonButton DatabaseTabDatabaseGroup_OpenQueryTool;
        internal RibbonButton DatabaseTabCurrentCompositionTemplateGroup_Insert;
        /// <summary>
        /// Wired to ToggleEditMode_Click. It is the edit mode toggle in the Model group of the
        /// Tools tab.
        /// </summary>
        internal RibbonToggleButton DatabaseTabCurrentCompositionTemplateGroup_checkbox_edit_mode;
        /// <summary>
        /// Clicking the main part runs Connect_Click. Its image and texts are reset by
        /// Disconnect_Click.
        /// </summary>
        internal RibbonSplitButton btn_connect_split_button;
        internal RibbonGroup DatabaseTabToolsGroup;
        /// <summary>
        /// Starts hidden. ActivateRibbonButton shows it and DeactivateRibbonButton hides it again
        /// once no button is visible.
        /// </summary>
        internal RibbonGroup btn_group_customizations;
        /// <summary>
        /// Ten custom buttons start hidden and share CustomRibbonButton_Click.
        /// </summary>
        internal RibbonButton btn_custom_01;
        internal RibbonButton btn_custom_02;
        internal RibbonButton btn_custom_03;
        internal RibbonButton btn_custom_04;
        internal RibbonButton btn_custom_05;
        internal RibbonButton btn_custom_06;
        internal RibbonButton btn_custom_07;
        internal RibbonButton btn_custom_08;
        internal RibbonButton btn_custom_09;
        internal RibbonButton btn_custom_10;
        internal RibbonGroup DatabaseTabDatabaseGroup;
        internal RibbonGroup documentGroup;
        internal RibbonButton btn_disconnect;
        /// <summary>
        /// The dynamic menu that Custom clears and refills on every ItemsLoading event.
        /// </summary>
        internal RibbonMenu DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock;
        /// <summary>
        /// A plain RibbonButton despite its name. It is attached to OpenInstructions_Click in the
        /// composition model group.
        /// </summary>
        internal RibbonButton ribbonToggleButton1;
    }
}
