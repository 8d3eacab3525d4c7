/*
 * Wraps one Excel workbook request so that nested operations share a single unlock and relock of
 * the workbook. A root context, one without a parent, owns the Excel state. EnsureWorkbookUnlocked
 * turns off screen updating, alerts and events and unprotects the workbook, and disposal protects
 * it again and restores those settings. Child contexts forward unlocking to their parent. When
 * disposed, a child passes a request to keep the workbook unlocked up to its parent, so it must be
 * disposed before its parent for that request to count.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Office;
using Microsoft.Office.Interop.Excel;
using Microsoft.Vbe.Interop;
using Application = Microsoft.Office.Interop.Excel.Application;
using DialogResult = System.Windows.Forms.DialogResult;
using System.Windows;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Window = System.Windows.Window;

// ReSharper disable once CheckNamespace
namespace Draritix.Producer.Control;

#pragma warning disable S4040

	/// <summary>
	/// Specific working context for a workbook request.
	/// </summary>
	public class SystemWorkingContext
		: IDisposable
	{
		private readonly GlobalState _owner;
		private readonly ExecutionOptions _executionOptions;

		private bool _preventLockingWorkbook;
		private bool _restoreStateInDispose;

        public SystemWorkingContext(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook, SystemWorkingContext parent)
		{
			_owner = owner;
			_executionOptions = executionOptions;

			if (workbook == null)
			{
				throw new DraritixSystemException(owner, executionOptions, "itgenswt003", "The parameter 'workbook' has no value.");
			}

			Workbook = workbook;
			Parent = parent;

			try
			{
				Application = workbook.Application;
			}
			catch (COMException comException) when (Utility.IsComErrorIndicatingLostInstance(comException))
			{
				// A COM error that means the Excel instance is gone becomes a system exception;
				// other COM errors propagate unchanged.
				throw new DraritixSystemException(owner, executionOptions, "itgenuct335", "The workbook is no longer open in Excel.", null, null, null, comException);
			}
#pragma warning disable S2955
			// Only a root context reads the model cache here: if the workbook is already in edit
			// mode at creation, disposal leaves it unlocked instead of protecting it.
			if (workbook != null && parent == null)
			{
				var modelCache = Utility.Current.GetModelCache(owner, executionOptions, workbook, this, false, true);

				if (modelCache != null)
				{
					_preventLockingWorkbook = modelCache.EditMode;
				}
			}
#pragma warning restore S2955
		}

		/// <summary>
		/// Unlock a workbook if it is locked.
		/// </summary>
		/// <param name="owner">Owner of the request.</param>
		/// <param name="executionOptions">Execution options.</param>
		public void EnsureWorkbookUnlocked(GlobalState owner, ExecutionOptions executionOptions)
		{
#pragma warning disable S2955
			if (!WorkbookUnlocked)
			{
				// Nested contexts unlock through the root, so the root holds the unlocked state
				// and restores it when it is disposed.
				if (Parent != null)
				{
					Parent.EnsureWorkbookUnlocked(owner, executionOptions);
				}
				else if (Workbook != null)
				{
					var modelCache = Utility.Current.GetModelCache(owner, executionOptions, Workbook, this, false, true);

					// Excel is made unresponsive before unprotecting, and _restoreStateInDispose
					// makes disposal turn screen updating, alerts and events back on.
					SetExcelState(owner, executionOptions, false);
					_restoreStateInDispose = true;

					if (modelCache != null)
					{
						modelCache.EditMode = true;

						Utility.Current.UnprotectWorkbook(owner, executionOptions, Workbook);

						WorkbookUnlocked = true;
					}
					else
					{
						// Without a model cache, WorkbookUnlocked stays false, so each later call
						// repeats these steps; here only structure protection decides whether to
						// unprotect.
						if (Workbook.ProtectStructure)
						{
							Utility.Current.UnprotectWorkbook(owner, executionOptions, Workbook);
						}
					}
				}
				else
				{
					throw new DraritixSystemException(owner, executionOptions, "itgenswt002", "Both Workbook and Parent are not set.");
				}
			}
#pragma warning restore S2955
		}

		public SystemWorkingContext Parent { get; private set; }

		public Workbook Workbook { get; private set; }

		public Application Application { get; private set; }

		public bool WorkbookUnlocked { get; private set; }

		/// <summary>
		/// Callable on any context; a child hands the flag to its parent when disposed.
		/// </summary>
		public void PreventLockingWorkbook()
		{
			_preventLockingWorkbook = true;
		}

        void IDisposable.Dispose()
		{
			// Runs first for root and child alike, before any relocking or flag propagation.
			Utility.Current.FreeSystemWorkingContext(_owner, _executionOptions, this);

			if (Parent != null)
			{
				if (_preventLockingWorkbook)
				{
					DraritixTrace.WriteLine(_owner, _executionOptions,
						"Set prevent locking on parent.", "itgenswt004", null,
						null, null, null, LoggingLevel.Debug, null, null, null, null, null, null, null, null,
						null, null, null, null, null, null, null);

					// Only a true flag is copied, so a child never clears a prevention already set
					// on the parent.
					Parent._preventLockingWorkbook = _preventLockingWorkbook;
				}
			}
			else if (Workbook != null)
			{
				DraritixTrace.WriteLine(_owner, _executionOptions,
					"Locking the workbook on dispose.", "itgenswt005", null,
					null, null, null, LoggingLevel.Debug, null, null, null, null, null, null, null, null,
					null, null, null, null, null, null, null);

				try
				{
				// Relocking also sets EditMode back to false, undoing what EnsureWorkbookUnlocked
				// set.
				if (!_preventLockingWorkbook)
				{
					var modelCache = Utility.Current.GetModelCache(_owner, _executionOptions, Workbook, this, false, false);

					Utility.Current.ProtectWorkbook(_owner, _executionOptions, Workbook, modelCache, this);

					if (modelCache != null)
					{
						modelCache.EditMode = false;
					}
				}
				else
				{
					DraritixTrace.WriteLine(_owner, _executionOptions,
						"Don't lock since lock prevention is set.", "itgenswt006", null,
						null, null, null, LoggingLevel.Debug, null, null, null, null, null, null, null, null,
						null, null, null, null, null, null, null);
				}

				}
				finally
				{
				// Placed in finally so Excel becomes responsive again even when protecting the
				// workbook throws.
				if (_restoreStateInDispose)
				{
					SetExcelState(_owner, _executionOptions, responsive: true);
				}
				}
			}
			else
			{
				throw new DraritixSystemException(_owner, _executionOptions, "itgenswt001", "Both Workbook and Parent are not set.");
			}
		}

		private void SetExcelState(GlobalState owner, ExecutionOptions executionOptions, bool responsive)
		{
			Application.ScreenUpdating = responsive;
			Application.DisplayAlerts = responsive;
			Application.EnableEvents = responsive;

			if (responsive)
			{
				DraritixTrace.WriteLine(owner, executionOptions,
					"Allow unprocessed UDF exceptions to be shown.", "itgenswt007", null,
					null, null, null, LoggingLevel.Debug, null, null, null, null, null, null, null, null,
					null, null, null, null, null, null, null);

				// Pending UDF exceptions are processed only when switching back to responsive,
				// after events and alerts are on again.
				UdfUtilities.ProcessUnprocessedUdfExceptions(owner, executionOptions);
			}
		}
	}
#pragma warning restore S4040
