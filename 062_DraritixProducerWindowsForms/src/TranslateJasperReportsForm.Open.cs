using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// The application's "add resources" button (AddResourcesForm in ApplicationDetails): it opens this form, which adds
	/// the texts of the JasperReports reports as translation resources of an application language.
	/// </summary>
	public partial class TranslateJasperReportsForm
	{
		/// <summary>
		/// Whether the user may translate reports (the function that the form checks when it opens).
		/// </summary>
		public static bool IsAvailable(GlobalState owner, ExecutionOptions executionOptions)
		{
			return UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_studio_translate_jasper_reports");
		}

		public static string MenuCaption(GlobalState owner, ExecutionOptions executionOptions)
		{
			return DataContext.Current.Translations.fenladex_translate_jasperreports_reports;
		}

		/// <summary>
		/// Opens the form over the screen of the application; its languages are chosen in the form.
		/// </summary>
		public static void OpenFor(Control from, GlobalState owner, ExecutionOptions executionOptions, FenladexApplicationsVEntity application)
		{
			using (var form = new TranslateJasperReportsForm(owner, executionOptions))
			{
				form.ShowDialog(from);
			}
		}
	}
}
