/*
 * Makes Excel run the add-in that holds the user-defined functions from the desired path, with
 * file contents matching the copy embedded in the product resources. When the add-in is not
 * installed, or is loaded from another path, the work passes to FirstTimeInstallExcelUdfs.
 * Otherwise the installed file's size, creation time and modification time are compared with the
 * resource length and the assembly build date. When they differ, the add-in is disabled, the file
 * is replaced and the original Installed state is restored afterwards. The one exception is an IO
 * failure, which leaves the add-in disabled. Every path logs the elapsed time and reports runs
 * longer than 15 seconds.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Office.Interop.Excel;

using Draritix.Basics;
using Draritix.Data;

using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;



namespace Draritix.Producer.Control
{
    public partial class Utility: UtilityBase
    {
        /// <summary>
        /// Adds the XLAM - Excel Add Ins - that contains all user defined functions.
        /// </summary>
        public AddIn AddExcelUdfs(
            GlobalState                     owner
            , ExecutionOptions      executionOptions
            , string                desiredActiveXlamName
            , string                desiredActiveXlamFilePath)
        {
            // Excel domain.
            DateTime startUtc = DateTime.UtcNow;

            // This outer try exists only so that the finally at its end can measure and report the
            // total time from startUtc, whichever path returns or throws.
            try
            {
                // Only the first tuple item, the installed flag, is used; it decides the early
                // delegation below and is the state the inner finally restores.
                var checkInstalled = IsXlamAddInInstalled(
                    owner
                    , executionOptions
                    , desiredActiveXlamName
                    );
                bool originalInstalled = checkInstalled.Item1;

                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , $@"Original installed state of Draritix XLAM is {originalInstalled}."
                    , "itgenuct045"
                    );

                var checkOpened = IsXlamAddInIsOpen(
                    owner
                    , executionOptions
                    , desiredActiveXlamName
                    );

                bool originandOpened = checkOpened.Item1;

                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , $@"Original opened state of Draritix XLAM is {originandOpened}."
                    , "itgenuct046"
                    );

                // This return happens before the inner try, so the restore logic in the inner
                // finally does not run for it; only the outer timing finally does.
                if (!originalInstalled)
                {
                    // The simple option - enable the XLAM.
                    return (FirstTimeInstallExcelUdfs(
                        owner
                        , executionOptions
                        , false
                        , desiredActiveXlamName
                        , desiredActiveXlamFilePath));
                }

                // Only the IOException handler sets this to true; the inner finally then leaves
                // the add-in disabled instead of restoring its original state.
                bool   needPlanB = false;
                // Item1 can be null when no matching add-in object is found, so every later use of
                // xlamAddIn either checks for null or uses the null-conditional operator.
                var xlamResult    = GetXlamAddIn(
                    owner
                    , executionOptions
                    , desiredActiveXlamName
                    );

                var            xlamAddIn   = xlamResult.Item1;

                try
                {
                    DraritixTrace.WriteLine(
                        owner
                        , executionOptions
                        , $@"Acquire add-in object. Typically 200 ms."
                        , "itgenuct047"
                        );

                    // With no add-in object the path stays null, which makes it differ from any
                    // non-null desired path in the comparison further down.
                    string xlamFilePath = xlamAddIn?.FullName;

                    if (xlamAddIn == null)
                    {
                        DraritixTrace.WriteLine(
                            owner
                            , executionOptions
                            , $@"No XLAM with Excel UDFs loaded."
                            , "itgenuct327"
                            );
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner
                            , executionOptions
                            , $@"XLAM with Excel UDFs is loaded from '{xlamFilePath}'."
                            , "itgenuct048"
                            );
                    }

                    // String != compares by ordinal value and is case-sensitive, so 'C:\X\A.xlam'
                    // and 'c:\x\a.xlam' count as different locations and lead to a fresh install.
                    if (desiredActiveXlamFilePath != xlamFilePath)
                    {
                        if (!String.IsNullOrEmpty(xlamFilePath))
                        {
                            DraritixTrace.WriteLine(
                                owner
                                , executionOptions
                                , $@"XLAM with Excel UDFs should however be loaded from '{desiredActiveXlamFilePath}'."
                                , "itgenuct049"
                                );

                            // Setting xlamAddIn to null after disabling keeps the inner finally
                            // from switching the wrong-location add-in back on:
                            // xlamAddIn?.Installed is then null, so the finally only logs that
                            // nothing is known.
                            if (xlamAddIn != null)
                            {
                                xlamAddIn.Installed = false;

                                // The add-in at the wrong location stays disabled.
                                xlamAddIn = null;
                            }
                        }
                        else
                        {
                            // Both branches go on to the same FirstTimeInstallExcelUdfs return.
                            // That return runs inside the inner try, so the inner finally still
                            // runs after it.
                            DraritixTrace.WriteLine(
                                owner
                                , executionOptions
                                , $@"Load XLAM with Excel UDFs from '{desiredActiveXlamFilePath}'."
                                , "itgenuct328"
                                );
                        }

                        // Do not need the final step to first active XLAM, first installed must not have file.
                        return (FirstTimeInstallExcelUdfs(owner, executionOptions, false, desiredActiveXlamName, desiredActiveXlamFilePath));
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner
                            , executionOptions
                            , $@"This is also the desired location."
                            , "itgenuct050"
                            );
                    }                    

                    // This point is reached only when the installed path equals the desired one,
                    // so the file examined is the file the add-in actually loads.
                    FileInfo fileInfo = new FileInfo(xlamFilePath);

                    long      fileSizeInstalled        = fileInfo?.Length         ?? -1;
                    DateTime  fileCreatedUtcInstalled
                              = fileInfo?.CreationTimeUtc ?? default(DateTime);

                    DateTime  fileModifiedUtcInstalled
                              = fileInfo?.LastWriteTimeUtc ?? default(DateTime);

                    // The reference size is the length of the embedded resource that would be
                    // written on replacement. Any byte difference from the installed file
                    // therefore counts as a mismatch below.
                    long      fileSizeIncludedWithProduct        = Draritix.Producer.Control.Properties.Resources.Draritix_Control_functions_source.Length;

                    // The product's reference creation time is the top-level assembly's build
                    // date; when that is absent, the corrected current UTC time is used instead.
                    DateTime  fileCreatedUtcIncludedWithProduct
                              = AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions, false).BuildDateUtc ?? CustomerServiceClientUtility.GetUtcNowCorrected(owner, executionOptions);

                    // The product has a single reference timestamp, so creation and modification
                    // are both checked against the same build date.
                    DateTime  fileModifiedUtcIncludedWithProduct = fileCreatedUtcIncludedWithProduct;

                    DraritixTrace.WriteLine(
                        owner
                        , executionOptions
                        , $@"The installed XLAM has a file size of {fileSizeInstalled:N0} bytes and the XLAM included with the product has a size of {fileSizeIncludedWithProduct:N0} bytes."
                        , "itgenuct052"
                        );

                    DraritixTrace.WriteLine(
                        owner
                        , executionOptions
                        , $@"The installed XLAM has creation date {fileCreatedUtcInstalled} (UTC) and the XLAM included with the product has creation (build) date of {fileCreatedUtcIncludedWithProduct} (UTC)."
                        , "itgenuct053"
                        );

                    DraritixTrace.WriteLine(
                        owner
                        , executionOptions
                        , $@"The installed XLAM has last modified date {fileModifiedUtcInstalled} (UTC) and the XLAM included with the product has last modified (build) date of {fileModifiedUtcIncludedWithProduct} (UTC)."
                        , "itgenuct054"
                        );

                    TimeSpan accuracyFilesystem = TimeSpan.FromSeconds(1);

                    // All four times go through the same Truncate with a one-second span, so both
                    // sides of each comparison share one granularity before the inequality tests.
                    fileCreatedUtcIncludedWithProduct = fileCreatedUtcIncludedWithProduct.Truncate(accuracyFilesystem);
                    fileCreatedUtcInstalled           = fileCreatedUtcInstalled.Truncate(accuracyFilesystem);
                    fileModifiedUtcInstalled          = fileModifiedUtcInstalled.Truncate(accuracyFilesystem);
                    fileModifiedUtcIncludedWithProduct = fileModifiedUtcIncludedWithProduct.Truncate(accuracyFilesystem);

                    #region Inquire any reason to reinstall XLAM if it exists.

                    // Each reason found is kept as text and joined into a single trace line once
                    // the replacement has been attempted.
                    List<string> reasons = new List<string>();
                    bool reasonToReinstall = false;

                    // This 60-second limit is not used by the checks below. It goes only to
                    // ReplaceFileWhenNecessary, converted to 60,000 ms.
                    const double MaxSecondsFileSystemDateDifference = 1 * 60;

                    const double millisecondsAccuracy
                                     = 1000 * 60;
                    
                    // Math.Max with 0 keeps the tolerance non-negative; with the constant above it
                    // is 60,000 ms, the same minute as the seconds constant.
                    double millisecondsMaxDateDifference
                                     = Math.Max(millisecondsAccuracy, 0);

                    // Size is compared exactly, with no tolerance: an installed file one byte
                    // longer or shorter than the resource is enough to trigger replacement.
                    if (fileSizeIncludedWithProduct != fileSizeInstalled)
                    {
                        DraritixTrace.WriteLine(
                            owner
                            , executionOptions
                            , $@"The XLAM file size is currently {fileSizeInstalled:N0} bytes, but should be {fileSizeIncludedWithProduct:N0} bytes."
                            , "itgenuct055"
                            );

                        reasonToReinstall = true;
                        reasons.Add($@"itgenuct055 size: ist {fileSizeInstalled:N0} bytes, soll {fileSizeIncludedWithProduct:N0} bytes.");
                    }

                    // Example: installed 10:00:30 and build 10:01:00 differ by 30,000 ms, under
                    // 60,000, so this is no reason; 10:02:30 against 10:01:00 gives 90,000 ms,
                    // which is a reason. A difference of exactly 60,000 ms also counts because of
                    // >=.
                    if (fileCreatedUtcInstalled != fileCreatedUtcIncludedWithProduct)
                    {
                        double difference = Math.Abs((fileCreatedUtcInstalled - fileCreatedUtcIncludedWithProduct).TotalMilliseconds);

                        if (difference >= millisecondsMaxDateDifference)
                        {
                            DraritixTrace.WriteLine(
                                owner
                                , executionOptions
                                , $@"The XLAM file creation date is currently {fileCreatedUtcInstalled} bytes, but should be {fileCreatedUtcIncludedWithProduct} (acceptable deviation {millisecondsMaxDateDifference:N0} ms)."
                                , "itgenuct056"
                                );

                            reasonToReinstall = true;
                            reasons.Add($@"itgenuct056 created: ist {fileCreatedUtcInstalled}, soll {fileCreatedUtcIncludedWithProduct}. Difference {difference:N0} ms, acceptable {millisecondsMaxDateDifference:N0} ms.");
                        }
                    }

                    // Same rule as for the creation time, using the same 60,000 ms tolerance and
                    // the same reference build date.
                    if (fileModifiedUtcInstalled != fileModifiedUtcIncludedWithProduct)
                    {
                        double difference = Math.Abs((fileModifiedUtcInstalled - fileModifiedUtcIncludedWithProduct).TotalMilliseconds);

                        if (difference >= millisecondsMaxDateDifference)
                        {
                            DraritixTrace.WriteLine(
                                owner
                                , executionOptions
                                , $@"The XLAM file modification date is currently {fileModifiedUtcInstalled} bytes, but should be {fileModifiedUtcIncludedWithProduct} (acceptable deviation {millisecondsMaxDateDifference:N0} ms)."
                                , "itgenuct057"
                                );

                            reasonToReinstall = true;
                            reasons.Add($@"itgenuct057 modified: ist {fileModifiedUtcInstalled}, soll {fileModifiedUtcIncludedWithProduct}. Difference {difference:N0} ms, acceptable {millisecondsMaxDateDifference:N0} ms.");
                        }
                    }
                    #endregion Inquire any reason to reinstall XLAM if it exists.

                    // When CanXlamReplaced returns an exception, it is only reported; nothing is
                    // replaced, and the method still returns the current add-in further down.
                    if (reasonToReinstall)
                    {
                        // Always update the XLAM.
                        Exception possibleException = CanXlamReplaced(owner, executionOptions, true);

                        if (possibleException != null)
                        {
                            ApplicationErrorHelper.HandleUnexpectedException(
                                    owner
                                    , executionOptions
                                    , null
                                    , possibleException
                                    , false
                                );
                        }
                        else
                        {
                            // originalInstalled is always true here because the not-installed case
                            // returned earlier, so in practice this only checks that the add-in
                            // object exists.
                            if (originalInstalled && xlamAddIn != null)
                            {
                                // Unlike Excel Workbook,
                                // the enabled Draritix XLAM Add-in must be disabled before replacing the XLAM.
                                //
                                // No need to *empty* the XLAM since replacing is supported (tested).
                                // Possibly because Excel is not keeping an open handle on the file under Windows.

                                DraritixTrace.WriteLine(
                                    owner
                                    , executionOptions
                                    , $@"Temporary disable the XLAM add-in to gain read access to the file. Typically 2.000 ms."
                                    , "itgenuct058"
                                    );

                                // Disabling here changes the add-in's Installed state away from
                                // originalInstalled, so the inner finally switches it back on
                                // after the replacement.
                                xlamAddIn.Installed = false;

                                DraritixTrace.WriteLine(
                                    owner
                                    , executionOptions
                                    , $@"XLAM add-in has been disabled."
                                    , "itgenuct059"
                                    );
                            }

                            {
                                DraritixTrace.WriteLine(
                                owner
                                , executionOptions
                                , $@"The XLAM might need replacing. Compare the signature and/or current contents of the XLAM file with the included XLAM in the resources."
                                , "itgenuct060"
                                );

                                    // The product timestamps and a 60,000 ms tolerance are passed
                                    // on, and that method decides whether the file is really
                                    // rewritten; the trace below is written whether or not it
                                    // wrote.
                                    FileUtility.ReplaceFileWhenNecessary(
                                    owner
                                    , executionOptions
                                    , xlamFilePath
                                    , null
                                    , Draritix.Producer.Control.Properties.Resources.Draritix_Control_functions_source,
                                    false,
                                    fileCreatedUtcIncludedWithProduct,
                                    fileModifiedUtcIncludedWithProduct,
                                    MaxSecondsFileSystemDateDifference * 1000.0
                                    );

                                // JoinNull joins the collected reasons with single spaces, giving
                                // one readable trace line such as the size and modification
                                // entries side by side.
                                var     reason = StringifyFormat.JoinNull(" ", reasons);

                                DraritixTrace.WriteLine(
                                    owner
                                    , executionOptions
                                    , $@"Replaced XLAM. Reasons: {reason}"
                                    , "itgenuty689"
                                    );
                            }
                        }
                    }

                    // Reset before the successful return so that the inner finally restores the
                    // original Installed state.
                    needPlanB = false;

                    // The return value is the add-in found at the desired path. It passes through
                    // the inner finally, which re-enables the add-in when it was disabled for the
                    // replacement.
                    return (xlamAddIn);
                }
                catch (System.IO.FileNotFoundException) 
                {
                    // This handler must precede the IOException handler, because
                    // FileNotFoundException derives from IOException and would otherwise be caught
                    // there and leave the add-in disabled.
                    DraritixTrace.WriteLine(
                        owner
                        , executionOptions
                        , $@"XLAM FileNotFoundException."
                        , "itgenuct061"
                        );

                    needPlanB = false;

                    // May lazily load the file at a later stage.
                    return (FirstTimeInstallExcelUdfs(owner, executionOptions, false, desiredActiveXlamName, desiredActiveXlamFilePath));
                }
                catch (System.IO.IOException ioException)
                {
                    // This is the only path that leaves the add-in disabled: the finally sees
                    // needPlanB and skips re-enabling. The failure then reaches the caller as a
                    // ValidationException carrying translated user text.
                    needPlanB = true;

                    throw new ValidationException(
                        owner
                        , executionOptions
                        , "itgenuty477"
                        , Draritix.Producer.Data.DataContext.Current.Translations.fenladex_uty477_user_message
                        , Draritix.Producer.Data.DataContext.Current.Translations.fenladex_uty477_hint
                        , innerException: ioException
                        );
                }
                catch (System.Runtime.InteropServices.COMException comException)
                {
                    // COM failures are reported but not rethrown; the method falls back to a fresh
                    // install, after a pause for the specific HResult below.
                    needPlanB = false;

                    Draritix.Basics.DraritixSystemException draritixException
                        = new DraritixSystemException(
                            owner
                            , executionOptions
                            , "itgenuty688"
                            , $@"Could not replace XLAM due to COM exception {comException.HResult}."
                            , innerException: comException
                            );

                    ApplicationErrorHelper.HandleUnexpectedException(
                            owner
                            , executionOptions
                            , null
                            , draritixException
                            , false
                        );

                    // Not possible to set using automation.
                    // HResult -2146777998: 0x80010012 (E_UNEXPECTED)
                    if (comException.HResult == -2146777998)
                    {
                        // Run out of active tasks.
                        // Give Excel some time to finish its work.
                        int sleepTime = 5 * 1000;

                        DraritixTrace.WriteLine(
                            owner
                            , executionOptions
                            , $@"Sleep {sleepTime:N0} ms to allow Excel to finish its work."
                            , "itgenuct062"
                            );

                        // This blocks the calling thread for the full 5,000 ms, and that time
                        // counts toward the 15-second limit checked in the outer finally.
                        Thread.Sleep(sleepTime);
                    }

                    return (FirstTimeInstallExcelUdfs(owner, executionOptions, false, desiredActiveXlamName, desiredActiveXlamFilePath));
                }
                catch (Exception exception)
                {
                    // Any other exception is logged as a failure, reported through the error
                    // helper and then handled like the COM case, by falling back to a fresh
                    // install.
                    needPlanB = false;

                    DraritixTrace.WriteLine(
                        owner
                        , executionOptions
                        , $@"Possibly too widely caught exception occurred: {exception}"
                        , "itgenuct063"
                        , loggingLevel: LoggingLevel.Failure
                        );

                    Exception draritixException
                        = new DraritixSystemException(
                            owner
                            , executionOptions
                            , "itgenuty053"
                            , "Possibly too wide handling. Refine exception."
                            , innerException: exception
                            );

                    ApplicationErrorHelper.HandleUnexpectedException(
                            owner
                            , executionOptions
                            , null
                            , draritixException
                            , false
                        );

                    return (FirstTimeInstallExcelUdfs(owner, executionOptions, false, desiredActiveXlamName, desiredActiveXlamFilePath));
                }
                finally
                {
                    // The finally runs on every exit from the inner try, including the early
                    // returns and the thrown ValidationException.
                    DraritixTrace.WriteLine(
                        owner
                        , executionOptions
                        , $@"Activate the add-in again. Typically 200 ms or less."
                        , "itgenuct064"
                        );

                    try
                    {
                        // A nullable bool compared with a bool: when xlamAddIn is null the left
                        // side is null, which never equals true or false, so the branch is entered
                        // and the null case is handled inside.
                        if (xlamAddIn?.Installed != originalInstalled)
                        {
                            // The disabled state is kept deliberately so that the next run can
                            // replace the file without the add-in holding it.
                            if (originalInstalled && needPlanB)
                            {
                                DraritixTrace.WriteLine(
                                    owner
                                    , executionOptions
                                    , $@"Draritix XLAM remains disabled to avoid IO Exception when upgrading on the next run."
                                    , "itgenuct065"
                                    , loggingLevel: LoggingLevel.Failure
                                    );
                            }
                            else if (xlamAddIn != null)
                            {
                                // Restores the state recorded at the start. On the normal
                                // replacement path this sets Installed back to true after it was
                                // set to false for the replacement.
                                xlamAddIn.Installed = originalInstalled;

                                DraritixTrace.WriteLine(
                                    owner
                                    , executionOptions
                                    , $@"Add-in installed state set back to original value of {originalInstalled}."
                                    , "itgenuct066"
                                    );
                            }
                            else
                            {
                                DraritixTrace.WriteLine(
                                    owner
                                    , executionOptions
                                    , $@"No change on add-in since not known."
                                    , "itgenuct329"
                                    );
                            }
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner
                                , executionOptions
                                , $@"No action necessary to change installed state of Draritix XLAM."
                                , "itgenuct067"
                                );
                        }
                    }
                    catch (Exception exception)
                    {
                        // A failed restore is reported and retried once after a one-second pause,
                        // instead of leaving the add-in disabled on the first error.
                        DraritixTrace.WriteLine(
                            owner
                            , executionOptions
                            , $@"Could not activate Xlam with Excel UDFs due to {exception.Message}. Try again after a sleep of one second."
                            , "itgenuct068"
                            , loggingLevel: LoggingLevel.Failure
                            );

                        Exception draritixException
                            = new DraritixSystemException(
                                owner
                                , executionOptions
                                , "itgenuty054"
                                , "Could not activate Xlam with Excel UDFs. I will try again after one second."
                                , innerException: exception
                                );

                        ApplicationErrorHelper.HandleUnexpectedException(
                                owner
                                , executionOptions
                                , null
                                , draritixException
                                , false
                            );

                        Thread.Sleep(1000);

                        DraritixTrace.WriteLine(
                            owner
                            , executionOptions
                            , $@"Try another time to activate the add-in again."
                            , "itgenuct069"
                            );

                        // The second attempt repeats the same comparison, so it writes Installed
                        // only when the state still differs from the original.
                        try
                        {
                            if (xlamAddIn?.Installed != originalInstalled)
                            {
                                xlamAddIn.Installed = originalInstalled;

                                DraritixTrace.WriteLine(
                                    owner
                                    , executionOptions
                                    , $@"Add-in installed state set back for 2nd time to original value of {originalInstalled}."
                                    , "itgenuct070"
                                    );
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure on the second attempt is reported only at Info level and
                            // is not rethrown, so the method's own result or exception still
                            // prevails.
                            ApplicationErrorHelper.HandleUnexpectedException(
                                owner
                                , executionOptions
                                , null
                                , ex
                                , false
                                , level: LoggingLevel.Info
                                );
                        }
                    }
                }
            }
            finally
            {
                int loadMilliseconds;

                // The elapsed time covers everything since startUtc, including any 5,000 ms or
                // 1,000 ms sleeps and any FirstTimeInstallExcelUdfs call.
                loadMilliseconds = (int) (DateTime.UtcNow - startUtc).TotalMilliseconds;

                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , $@"Activation of XLAM took {loadMilliseconds:N0} ms."
                    , "itgenuct071"
                    , durationMs: loadMilliseconds
                    );

                int allowedMaxLoadingMilliseconds = 15 * 1000;

                // The comparison is strict: a run of exactly 15,000 ms is not reported, while a
                // run of 15,001 ms is.
                if (loadMilliseconds > allowedMaxLoadingMilliseconds)
                {
                    // The exception is only passed to the error helper and not thrown, so a slow
                    // run does not change the add-in returned or the exception propagating.
                    Exception draritixException = new DraritixSystemException(
                        owner
                        , executionOptions
                        , "itgenuty055"
                        , $@"Activation of the XLAM with user defined functions took {loadMilliseconds:N0} ms instead of the reasonable maximum of {allowedMaxLoadingMilliseconds:N0} ms. Please analyze."
                        );

                    ApplicationErrorHelper.HandleUnexpectedException(
                            owner
                            , executionOptions
                            , null
                            , draritixException
                            , false
                        );
                }
            }
        }
    }
}
