/*
 * Shows a read-only grid that explains, for each tab of a summary dashboard, its visibility,
 * editability and reasoning, and can open the authorizations of each tab's functions. A caller
 * gives either unevaluated SummaryTabExplanation items through SetDataSource or finished rows
 * through SetRows, and either call also sets the window title. OnLoad then uses the given rows or
 * evaluates each explanation, binds the result to the grid and shows the visible and total counts
 * in the status bar. When authorizations are offered, the double-click, the split button, its
 * drop-down and the context menu all start from the active row's function codes and end in
 * showAuthorizationsForFunction. That method opens a function authorization summary form, or
 * explains in the status bar why it cannot.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Draritix.Basics;
using Draritix.Producer.Data;
using Translations = Draritix.Producer.Data.Translations;

namespace Draritix.Producer.Windows.Forms
{
/// <summary>
/// Displays an explanation form for the tabs of a summary dashboard.
/// </summary>
public class SummaryTabExplanationForm: AdvancedForm
{
	/// <summary>
	/// Constructs a summary tab explanation form.
	/// </summary>
	/// <param name="parentGlobalState">State of parent execution.</param>
	/// <param name="executionOptions">ResultWrapper execution options.</param>
	/// <param name="offerAuthorizations">Enables the authorizations button.</param>
	public SummaryTabExplanationForm( GlobalState parentGlobalState, ExecutionOptions executionOptions, bool offerAuthorizations )
		: base( parentGlobalState, executionOptions )
	{
		Translations
			translations =
				DataContext.
					Current.
					Translations;

		// Without a primary screen a 1280 by 800 area is assumed. The client size is capped at
		// 1200 by 600 or at the working area, so a 1024 by 768 area gives 1024 by 600.
		Rectangle screen = Screen.PrimaryScreen?.WorkingArea ?? new Rectangle( 0, 0, 1280, 800 );
		StartPosition = FormStartPosition.CenterParent;
		ClientSize = new Size( Math.Min( 1200, screen.Width ), Math.Min( 600, screen.Height ) );
		MinimumSize = new Size( 600, 300 );

		ToolStripContainer
			topStripContainer =
				new ToolStripContainer
				{
					Dock = DockStyle.Fill
				};

		ToolStrip
			topToolStrip =
				new ToolStrip
				{
					Dock = DockStyle.None,
					Stretch = true
				};

		// The button part opens the authorizations of the active row's first function. The
		// drop-down lists every function code of that row.
		_tsbAuthorizations =
			new ToolStripSplitButton( translations.fenladex_authorizations )
			{
				ToolTipText = translations.fenladex_explain_tabs_rights_supertip
			};

		_tsbAuthorizations.
			ButtonClick +=
			updateAuthorizationsForm;

		_tsbAuthorizations.
			DropDownOpening +=
			updateAuthorizationsPopupMenu;

		// This initial item is disposed and replaced each time the drop-down opens.
		_tsbAuthorizations.
			DropDownItems.
			Add(
				new ToolStripMenuItem(
					translations.fenladex_authorizations
				)
			);

		topToolStrip.
			Items.
			Add( _tsbAuthorizations );

		_tsbAuthorizations.Visible = offerAuthorizations;
		topToolStrip.Visible = offerAuthorizations;

		StatusStrip
			statusStrip =
				new StatusStrip
				{
					Dock = DockStyle.None
				};

		// Spring lets the label take the remaining width of the status strip.
		_lblInformation =
			new ToolStripStatusLabel
			{
				Spring = true,
				TextAlign = ContentAlignment.MiddleLeft
			};

		statusStrip.
			Items.
			Add( _lblInformation );

		_grid =
			new UltraGrid
			{
				Dock = DockStyle.Fill
			};

		StandardGridLayout.
			Apply(	_grid );

		// No adding, editing or deleting is allowed, so the grid only displays the explanation
		// rows.
		_grid.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
		_grid.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
		_grid.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
		_grid.CreationFilter = new RowNumberUIElement();
		// The row selector width comes from RowNumberUIElement.DesiredWidth, which matches the
		// creation filter set on the line before.
		_grid.DisplayLayout.Override.RowSelectorWidth = RowNumberUIElement.DesiredWidth;
		// Column captions, order and widths can only be set once the grid has built its columns
		// from the data source bound in OnLoad.
		_grid.InitializeLayout += gridInitializeLayout;

		_cmContext = new ContextMenuStrip();

		// The double-click and context-menu routes to authorizations are wired only when
		// authorizations are offered.
		if( offerAuthorizations )
		{
			_grid.
				DoubleClickRow +=
				gridDoubleClickRow;

			ToolStripMenuItem
				tsmAuthorizations =
					new ToolStripMenuItem(
						translations.fenladex_authorizations
					)
					{
						ToolTipText = translations.fenladex_explain_tabs_rights_supertip
					};
						
			tsmAuthorizations.
				Click +=
				updateAuthorizationsForm;

			_cmContext.
				Items.
				Add( tsmAuthorizations );

			_grid.ContextMenuStrip = _cmContext;
		}

		topStripContainer.
			TopToolStripPanel.
			Controls.
			Add( topToolStrip );

		topStripContainer.
			ContentPanel.
			Controls.
			Add( _grid );

		topStripContainer.
			BottomToolStripPanel.
			Controls.
			Add( statusStrip );

		Controls.Add( topStripContainer );
	}


	/// <summary>
	/// Releases the resources used by the form.
	/// </summary>
	/// <param name="disposing">Are we in the .Net Dispose phase?</param>
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			// The grid is detached from the context menu before the menu is disposed, so the grid
			// does not keep a disposed strip.
			_grid.ContextMenuStrip = null;
			_cmContext.Dispose();
		} // if( disposing )

		base.Dispose( disposing );
	}

	/// <summary>
	/// Sets summary subject and explanation rows directly, preserving the given explanation ordering and states.
	/// </summary>
	/// <param name="summarySubject">The displayed summary subject name.</param>
	/// <param name="explanations">Explanation rows in their required display order.</param>
	public void SetDataSource( string summarySubject, IReadOnlyList<SummaryTabExplanation> explanations )
	{
		// Clearing the given rows makes OnLoad evaluate these explanations; the data has to be set
		// before the form loads, because OnLoad reads it only once.
		_tabExplanations = explanations.ToList();
		_suppliedRows = null;
		setSummarySubject( summarySubject );
	}

	/// <summary>
	/// Sets summary subject and already evaluated explanation rows.
	/// </summary>
	/// <param name="summarySubject">The displayed summary subject name.</param>
	/// <param name="rows">Already evaluated explanation rows.</param>
	public void SetRows( string summarySubject, IReadOnlyList<SummaryTabExplanationRow> rows )
	{
		// Rows given here take precedence in OnLoad, so the explanation list is emptied.
		_tabExplanations = [];
		_suppliedRows = rows.ToList();
		setSummarySubject( summarySubject );
	}

	private void setSummarySubject( string summarySubject )
	{
		_summarySubject = summarySubject;

		string
			subjectName =
				StringifyFormat.FormatSafe(
					DataContext.Current.Translations.fenladex_explain_tabs_title_par1,
					_summarySubject
				);

		// The title becomes the formatted subject text followed by " - " and the product name.
		Text = subjectName + " - " + HostAppearance.GetProductName();
		AccessibleName = subjectName;
		_grid.AccessibleName = subjectName;
	}

	/// <summary>
	/// Applies the icon and fills the grid with the explanation rows.
	/// </summary>
	/// <param name="e">Event arguments.</param>
	protected override void OnLoad( EventArgs e )
	{
		base.OnLoad( e );

		// The application icon is used only when UtilityBaseCore.Current is a UtilityBase and the
		// icon is not null; otherwise the host appearance applies its own icon.
		Icon? applicationIcon =
			UtilityBaseCore.Current is UtilityBase
				? WindowsUIHelper.GetApplicationIcon( owner, executionOptions )
				: null;

		if( applicationIcon != null )
		{
			Icon = applicationIcon;
		}
		else
		{
			HostAppearance.ApplyIcon( this, owner );
		}

		Cursor
			currentCursor =
				Cursor.Current;

		// The finally block restores the previous cursor even when evaluation or binding throws.
		Cursor.Current = Cursors.WaitCursor;

		try
		{
			_explanationRows = _suppliedRows ?? explainTabs();
			_grid.DataSource = _explanationRows;
			// With 5 rows of which 3 are Visible, the status label is formatted with 3 and 5, and
			// the trace reports the same counts.
			int visibleTabs = _explanationRows.Count( f => f.Visible );
			_lblInformation.Text =
				StringifyFormat.FormatSafe(
					DataContext.Current.Translations.fenladex_explain_tabs_count_par2,
					visibleTabs,
					_explanationRows.Count
				);

			DraritixTrace.WriteLine(
				owner,
				executionOptions,
				$"Explained {_explanationRows.Count:N0} tabs of '{_summarySubject}', of which {visibleTabs:N0} visible.",
				"itgenste001",
				null,
				null,
				null,
				_explanationRows.Count,
				LoggingLevel.Debug
			);
		}
		catch( Exception x )
		{
			ApplicationErrorHelper.HandleUnexpectedException( owner, executionOptions, null, x );
		}
		finally
		{
			Cursor.Current = currentCursor;
		}
	}

	/// <summary>
	/// Collects the explanation for each configured tab.
	/// </summary>
	private List<SummaryTabExplanationRow> explainTabs()
	{
		List<SummaryTabExplanationRow> result = new List<SummaryTabExplanationRow>( _tabExplanations.Count );

		foreach( SummaryTabExplanation tabExplanation in _tabExplanations )
		{
			try
			{
				// Each tab is evaluated on its own, and a failure becomes an error row. The result
				// therefore keeps the count and order of _tabExplanations, and one failing tab
				// does not hide the others.
				result.Add( tabExplanation.Explain( owner, executionOptions ) );
			}
			catch( Exception x )
			{
				string
					messageCode =
						x.GetMessageCode(
							owner,
							executionOptions,
							"itgenste002"
						);

				DraritixTrace.WriteLine(
					owner,
					executionOptions,
					$"The tab of function '{tabExplanation.FunctionCode}' could not be explained: {x}",
					"itgenste002",
					null,
					tabExplanation.FunctionCode,
					null,
					null,
					LoggingLevel.Warning
				);

				// The error row keeps the tab's title, function code and visibility. It passes
				// false and an empty string for the next two fields, then the translated error
				// text and the message code, and it is marked as SummaryTabOutcome.Error.
				result.Add(
						new SummaryTabExplanationRow(
							tabExplanation.Title,
							tabExplanation.FunctionCode,
							tabExplanation.Visible,
							false,
							string.Empty,
							StringifyFormat.FormatSafe(
								DataContext.Current.Translations.fenladex_tab_why_error_par1,
								x.Message
							),
							messageCode,
							SummaryTabOutcome.Error
						)
				);
			}
		}

		return result;
	}

	/// <summary>
	/// Remaining initialization of grid elements which require columns to be available
	/// for initialization.
	/// </summary>
	/// <param name="sender">Object calling this methods.</param>
	/// <param name="e">Arguments for the layout initialization.</param>
	private void gridInitializeLayout( object? sender, InitializeLayoutEventArgs e )
	{
		try
		{
			Translations
				translations =
					DataContext.
						Current.
						Translations;

			UltraGridBand
				band =
					e.Layout.Bands[ 0 ];

			// The average character width of the grid font is used to widen columns so their
			// captions fit.
			int charWidth = ImageUtility.AverageWidthOfCharacter( owner, executionOptions, _grid.Font );

			// The position rises with every call, even for absent columns, so the columns that
			// exist appear in call order.
			int position = 0;

			configureVisibleColumnIfPresent( band, "Tab", translations.fenladex_explain_tabs_tab, 220, charWidth, position++ );
			configureVisibleColumnIfPresent( band, "Visible", translations.fenladex_visible, 60, charWidth, position++ );
			configureVisibleColumnIfPresent( band, "Editable", translations.fenladex_editable, 60, charWidth, position++ );
			configureVisibleColumnIfPresent( band, "Explanation", translations.fenladex_explanation, 480, charWidth, position++ );
			configureVisibleColumnIfPresent( band, "Function", translations.fenladex_function, 220, charWidth, position++ );
			configureVisibleColumnIfPresent( band, "ChangeFunction", translations.fenladex_explain_tabs_change_function, 220, charWidth, position++ );
			configureVisibleColumnIfPresent( band, "MessageCode", translations.fenladex_message_code, 110, charWidth, position++ );
			// A multi-line explanation column with AutoFree row sizing lets rows grow to fit long
			// explanation text.
			if( band.Columns.Exists( "Explanation" ) )
			{
				band.Columns[ "Explanation" ].CellMultiLine = DefaultableBoolean.True;
				e.Layout.Override.RowSizing = RowSizing.AutoFree;
			}

			if( band.Columns.Exists( "Outcome" ) )
			{
				band.Columns[ "Outcome" ].Hidden = true;
			}
		}
		catch( Exception x )
		{
			ApplicationErrorHelper.HandleUnexpectedException( owner, executionOptions, null, x );
		}
	}

	/// <summary>
	/// Configures a grid column when it is available in the current row type.
	/// </summary>
	private void configureVisibleColumnIfPresent( UltraGridBand band, string key, string caption, int minWidth, int charWidth, int position )
	{
		// Columns missing from the bound row type are skipped instead of failing.
		if( !band.Columns.Exists(	key ) )
		{
			return;
		}

		UltraGridColumn
			column =
				band.
					Columns[
						key
					];

		column.Header.Caption = caption;
		column.Header.VisiblePosition = position;
		// A caption 10 characters long with a character width of 7 gives 10 × 7 + 50 = 120, which
		// a minimum of 220 overrides; "Visible" at width 8 gives 106, above its minimum of 60.
		column.Width = Math.Max( minWidth, (caption.Length * charWidth) + 50 );
	}

	/// <summary>
	/// The currently selected explanation row, if any.
	/// </summary>
	private SummaryTabExplanationRow? getActiveExplanationRow()
	{
		UltraGridRow? row = _grid.ActiveRow;

		// No active row, or an active row that is not a data row, gives null.
		if( row is not { IsDataRow: true } )
		{
			return null;
		}

		return row.ListObject as SummaryTabExplanationRow;
	}

	/// <summary>
	/// Displays user authorizations of the primary function of the selected tab.
	/// </summary>
	private void gridDoubleClickRow( object? sender, DoubleClickRowEventArgs e )
	{
		// The first function code serves as the primary one; with no row or no codes, a null code
		// reaches showAuthorizationsForFunction, which reports it in the status bar.
		string?
			functionCode =
				(
					getActiveExplanationRow()
						?.	GetFunctionCodes()
						.	FirstOrDefault()
				);

		showAuthorizationsForFunction(	functionCode );
	}

	/// <summary>
	/// Displays user authorizations of the primary function of the selected tab.
	/// </summary>
	private void updateAuthorizationsForm( object? sender, EventArgs e )
	{
		// Shared by the split button's click and the context-menu item, so both behave like a
		// double-click.
		string?
			functionCode =
				(
					getActiveExplanationRow()
						?.	GetFunctionCodes()
						.	FirstOrDefault()
				);

		showAuthorizationsForFunction(	functionCode );
	}

	/// <summary>
	/// Creates function selection menu items for the selected tab.
	/// </summary>
	private void updateAuthorizationsPopupMenu( object? sender, EventArgs e )
	{
		try
		{
			// A snapshot is enumerated so that disposing items does not disturb the live
			// collection; the Clear after it empties whatever is left.
			foreach( ToolStripItem tsmi in _tsbAuthorizations.DropDownItems.Cast<ToolStripItem>().ToList() )
			{
				tsmi.Dispose();
			} // foreach( ToolStripItem tsmi... )

			_tsbAuthorizations.DropDownItems.Clear();

			IReadOnlyList<string>
				functionCodes =
					getActiveExplanationRow()
						?.	GetFunctionCodes()
					??	Array.Empty<string>();

			// With no active row or no function codes, the drop-down shows a single disabled item
			// that explains the situation.
			if( functionCodes.Count == 0 )
			{
				ToolStripMenuItem
					tsmi =
						new ToolStripMenuItem(
							DataContext.
								Current.
								Translations.
								fenladex_explain_tabs_no_function
						)
						{
							Enabled = false
						};

				_tsbAuthorizations.DropDownItems.Add( tsmi );
				return;
			}

			foreach( string functionCode in functionCodes )
			{
				ToolStripMenuItem
					tsmi =
						new ToolStripMenuItem(
							functionCode
						);

				// Each foreach iteration has its own functionCode variable, so every menu item
				// opens the code shown on it.
				tsmi.
					Click +=
					(
						(sender2, f) =>
							showAuthorizationsForFunction( functionCode )
					);

				_tsbAuthorizations.DropDownItems.Add( tsmi );
			} // foreach( string functionCode... )
		}
		catch( Exception x )
		{
			ApplicationErrorHelper.HandleUnexpectedException( owner, executionOptions, null, x );
		}
	}

	/// <summary>
	/// Shows and fills an authorizations page for the given function name.
	/// </summary>
	private void showAuthorizationsForFunction( String? functionCode )
	{
		try
		{
			Translations
				translations =
					DataContext.
						Current.
						Translations;

			// A null or empty code only updates the status text, and no form is created.
			if( string.IsNullOrEmpty ( functionCode ) )
			{
				_lblInformation.Text = translations.fenladex_explain_tabs_no_function;
				return;
			}

			ISummaryBaseForm?
				form =
					UtilityBase.
						Current.
						CreateFunctionAuthorizationsSummaryForm(
							owner,
							executionOptions,
							functionCode
						);

			// When no authorization overview exists for the function, the form records a trace
			// entry and shows a status message instead of opening a window.
			if( form == null )
			{
				DraritixTrace.WriteLine(
					owner,
					executionOptions,
					$"No overview of the authorisations of function '{functionCode}' is available.",
					"itgenste003",
					null,
					functionCode,
					null,
					null,
					LoggingLevel.Debug
				);

				_lblInformation.Text =
					StringifyFormat.FormatSafe(
						translations.fenladex_explain_tabs_no_rights_par1,
						functionCode
					);

				return;
			}

			// The form is opened modeless, so this window stays usable.
			form.Show();
		}
		catch( Exception x )
		{
			ApplicationErrorHelper.HandleUnexpectedException( owner, executionOptions, null, x );
		}
	}

	private readonly UltraGrid
		_grid;

	private readonly ToolStripSplitButton
		_tsbAuthorizations;

	private readonly ToolStripStatusLabel
		_lblInformation;

	private readonly ContextMenuStrip
		_cmContext;

	private string
		_summarySubject =
			String.Empty;

	private IReadOnlyList<SummaryTabExplanation>
		_tabExplanations =
			Array.Empty<SummaryTabExplanation>();

	/// <summary>
	/// Null means OnLoad evaluates _tabExplanations; otherwise these rows are shown as given.
	/// </summary>
	private List<SummaryTabExplanationRow>?
		_suppliedRows;

	/// <summary>
	/// The rows bound to the grid after loading; the status count and the trace are based on them.
	/// </summary>
	private List<SummaryTabExplanationRow>
		_explanationRows =
			new List<SummaryTabExplanationRow>();
}
}
