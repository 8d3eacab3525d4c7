using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Producer.Control.Integration;
using Helpers.Conversions;
namespace Draritix.Producer.Control
{
	public partial class ActionsRibbon : RibbonBase
	{
		private void RefreshSheetState(object objSh)
		{
			try
			{
				if (WorksheetAs.AsWorksheet(objSh) != null)
				{
					Excel.Worksheet worksheet = WorksheetCast.CastToWorksheet(objSh);
					object state = InvokeByName(Utility.Current, StringConstants.Get(2117), worksheet.Parent);
					if ((bool)state && !Utility.Current.SystemCurrentlyWorking)
					{
						object value = GetByName(GetByName(worksheet.Parent, StringConstants.Get(2220)), StringConstants.Get(2201));
						InvokeByName(this, StringConstants.Get(2162), worksheet, value);
					}
				}
			}
			catch (Exception exc)
			{
				Utility.Current.HandleUnexpectedException(exc, true, null, false);
			}
		}

		private static object InvokeByName(object target, string methodName, params object[] args)
		{
			return target.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, target, args);
		}

		private static object GetByName(object target, string propertyName)
		{
			return target.GetType().InvokeMember(propertyName, BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public, null, target, null);
		}

		private void HandleSelectionChange(object objSh, Excel.Range Target)
		{
			bool bSystemCurrentlyWorkingExpressionEvaluation = default(bool);
			try
			{
				if (!isUpdating && !Utility.Current.SystemCurrentlyWorking && WorksheetAs.AsWorksheet(objSh) != null)
				{
					Excel.Worksheet worksheet = WorksheetCast.CastToWorksheet(objSh);
					Excel.Workbook workbook = (Excel.Workbook)worksheet.Parent;
					if (modelCache != null && !modelCache.EditMode)
					{
						ExcelHost.Instance.Application.ScreenUpdating = false;
						isUpdating = true;
						Utility.Current.SystemCurrentlyWorking = true;
						bSystemCurrentlyWorkingExpressionEvaluation = Utility.Current.SystemCurrentlyWorking;
						Excel.Range range = (Excel.Range)ExcelHost.Instance.Application.Selection;
						Utility.Current.DetermineChange(Target);
						if (!modelCache.EditMode)
						{
							LoadWorkbookSettings(workbook);
							range.Select();
						}
					}
					return;
				}
				return;
			}
			catch (Exception exc)
			{
				Utility.Current.HandleUnexpectedException(exc, true, null, false);
			}
			finally
			{
				if (bSystemCurrentlyWorkingExpressionEvaluation)
				{
					Utility.Current.SystemCurrentlyWorking = false;
					ExcelHost.Instance.Application.ScreenUpdating = true;
					isUpdating = false;
				}
			}
		}

		private void OpenTemplateFromDms(object sender, RibbonControlEventArgs e)
		{
			try
			{
				if (Utility.Current.CheckConnection(true, true))
				{
					DataContext.Current.ActionProcedures.SetActionForLogging(StringConstants.Get(2443));
					OpenTemplateFromDmsForm openTemplateFromDmsForm = new OpenTemplateFromDmsForm();
					if (openTemplateFromDmsForm.ShowDialog() == DialogResult.OK)
					{
						FenladexControlTemplatesREntity selectedTemplate = openTemplateFromDmsForm.SelectedTemplate;
						if (selectedTemplate != null)
						{
							string extension = Path.GetExtension(selectedTemplate.dct_file_name.ToString());
							string nonExistingFileName = Utility.Current.GetNonExistingFileName(Utility.Current.ApplicationTempModelDirectory, extension, Path.GetFileNameWithoutExtension(selectedTemplate.dct_file_name));
							byte[] dct_file_content = selectedTemplate.dct_file_content;
							File.WriteAllBytes(nonExistingFileName, dct_file_content);
							Excel.Workbook workbook = ExcelHost.Instance.Application.Workbooks.Open(nonExistingFileName);
						}
					}
				}
			}
			catch (Exception exc)
			{
				Utility.Current.HandleUnexpectedException(exc, true, null, false);
			}
		}

		private void ShowSettingsDialog(object sender, RibbonControlEventArgs e)
		{
			try
			{
				new SettingsForm().ShowDialog();
			}
			catch (Exception exc)
			{
				Utility.Current.HandleUnexpectedException(exc, true, null, false);
			}
		}
	}
}
