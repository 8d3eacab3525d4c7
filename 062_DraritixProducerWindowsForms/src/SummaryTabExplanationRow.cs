namespace Draritix.Producer.Windows.Forms
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// A row in the 'Summary'.
	/// </summary>
	public sealed class SummaryTabExplanationRow
	{
		/// <summary>
		/// Title of the tab.
		/// </summary>
		private readonly string cTitle;

		/// <summary>
		/// The function code for this tab.
		/// </summary>
		private readonly string cFunctionCode;

		/// <summary>
		/// Whether or not this tab is visible.
		/// </summary>
		private readonly bool cVisible;

		/// <summary>
		/// Whether or not this tab is editable.
		/// </summary>
		private readonly bool cEditable;

		/// <summary>
		/// Function code of any other components changing the function of the tab title for change functions.
		/// </summary>
		private readonly string cChangeFunction;

		/// <summary>
		/// Full explanation of why editability has its value.
		/// </summary>
		private readonly string cExplanation;

		/// <summary>
		/// Related message codes for support.
		/// </summary>
		private readonly string cMessageCode;

		/// <summary>
		/// The outcome state of explaining the function code of this tab.
		/// </summary>
		private readonly SummaryTabOutcome cOutcome;

		/// <summary>
		/// Create new instance.
		/// </summary>
		public SummaryTabExplanationRow(
			string              tab,
			string              function,
			bool                visible,
			bool                editable,
			string              changeFunction,
			string              explanation,
			string              messageCode,
			SummaryTabOutcome   outcome)
		{
			cTitle          = tab;
			cFunctionCode   = function;
			cVisible        = visible;
			cEditable       = editable;
			cChangeFunction = changeFunction;
			cExplanation    = explanation;
			cMessageCode    = messageCode;
			cOutcome        = outcome;
		}

		/// <summary>
		/// Title of the tab.
		/// </summary>
		public string Tab => cTitle;

		/// <summary>
		/// The function code for this tab.
		/// </summary>
		public string Function => cFunctionCode;

		/// <summary>
		/// Whether or not this tab is visible.
		/// </summary>
		public bool Visible => cVisible;

		/// <summary>
		/// Whether or not this tab is editable.
		/// </summary>
		public bool Editable => cEditable;

		/// <summary>
		/// Function code of any other components changing the function of the tab title for change functions.
		/// </summary>
		public string ChangeFunction => cChangeFunction;

		/// <summary>
		/// Full explanation of why editability has its value.
		/// </summary>
		public string Explanation => cExplanation;

		/// <summary>
		/// Related message codes for support.
		/// </summary>
		public string MessageCode => cMessageCode;

		/// <summary>
		/// The outcome state of explaining the function code of this tab.
		/// </summary>
		public SummaryTabOutcome Outcome => cOutcome;

		/// <summary>
		/// Returns the tab's function code followed by its change function codes, each only once,
		/// with the tab's own code first when it is present.
		/// </summary>
		public IReadOnlyList<string> GetFunctionCodes()
		{
			var
				linkedFunctionCodes
					= new List<string>(3);

			if (!string.IsNullOrEmpty(this.Function))
			{
				linkedFunctionCodes.Add(this.Function);
			}

			var
				changeFunctions
					= this.ChangeFunction.Split(new [] { ", " }, StringSplitOptions.RemoveEmptyEntries);
			
			foreach (var changeFunction in changeFunctions)
			{
				// A change function equal to the tab's own code, or repeated in the list, is added
				// only once.
				if (!linkedFunctionCodes.Contains(changeFunction))
				{
					linkedFunctionCodes.Add(changeFunction);
				}
			}

			return linkedFunctionCodes.ToList();
		}
	}
}
