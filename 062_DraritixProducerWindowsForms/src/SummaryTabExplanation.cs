namespace Draritix.Producer.Windows.Forms
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;

	using Draritix.Basics;
	using Draritix.Producer.Data;

	/// <summary>
	/// Per UI tab an impression of whether and why the function code of the tab allows edits in that tab.
	/// </summary>
	public sealed class SummaryTabExplanation
	{
		/// <summary>
		/// The tab as defined as a solution object.
		/// </summary>
		private TabPage cTabPage;

		/// <summary>
		/// The tab name.
		/// </summary>
		private readonly string cName;

		/// <summary>
		/// The function code for this tab.
		/// </summary>
		private readonly string cFunctionCode;

		/// <summary>
		/// Whether or not this tab is visible.
		/// </summary>
		private bool cVisible;

		/// <summary>
		/// The outcome state of explaining the function code of this tab.
		/// </summary>
		private SummaryTabOutcome cOutcome;

		/// <summary>
		/// A detail of the outcome state.
		/// </summary>
		private string cDetail;

		/// <summary>
		/// A message code for the outcome state.
		/// </summary>
		private string cMessageCode;

		/// <summary>
		/// The control holding the function code for this tab.
		/// </summary>
		private IGenericUIComponent cControl;

		/// <summary>
		/// Create instance.
		/// </summary>
		internal SummaryTabExplanation(string name, string functionCode)
		{
			cName = name;
			cFunctionCode = functionCode;
			// Every tab starts as Error until SetOutcome or SetException replaces it, so a tab
			// whose outcome is never set is reported as an error.
			Outcome       = SummaryTabOutcome.Error;
		}

		/// <summary>
		/// Title of this tab.
		/// </summary>
		public string Title => cTabPage == null || cTabPage.IsDisposed ? cName : cTabPage.Text;

		/// <summary>
		/// The function code for this tab.
		/// </summary>
		public string FunctionCode => cFunctionCode;

		/// <summary>
		/// Whether or not this tab is visible.
		/// </summary>
		public bool Visible
		{
			get => cVisible;
			private set => cVisible = value;
		}

		/// <summary>
		/// The outcome state of explaining the function code of this tab.
		/// </summary>
		public SummaryTabOutcome Outcome
		{
			get => cOutcome;
			private set => cOutcome = value;
		}

		/// <summary>
		/// A detail of the outcome state.
		/// </summary>
		public string Detail
		{
			get => cDetail;
			private set => cDetail = value;
		}

		/// <summary>
		/// A message code for the outcome state.
		/// </summary>
		public string MessageCode
		{
			get => cMessageCode;
			private set => cMessageCode = value;
		}

		/// <summary>
		/// The control holding the function code for this tab.
		/// </summary>
		public IGenericUIComponent Control
		{
			get => cControl;
			private set => cControl = value;
		}

		/// <summary>
		/// Set outcome.
		/// </summary>
		/// <param name="state"></param>
		/// <param name="detail"></param>
		internal void SetOutcome(SummaryTabOutcome state, string detail = null)
		{
			Outcome = state;
			Detail  = detail;
		}

		/// <summary>
		/// Set outcome, in the form that the summary's tab checks call.
		/// </summary>
		internal void AddOutcome(SummaryTabOutcome state, string detail = null)
		{
			SetOutcome(state, detail);
		}

		/// <summary>
		/// Mark the tab as visible.
		/// </summary>
		/// <param name="control"></param>
		/// <param name="tabPage"></param>
		internal void SetVisible(IGenericUIComponent control, TabPage tabPage)
		{
			Visible    = true;
			Control    = control;
			cTabPage   = tabPage;
		}

		/// <summary>
		/// Set outcome in the case of an exception.
		/// </summary>
		/// <param name="globalState"></param>
		/// <param name="executionOptions"></param>
		/// <param name="exception"></param>
		internal void SetException(
			GlobalState      globalState,
			ExecutionOptions executionOptions,
			Exception        exception)
		{
			Outcome     = SummaryTabOutcome.Error;
			Detail      = exception.Message;
			// Uses "itgensbe013" as the fallback code for the exception; canEdit uses
			// "itgensbe014" for failures while collecting change functions, so support can tell
			// the two apart.
			MessageCode = exception.GetMessageCode(globalState, executionOptions, "itgensbe013");
		}

		/// <summary>
		/// Explain the provided function code.
		/// 
		/// Analyzes
		/// - the provided function code
		/// with respect to user privileges. 
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <returns>
		/// Explanation.
		/// </returns>
		public SummaryTabExplanationRow Explain(
			GlobalState      owner,
			ExecutionOptions executionOptions)
		{
			return
				Explain(
					owner,
					executionOptions,
					delegate(string code)
					{
						return UtilityBase.Current.ExplainUserPrivilege(owner, executionOptions, code);
					});
		}

		/// <summary>
		/// Explain the provided function code with a fixed understanding of whether it was changed or not.
		/// 
		/// Analyzes
		/// - the provided function code
		/// with respect to user privileges. 
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <param name="explainPrivilege"></param>
		/// <returns>
		/// Explanation.
		/// </returns>
		public SummaryTabExplanationRow Explain(
			GlobalState                             owner,
			ExecutionOptions                        executionOptions,
			Func<string, FunctionPrivilegeExplanation> explainPrivilege)
		{
			var
				translations
					= DataContext.Current.Translations;

			var
				explanationsToPresent
					= new List<string>(3);

			var
				messageCodesToPresent
					= new List<string>(3);

			FunctionPrivilegeExplanation
				tabRight
					= null;

			if (!string.IsNullOrEmpty(this.FunctionCode))
			{
				// The tab's own privilege is looked up only for these three outcomes; for
				// NoFunction, Condition, KeyFieldEmpty, NoRow and Error it is not consulted.
				if (this.Outcome == SummaryTabOutcome.Granted ||
				    this.Outcome == SummaryTabOutcome.EditControlNotGranted ||
				    this.Outcome == SummaryTabOutcome.NotGranted)
				{
					// This result is reused by canEdit when a change function code equals the
					// tab's function code, so the privilege is explained once and its text is
					// added only once.
					tabRight
						= explainPrivilege(this.FunctionCode);
				}
			}

			// The outcome text goes first, so the joined explanation reads reason first, then
			// privilege details. Success adds no text of its own here.
			switch (this.Outcome)
			{
				case SummaryTabOutcome.NoFunction:
					explanationsToPresent.Add(translations.fenladex_tab_why_no_function);
					break;
				case SummaryTabOutcome.EditControlNotGranted:
					explanationsToPresent.Add(
						StringifyFormat.FormatSafe(
							translations.fenladex_tab_why_edit_control_par1,
							this.FunctionCode));
					break;
				case SummaryTabOutcome.Condition:
					explanationsToPresent.Add(
						!string.IsNullOrEmpty(this.Detail)
							? this.Detail
							: translations.fenladex_tab_why_condition);
					break;
				case SummaryTabOutcome.KeyFieldEmpty:
					explanationsToPresent.Add(
						StringifyFormat.FormatSafe(
							translations.fenladex_tab_why_key_empty_par1,
							this.Detail));
					break;
				case SummaryTabOutcome.NoRow:
					explanationsToPresent.Add(translations.fenladex_tab_why_no_row);
					break;
				case SummaryTabOutcome.Error:
					explanationsToPresent.Add(
						StringifyFormat.FormatSafe(
							translations.fenladex_tab_why_error_par1,
							this.Detail));
					addMessageCodeToPresent(messageCodesToPresent, this.MessageCode);
					break;
			}

			if (tabRight != null)
			{
				explanationsToPresent.Add(tabRight.GetText(owner, executionOptions));
				addMessageCodeToPresent(messageCodesToPresent, tabRight.MessageCode);
			}

			var
				canEditFunctionCode
					= false;

			var
				functionCodes
					= (IReadOnlyList<string>)Array.Empty<string>();
				
			// Hidden tabs and tabs in error never reach canEdit, so they are always reported as
			// not editable with no change function codes.
			if (this.Visible && this.Outcome != SummaryTabOutcome.Error)
			{
				(canEditFunctionCode, functionCodes)
					= canEdit(owner, executionOptions, explainPrivilege, tabRight, explanationsToPresent, messageCodesToPresent);
			}

			return
				new SummaryTabExplanationRow(
					Title,
					this.FunctionCode,
					this.Visible,
					canEditFunctionCode,
					String.Join(", ", functionCodes),
					String.Join(" ", explanationsToPresent),
					String.Join(", ", messageCodesToPresent),
					this.Outcome
				);
		}

		private (bool CanEdit, IReadOnlyList<string> FunctionCodes) canEdit(
			GlobalState                                owner,
			ExecutionOptions                           executionOptions,
			Func<string, FunctionPrivilegeExplanation> explainPrivilege,
			FunctionPrivilegeExplanation               tabRight,
			List<string>                               explanationsToPresent,
			List<string>                               messageCodesToPresent)
		{
			var
				translations
					= DataContext.Current.Translations;

			IReadOnlyList<string>
				functionCodes;

			try
			{
				// A control that supplies its own change functions takes priority over the tab's
				// function code, even when that list leaves the tab's code out.
				if (Control is IChangeFunctionSource changeSource)
				{
					functionCodes
						= changeSource.GetChangeFunctionCodes(owner, executionOptions);
				}
				else if (!string.IsNullOrEmpty(FunctionCode))
				{
					functionCodes
						= new[] { FunctionCode };
				}
				else
				{
					functionCodes
						= Array.Empty<string>();
				}
			}
			catch (Exception e)
			{
				// A failure while collecting change functions is logged as a warning and reported
				// in the row instead of being rethrown, so one bad tab does not stop the summary
				// of the others.
				var
					eMessageCode
						= e.GetMessageCode(owner, executionOptions, "itgensbe014");

				DraritixTrace.WriteLine(
					owner,
					executionOptions,
					$"The functions deciding on changes in the tab of function '{FunctionCode}' could not be determined: {e}",                     
					"itgensbe014",
					null,
					this.FunctionCode,
					null,
					null,
					LoggingLevel.Warning);

				explanationsToPresent
					.Add(
						StringifyFormat.FormatSafe(
							translations.fenladex_tab_why_error_par1,
							e.Message));

				addMessageCodeToPresent(messageCodesToPresent, eMessageCode);
				
				return (false, Array.Empty<string>());
			}
			
			// With no function codes at all the tab cannot be edited; the explanation says there
			// is nothing that allows changes.
			if (functionCodes.Count == 0)
			{
				explanationsToPresent
					.Add(
						translations.fenladex_tab_why_no_changes);
					
				return (false, functionCodes);
			}

			var
				canEditTab
					= false;

			foreach (var functionCode in functionCodes)
			{
				// Ordinal comparison: codes that differ only in case are explained separately.
				var
					explanation
						= tabRight != null && string.Equals(functionCode, tabRight.FunctionCode, StringComparison.Ordinal)
							? tabRight
							: explainPrivilege(functionCode);
					
				// One granting function is enough: edit is allowed if any listed code allows it,
				// e.g. codes A and B with A denied and B granted gives true.
				canEditTab |= explanation.AllowEdit;
					
				// The tab's own explanation was already added in Explain, so only the other codes
				// add their text and message code here.
				if (!ReferenceEquals(explanation, tabRight))
				{
					explanationsToPresent
						.Add(
							explanation.GetText(
								owner, executionOptions));

					addMessageCodeToPresent(messageCodesToPresent,  explanation.MessageCode);
				}
			}

			return (canEditTab, functionCodes);
		}

		private static void addMessageCodeToPresent(
			List<string> messageCodesToPresent,
			string       messageCode)
		{
			// Empty codes are skipped and duplicates are kept out, so each support code appears
			// once in the joined list.
			if (!string.IsNullOrEmpty(messageCode) && !messageCodesToPresent.Contains(messageCode))
			{
				messageCodesToPresent.Add(messageCode);
			}
		}
	}
}
