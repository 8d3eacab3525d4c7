using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Interaction logic for PatchChangeListWindow.xaml
    /// </summary>
    public partial class PatchChangeListWindow
    {
        /// <summary>
        /// One row of the change list: either an error (Succes false, red image, no changed fields)
        /// or a pending change from PatchLoader.Changes.
        /// </summary>
        public class PatchChanges
        {
            /// <summary>
            /// Fields of the entity which will be changed by the current patch process
            /// </summary>
            public List<EntityField> EntityFieldsChanged;

            /// <summary>
            /// Constructor showing the different member values which are in this datarow
            /// </summary>
            /// <param name="succes">Indicates whether a patch was succesful or not</param>
            /// <param name="image">The status image which is shown in the datarow</param>
            /// <param name="entityName">The name of the entity which is in the datarow</param>
            /// <param name="entity">The entity which is in the datarow</param>
            /// <param name="modifications">The modifications which are made to the entity</param>
            /// <param name="comment">A comment which could be added by the user in the patch Comment form</param>
            /// <param name="lef">A list of entityFields which are modified by the current patch process</param>
            public PatchChanges(bool succes, ImageSource image, String entityName, IEntity entity,
                                String modifications, String comment, List<EntityField> lef)
            {
                Succes = succes;
                StatusImage = image;
                EntityName = entityName;
                Entity = entity;
                Modifications = modifications;
                Comment = comment;
                EntityFieldsChanged = lef;
            }

            /// <summary>
            /// Property containing the status image
            /// </summary>
            public ImageSource StatusImage { get; set; }

            /// <summary>
            /// Property containng the entity name
            /// </summary>
            public String EntityName { get; set; }

            /// <summary>
            /// Property containing the entity
            /// </summary>
            public IEntity Entity { get; set; }

            /// <summary>
            /// Property containing the modifications which are made to an entity
            /// </summary>
            public String Modifications { get; set; }

            /// <summary>
            /// Property holding the comment which was / could  have been added
            /// </summary>
            public String Comment { get; set;}

            /// <summary>
            /// Property containing whether a patch succeeded or not
            /// </summary>
            public Boolean Succes { get; set; }
        }

        /// <summary>
        /// The patchLoader whose changes are shown in the current window.
        /// </summary>
        private PatchLoader _patchLoader;

        /// <summary>
        /// Used to preload images
        /// </summary>
        private static Dictionary<String, ImageSource> _preloadImages;

        /// <summary>
        /// a list of patchChanges
        /// </summary>
        private readonly List<PatchChanges> _patchChanges = new List<PatchChanges>();

        /// <summary>
        /// constructor initializing ui components
        /// </summary>
        public PatchChangeListWindow()
        {
            InitializeComponent();

            Title = UtilityBase.Current.FormatWindowTitle(
                Draritix.Producer.Data.DataContext.Current.Translations.fenladex_application_list, string.Empty);
        
            Icon =
            System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                UtilityBase.Current.ApplicationIcon.Handle,
                System.Windows.Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());

            LoadImages();
            LoadTranslations();
        }

        /// <summary>
        /// constructor loading all patching entities from the patchloader
        /// </summary>
        /// <param name="patchLoader"></param>
        public PatchChangeListWindow(PatchLoader patchLoader)
            : this()
        {
            // Trace.Assert reports a failure but does not stop execution.
            System.Diagnostics.Trace.Assert(
                patchLoader != null, "A patch loader is required.");

            this._patchLoader = patchLoader;

            // Needs _patchLoader set and the images loaded by the parameterless constructor.
            // Errors are added first, so they head the list.
            LoadChanges();

            // The ListBox binds ItemsSource to its DataContext, so this BindingSource supplies the
            // rows.
            var bindingSource = new System.Windows.Forms.BindingSource();

            foreach (var pc in _patchChanges)
            {
                var i = bindingSource.Add(pc);
            }
            
            ChangeList.DataContext = bindingSource;

            // A single error row disables Continue; ContinueButton_Click also checks HasErrors.
            if (_patchChanges.Find((x) => x.Succes == false) != null)
            {
                ContinueButton.IsEnabled = false;
            }
        }

        private void LoadTranslations()
        {
            leftColumnName.Content = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_changed_fields;
            rightColumnName.Content = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_details;
            identifierLabel.Content =
                string.Concat(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_identifier, ":");
            modificationsLabel.Content =
                string.Concat(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_notes, ":");
            commentLabel.Text =
                string.Concat(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_additional_information, ":");
            changeLabel.Content =
                string.Concat(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_changed_fields, ":");
            ContinueButton.Content = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_continue_processing;
            CancelButton.Content = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cancel;
        }

        /// <summary>
        /// This method loads the images for the current class if the preloaded images object is null
        /// </summary>
        public static void LoadImages()
        {
            // The cache is static, so the images are built once and shared by every window.
            if (_preloadImages == null)
            {
                _preloadImages = new Dictionary<String, ImageSource>();
                _preloadImages["red"] =
                    UtilityBase.Current.ConvertBitmapToBitmapImage(
                        Properties.Resources.red_16);
                _preloadImages["green"] =
                    UtilityBase.Current.ConvertBitmapToBitmapImage(
                        Properties.Resources.green_16);
                _preloadImages["help"] = UtilityBase.Current.ConvertBitmapToBitmapImage(
                    Properties.Resources.help_16);
            }
        }

        /// <summary>
        /// Loads the changes from the patchLoader into PatchChanges objects which could be bound to
        /// the PatchChanges listview
        /// </summary>
        private void LoadChanges()
        {
            foreach (PatchLoader.PatchError pe in _patchLoader.errorList)
            {
                // An error without an entity or natural key object is identified by its index instead.
                string entityId = pe.entity == null || pe.entity.NK == null ? pe.index : pe.entity.NK.ToString();
                _patchChanges.Add(new PatchChanges(
                                      false, _preloadImages["red"],
                                      entityId,
                                      pe.entity, pe.errortext,
                                      pe.patchtext, null));
            }

            foreach (IEntity ent in _patchLoader.Changes.Keys)
            {
                String entityName;

                if (null != ent.NK)
                {
                    entityName = ent.NK.ToString();
                }
                else
                {
                    // With no natural key object, the name joins the natural key field values with
                    // "+". For example, values "A" and "7" give "A+7".
                    var list = new List<String>();

                    for (int i = 0; i < ent.Factory.EntityFields.NK.Count; i++)
                    {
                        list.Add(ent.GetField(ent.Factory.EntityFields.NK[i]).ToString());
                    }
                    
                    entityName = string.Join("+", list);
                }

                ImageSource source;

                // Item2 chooses green or help. Item1 becomes the notes text and Item3 the changed
                // fields. A change row has an empty comment.
                if (_patchLoader.Changes[ent].Item2)
                {
                    source = _preloadImages["green"];
                }
                else
                {
                    source = _preloadImages["help"];
                }

                _patchChanges.Add(new PatchChanges(
                                      true, source,
                                      entityName, ent,
                                      _patchLoader.Changes[ent].Item1.ToString(), "",
                                      _patchLoader.Changes[ent].Item3));
            }
        }

        /// <summary>
        /// Adds all the details about selecting a item in the itemlist
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Deselecting adds no items; the previous details stay visible.
            if (e.AddedItems.Count == 0)
            {
                return;
            }

            // SelectionMode is Single, so only the first added item matters.
            PatchChanges pc = (PatchChanges)e.AddedItems[0];

            identifierContentLabel.Content = pc.EntityName;
            modificationsContentLabel.Content = pc.Modifications;
            commentContentLabel.Text = pc.Comment;

            // The field grid is only for change rows with at least one changed field. Error rows
            // pass a null list and always hide it.
            if (pc.Succes && pc.Entity != null && pc.EntityFieldsChanged != null &&
                (pc.EntityFieldsChanged.Count > 0))
            {
                var dataTable = new DataTable();
                // The grid auto-generates its fields from these translated column names; rows are
                // filled by position 0 and 1.
                DataColumn fieldColumn = dataTable.Columns.Add(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_field);
                DataColumn valueColumn = dataTable.Columns.Add(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_value);

                foreach (var entityField in pc.EntityFieldsChanged)
                {
                    var dataRow = dataTable.NewRow();
                    
                    string efLabel = "";
                    
                    // A null value is shown as an empty string.
                    object fieldValue = pc.Entity.GetField(entityField) ?? "";
                    
                    if (entityField.LabelSingular != null)
                    {
                        efLabel = Draritix.Producer.Data.DataContext.Current.GetTranslation(entityField.LabelSingular);
                    }

                    // Falls back to the field name when there is no label or its translation is
                    // empty.
                    if (String.IsNullOrEmpty(efLabel))
                    {
                        efLabel = entityField.FieldName;
                    }

                    dataRow[0] = efLabel;
                    dataRow[1] = fieldValue;
                    dataTable.Rows.Add(dataRow);
                }

                // The grid's DataSource is bound to its DataContext, so this replaces its
                // contents.
                entityChangeTable.DataContext = dataTable;
                changeLabel.Visibility = Visibility.Visible;
                entityChangeTable.Visibility = Visibility.Visible;
            }
            else
            {
                changeLabel.Visibility = Visibility.Collapsed;
                entityChangeTable.Visibility = Visibility.Collapsed;
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false.
            Close();
        }

        private void ContinueButton_Click(object sender, RoutedEventArgs e)
        {
            // With errors, the click does nothing. Setting DialogResult closes the window and
            // requires it to have been opened with ShowDialog.
            if (!_patchLoader.HasErrors)
            {
                DialogResult = _patchLoader.Apply();
            }
        }

        /// <summary>
        /// The newer screens' form: the patch loader's changes, under the state of the form that opens the window.
        /// </summary>
        public PatchChangeListWindow(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, PatchLoader patchLoader)
            : this(patchLoader)
        {
        }
    }
}
