/*
 * Makes sure the Excel add-in holding the worksheet functions is present and active, or, when the
 * caller or the user declines, returns the existing add-in unchanged. On the install path it
 * checks protected view, writes the embedded XLAM resource to the target path, registers that path
 * with Excel, switches off other installed copies with the same base name at other paths, cycles
 * the new add-in off and on, and then checks the result with IsXlamAddInInstalled. A temporary
 * blank workbook is opened only when no workbook is open, and the finally block closes it again.
 * Failures become ValidationException instances carrying diagnostic Data entries. An install
 * slower than 5000 ms is reported as a warning without changing the outcome.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Control.Properties;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using AddIn = Microsoft.Office.Interop.Excel.AddIn;

namespace Draritix.Producer.Control;

public partial class Utility : UtilityBase
{
   /// <summary>
   /// Installs the XLAM with the Excel functions, or returns the existing add-in when no action is desired.
   /// </summary>
   /// <param name="owner">The global state.</param>
   /// <param name="executionOptions">The execution options.</param>
   /// <param name="askFirst">Ask the user first before installing the XLAM.</param>
   /// <param name="desiredXlamName">XLAM name which should be located at <paramref name="desiredActiveXlamFilePath"/>.</param>
   /// <param name="desiredActiveXlamFilePath">XLAM file path which should contain Draritix.Control Excel functions after this method returns if successful.</param>
   /// <returns>Draritix.Producer.Control XLAM instance, or null when Excel is in protected view.</returns>
   public AddIn FirstTimeInstallExcelUdfs(
      GlobalState owner,
      ExecutionOptions executionOptions,
      bool          askFirst,
      string        desiredXlamName,
      string        desiredActiveXlamFilePath
   )
   {
      // This outer try only adds the three input values to the Data of any exception that leaves
      // the method, then rethrows it at 515; it never swallows an error.
      try
      {
         bool proceed;

         // When askFirst is set, the user sees a yes/no question with Yes as the default. Only an
         // explicit Yes result counts as consent, so any other result takes the no-action branch
         // at 500.
         if (askFirst)
         {
            proceed = GenericUIHelper.AskQuestionYesNo(owner, executionOptions, default,
                                                       DataContext.Current.Translations.fenladex_control_make_udf_available_question,
                                                       default, default, MessageType.Question, QuestionResult.Yes, "itgenuty322") ==
                      QuestionResult.Yes;
         }
         else
         {
            DraritixTrace.WriteLine(owner, executionOptions,
                                     $"No need to ask first; perform action on XLAM '{desiredXlamName}'.",
                                     "itgenuct317", null, null, null, null, LoggingLevel.Debug);

            // Without askFirst the install is always attempted; nothing is shown to the user.
            proceed = true;
         }

         // When proceed is false, neither the file nor the add-in list is touched; the else branch
         // only looks up the current add-in.
         if (proceed)
         {
            DraritixTrace.WriteLine(owner, executionOptions,
                                     $"Check whether the protected view mode is inactive before installing the XLAM '{desiredXlamName}'.",
                                     "itgenuct031", null, null, null, null, LoggingLevel.Debug);

            bool protectedViewInactive;

            try
            {
               // A non-null ActiveProtectedViewWindow means a protected view window is active, and
               // the install is skipped with a null result at 495.
               protectedViewInactive = Globals.ThisAddIn.Application.ActiveProtectedViewWindow == null;
            }
            catch (COMException comException)
            {
               // Only this one COM error code is treated as protected view being active: it is
               // logged as a warning and the method returns null. Any other COMException is
               // rethrown and gets the input values attached by the outer catch.
               if (comException.ErrorCode == unchecked((int)0x800401A8))
               {
                  DraritixTrace.WriteLine(owner, executionOptions,
                                           "A COMException occurred during determination whether protected view mode is active.",
                                           "itgenuct032", null, null, null, null, LoggingLevel.Warning
                  );

                  protectedViewInactive = false;
               }
               else
               {
                  DraritixTrace.WriteLine(owner, executionOptions,
                                           $"A non-COMException occurred during determination whether protected view mode is active: {comException}",
                                           "itgenuct319", null, null, null, null, LoggingLevel.Error
                  );

                  throw;
               }
            }

            if (protectedViewInactive)
            {
               // start and orelTime together measure the install. orelTime collects milliseconds
               // from the main part and from the finally cleanup, and the total is compared
               // against 5000.
               DateTime start = DateTime.UtcNow;

               int orelTime = 0;

               DraritixTrace.WriteLine(owner, executionOptions,
                                        $"Excel is not in protected view. The UDF '{desiredXlamName}' can be installed.",
                                        "itgenuct033", null, null, null, null, LoggingLevel.Debug);

               // We would very much prefer the XLAM to be newer since it was built into the DLL.
               DateTime? buildDate =
                  AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions, false).BuildDateUtc;

               // The written file gets the top-level assembly's build date as its timestamp when
               // that date is known, and the corrected current UTC time from
               // CustomerServiceClientUtility otherwise.
               DateTime modifiedDateTime = buildDate.HasValue
                  ? buildDate.Value
                  : CustomerServiceClientUtility.GetUtcNowCorrected(owner, executionOptions);

               // Last-access time is set to the same value as the modification time.
               DateTime accessedDateTime = modifiedDateTime;

               try
               {
                  // Writes the embedded resource Draritix_Control_functions_source to
                  // desiredActiveXlamFilePath. ReplaceFileWhenNecessary decides whether an
                  // existing file is replaced, using the timestamps and settings passed here.
                  FileUtility.ReplaceFileWhenNecessary(
                     owner,
                     executionOptions,
                     desiredActiveXlamFilePath,
                     default,
                     Resources.Draritix_Control_functions_source,
                     false,
                     modifiedDateTime,
                     accessedDateTime,
                     60000,
                     true
                  );
               }
               catch (IOException)
               {
                  // Probably somebody else is using it.
                  UnpatchXlamAssembly(owner, executionOptions, false);

                  // UnpatchXlamAssembly runs before the IOException propagates. No workbook or
                  // add-in has been touched yet, and the timing finally at 448 is not reached on
                  // this path.
                  throw;
               }

               // This stays null when a workbook was already open, so the finally only closes a
               // workbook this method created itself.
               Workbook temporaryWorkbook = null;

               try
               {
                  // The lambda runs through ComBasicUtility.ExecuteWithRetryWhenBusy with the
                  // description text and the three numeric settings shown. Its result is either
                  // null or the new workbook.
                  temporaryWorkbook = ComBasicUtility.ExecuteWithRetryWhenBusy(

                     owner, executionOptions,
                     () =>
                     {
                        int workbooksCount = Globals.ThisAddIn.Application.Workbooks.Count;

                        // With one or more workbooks open, nothing is created. The open workbook
                        // names are joined for the log, for example "Book1, Report.xlsx".
                        if (workbooksCount > 0)
                        {
                           string wbs = StringifyFormat.JoinNull(
                              ", ",
                              Globals.ThisAddIn.Application.Workbooks.OfType<Workbook>().Select(i => i.Name)
                           );

                           DraritixTrace.WriteLine(owner, executionOptions,
                                                    $"There are already {workbooksCount:N0} workbooks open. No need to open a temporary workbook.",
                                                    "itgenuct037", null, wbs, null, workbooksCount, LoggingLevel.Debug);

                           return null;
                        }

                        DraritixTrace.WriteLine(owner, executionOptions,
                                                 $"Creating a temporary workbook to allow addition of add-in '{desiredXlamName}'.",
                                                 "itgenuct034", null, null, null, null, LoggingLevel.Debug);

                        // Only when the count is zero is a new blank workbook added. It is
                        // returned so that the finally block can close it.
                        return Globals.ThisAddIn.Application.Workbooks.Add(Type.Missing);
                     },
                     "create a temporary workbook to allow the add-in to be added",
                     12,
                     500L,
                     100L
                  );
               }
               catch (COMException comException)
               {
                  // The COM error code is logged and kept in Data, then the exception is rethrown.
                  // This happens outside the inner try, so it is not wrapped into a
                  // ValidationException and there is no workbook to clean up.
                  DraritixTrace.WriteLine(owner, executionOptions,
                                           $"Could not add a workbook to allow addition of add-in due to COM exception with code {comException.ErrorCode:N0}.",
                                           "itgenuct035", null, null, null, null, LoggingLevel.Warning);

                  comException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-install-add-workbooks-error-code", comException.ErrorCode);

                  throw;
               }

               DraritixTrace.WriteLine(owner, executionOptions,
                                        $"Add/change XLAM file '{desiredActiveXlamFilePath}' to list of add-ins for Excel.",
                                        "itgenuct038", null, null, null, null, LoggingLevel.Debug);

               // Set to true only just before the successful return, so the timing log in the
               // finally reports Success: False for every failure.
               bool addInLoaded = false;

               // Stays null when AddIns.Add throws; the catch at 367 uses this to skip reading
               // add-in properties.
               AddIn newAddIn = null;

               try
               {
                  try
                  {
                     // AddIns.Add registers the file path in Excel's add-in list and returns the
                     // AddIn object; activation happens separately through Installed at 297.
                     newAddIn = Globals.ThisAddIn.Application.AddIns.Add(desiredActiveXlamFilePath);
                     DraritixTrace.WriteLine(owner, executionOptions,
                                              $"XLAM file '{desiredActiveXlamFilePath}' was added as add-in.",
                                              "itgenuct320", null, null, null, null, LoggingLevel.Debug);
                  }
                  catch (Exception exception)
                  {
                     string messageCode;
                     string msgCodeFile;
                     string remarks;

                     // A COMException gets code itgencuy019, with remarks made of the XLAM name
                     // plus a message code mapped from the Windows error code, such as
                     // "name-code". Any other exception gets itgencuy007 with just the name as
                     // remarks.
                     if (exception is COMException comException)
                     {
                        messageCode = "itgencuy019";
                        msgCodeFile = ErrorConstants.GetMessageCodeForWindowsErrorCode(owner, executionOptions, comException.ErrorCode);

                        remarks = $"{desiredXlamName}-{msgCodeFile}";
                     }
                     else
                     {
                        messageCode = "itgencuy007";
                        msgCodeFile = null;
                        remarks     = desiredXlamName;
                     }

                     // The hint joins two translated sentences with a single space.
                     string hint = $"{DataContext.Current.Translations.fenladex_close_restart_office_product_dot} {DataContext.Current.Translations.fenladex_grant_excel_1min_dot}";

                     ValidationException addException = new ValidationException(
                        owner, executionOptions, messageCode,
                        DataContext.Current.Translations.fenladex_cuy003_user_message, hint, default,
                        remarks, exception
                     );

                     // The mapped message code, which is null for non-COM failures, is also stored
                     // on the original exception, and that exception becomes the wrapper's inner
                     // exception.
                     exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-xlam-install-code2", msgCodeFile);

                     // The catch at 362 adds diagnostics to this ValidationException and rethrows
                     // it unchanged.
                     throw addException;
                  }

                  try
                  {
                     // counter counts every add-in visited, including ones whose check failed.
                     // disabled counts only the ones actually switched off.
                     int counter = 0;

                     int disabled = 0;

#pragma warning disable CC0014,IDE0010,IDE0078,IDE0039 // Use ternary operator; Missing switch Cases; Use pattern matching; Verwijder niet noodzakelijke initialisatie van lokale variabele
                     foreach (AddIn tstAddIn in Globals.ThisAddIn.Application.AddIns)
#pragma warning restore CC0014,IDE0010,IDE0078,IDE0039 // Use ternary operator; Missing switch Cases; Use pattern matching; Verwijder niet noodzakelijke initialisatie van lokale variabele
                     {
                        string tstAddInPath = tstAddIn.FullName;
                        string tstAddInName = tstAddIn.Name;

                        try
                        {
                           // Targets add-ins whose Name starts with
                           // DRARITIX_CONTROL_XLAM_NAME_WITHOUT_EXTENSION but whose FullName
                           // differs from the desired path. The != test is an exact,
                           // case-sensitive string comparison, so the same file referenced with
                           // different casing counts as another copy.
                           if (tstAddInPath != desiredActiveXlamFilePath && tstAddInName.StartsWith(DRARITIX_CONTROL_XLAM_NAME_WITHOUT_EXTENSION))
                           {
                              // Copies that are registered but already inactive are left alone;
                              // only installed ones are switched off.
                              if (tstAddIn.Installed)
                              {
                                 DraritixTrace.WriteLine(owner, executionOptions,
                                                          $"Disable Draritix XLAM at different location '{tstAddInPath}'.",
                                                          "itgenuct039", null, null, null, null, LoggingLevel.Debug);

                                 tstAddIn.Installed = false;
                                 disabled++;
                              }
                           }
                        }
                        catch (Exception exception)
                        {
                           // A failure on a single add-in is logged with its index and path, and
                           // the loop continues; counter is still incremented at 265.
                           DraritixTrace.WriteLine(owner, executionOptions,
                                                    $"Ignore error on disable XLAM #{counter:N0}: '{tstAddInPath}': {exception}",
                                                    "itgenuct309", null, null, null, counter,
                                                    LoggingLevel.Warning);
                        }
                        counter++;
                     }

                     DraritixTrace.WriteLine(owner, executionOptions,
                                              $"Checked {counter:N0} add-ins of which {disabled:N0} were duplicated and disabled.",
                                              "itgenuct325", null, null, null, counter, LoggingLevel.Debug);
                  }
                  catch (Exception)
                  {
                     // A failure of the enumeration itself is logged as a warning, and the install
                     // continues with the new add-in.
                     DraritixTrace.WriteLine(owner, executionOptions,
                                              "Ignore general error on disable other XLAMs.",
                                              "itgenuct310", null, null, null, null, LoggingLevel.Warning);
                  }

                  try
                  {
                     // The new add-in is switched off here and on again at 297, so activation
                     // happens as a fresh transition even when Excel already listed it as
                     // installed. Each step has its own error code, itgencuy020 and itgencuy005.
                     newAddIn.Installed = false;

                     DraritixTrace.WriteLine(owner, executionOptions,
                                              "Disabled XLAM.",
                                              "itgenuct324", null, null, null, null, LoggingLevel.Debug);
                  }
                  catch (Exception exception)
                  {
                     throw new ValidationException(
                        owner, executionOptions, "itgencuy020",
                        DataContext.Current.Translations.fenladex_cuy004_user_message, default, default,
                        desiredXlamName, exception
                     );
                  }
                  try
                  {
                     newAddIn.Installed = true;

                     DraritixTrace.WriteLine(owner, executionOptions,
                                              "Re-enabled XLAM.",
                                              "itgenuct323", null, null, null, null, LoggingLevel.Debug);
                  }
                  catch (Exception exception)
                  {
                     throw new ValidationException(
                        owner, executionOptions, "itgencuy005",
                        DataContext.Current.Translations.fenladex_control_could_not_add_excel_functions, default, default,
                        desiredXlamName, exception
                     );
                  }

                  {
                     // Verify whether functions are installed.

                     string                wantedXlamName       = GetDesiredActiveXlamName(owner, executionOptions);
                     (bool exists, string context) existingForAdd     = IsXlamAddInInstalled(owner, executionOptions, wantedXlamName);
                     // IsXlamAddInInstalled returns whether the add-in named by
                     // GetDesiredActiveXlamName is found, plus a context text describing what was
                     // found.
                     bool                  existingXlamForAdd   = existingForAdd.exists;
                     string                existingContextForAdd = existingForAdd.context;

                     // When it is not found, the context picks the message: a context that starts
                     // with ADDIN_CONTEXT_PREFIX and contains ADDIN_CONTEXT_FRAGMENT gives
                     // itgencuy015, and any other context gives itgencuy016. Both messages carry
                     // the context as remarks.
                     if (!existingXlamForAdd)
                     {
                        ValidationException validationException;

                        if (existingContextForAdd.StartsWith(ADDIN_CONTEXT_PREFIX) &&
                            existingContextForAdd.Contains(ADDIN_CONTEXT_FRAGMENT))
                        {
                           validationException = new ValidationException(
                              owner, executionOptions, "itgencuy015",
                              DataContext.Current.Translations.fenladex_control_cuy015_msg,
                              DataContext.Current.Translations.fenladex_control_cuy015b_hint, null,
                              existingContextForAdd
                           );
                        }
                        else
                        {
                           validationException = new ValidationException(
                              owner, executionOptions, "itgencuy016",
                              DataContext.Current.Translations.fenladex_control_cuy016_msg,
                              DataContext.Current.Translations.fenladex_control_cuy016_hint, null,
                              existingContextForAdd
                           );
                        }

                        // The found flag, the context and the looked-up name are attached so the
                        // failed check can be reconstructed from the exception alone.
                        validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-xlam-installed-original", existingXlamForAdd);
                        validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-xlam-installed-context", existingContextForAdd);
                        validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-xlam-installed-active-name", wantedXlamName);

                        throw validationException;
                     }
                  }

                  DraritixTrace.WriteLine(owner, executionOptions,
                                           "Successfully installed XLAM.",
                                           "itgenuct322", null, null, null, null, LoggingLevel.Debug);

                  // Reached only after registration, activation and verification have all
                  // succeeded.
                  addInLoaded = true;

                  // Adds the main-part duration before returning. The finally block still runs
                  // after the return and adds the cleanup time.
                  orelTime += (int)(DateTime.UtcNow - start).TotalMilliseconds;

                  return newAddIn;
               }
               catch (Exception exception)
               {
                  // Handles every failure after the temporary workbook step. It records the
                  // current workbook count and the path freshly computed by
                  // GetDesiredActiveXlamFilePath.
                  exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-xlam-workbooks-count", Globals.ThisAddIn.Application.Workbooks.Count);
                  exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-xlam-path", GetDesiredActiveXlamFilePath(owner, executionOptions));

                  // Each AddIn property is read in its own try, so one failing COM getter does not
                  // stop the others; the failure text is stored in place of the value.
                  if (newAddIn != null)
                  {
                     try
                     {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-xlam-author", newAddIn.Author);
                     }
                     catch (Exception ex)
                     {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-addin-get-error1", $"Ignored: {ex}");
                     }

                     try
                     {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-xlam-clsid", newAddIn.CLSID);
                     }
                     catch (Exception ex)
                     {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-addin-get-error1", $"Ignored: {ex}");
                     }

                     try
                     {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-xlam-full-name", newAddIn.FullName);
                     }
                     catch (Exception ex)
                     {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-addin-get-error1", $"Ignored: {ex}");
                     }

                     try
                     {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-xlam-installed", (bool?)newAddIn.Installed);
                     }
                     catch (Exception ex)
                     {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-addin-get-error2", $"Ignored: {ex}");
                     }

                     try
                     {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-xlam-open", newAddIn.IsOpen);
                     }
                     catch (Exception ex)
                     {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-addin-get-error3", $"Ignored: {ex}");
                     }

                     try
                     {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-xlam-subject", newAddIn.Subject);
                     }
                     catch (Exception ex)
                     {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-addin-get-error4", $"Ignored: {ex}");
                     }

                     try
                     {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-xlam-title", newAddIn.Title);
                     }
                     catch (Exception ex)
                     {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-addin-get-error5", $"Ignored: {ex}");
                     }
                  }

                  orelTime += (int)(DateTime.UtcNow - start).TotalMilliseconds;

                  // A ValidationException from an earlier step, such as 227, 289, 305 or 348, is
                  // rethrown as it is. Any other exception is wrapped in itgencuy017 with the
                  // original as its inner exception.
                  if (exception is ValidationException)
                  {
                     throw;
                  }

                  throw new ValidationException(owner, executionOptions,
                                                "itgencuy017",
                                                DataContext.Current.Translations.fenladex_control_could_not_add_excel_functions,
                                                default, default, default, exception
                  );
               }
               finally
               {
                  // start is reset so that only the cleanup time is measured here, and added to
                  // the main-part time already in orelTime.
                  start = DateTime.UtcNow;

                  if (temporaryWorkbook != null)
                  {
                     DraritixTrace.WriteLine(owner, executionOptions,
                                              "Remove temporary workbook.",
                                              "itgenuct040", null, null, null, null, LoggingLevel.Debug);
                     // Close(false) closes the temporary workbook without saving, so it leaves no
                     // file behind and raises no save prompt.
                     temporaryWorkbook.Close(false);
                  }
                  else
                  {
                     DraritixTrace.WriteLine(owner, executionOptions,
                                              "No temporary workbook to clean up.",
                                              "itgenuct321", null, null, null, null, LoggingLevel.Debug);
                  }

                  DateTime end = DateTime.UtcNow;
                  orelTime += (int)(end - start).TotalMilliseconds;

                  DraritixTrace.WriteLine(owner, executionOptions,
                                           "Installation of XLAM took {0:N0} ms. Success: {1}.".FormatSafe(orelTime, addInLoaded),
                                           "itgenuct041", null, null, orelTime, null, LoggingLevel.Debug);

                  // For example, 4200 ms of install plus 900 ms of cleanup gives 5100, which is
                  // over 5000 and triggers the report. The exception is only handed to
                  // HandleUnexpectedException at Warning level and is not thrown, so the return
                  // value or the pending exception is unchanged.
                  if (orelTime > 5000)
                  {
                     Exception exception =
                        new ValidationException(owner, executionOptions,
                                                "itgenuty182",
                                                DataContext.Current.Translations.fenladex_uty182_user_message_par2.
                                                                  FormatSafe(
                                                                     orelTime,
                                                                     5000
                                                                  ),
                                                default, default, default,
                                                null
                        );

                     ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, default, exception, false, null, false, null, LoggingLevel.Warning);
                  }
               }
            }
            else
            {
               DraritixTrace.WriteLine(owner, executionOptions,
                                        "Excel is currently in protected view. The UDF can not be installed.",
                                        "itgenuct042", null, null, null, null, LoggingLevel.Warning);

               // Protected view leaves everything untouched; null tells the caller that nothing
               // was installed.
               return null;
            }
         }
         else
         {
            DraritixTrace.WriteLine(owner, executionOptions,
                                     $"Perform no action on XLAM '{desiredXlamName}'.",
                                     "itgenuct316", null, null, null, null, LoggingLevel.Debug);

            (AddIn addIn, string determinedFilePath) = GetXlamAddIn(owner, executionOptions, desiredXlamName);

            // Only the AddIn part of GetXlamAddIn's result is returned; on this path no file is
            // written and no add-in setting changes.
            return addIn;
         }
      }
      catch (Exception ex)
      {
         // These keys are added to every exception leaving the method, including ones already
         // enriched by the inner catch blocks.
         ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-first-time-udf-ask-first", askFirst);
         ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-first-time-udf-xlam-name", desiredXlamName);
         ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-first-time-udf-xlam-name-path", desiredActiveXlamFilePath);

         throw;
      }
   }
}
