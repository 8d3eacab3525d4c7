/*
 * Lets the user translate the text of JasperReports files taken from a source directory into a
 * target directory, using an application language chosen from a list. OnLoad fills the language
 * combo box, the retrieve button builds a TranslateJasperReports for the chosen folders and
 * language and collects its deduplicated translations into the overview, and the save button
 * writes those same translations to the database and then into the reports. The two fields hold
 * the result of the last retrieve and are shared by the retrieve and save handlers. Changing
 * either directory or the language hides the overview and the save button until the next retrieve
 * shows them again.
 */
using System;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Provides a form to translate the text elements of JasperReports reports.
	/// </summary>
	public partial class TranslateJasperReportsForm :
		AdvancedForm
	{
		/// <summary>
		/// Analyzer built by the last retrieve. It is cleared at the start of every retrieve and is
		/// needed, together with m_translations, before saving can do anything.
		/// </summary>
		private TranslateJasperReports m_translateJasperReports = null;
		/// <summary>
		/// Deduplicated translations from the last retrieve. The same dictionary is shown in the
		/// overview and later passed to both save steps.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, JasperReportTranslation> m_translations = null;

		/// <summary>
		/// Re-entrancy guard for the retrieve handler. It is set while the analysis runs and reset
		/// in that handler's finally block.
		/// </summary>
		private bool m_ignoreEvents = false;

		/// <summary>
		/// Initializes a new instance of the form.
		/// </summary>
		public TranslateJasperReportsForm(GlobalState             parentOwner
		                                 ,ExecutionOptions        executionOptions
		                                 )
			: base ( parentOwner
				   , executionOptions
				   )
		{
			// The function access check runs before InitializeComponent, so it happens before any
			// control exists.
			UtilityBase.Current.CheckFormFunctionAccess(owner, executionOptions, "fenladex_studio_translate_jasper_reports", false, null);

			InitializeComponent();

			try
			{
				// Replaces the designer's placeholder texts with translated strings at run time. A
				// failure is reported through the error handler and does not abort construction.
				Text =
					GenericUIHelper.FormatWindowTitle
					(owner
					,executionOptions
					,DataContext.Current.Translations.fenladex_translate_jasperreports_reports
					);

				Icon = WindowsUIHelper.GetApplicationIcon(owner, executionOptions);

				sourceFilesLabel.Text                   = DataContext.Current.Translations.fenladex_source_directory;
				saveToDirectoryLabel.Text               = DataContext.Current.Translations.fenladex_target_directory;
				languageLabel.Text                      = DataContext.Current.Translations.fenladex_source_application_language;
				// At run time this button shows the analyze text rather than the retrieve
				// placeholder set in the designer.
				retrieveJasperReportsAndTranslationsButton.Text = DataContext.Current.Translations.fenladex_analyze;
				saveButton.Text                         = DataContext.Current.Translations.fenladex_translate;

				sourceDirectoryInformationButton.InfoText = DataContext.Current.Translations.fenladex_source_directory_tooltip;
				targetDirectoryInformationButton.InfoText = DataContext.Current.Translations.fenladex_target_directory_tooltip;
				sourceApplicationLanguageInformationButton.InfoText = DataContext.Current.Translations.fenladex_source_application_language_tooltip;
			}
			catch (Exception e)
			{
				ApplicationErrorHelper
					.HandleUnexpectedException
					(owner
					,executionOptions
					,null
					,e
					,false
					,null
					,true
					,null
					);
			}
		}

		/// <summary>
		/// Routine to process the form load.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			try
			{
				base.OnLoad(e);

				// Only four columns are selected. ale_id and ale_label are the combo box's
				// ValueMember and DisplayMember set in the designer.
				QueryObject          qo     = new QueryObject();

				qo.SelectFields =
						new DatabaseColumnList
						{
							FenladexAlePicklistRFields.Current.ale_id,
							FenladexAlePicklistRFields.Current.ale_label,
							FenladexAlePicklistRFields.Current.apn_code,
							FenladexAlePicklistRFields.Current.lge_code
						};

				FenladexAlePicklistRCollection languages =
					DataContext.Current.FenladexAlePicklistRFactory.FetchMulti
						(owner
						,executionOptions
						,qo
						);

				// Binds the fetched collection in place of the designer's binding source.
				// Rebinding can raise SelectedIndexChanged, which hides the overview and the save
				// button.
				languageComboBox.DataSource = languages;
            }
			catch (Exception f)
			{
				ApplicationErrorHelper
					.HandleUnexpectedException
					(owner
					,executionOptions
					,null
					,f
					,false
					,null
					,true
					,null
					);
			}
		}

		private void modifiedReportsButton_Click ( object    sender
		                                         , EventArgs e
		                                         )
		{
			try
			{
				if (m_ignoreEvents == false)
				{
					m_ignoreEvents = true;

					// Get rid of old data to create space to fill it again.

					m_translateJasperReports = null;
					// Both fields are cleared before the rebuild. If anything below throws,
					// m_translations stays null and saveButton_Click does nothing.
					m_translations           = null;

					// An empty target directory defaults to the source directory path.
					if (string.IsNullOrEmpty(saveToDirectoryTextBox.Text))
					{
						saveToDirectoryTextBox.Text = sourceDirectoryTextBox.Text;
					}

					// The selected item is an entity from the collection bound in OnLoad. Its
					// natural key is only used in the trace text.
					FenladexAlePicklistREntity language = languageComboBox.SelectedItem as FenladexAlePicklistREntity;

					DraritixTrace
						.WriteLine
						 (owner
						 ,executionOptions
						 ,"Retrieving translatable text element" +
						  " of JasperReports in" +
						  " folder '" + sourceDirectoryTextBox.Text +
						  "'," +
						  " using application language '" +
						  language.GetNaturalKeyValue(owner, executionOptions) +
						  "'."
						 ,"itgentjs034"
						 ,null
						 ,null
						 ,null
						 ,null
						 ,LoggingLevel.Info
						 );

					m_translateJasperReports =
						new TranslateJasperReports
							(owner
							,executionOptions
							,sourceDirectoryTextBox.Text
							,saveToDirectoryTextBox.Text
							,language
							);

					// N0 in the message adds group separators. For example, 12 files and 1234
					// segments read "12 reports have been analyzed. There are 1,234 unique text
					// segments…" with en-US formatting.
					m_translations = m_translateJasperReports.SearchDeduplicatedTranslations(owner, executionOptions);

					int numberOfFiles =
						m_translateJasperReports
							.GetFilesCount
								(owner
								,executionOptions
								);

					// A null result is turned into an exception. The catch block below reports it,
					// and m_translations stays null, so saving remains a no-op.
					if (m_translations != null)
					{
						jasperReportTranslationsOverview.SetDataSource(m_translations);
						// Shows the overview and the save button, which input changes may have
						// hidden.
						SetControlsVisibleProperty(true);

						GenericUIHelper.ReportMessage
							(owner
							,executionOptions
							,null
							,StringifyFormat
								.FormatSafe
									("{0:N0} reports have been analyzed. There are {1:N0} unique text segments to be translated.",
										 numberOfFiles,
										 m_translations.Count
									)
							,null
							,null
							,default(MessageType)
							,"itgentjs019"
							);
					}
					else
					{
						throw new DraritixSystemException
							(owner
							,executionOptions
							,"itgentjs010"
							,"Cannot analyze reports for unique text segments to translate."
							);
					}
				}
				else
				{
					// Reached only while another retrieve holds the guard. The click is traced and
					// otherwise ignored.
					DraritixTrace
						.WriteLine
						 (owner
						 ,executionOptions
						 ,"Ignoring click event, because 'TranslateJasperReports' is initializing."
						 ,"itgentjs035"
						 ,null
						 ,null
						 ,null
						 ,null
						 ,LoggingLevel.Info
						 );
				}
			}
			catch (Exception f)
			{
				ApplicationErrorHelper
					.HandleUnexpectedException
					(owner
					,executionOptions
					,null
					,f
					,false
					,null
					,true
					,null
					);
			}
			finally
			{
				// Runs on every path, so an exception during analysis cannot leave later clicks
				// ignored.
				m_ignoreEvents = false;
			}
		}

		private void openSourceDirectoryButton_Click ( object    sender
		                                             , EventArgs e
		                                             )
		{
			try
			{
				using (var    folderBrowserDialog = new FolderBrowserDialog())
				{
					// The dialog opens at the path currently typed in the box.
					folderBrowserDialog.SelectedPath = sourceDirectoryTextBox.Text;

					if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						sourceDirectoryTextBox.Text = folderBrowserDialog.SelectedPath;
						// A new source folder makes the shown results stale, so the overview and
						// the save button are hidden.
						SetControlsVisibleProperty(false);
					}
				}
			}
			catch (Exception f)
			{
				ApplicationErrorHelper
					.HandleUnexpectedException
					(owner
					,executionOptions
					,null
					,f
					,false
					,null
					,true
					,null
					);
			}
		}

		private void openSaveToDirectoryButton_Click ( object    sender
		                                             , EventArgs e
		                                             )
		{
			try
			{
				using (var folderBrowserDialog = new FolderBrowserDialog())
				{
					folderBrowserDialog.SelectedPath = saveToDirectoryTextBox.Text;

					if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						saveToDirectoryTextBox.Text = folderBrowserDialog.SelectedPath;

						// The same hiding applies when the target folder changes.
						SetControlsVisibleProperty(false);
					}
				}
			}
			catch (Exception f)
			{
				ApplicationErrorHelper
					.HandleUnexpectedException
					(owner
					,executionOptions
					,null
					,f
					,false
					,null
					,true
					,null
					);
			}
		}

		private void languageComboBox_SelectedIndexChanged ( object    sender
		                                                   , EventArgs e
		                                                   )
		{
			try
			{
				// A different language also hides the results until the next retrieve.
				SetControlsVisibleProperty(false);
			}
			catch (Exception f)
			{
				ApplicationErrorHelper
					.HandleUnexpectedException
					(owner
					,executionOptions
					,null
					,f
					,false
					,null
					,true
					,null
					);
			}
		}

		private void saveButton_Click(object Sender, EventArgs e)
		{
			try
			{
				// Both fields are set only after a retrieve that returned translations, so
				// clicking earlier does nothing.
				if (m_translateJasperReports != null && m_translations != null)
				{
					// The database write comes first. If it throws, the report files are not
					// rewritten.
					this.m_translateJasperReports.AddTranslationsToDatabase(owner, executionOptions, m_translations);
					this.m_translateJasperReports.ReplaceTranslations(owner, executionOptions, m_translations);

					// Repaints the form after both steps succeed.
					Refresh();
				}
			}
			catch (Exception f)
			{
				ApplicationErrorHelper
					.HandleUnexpectedException
					(owner
					,executionOptions
					,null
					,f
					,false
					,null
					,true
					,null
					);
			}
		}

		/// <summary>
		/// Sets the visible property of the translation overview and the save button to a certain value.
		/// </summary>
		/// <param name="visibleSetting"></param>
		private void SetControlsVisibleProperty(bool visibleSetting)
		{
			try
			{
				// Both controls are always shown or hidden together.
				jasperReportTranslationsOverview.Visible = visibleSetting;
				saveButton.Visible               = visibleSetting;
			}
			catch (Exception f)
			{
				ApplicationErrorHelper
					.HandleUnexpectedException
					(owner
					,executionOptions
					,null
					,f
					,false
					,null
					,true
					,null
					);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The designer's container owns languageBindingSource, which was created with it, so
			// disposing the container releases it.
			if (disposing && ( components != null ))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
	}
}
