/*
 * Hosts a search form built from cell definitions together with a result list: it turns the values
 * typed or picked in the search controls into a FilterObject, fetches matching entities through a
 * factory and hands them to the list. Callers feed it through SetDataSource, which combines the
 * given filter with the list's default, stores the reference table, natural key and arguments,
 * raises DataSourceChanged and the title event, and reruns Activate on an active panel. Searches
 * are delayed: WaitForApplyFilter pushes a deadline forward while one background worker sleeps in
 * steps until the deadline passes, then ApplyFilter starts a second worker that marshals
 * FetchUntilCurrent to the UI thread, which queues ExecuteSearch. The shared needsRefetch flag
 * lets a search requested during a running one cause another pass. Selections in the list are
 * re-raised as ItemSelected with the table short key and natural key, and Dispose replays the
 * unsubscribe actions recorded by RegisterEventHandler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
	public abstract partial class SearchPanelBase<C, E, F, EF, R, LB> : UserControl, IDocument, ISearchPanelBase, IGenericUIComponent
		where C : EntityCollectionBase<E>, new()
		where E : EntityBase
		where F : FactoryBase<E, C, EF, R>, new()
		where EF : EntityFieldCollection
		where R : RelationCollection
		where LB : ListBase<C, E, F, EF, R>, new()
	{
		private bool shouldInitialize = Lookups.EmbeddedDataReader.ReadInt32(11040) != 0;
		private bool datasourceChanged;
		private bool isActivated;
		private bool firstLoad;
		private bool languageChanged;
		private LB searchList;
		private ToolStrip toolStrip;
		private F factory;
		private FilterObject customFilter;
		private ToolStripButtonCollection customToolStripButtons;
		private AdvancedButton searchButton;
		private IDocumentManager documentManager;
		private List<Action> actionsToCallOnDispose = new List<Action>();
		private BackgroundWorker waitForApplyBackgroundWorker;
		private BackgroundWorker applyFilterBackgroundWorker;
		public bool needsRefetch;
		private DateTime startApplyAfter;
		private UserControl gridPanelControl;
		private Panel searchListPanel;

		public event SearchItemSelectedEventHandler ItemSelected;
		public event TitleChangedEventHandler TitleChanged;
		public event EventHandler DataSourceChanged;
		public event EventHandler NumberOfRecordsChanged;

		public abstract Image IconSmall
		{
			// Each derived panel supplies its own small icon; there is no base value to fall back
			// on.
			get;
		}

		public SearchPanelBase(string function)
		{
			// Function is fixed at construction, since its setter is private, so a panel instance
			// serves one function for its whole life.
			Function = function;
			// Created here so CustomToolStripButtons returns a collection from the start rather
			// than null.
			customToolStripButtons = new ToolStripButtonCollection();

			// Subscribes right away and records the matching unsubscribe action, which Dispose
			// replays, so a handler added this way is removed on disposal without keeping a
			// separate field for it.
			RegisterEventHandler(
				() => { this.HandleCreated += new EventHandler(DetailsSearch_HandleCreated); },
				() => { this.HandleCreated -= new EventHandler(DetailsSearch_HandleCreated); });
		}

		public virtual SearchCellDefinitionCollection CellDefinitions
		{
			// Derived panels set this; the search, both control value methods and Dispose walk its
			// groups, then columns, then fields, so it has to be set before any of them run.
			get;
			protected set;
		}

		private bool DataContextProvider_StatusChange(object sender, StatusChangeEventArgs e)
		{
			// Once the control is disposed the handler returns straight away, without touching
			// state or queuing work on a dead control.
			if (this.IsDisposed)
			{
				return Lookups.EmbeddedDataReader.ReadInt32(9052) != 0;
			}

			// The event type is shifted by a base value read from the embedded data table, so the
			// cases below are offsets from that base, not raw enum values.
			switch ((int)e.EventType - Lookups.EmbeddedDataReader.ReadInt32(9056))
			{
				case 2:
					// Stores the language flag from a stored value; the other case reads this flag
					// to decide whether to refresh.
					languageChanged = Lookups.EmbeddedDataReader.ReadInt32(9060) != 0;
					break;
				case 0:
					// The refresh waits for this later status offset and is queued with
					// BeginInvoke, so RefreshContent runs on the UI thread after this handler
					// returns, not inside the status notification.
					if (languageChanged)
					{
						BeginInvoke(new Action(() => { RefreshContent(); }));
						// Resets the flag from a stored value after queuing, so one language
						// change leads to one queued refresh.
						languageChanged = Lookups.EmbeddedDataReader.ReadInt32(9064) != 0;
					}
					break;
			}

			// Outside the disposed case, the return value comes from the stored table whichever
			// offset arrived.
			return Lookups.EmbeddedDataReader.ReadInt32(9068) != 0;
		}

		protected override void Dispose(bool disposing)
		{
			// Managed cleanup runs only for an explicit Dispose, not from a finalizer;
			// base.Dispose is called either way.
			if (disposing)
			{
				// Arguments is cleared before DataSourceChanged is raised, so listeners see the
				// panel without arguments, and the event fires before its subscribers are dropped
				// on the next lines.
				Arguments = null;
				OnDataSourceChanged();
				DataSourceChanged = null;
				TitleChanged = null;

				// Reads the field, not the SearchList property, so disposing never creates a list
				// just to unsubscribe from it.
				if (searchList != null)
				{
					searchList.ItemSelected -= new ItemSelectedEventHandler<E>(searchList_ItemSelected);
				}

				// Replays the unsubscribe actions recorded by RegisterEventHandler, in the order
				// they were registered.
				if (actionsToCallOnDispose != null)
				{
					foreach (Action action in actionsToCallOnDispose)
					{
						action();
					}
				}

				// Clears the Control reference of each search field so the definitions no longer
				// point at this panel's controls.
				foreach (SearchGroupDefinition group in CellDefinitions.Values)
				{
					foreach (SearchColumnDefinition column in group)
					{
						foreach (SearchFieldDefinition field in column.Values)
						{
							field.Control = null;
						}
					}
				}

				// Detaches DataContextProvider_StatusChange from the status event of the current
				// data context provider, so a disposed panel stops receiving those notifications.
				DataContextProvider.Current.StatusChange -= new StatusChangeEventHandler(DataContextProvider_StatusChange);
			}

			base.Dispose(disposing);
		}

		public virtual string[] TableShortKeys
		{
			get
			{
				// A new array is built on each call, holding this factory's table short key at a
				// stored index; DeterminePreFilledFields checks the selected reference table
				// against it, and derived panels can override it to accept more tables.
				string[] tableShortKeys = new string[Lookups.EmbeddedDataReader.ReadInt32(9072)];
				tableShortKeys[Lookups.EmbeddedDataReader.ReadInt32(9076)] = Factory.EntityFields.TableShortKey;
				return tableShortKeys;
			}
		}

		public FilterObject CustomFilter
		{
			get
			{
				// Built lazily on first read: from DefaultFilterObject.Clone() when the search
				// list has a default filter, otherwise as a new empty FilterObject. Reading it
				// therefore also creates the search list.
				if (customFilter == null)
				{
					if (SearchList.DefaultFilterObject != null)
					{
						customFilter = SearchList.DefaultFilterObject.Clone();
					}
					else
					{
						customFilter = new FilterObject();
					}
				}

				return customFilter;
			}
			set
			{
				// Assigning null makes the next read rebuild the filter from the list's default.
				customFilter = value;
			}
		}

		public string SelectedReferenceTable
		{
			get;
			private set;
		}

		public string SelectedReferenceNaturalKey
		{
			get;
			private set;
		}

		public string[] AllowedTableReferences
		{
			get;
			private set;
		}

		public Dictionary<string, object> Arguments
		{
			get;
			private set;
		}

		public string Function
		{
			get;
			private set;
		}

		public virtual string WebUrl
		{
			get
			{
				// No web address by default; derived panels override this to provide one.
				return null;
			}
		}

		public virtual int FetchCount
		{
			get
			{
				// Passed to FetchMulti by ExecuteSearch as its row count argument; derived panels
				// override it to change that value.
				return Lookups.EmbeddedDataReader.ReadInt32(9080);
			}
		}

		public ListBase<C, E, F, EF, R> SearchList
		{
			get
			{
				// The list is created on first access and wired to this panel's selection and
				// title handlers at that moment only, so each list instance is subscribed once.
				if (searchList == null)
				{
					searchList = new LB();
					searchList.ItemSelected += new ItemSelectedEventHandler<E>(searchList_ItemSelected);
					searchList.TitleChanged += new TitleChangedEventHandler(searchList_TitleChanged);
				}

				return searchList;
			}
		}

		private void searchList_TitleChanged(object sender, TitleChangedEventArgs e)
		{
			// A title change in the list is re-raised as this panel's TitleChanged, since Title
			// reads the list's title.
			RefreshTitle();
		}

		private void searchList_ItemSelected(object sender, ItemSelectedEventArgs<E> e)
		{
			// The natural key is only worked out when someone listens for ItemSelected.
			if (ItemSelected != null)
			{
				string naturalKey = null;

				// A null item leaves the natural key null; the event is still raised with a null
				// item and key.
				if (e.Item != null)
				{
					// When the NK collection has the count read from the stored table, the key is
					// the value of the NK field at a stored index, converted to a string; any
					// other count reads the factory's NaturalKeyField as a string instead.
					if (Factory.EntityFields.NK.Count == Lookups.EmbeddedDataReader.ReadInt32(9084))
					{
						EntityField naturalKeyField = Factory.EntityFields.NK[Lookups.EmbeddedDataReader.ReadInt32(9088)];
						naturalKey = DataUtility.ConvertToString(e.Item.GetField(naturalKeyField));
					}
					else
					{
						naturalKey = DataUtility.ConvertToString(e.Item.GetField<string>(Factory.EntityFields.NaturalKeyField));
					}
				}

				FireItemSelectedEvent((IEntity)e.Item, naturalKey);
			}
		}

		protected void FireItemSelectedEvent(IEntity item, string naturalKey)
		{
			// Derived panels can call this directly with any entity; nothing is built when no one
			// listens.
			if (ItemSelected != null)
			{
				string tableShortKey = null;

				if (item != null)
				{
					// The table short key comes from the item's own factory, not this panel's, so
					// an item of another entity type reports its own table; a null item gives a
					// null key.
					tableShortKey = item.Factory.EntityFields.TableShortKey;
				}

				// A fresh automatic GlobalState is made for each event and used both as the owner
				// and to get the execution options passed along.
				GlobalState owner = GlobalState.ForAuto();
				ItemSelected(this, new SearchItemSelectedEventArgs(owner, ProducerExecutionOptions.GetExecutionOptions(owner, null), item, tableShortKey, naturalKey));
			}
		}

		public virtual List<EntityField> GetDefaultFields()
		{
			// Casts each field of the cell definitions to EntityField and returns them as a new
			// list; ExecuteSearch takes its select fields from the search list's GetDefaultFields
			// instead.
			return CellDefinitions.GetFields().Select(column => (EntityField)column).ToList();
		}

		public void SetDataSource(FilterObject customFilter, string selectedReferenceTable, string selectedReferenceNaturalKey, string[] allowedTableReferences, Dictionary<string, object> arguments)
		{
			try
			{
				// Filter rule: a given filter is merged with the list's default when one exists,
				// else cloned; without a given filter the default is cloned; with neither, the
				// stored filter becomes null and ExecuteSearch starts from an empty one.
				if (customFilter != null)
				{
					if (SearchList.DefaultFilterObject != null)
					{
						this.customFilter = FilterObject.Merge(SearchList.DefaultFilterObject, customFilter);
					}
					else
					{
						this.customFilter = customFilter.Clone();
					}
				}
				else if (SearchList.DefaultFilterObject != null)
				{
					this.customFilter = SearchList.DefaultFilterObject.Clone();
				}
				else
				{
					this.customFilter = null;
				}

				// The reference table and natural key are read later by DeterminePreFilledFields
				// to fill the matching natural key control.
				SelectedReferenceTable = selectedReferenceTable;
				SelectedReferenceNaturalKey = selectedReferenceNaturalKey;
				AllowedTableReferences = allowedTableReferences;
				Arguments = arguments;

				// Sets the data source flag from a stored value, raises DataSourceChanged, then
				// refreshes the title, in that order.
				datasourceChanged = Lookups.EmbeddedDataReader.ReadInt32(9092) != 0;
				OnDataSourceChanged();
				RefreshTitle();

				// Only an active panel reruns Activate here, so a new data source takes effect at
				// once for a panel that is already shown.
				if (isActivated)
				{
					Activate();
				}
			}
			catch (Exception ex)
			{
				// Errors go to the shared unexpected-exception handler instead of reaching the
				// caller; both flags passed to it come from the stored table.
				UtilityBase.Current.HandleUnexpectedException(ex, Lookups.EmbeddedDataReader.ReadInt32(9096) != 0, (string)null, Lookups.EmbeddedDataReader.ReadInt32(9100) != 0, null);
			}
		}

		public F Factory
		{
			get
			{
				// Created on first use and kept, so all lookups of entity fields in this panel go
				// through one factory instance.
				if (factory == null)
				{
					factory = new F();
				}

				return factory;
			}
		}

		public object DataItem
		{
			get
			{
				// Exposes the arguments dictionary given to SetDataSource, or null after disposal.
				return Arguments;
			}
		}

		protected virtual FilterObject ConvertDataItemToEntity(object dataItem)
		{
			// Base panels convert nothing and return null; derived panels override this to map a
			// data item to a filter.
			return null;
		}

		public ToolStripButtonCollection CustomToolStripButtons
		{
			get
			{
				return customToolStripButtons;
			}
		}

		public UserControl GridPanelControl
		{
			get
			{
				return gridPanelControl;
			}
			set
			{
				gridPanelControl = value;
			}
		}

		public Panel SearchListPanel
		{
			get
			{
				return searchListPanel;
			}
			set
			{
				searchListPanel = value;
			}
		}

		protected virtual void InitializeDocument()
		{
		}

		private void RegisterEventHandler(Action add, Action remove = null)
		{
			// The add action runs immediately; the remove action is only stored, to be called by
			// Dispose. Passing null for either skips that half.
			if (add != null)
			{
				add();
			}

			if (remove != null)
			{
				actionsToCallOnDispose.Add(remove);
			}
		}

		private void searchControl_TextChanged(object sender, EventArgs e)
		{
		}

		private void searchButton_Click(object sender, EventArgs e)
		{
			try
			{
				// A click doesn't search at once but goes through WaitForApplyFilter, so several
				// clicks within the delay end in one search.
				WaitForApplyFilter();
			}
			catch (Exception ex)
			{
				UtilityBase.Current.HandleUnexpectedException(ex, Lookups.EmbeddedDataReader.ReadInt32(9984) != 0, (string)null, Lookups.EmbeddedDataReader.ReadInt32(9988) != 0, null);
			}
		}

		public virtual void DeterminePreFilledFields()
		{
			try
			{
				// Prefills only when a reference table was selected, this panel's table short keys
				// contain it and the factory's NK has the count read from the stored table; the
				// selected natural key then goes into the control of the NK field at a stored
				// index through SetSearchControlValue.
				if (!string.IsNullOrEmpty(SelectedReferenceTable)
					&& TableShortKeys.Contains(SelectedReferenceTable)
					&& Factory.EntityFields.NK.Count == Lookups.EmbeddedDataReader.ReadInt32(9992))
				{
					SetSearchControlValue(Factory.EntityFields.NK[Lookups.EmbeddedDataReader.ReadInt32(9996)], SelectedReferenceNaturalKey, null);
				}
			}
			catch (Exception ex)
			{
				UtilityBase.Current.HandleUnexpectedException(ex, Lookups.EmbeddedDataReader.ReadInt32(10000) != 0, (string)null, Lookups.EmbeddedDataReader.ReadInt32(10004) != 0, null);
			}
		}

		/// <summary>
		/// Tells whether the display control matches one of the display control names stored under the given ids.
		/// </summary>
		private static bool IsDisplayControl(string displayControl, params int[] displayControlIds)
		{
			// A null display control never matches. Each id is looked up in the embedded string
			// table and compared with string.Equals, which is ordinal and case-sensitive; the
			// first match returns true.
			if (displayControl == null)
			{
				return false;
			}

			foreach (int displayControlId in displayControlIds)
			{
				if (string.Equals(displayControl, Lookups.EmbeddedStringReader.ReadString(displayControlId)))
				{
					return true;
				}
			}

			return false;
		}

		public void SetSearchControlValue(EntityField entityField, object val, string name = null)
		{
			// An entity field takes precedence over the name: its FieldName is used whenever
			// entityField is not null, and name only counts when it is null.
			string controlName = name;

			if (entityField != null)
			{
				controlName = entityField.FieldName;
			}

			// Only the first field whose Name matches is set; the return after the branches ends
			// the whole walk, and a name that matches nothing leaves every control unchanged.
			foreach (SearchGroupDefinition group in CellDefinitions.Values)
			{
				foreach (SearchColumnDefinition column in group)
				{
					foreach (SearchFieldDefinition field in column.Values)
					{
						if (!string.Equals(field.Name, controlName))
						{
							continue;
						}

						string displayControl = field.DisplayControl;

						// Each branch casts the field's control to the type its display control
						// implies and skips silently when that cast gives null.
						if (IsDisplayControl(displayControl, 2528))
						{
							AdvancedTextBox textBox = field.Control as AdvancedTextBox;
							if (textBox != null)
							{
								textBox.Text = DataUtility.ConvertToString(val);
							}
						}
						else if (IsDisplayControl(displayControl, 2537))
						{
							TextWithButton textWithButton = field.Control as TextWithButton;
							// The text box sits inside a TableLayoutPanel at stored child indexes;
							// the panel, its child count and the child's type are all checked
							// before the text is set.
							TableLayoutPanel layoutPanel = textWithButton.Controls[Lookups.EmbeddedDataReader.ReadInt32(10068)] as TableLayoutPanel;

							if (layoutPanel != null
								&& layoutPanel.Controls.Count > Lookups.EmbeddedDataReader.ReadInt32(10072)
								&& layoutPanel.Controls[Lookups.EmbeddedDataReader.ReadInt32(10076)] as AdvancedTextBox != null)
							{
								AdvancedTextBox textBox = layoutPanel.Controls[Lookups.EmbeddedDataReader.ReadInt32(10080)] as AdvancedTextBox;
								if (textBox != null)
								{
									textBox.Text = DataUtility.ConvertToString(val);
									// ExecuteLostFocus and Validate run right after the text is
									// set, so the control's own lost-focus handling and validation
									// see the new value.
									textWithButton.ExecuteLostFocus();
									textWithButton.Validate();
								}
							}
						}
						else if (IsDisplayControl(displayControl, 13903))
						{
							AdvancedRichTextBox richTextBox = field.Control as AdvancedRichTextBox;
							if (richTextBox != null)
							{
								richTextBox.Text = DataUtility.ConvertToString(val);
							}
						}
						else if (IsDisplayControl(displayControl, 2632, 2650, 2641))
						{
							NullableDateTimePicker dateTimePicker = field.Control as NullableDateTimePicker;
							if (dateTimePicker != null)
							{
								// A null value clears the picker; anything else goes through
								// DataUtility.ConvertToDateTime.
								if (val == null)
								{
									dateTimePicker.Value = null;
								}
								else
								{
									dateTimePicker.Value = DataUtility.ConvertToDateTime(val);
								}
							}
						}
						else if (IsDisplayControl(displayControl, 2478, 2495))
						{
							NullableComboBox comboBox = field.Control as NullableComboBox;
							if (comboBox != null)
							{
								// The combo box receives the raw value with no conversion, so it
								// is matched against the items' value member as it is.
								comboBox.SelectedValue = val;
							}
						}
						else if (IsDisplayControl(displayControl, 2450))
						{
							CheckBox checkBox = field.Control as CheckBox;
							if (checkBox != null)
							{
								// A value that converts to null falls back to a default read from
								// the stored table.
								checkBox.Checked = DataUtility.ConvertToBoolean(val).GetValueOrDefault(Lookups.EmbeddedDataReader.ReadInt32(10084) != 0);
							}
						}
						else if (IsDisplayControl(displayControl, 2566, 2596, 2617))
						{
							NullableNumericUpDown numericUpDown = field.Control as NullableNumericUpDown;
							if (numericUpDown != null)
							{
								numericUpDown.Value = DataUtility.ConvertToDecimal(val);
							}
						}
						else if (IsDisplayControl(displayControl, 14016))
						{
							// This display control kind takes any Control and sets only its Text.
							Control control = field.Control;
							if (control != null)
							{
								control.Text = DataUtility.ConvertToString(val);
							}
						}
						else
						{
							// Any other display control is an error; the message names the panel
							// type, the control name and the column's display control.
							throw new Exception(string.Format(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_unknown_displaycontrol_on_detailspanebase, this.GetType().ToString(), controlName, field.DatabaseColumn.DisplayControl));
						}

						return;
					}
				}
			}
		}

		public object GetSearchControlValue(EntityField entityField, string name = null)
		{
			// Same name rule as SetSearchControlValue: a non-null entity field's FieldName
			// replaces the given name.
			string controlName = name;

			if (entityField != null)
			{
				controlName = entityField.FieldName;
			}

			foreach (SearchGroupDefinition group in CellDefinitions.Values)
			{
				foreach (SearchColumnDefinition column in group)
				{
					foreach (SearchFieldDefinition field in column.Values)
					{
						// Returns from the first field whose Name matches: its control's value, or
						// null when the control is absent or of another type; a name that matches
						// no field also gives null.
						if (!string.Equals(field.Name, controlName))
						{
							continue;
						}

						string displayControl = field.DisplayControl;

						// Six display control ids are read as a plain AdvancedTextBox's text, more
						// than the one id SetSearchControlValue writes as a plain text box.
						if (IsDisplayControl(displayControl, 2467, 13957, 13991, 13931, 13950, 2528))
						{
							AdvancedTextBox textBox = field.Control as AdvancedTextBox;
							if (textBox != null)
							{
								return textBox.Text;
							}
						}
						else if (IsDisplayControl(displayControl, 13920))
						{
							// This kind keeps its text box inside a Panel at stored child indexes,
							// checked for count and type before reading.
							Panel panel = field.Control as Panel;

							if (panel != null
								&& panel.Controls.Count > Lookups.EmbeddedDataReader.ReadInt32(10184)
								&& panel.Controls[Lookups.EmbeddedDataReader.ReadInt32(10188)] as AdvancedTextBox != null)
							{
								AdvancedTextBox textBox = panel.Controls[Lookups.EmbeddedDataReader.ReadInt32(10192)] as AdvancedTextBox;
								if (textBox != null)
								{
									return textBox.Text;
								}
							}
						}
						else if (IsDisplayControl(displayControl, 2537))
						{
							TextWithButton textWithButton = field.Control as TextWithButton;
							// Same nested TableLayoutPanel lookup as in SetSearchControlValue.
							TableLayoutPanel layoutPanel = textWithButton.Controls[Lookups.EmbeddedDataReader.ReadInt32(10196)] as TableLayoutPanel;

							if (layoutPanel != null
								&& layoutPanel.Controls.Count > Lookups.EmbeddedDataReader.ReadInt32(10200)
								&& layoutPanel.Controls[Lookups.EmbeddedDataReader.ReadInt32(10204)] as AdvancedTextBox != null)
							{
								AdvancedTextBox textBox = layoutPanel.Controls[Lookups.EmbeddedDataReader.ReadInt32(10208)] as AdvancedTextBox;
								if (textBox != null)
								{
									return textBox.Text;
								}
							}
						}
						else if (IsDisplayControl(displayControl, 13903))
						{
							AdvancedRichTextBox richTextBox = field.Control as AdvancedRichTextBox;
							if (richTextBox != null)
							{
								return richTextBox.Text;
							}
						}
						else if (IsDisplayControl(displayControl, 2632, 2650, 2641))
						{
							NullableDateTimePicker dateTimePicker = field.Control as NullableDateTimePicker;
							if (dateTimePicker != null)
							{
								// The picker's Value can be null when no date is set, and that
								// null is returned as it is.
								return dateTimePicker.Value;
							}
						}
						else if (IsDisplayControl(displayControl, 2478, 2495))
						{
							NullableComboBox comboBox = field.Control as NullableComboBox;
							if (comboBox != null)
							{
								return comboBox.SelectedValue;
							}
						}
						else if (IsDisplayControl(displayControl, 2450))
						{
							CheckBox checkBox = field.Control as CheckBox;
							if (checkBox != null)
							{
								// The checked state is returned boxed as a bool.
								return checkBox.Checked;
							}
						}
						else if (IsDisplayControl(displayControl, 2566, 2579, 2617, 2596))
						{
							NullableNumericUpDown numericUpDown = field.Control as NullableNumericUpDown;
							if (numericUpDown != null)
							{
								return numericUpDown.Value;
							}
						}
						else if (IsDisplayControl(displayControl, 14016))
						{
							Control control = field.Control;
							if (control != null)
							{
								return control.Text;
							}
						}
						else
						{
							// Unknown display controls throw; this message uses the column's Name
							// where the setter uses the control name.
							throw new Exception(string.Format(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_unknown_displaycontrol_on_detailspanebase, this.GetType().ToString(), field.DatabaseColumn.Name, field.DatabaseColumn.DisplayControl));
						}

						return null;
					}
				}
			}

			return null;
		}

		private NullableComboBox CreatePicklistControl(SearchFieldDefinition cellDefinition)
		{
			// Builds a combo box with layout and autocomplete settings from the stored table, then
			// fills its list through RefreshPicklistDatasource before returning it.
			NullableComboBox comboBox = new NullableComboBox();
			comboBox.Anchor = (AnchorStyles)Lookups.EmbeddedDataReader.ReadInt32(10216);
			comboBox.Margin = new Padding(Lookups.EmbeddedDataReader.ReadInt32(10220), Lookups.EmbeddedDataReader.ReadInt32(10224), Lookups.EmbeddedDataReader.ReadInt32(10228), Lookups.EmbeddedDataReader.ReadInt32(10232));
			comboBox.AutoCompleteMode = (AutoCompleteMode)Lookups.EmbeddedDataReader.ReadInt32(10236);
			comboBox.AutoCompleteSource = (AutoCompleteSource)Lookups.EmbeddedDataReader.ReadInt32(10240);
			comboBox.FormattingEnabled = Lookups.EmbeddedDataReader.ReadInt32(10244) != 0;
			comboBox.ShowNullableItem = Lookups.EmbeddedDataReader.ReadInt32(10248) != 0;

			RefreshPicklistDatasource(cellDefinition, comboBox);

			return comboBox;
		}

		private void RefreshPicklistDatasource(SearchFieldDefinition cellDefinition, NullableComboBox comboBox)
		{
			// The options are cast with as; both branches below read them, so a picklist field
			// needs PicklistOptions.
			PicklistOptions options = cellDefinition.ControlOptions as PicklistOptions;

			// A GetDataSource callback takes precedence over a factory: its items are bound
			// directly, and ValueMember falls back to DisplayMember when none is given, so the
			// displayed text then doubles as the value.
			if (cellDefinition.GetDataSource != null)
			{
				IEnumerable<object> dataSource = cellDefinition.GetDataSource();
				comboBox.DataSource = dataSource;
				comboBox.DisplayMember = options.DisplayMember;

				if (string.IsNullOrEmpty(options.ValueMember))
				{
					comboBox.ValueMember = options.DisplayMember;
					return;
				}

				comboBox.ValueMember = options.ValueMember;
				return;
			}

			// With neither a callback nor a factory the combo box keeps whatever data source it
			// already had.
			if (options.Factory != null)
			{
				// Factory-backed picklists need a ValueField; when DisplayField is not set the
				// value field is shown as well.
				if (options.ValueField == null)
				{
					throw new ArgumentNullException(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_details_edit_base_picklist_requires_value_field);
				}

				EntityField displayField = null;

				if (options.DisplayField != null)
				{
					displayField = options.DisplayField;
				}
				else
				{
					displayField = options.ValueField;
				}

				FilterObject filterObject = null;

				// A filter from the GetFilterObject callback is used when it returns one, else an
				// empty filter.
				if (options.GetFilterObject != null)
				{
					filterObject = options.GetFilterObject(this, new GetFilterObjectEventArgs(this, cellDefinition.DatabaseColumn, cellDefinition.Name));
				}

				if (filterObject == null)
				{
					filterObject = new FilterObject();
				}

				// When the filter lists no select fields, only the primary key, the display field
				// and, if different, the value field are fetched. Example: display equal to value
				// gives two select fields; select fields set by the callback are kept as they are.
				if (filterObject.SelectFields == null || filterObject.SelectFields.Count == 0)
				{
					List<EntityField> selectFields = new List<EntityField>();
					selectFields.Add(options.Factory.EntityFields.PK);
					selectFields.Add(displayField);

					if (displayField != options.ValueField)
					{
						selectFields.Add(options.ValueField);
					}

					filterObject.SelectFields = selectFields;
				}

				// Fetch flags and count come from the stored table; an item with null value and
				// null display is then inserted at a stored index, so the list also offers an
				// entry with no value.
				IEntityCollection items = options.Factory.FetchMulti(filterObject, Lookups.EmbeddedDataReader.ReadInt32(10252) != 0, Lookups.EmbeddedDataReader.ReadInt32(10256), Lookups.EmbeddedDataReader.ReadInt32(10260) != 0);
				items.InsertEmptyItem(Lookups.EmbeddedDataReader.ReadInt32(10264), options.ValueField.Name, null, displayField.FieldName, null);

				comboBox.DataSource = items;
				// Binds the fetched items, showing the display field's FieldName and using the
				// value field's Name as value.
				comboBox.AllowNonExistingItemText = Lookups.EmbeddedDataReader.ReadInt32(10268) != 0;
				comboBox.DisplayMember = displayField.FieldName;
				comboBox.ValueMember = options.ValueField.Name;
			}
		}

		public static CheckBox CreateCheckBoxControl()
		{
			// The static control factories keep no panel state; each returns a new control with
			// anchor, margin and other settings read from the stored table.
			CheckBox checkBox = new CheckBox();
			checkBox.Anchor = (AnchorStyles)Lookups.EmbeddedDataReader.ReadInt32(10272);
			checkBox.UseVisualStyleBackColor = Lookups.EmbeddedDataReader.ReadInt32(10276) != 0;
			checkBox.Margin = new Padding(Lookups.EmbeddedDataReader.ReadInt32(10280), Lookups.EmbeddedDataReader.ReadInt32(10284), Lookups.EmbeddedDataReader.ReadInt32(10288), Lookups.EmbeddedDataReader.ReadInt32(10292));
			return checkBox;
		}

		public static NullableDateTimePicker CreateTimeControl()
		{
			// The three date and time factories differ only in the stored values and format string
			// ids they read; each returns a new picker not yet bound to a field.
			NullableDateTimePicker dateTimePicker = new NullableDateTimePicker();
			dateTimePicker.Anchor = (AnchorStyles)Lookups.EmbeddedDataReader.ReadInt32(10296);
			dateTimePicker.Width = Lookups.EmbeddedDataReader.ReadInt32(10300);
			dateTimePicker.Margin = new Padding(Lookups.EmbeddedDataReader.ReadInt32(10304), Lookups.EmbeddedDataReader.ReadInt32(10308), Lookups.EmbeddedDataReader.ReadInt32(10312), Lookups.EmbeddedDataReader.ReadInt32(10316));
			dateTimePicker.Format = (DateTimePickerFormat)Lookups.EmbeddedDataReader.ReadInt32(10320);
			dateTimePicker.CustomFormat = Lookups.EmbeddedStringReader.ReadString(2757);
			dateTimePicker.ShowCheckBox = Lookups.EmbeddedDataReader.ReadInt32(10324) != 0;
			dateTimePicker.ShowWeekNumbers = Lookups.EmbeddedDataReader.ReadInt32(10328) != 0;
			return dateTimePicker;
		}

		public static NullableDateTimePicker CreateDateTimeControl()
		{
			NullableDateTimePicker dateTimePicker = new NullableDateTimePicker();
			dateTimePicker.Anchor = (AnchorStyles)Lookups.EmbeddedDataReader.ReadInt32(10332);
			dateTimePicker.Width = Lookups.EmbeddedDataReader.ReadInt32(10336);
			dateTimePicker.Margin = new Padding(Lookups.EmbeddedDataReader.ReadInt32(10340), Lookups.EmbeddedDataReader.ReadInt32(10344), Lookups.EmbeddedDataReader.ReadInt32(10348), Lookups.EmbeddedDataReader.ReadInt32(10352));
			dateTimePicker.Format = (DateTimePickerFormat)Lookups.EmbeddedDataReader.ReadInt32(10356);
			dateTimePicker.CustomFormat = Lookups.EmbeddedStringReader.ReadString(2774);
			dateTimePicker.ShowCheckBox = Lookups.EmbeddedDataReader.ReadInt32(10360) != 0;
			dateTimePicker.ShowWeekNumbers = Lookups.EmbeddedDataReader.ReadInt32(10364) != 0;
			return dateTimePicker;
		}

		public static NullableDateTimePicker CreateDateControl()
		{
			NullableDateTimePicker dateTimePicker = new NullableDateTimePicker();
			dateTimePicker.Anchor = (AnchorStyles)Lookups.EmbeddedDataReader.ReadInt32(10368);
			dateTimePicker.Width = Lookups.EmbeddedDataReader.ReadInt32(10372);
			dateTimePicker.Margin = new Padding(Lookups.EmbeddedDataReader.ReadInt32(10376), Lookups.EmbeddedDataReader.ReadInt32(10380), Lookups.EmbeddedDataReader.ReadInt32(10384), Lookups.EmbeddedDataReader.ReadInt32(10388));
			dateTimePicker.Format = (DateTimePickerFormat)Lookups.EmbeddedDataReader.ReadInt32(10392);
			dateTimePicker.CustomFormat = Lookups.EmbeddedStringReader.ReadString(2813);
			dateTimePicker.ShowCheckBox = Lookups.EmbeddedDataReader.ReadInt32(10396) != 0;
			dateTimePicker.ShowWeekNumbers = Lookups.EmbeddedDataReader.ReadInt32(10400) != 0;
			return dateTimePicker;
		}

		private void TraceStep(string step)
		{
			// Writes one trace line built from a stored format string with the current time, this
			// control's Name and the step text; the search timing steps below log through it.
			Trace.WriteLine(string.Format(Lookups.EmbeddedStringReader.ReadString(14755), DateTime.Now.ToString(Lookups.EmbeddedStringReader.ReadString(14786)), this.Name, step));
		}

		public void WaitForApplyFilter()
		{
			try
			{
				// Each call moves the deadline to now plus a stored number of seconds, so a burst
				// of calls keeps extending the wait and ends in one search after the last call.
				startApplyAfter = DateTime.Now.AddSeconds(Lookups.EmbeddedDataReader.ReadDouble(10404));

				// A running waiting worker picks up the new deadline when its sleep ends; without
				// a window handle nothing is started and the step is only traced.
				if (!waitForApplyBackgroundWorker.IsBusy && this.IsHandleCreated)
				{
					waitForApplyBackgroundWorker.RunWorkerAsync();
				}
				else
				{
					TraceStep(Lookups.EmbeddedStringReader.ReadString(14811));
				}
			}
			catch (Exception ex)
			{
				UtilityBase.Current.HandleUnexpectedException(ex, Lookups.EmbeddedDataReader.ReadInt32(10412) != 0, (string)null, Lookups.EmbeddedDataReader.ReadInt32(10416) != 0, null);
			}
		}

		private void ApplyFilter()
		{
			try
			{
				// If a search is already in progress, needsRefetch is set instead, so the running
				// fetch loop, or the worker's completion handler, makes one more pass.
				if (!applyFilterBackgroundWorker.IsBusy && this.IsHandleCreated)
				{
					// RunWorkerAsync raises DoWork on a thread-pool thread, and RunWorkerCompleted
					// runs back on the thread that started the worker.
					applyFilterBackgroundWorker.RunWorkerAsync();
				}
				else
				{
					TraceStep(Lookups.EmbeddedStringReader.ReadString(14884));
					needsRefetch = Lookups.EmbeddedDataReader.ReadInt32(10420) != 0;
				}
			}
			catch (Exception ex)
			{
				UtilityBase.Current.HandleUnexpectedException(ex, Lookups.EmbeddedDataReader.ReadInt32(10424) != 0, (string)null, Lookups.EmbeddedDataReader.ReadInt32(10428) != 0, null);
			}
		}

		private void applyFilterBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// After the worker ends, a pending refetch request starts ApplyFilter again, so a
			// search asked for while one ran isn't lost.
			TraceStep(Lookups.EmbeddedStringReader.ReadString(14915));

			if (needsRefetch)
			{
				ApplyFilter();
			}
		}

		private void applyFilterBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on the worker thread but hands FetchUntilCurrent to the UI thread with Invoke,
			// which blocks until it returns; the worker stays busy meanwhile, so ApplyFilter calls
			// in that time set needsRefetch instead.
			if (this.IsHandleCreated)
			{
				this.Invoke(new MethodInvoker(FetchUntilCurrent));
				return;
			}

			// Without a handle nothing is fetched; needsRefetch is set from a stored value for the
			// completion handler to check.
			needsRefetch = Lookups.EmbeddedDataReader.ReadInt32(10432) != 0;
		}

		private void FetchData()
		{
			try
			{
				// ExecuteSearch is queued with BeginInvoke rather than run directly, so it runs on
				// the UI thread after the current message is handled and FetchData returns right
				// away.
				this.BeginInvoke(new MethodInvoker(ExecuteSearch));
			}
			catch (Exception ex)
			{
				UtilityBase.Current.HandleUnexpectedException(ex, Lookups.EmbeddedDataReader.ReadInt32(10436) != 0, (string)null, Lookups.EmbeddedDataReader.ReadInt32(10440) != 0, null);
			}
		}

		private void waitForApplyBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The sleep is over: if the deadline has passed, the filter is applied; otherwise
			// another sleep round starts. Example: calls at time t and t+x with a delay of D
			// seconds give the deadline t+x+D, and the search starts at the first check after it.
			if (DateTime.Now > startApplyAfter)
			{
				TraceStep(Lookups.EmbeddedStringReader.ReadString(14954));
				ApplyFilter();
				return;
			}

			TraceStep(Lookups.EmbeddedStringReader.ReadString(15013));
			// Restarting from the completed handler is allowed because the worker is no longer
			// busy by then.
			waitForApplyBackgroundWorker.RunWorkerAsync();
		}

		private void waitForApplyBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			TraceStep(Lookups.EmbeddedStringReader.ReadString(15266));
			// Sleeps for a stored number of milliseconds on the worker thread, so the UI thread is
			// not blocked while waiting; the deadline itself is checked in the completed handler.
			Thread.Sleep(Lookups.EmbeddedDataReader.ReadInt32(10444));
		}

		private void DetailsSearch_HandleCreated(object sender, EventArgs e)
		{
		}

		private void CreateReportMenu(Tree<string, ReportingMenuItem> reportMenuItem, ToolStripDropDownItem button, string previousGroup)
		{
			// A separator goes in when this node's group differs from the previous sibling's
			// group; the first child gets none because previousGroup starts null.
			if (!string.IsNullOrEmpty(previousGroup) && previousGroup != reportMenuItem.Value.Group)
			{
				button.DropDownItems.Add(new ToolStripSeparator());
			}

			// A node without a value adds no menu item, and its children are added to the same
			// button.
			if (reportMenuItem.Value != null)
			{
				ToolStripDropDownItem menuItem = new ToolStripMenuItem(reportMenuItem.Value.Name);
				menuItem.ToolTipText = reportMenuItem.Value.Name;
				menuItem.Tag = reportMenuItem.Value;

				if (!string.IsNullOrEmpty(reportMenuItem.Value.IconUrl))
				{
					menuItem.Image = UtilityBase.Current.GetImageFromUrl(reportMenuItem.Value.IconUrl, Lookups.EmbeddedDataReader.ReadInt32(10448) != 0);
				}

				button.DropDownItems.Add(menuItem);
				// Later children are added under this new item, so the menus follow the tree's
				// nesting.
				button = menuItem;

				// Only entries that are not menus get a click handler; menu entries just hold
				// their submenus.
				if (!reportMenuItem.Value.IsMenu)
				{
					menuItem.Click += new EventHandler(reportButton_Click);
				}
			}

			string group = null;

			// Children are sorted by group, then by sorting order, so items of one group sit
			// together and separators fall only at group boundaries.
			foreach (Tree<string, ReportingMenuItem> child in reportMenuItem.Values.OrderBy(n => n.Value.Group).ThenBy(n => n.Value.SortingOrder))
			{
				CreateReportMenu(child, button, group);
				group = child.Value.Group;
			}
		}

		public T GetArgumentValue<T>(string key)
		{
			// A missing arguments dictionary or key gives default(T). A present value is cast
			// directly, so a value of another type throws InvalidCastException, and a stored null
			// read as a value type throws NullReferenceException.
			if (Arguments == null)
			{
				return default(T);
			}

			object value;

			if (!Arguments.TryGetValue(key, out value))
			{
				return default(T);
			}

			return (T)value;
		}

		private void reportButton_Click(object sender, EventArgs e)
		{
			try
			{
				// Opens the report held in the menu item's Tag for the list's selected row, which
				// is null when nothing is selected or no list exists yet.
				ToolStripMenuItem menuItem = sender as ToolStripMenuItem;

				if (menuItem != null)
				{
					ReportingMenuItem reportingMenuItem = menuItem.Tag as ReportingMenuItem;

					if (reportingMenuItem != null)
					{
						UtilityBase.Current.OpenReport(reportingMenuItem, (IEntity)SelectedRow);
					}
				}
			}
			catch (Exception ex)
			{
				UtilityBase.Current.HandleUnexpectedException(ex, Lookups.EmbeddedDataReader.ReadInt32(10452) != 0, (string)null, Lookups.EmbeddedDataReader.ReadInt32(10456) != 0, null);
			}
		}

		protected void RefreshTitle()
		{
			try
			{
				// Listeners read the new title through the panel passed in the event args;
				// exceptions they throw go to the shared handler.
				if (TitleChanged != null)
				{
					TitleChanged(this, new TitleChangedEventArgs(this));
				}
			}
			catch (Exception ex)
			{
				UtilityBase.Current.HandleUnexpectedException(ex, Lookups.EmbeddedDataReader.ReadInt32(10460) != 0, (string)null, Lookups.EmbeddedDataReader.ReadInt32(10464) != 0, null);
			}
		}

		private void OnDataSourceChanged()
		{
			try
			{
				// Exceptions from DataSourceChanged listeners are handled here, so Dispose and
				// SetDataSource continue after a failing listener.
				if (DataSourceChanged != null)
				{
					DataSourceChanged(this, EventArgs.Empty);
				}
			}
			catch (Exception ex)
			{
				UtilityBase.Current.HandleUnexpectedException(ex, Lookups.EmbeddedDataReader.ReadInt32(10468) != 0, (string)null, Lookups.EmbeddedDataReader.ReadInt32(10472) != 0, null);
			}
		}

		protected FilterObject GetFilterObjectForSubquery(EntityField sourceRelationField, EntityFieldCollection targetEntityFields, EntityField targetRelationField, EntityField targetSearchField, string controlName)
		{
			// Reads the named control's value; anything but a non-empty string returns null,
			// meaning no extra filter.
			string searchValue = GetSearchControlValue(null, controlName) as string;

			if (!string.IsNullOrEmpty(searchValue))
			{
				FilterObject filterObject = new FilterObject();

				List<EntityField> selectFields = new List<EntityField>();
				selectFields.Add(targetRelationField);

				SubFilterObject subFilterObject = new SubFilterObject(targetEntityFields, selectFields);

				// The text is split on a stored separator character; each part, passed through a
				// stored format string, becomes a condition on the target search field in a sub
				// filter that selects only the target relation field. Example: two parts give two
				// sub filter conditions.
				foreach (string part in searchValue.Split(new char[] { (char)Lookups.EmbeddedDataReader.ReadInt32(10484) }))
				{
					subFilterObject.Add(targetSearchField, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10492), string.Format(Lookups.EmbeddedStringReader.ReadString(15654), part), null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10496), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10500));
				}

				// The source relation field is then compared against the sub filter's results with
				// a stored operator.
				filterObject.AddWithSubFilter(sourceRelationField, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10508), subFilterObject, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10512));

				return filterObject;
			}

			return null;
		}

		public virtual bool Deactivate()
		{
			try
			{
				// Removes this panel's tool strip from the manager's default tool strip panel when
				// the manager, that panel and the strip all exist.
				if (documentManager != null && documentManager.DefaultToolStripPanel != null && toolStrip != null)
				{
					documentManager.DefaultToolStripPanel.Controls.Remove(toolStrip);
				}

				// Sets the active flag from a stored value; SetDataSource and RefreshContent read
				// it to decide whether to rerun Activate.
				isActivated = Lookups.EmbeddedDataReader.ReadInt32(10520) != 0;
				SearchList.Deactivate();
			}
			catch (Exception ex)
			{
				UtilityBase.Current.HandleUnexpectedException(ex, Lookups.EmbeddedDataReader.ReadInt32(10524) != 0, (string)null, Lookups.EmbeddedDataReader.ReadInt32(10528) != 0, null);
			}

			// The return value comes from the stored table, also after an exception was handled.
			return Lookups.EmbeddedDataReader.ReadInt32(10532) != 0;
		}

		public virtual void Initialize(IDocumentManager documentManager)
		{
			try
			{
				// The manager is kept for Deactivate and the DocumentManager property and passed
				// on to the list, which is created here if needed.
				this.documentManager = documentManager;
				SearchList.Initialize(documentManager);
			}
			catch (Exception ex)
			{
				UtilityBase.Current.HandleUnexpectedException(ex, Lookups.EmbeddedDataReader.ReadInt32(10536) != 0, (string)null, Lookups.EmbeddedDataReader.ReadInt32(10540) != 0, null);
			}
		}

		protected IDocumentManager DocumentManager
		{
			get
			{
				return documentManager;
			}
		}

		public void RefreshContent()
		{
			try
			{
				// Same steps as the end of SetDataSource: set the flag, raise DataSourceChanged
				// and rerun Activate on an active panel, but without refreshing the title.
				datasourceChanged = Lookups.EmbeddedDataReader.ReadInt32(10544) != 0;
				OnDataSourceChanged();

				if (isActivated)
				{
					Activate();
				}
			}
			catch (Exception ex)
			{
				UtilityBase.Current.HandleUnexpectedException(ex, Lookups.EmbeddedDataReader.ReadInt32(10548) != 0, (string)null, Lookups.EmbeddedDataReader.ReadInt32(10552) != 0, null);
			}
		}

		public virtual string HelpTopic
		{
			get
			{
				return null;
			}
		}

		public virtual Image IconMedium
		{
			get
			{
				return null;
			}
		}

		public virtual Image IconLarge
		{
			get
			{
				return null;
			}
		}

		public virtual string Title
		{
			get
			{
				// Goes through the SearchList property, so reading Title creates the search list
				// if it doesn't exist yet.
				if (SearchList != null)
				{
					return SearchList.Title;
				}

				return ((DataContextBase)Draritix.Producer.Data.DataContext.Current).GetTranslation(Factory.EntityFields.LabelSingular);
			}
		}

		public virtual bool IsEditControl
		{
			get
			{
				// Whether this panel counts as an edit control comes from the stored table;
				// derived panels can override it.
				return Lookups.EmbeddedDataReader.ReadInt32(10556) != 0;
			}
		}

		public List<string> GetKeywords()
		{
			// A new, empty list on each call.
			return new List<string>();
		}

		IFactory ISearchPanelBase.Factory
		{
			get
			{
				// Exposes the typed factory through the untyped interface.
				return (IFactory)Factory;
			}
		}

		public int RowCount
		{
			get
			{
				// Reads the field, not the property, so asking for the count doesn't create the
				// list; without a list the count comes from the stored table.
				if (searchList != null)
				{
					return searchList.RowCount;
				}

				return Lookups.EmbeddedDataReader.ReadInt32(10560);
			}
		}

		public E SelectedRow
		{
			get
			{
				// Without a list the selection is default(E), which is null for this reference
				// type.
				if (searchList != null)
				{
					return searchList.SelectedRow;
				}

				return default(E);
			}
		}

		public C SelectedRows
		{
			get
			{
				// Without a list the selection is default(C), which is null.
				if (searchList != null)
				{
					return searchList.SelectedRows;
				}

				return default(C);
			}
		}

		IEntity ISearchPanelBase.SelectedRow
		{
			get
			{
				return (IEntity)SelectedRow;
			}
		}

		IEntityCollection ISearchPanelBase.SelectedRows
		{
			get
			{
				return (IEntityCollection)SelectedRows;
			}
		}

		private void FetchUntilCurrent()
		{
			do
			{
				// Each pass first sets needsRefetch from a stored value, then fetches with the
				// wait cursor shown; the loop repeats for as long as needsRefetch is set again
				// during a pass.
				needsRefetch = Lookups.EmbeddedDataReader.ReadInt32(10564) != 0;
				Cursor.Current = Cursors.WaitCursor;
				FetchData();
				Cursor.Current = Cursors.Default;

				if (needsRefetch)
				{
					TraceStep(Lookups.EmbeddedStringReader.ReadString(15299));
				}
			}
			while (needsRefetch);
		}

		private void ExecuteSearch()
		{
			// Starts from customFilter.Clone() when a custom filter is set, reading the field
			// directly so no default filter is built here; otherwise from a new empty filter.
			TraceStep(Lookups.EmbeddedStringReader.ReadString(15665));

			FilterObject filterObject;

			if (customFilter != null)
			{
				filterObject = customFilter.Clone();
			}
			else
			{
				filterObject = new FilterObject();
			}

			foreach (SearchGroupDefinition group in CellDefinitions.Values)
			{
				// Default groups with no columns are skipped, as are groups whose CheckGroupShow
				// callback returns false, so hidden groups add no conditions.
				if (group.IsDefault && group.Count == 0)
				{
					continue;
				}

				if (group.CheckGroupShow != null && !group.CheckGroupShow(this, new CheckSearchGroupShowEventArgs(this)))
				{
					continue;
				}

				foreach (SearchColumnDefinition column in group)
				{
					foreach (SearchFieldDefinition field in column.Values)
					{
						// A field with its own query callback supplies its filter through
						// OlderSearchFilters.ToFilterObject: conditions of the returned default
						// group are added one by one to the main filter, and each other group is
						// added as a cloned group. A null result adds nothing.
						if (field.GetCustomQueryObject != null)
						{
							GlobalState owner = GlobalState.ForAuto();
							FilterObject fieldFilterObject = OlderSearchFilters.ToFilterObject(field.GetCustomQueryObject(this, new GetQueryObjectEventArgs(owner, ProducerExecutionOptions.GetExecutionOptions(owner, null), this, field.DatabaseColumn, field.Name)));

							if (fieldFilterObject != null)
							{
								FilterGroup defaultGroup = fieldFilterObject.FilterGroups.Default;

								foreach (FilterGroup filterGroup in fieldFilterObject.FilterGroups)
								{
									if (object.ReferenceEquals(filterGroup, defaultGroup))
									{
										foreach (Filter filter in filterGroup.Filters)
										{
											filterObject.Add(filter);
										}

										continue;
									}

									filterObject.FilterGroups.Add(filterGroup.Clone());
								}
							}
						}
						else if (field.DatabaseColumn != null)
						{
							AddSearchFieldFilter(filterObject, field);
						}
					}
				}
			}

			// Select fields come from the list's default fields, replacing any set in the custom
			// filter.
			filterObject.SelectFields = SearchList.GetDefaultFields();

			// The fetch runs on the UI thread with FetchCount and stored flags; the result
			// replaces the list's data source along with Arguments, then NumberOfRecordsChanged
			// and the title event follow.
			C collection = Factory.FetchMulti(filterObject, Lookups.EmbeddedDataReader.ReadInt32(11032) != 0, FetchCount, Lookups.EmbeddedDataReader.ReadInt32(11036) != 0);
			SearchList.SetDataSource(collection, Arguments);

			if (NumberOfRecordsChanged != null)
			{
				NumberOfRecordsChanged(this, EventArgs.Empty);
			}

			RefreshTitle();
		}

		/// <summary>
		/// Adds the filters for the value entered in the control of a search field.
		/// </summary>
		private void AddSearchFieldFilter(FilterObject filterObject, SearchFieldDefinition field)
		{
			// One branch is picked by display control and returns after it, so each field adds
			// conditions from one control only; an empty value adds nothing.
			string displayControl = field.DisplayControl;

			// This text box kind adds its whole text as one condition, with no splitting.
			if (IsDisplayControl(displayControl, 14029))
			{
				AdvancedTextBox textBox = field.Control as AdvancedTextBox;

				if (textBox != null && !string.IsNullOrEmpty(textBox.Text))
				{
					filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10620), textBox.Text, null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10624), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10628));
				}

				return;
			}

			if (IsDisplayControl(displayControl, 2528))
			{
				AdvancedTextBox textBox = field.Control as AdvancedTextBox;

				if (textBox == null || string.IsNullOrEmpty(textBox.Text))
				{
					return;
				}

				// The text is split on a stored separator. When the split gives the stored part
				// count, field.Options picks one of two stored operators on the bare part, or by
				// default the part wrapped in the stored format string; any other count adds one
				// formatted condition per part.
				string[] parts = textBox.Text.Split(new char[] { (char)Lookups.EmbeddedDataReader.ReadInt32(10640) });

				if (parts.Count() == Lookups.EmbeddedDataReader.ReadInt32(10644))
				{
					if ((int)field.Options == Lookups.EmbeddedDataReader.ReadInt32(10648))
					{
						filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10652), parts[Lookups.EmbeddedDataReader.ReadInt32(10656)], null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10660), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10664));
						return;
					}

					if ((int)field.Options == Lookups.EmbeddedDataReader.ReadInt32(10668))
					{
						filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10672), parts[Lookups.EmbeddedDataReader.ReadInt32(10676)], null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10680), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10684));
						return;
					}

					filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10688), string.Format(Lookups.EmbeddedStringReader.ReadString(15654), parts[Lookups.EmbeddedDataReader.ReadInt32(10692)]), null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10696), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10700));
					return;
				}

				foreach (string part in parts)
				{
					filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10708), string.Format(Lookups.EmbeddedStringReader.ReadString(15654), part), null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10712), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10716));
				}

				return;
			}

			if (IsDisplayControl(displayControl, 2537))
			{
				TextWithButton textWithButton = field.Control as TextWithButton;
				// Same nested lookup of the text box as in SetSearchControlValue; a missing or
				// empty text box adds nothing.
				TableLayoutPanel layoutPanel = textWithButton.Controls[Lookups.EmbeddedDataReader.ReadInt32(10724)] as TableLayoutPanel;

				if (layoutPanel == null
					|| layoutPanel.Controls.Count <= Lookups.EmbeddedDataReader.ReadInt32(10728)
					|| layoutPanel.Controls[Lookups.EmbeddedDataReader.ReadInt32(10732)] as AdvancedTextBox == null)
				{
					return;
				}

				AdvancedTextBox textBox = layoutPanel.Controls[Lookups.EmbeddedDataReader.ReadInt32(10736)] as AdvancedTextBox;

				if (textBox == null || string.IsNullOrEmpty(textBox.Text))
				{
					return;
				}

				// Each part of the split text becomes its own formatted condition on the column.
				foreach (string part in textBox.Text.Split(new char[] { (char)Lookups.EmbeddedDataReader.ReadInt32(10748) }))
				{
					filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10756), string.Format(Lookups.EmbeddedStringReader.ReadString(15654), part), null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10760), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10764));
				}

				return;
			}

			if (IsDisplayControl(displayControl, 13903))
			{
				AdvancedRichTextBox richTextBox = field.Control as AdvancedRichTextBox;

				if (richTextBox == null || string.IsNullOrEmpty(richTextBox.Text))
				{
					return;
				}

				// Rich text is split and filtered the same way as the plain text box parts.
				foreach (string part in richTextBox.Text.Split(new char[] { (char)Lookups.EmbeddedDataReader.ReadInt32(10780) }))
				{
					filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10788), string.Format(Lookups.EmbeddedStringReader.ReadString(15654), part), null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10792), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10796));
				}

				return;
			}

			if (IsDisplayControl(displayControl, 2478, 2495))
			{
				NullableComboBox comboBox = field.Control as NullableComboBox;

				if (comboBox == null)
				{
					return;
				}

				PicklistOptions options = field.ControlOptions as PicklistOptions;

				// With no selected item and no exact match for the text, as judged by comparing
				// FindStringExact with a stored result, typed text is split and each part added as
				// a formatted condition, as for free text.
				if (comboBox.SelectedItem == null && comboBox.FindStringExact(comboBox.Text) == Lookups.EmbeddedDataReader.ReadInt32(10804))
				{
					if (string.IsNullOrEmpty(comboBox.Text))
					{
						return;
					}

					foreach (string part in comboBox.Text.Split(new char[] { (char)Lookups.EmbeddedDataReader.ReadInt32(10816) }))
					{
						filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10824), string.Format(Lookups.EmbeddedStringReader.ReadString(15654), part), null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10828), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10832));
					}

					return;
				}

				// A selected value that is not an empty string is filtered on directly; string
				// values use one of two stored operators depending on whether the column's display
				// control equals a stored name, and other values use a third.
				if (comboBox.SelectedValue != null)
				{
					if (!(comboBox.SelectedValue is string) || !string.IsNullOrEmpty((string)comboBox.SelectedValue))
					{
						if (comboBox.SelectedValue is string)
						{
							if (field.DatabaseColumn.DisplayControl == Lookups.EmbeddedStringReader.ReadString(2450))
							{
								filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10840), comboBox.SelectedValue, null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10844), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10848));
								return;
							}

							filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10852), comboBox.SelectedValue, null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10856), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10860));
							return;
						}

						filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10864), comboBox.SelectedValue, null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10868), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10872));
						return;
					}
				}

				// Otherwise the value comes from the item whose text matches exactly: an entity's
				// ValueField, or for other items the property named by PickListValueMember, read
				// by reflection.
				object item = comboBox.Items[comboBox.FindStringExact(comboBox.Text)];

				if (item == null)
				{
					return;
				}

				object value;
				IEntity entity = item as IEntity;

				if (entity != null)
				{
					value = entity.GetField(options.ValueField);
				}
				else
				{
					value = item.GetType().GetProperty(field.PickListValueMember).GetValue(item, null);
				}

				// A null or empty value found this way adds no condition.
				if (value == null || (value is string && string.IsNullOrEmpty((string)value)))
				{
					return;
				}

				// The operator is chosen by whether SelectedValue is a string, not by the type of
				// the value just found.
				if (comboBox.SelectedValue is string)
				{
					if (field.DatabaseColumn.DisplayControl == Lookups.EmbeddedStringReader.ReadString(2450))
					{
						filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10876), value, null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10880), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10884));
						return;
					}

					filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10888), value, null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10892), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10896));
					return;
				}

				filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10900), value, null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10904), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10908));
				return;
			}

			if (IsDisplayControl(displayControl, 2632, 2650, 2641))
			{
				NullableDateTimePicker dateTimePicker = field.Control as NullableDateTimePicker;

				// An absent or unset picker adds nothing; field.Options picks one of two stored
				// operators, else a third, for the date value.
				if (dateTimePicker == null || !dateTimePicker.Value.HasValue)
				{
					return;
				}

				if ((int)field.Options == Lookups.EmbeddedDataReader.ReadInt32(10912))
				{
					filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10916), dateTimePicker.Value, null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10920), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10924));
					return;
				}

				if ((int)field.Options == Lookups.EmbeddedDataReader.ReadInt32(10928))
				{
					filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10932), dateTimePicker.Value, null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10936), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10940));
					return;
				}

				filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10944), dateTimePicker.Value, null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10948), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10952));
				return;
			}

			if (IsDisplayControl(displayControl, 2566, 2617, 2596))
			{
				NullableNumericUpDown numericUpDown = field.Control as NullableNumericUpDown;

				// An unset number adds nothing; field.Options picks the operator the same way as
				// for dates.
				if (!numericUpDown.Value.HasValue)
				{
					return;
				}

				if ((int)field.Options == Lookups.EmbeddedDataReader.ReadInt32(10956))
				{
					filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10960), numericUpDown.Value, null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10964), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10968));
					return;
				}

				if ((int)field.Options == Lookups.EmbeddedDataReader.ReadInt32(10972))
				{
					filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10976), numericUpDown.Value, null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10980), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10984));
					return;
				}

				filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(10988), numericUpDown.Value, null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(10992), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(10996));
				return;
			}

			// Any other display control: non-empty text is split and each part added as a
			// formatted condition.
			if (!string.IsNullOrEmpty(field.Control.Text))
			{
				foreach (string part in field.Control.Text.Split(new char[] { (char)Lookups.EmbeddedDataReader.ReadInt32(11008) }))
				{
					filterObject.Add(field.DatabaseColumn, (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(11016), string.Format(Lookups.EmbeddedStringReader.ReadString(15654), part), null, (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(11020), (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(11024));
				}
			}
		}
	}
}
