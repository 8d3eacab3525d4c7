/*
 * Finds the screens of an application by reflection, writes a fixed-width table of them to the
 * overview log, and can save a PNG screenshot and a keyword text file for each screen. Run first
 * scans the related "Customize" assemblies for concrete types with a Factory property and groups
 * them by the table name their factory reports. It then shows each grouped summary form or edit
 * form with the first fetched entity and draws it to a bitmap. The error counter is shared by both
 * passes; the image counter grows with each saved screenshot. Going past either limit throws, and
 * the outer catch logs that and ends the run. setContext receives each type's full name before the
 * type is touched and null after the scan and after each form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Windows.Media.Imaging;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Helper for testing all logic of an application.
    /// </summary>
    public class ApplicationTester
    {
        /// <summary>
        /// Test the logic of the application.
        /// </summary>
        /// <param name="testMaster">Master of the test.</param>
        /// <param name="entryPointAssembly">The entry point of the application.</param>
        /// <param name="language">Language to use for the test if not <c>null</c>.</param>
        /// <param name="outputDirectory">If not <c>null</c> the destination for the screenshots.</param>
        /// <param name="screenshotPrefix">If not <c>null</c> screen shots are prefixed with this value.</param>
        /// <param name="changeLanguage">The <c>lambda</c> to call to switch to another language.</param>
        /// <param name="maxErrors">Maximum number of errors before halting the screenshot action.</param>
        /// <param name="maxImageFiles">Maximum number of image files before halting the screenshot action.</param>
        /// <param name="setContext">Action to call to prepare for execution of the specified form.</param>
        public void Run(ITestMaster testMaster, Assembly entryPointAssembly, string language, string outputDirectory, string screenshotPrefix, Action<string> changeLanguage, int maxErrors, int maxImageFiles, Action<string> setContext)
        {
            // Counts saved PNG files; compared with maxImageFiles after each save.
            int numberOfImages = 0;
            // Counts logged failures across both passes, so errors from the scan and from the
            // screenshots add up against the one maxErrors limit.
            int numberOfErrors = 0;

            // Width of the short-key column and of the row-number column in the overview table.
            const int maxLength = 20;
            // Width of every name column. PadRight never shortens a string, so a longer type or
            // table name pushes the later columns of that row to the right.
            const int maxNameLength = 60;
            const int maxHelpLength = 80;

            // Only used, together with the two constants below, to pick the larger width of each
            // pair when the separator is built.
            const int maxLength2 = 255;
            const int maxName2Length = 60;
            const int maxHelp2Length = 255;

            // Written before the try, so the start marker is logged even if the run fails at once.
            testMaster.AppendToErrorLog(null, "Automated testing of application into: ");

            try
            {
                // PadRight without a pad character fills with spaces. With the larger of each pair
                // (255 + 60 + 255) this gives a separator of 570 spaces, which is placed between
                // every two columns of the table.
                string helpDashedLine = "".PadRight(
                        (maxHelpLength > maxHelp2Length ? maxHelpLength : maxHelp2Length)
                        + (maxNameLength > maxName2Length ? maxNameLength : maxName2Length)
                        + (maxLength > maxLength2 ? maxLength : maxLength2)
                    );

                testMaster.AppendLineToOverviewLog("An overview of the possible screens and their controls in the application.");

                // The directory is created only when missing, and the log line is written only in
                // that case. With no directory, forms are still shown and drawn but no files are
                // written.
                if (!string.IsNullOrEmpty(outputDirectory))
                {
                    if (!Directory.Exists(outputDirectory))
                    {
                        var di = Directory.CreateDirectory(outputDirectory);
                        testMaster.AppendLineToOverviewLog("Screenshots will be generated in directory " + outputDirectory);
                    }
                }

                // Called with the language as given, even when it is null, and before any type is
                // instantiated, so every screen created later is built after the switch.
                if (changeLanguage != null)
                {
                    changeLanguage.Invoke(language);
                }

                var enableConfigurationChange = UtilityBase.Current.CheckConnection(true, true);

                var screens = new SortedDictionary<string, ScreenAvailability>();

                Assembly applicationAssembly = entryPointAssembly;

                var applicationFolder = UtilityBase.Current.GetApplicationFolder();

                // Keeps only related assemblies whose full name starts with "Customize" and does
                // not end with ".Resources" or ".Resources.OemCustomize".
                var assemblyList = AssemblyHelper.GetRelatedAssemblies(applicationAssembly, applicationFolder, n => n.FullName.StartsWith("Customize") && !n.FullName.EndsWith(".Resources") && !n.FullName.EndsWith(".Resources.OemCustomize"));

                foreach (var kvp in assemblyList)
                {
                    var nm = kvp.Value;

                    Assembly a = Assembly.Load(nm);

                    var assemblyName = nm.Name;

                    testMaster.AppendLineToOverviewLog(
                        string.Format(
                            "Assembly '{0}'",
                            assemblyName)
                        );

                    // GetTypes sits outside the per-type try, so an exception here is not counted
                    // as an error; it goes to the outer catch and ends the whole run.
                    var types = a.GetTypes();

                    foreach (var type in types)
                    {
                        // Stays null until a factory is made, so an error logged before that point
                        // shows only the type name and a colon.
                        string currentFactoryName = null;

                        try
                        {
                            // Called inside the try, so an exception from the callback is logged
                            // and counted like any other failure for this type.
                            if (setContext != null)
                            {
                                setContext.Invoke(type.FullName);
                            }

                            // Types with more than one public property named Factory throw an
                            // ambiguity exception here, which the catch below logs and counts.
                            var prop = type.GetProperty("Factory");

                            // Abstract types, open generic types, types without Factory and types
                            // whose Factory property type is not a class are skipped without any
                            // log entry.
                            if (!type.IsAbstract)
                            {
                                if (!type.ContainsGenericParameters)
                                {
                                    if (prop != null)
                                    {
                                        if (prop.PropertyType.IsClass)
                                        {
                                            // The factory is a new instance of the property's
                                            // declared type made through its public parameterless
                                            // constructor; the property itself is never read. If
                                            // that type is not an IFactory, the cast throws and
                                            // the type is counted as an error.
                                            var factory = (IFactory)Activator.CreateInstance(prop.PropertyType);
                                            currentFactoryName = factory.EntityFields.TableName;

                                            ScreenAvailability availability;

                                            // The first type found for a table supplies the
                                            // factory that is kept. Later types for the same table
                                            // reuse that entry, and their own factory instance is
                                            // dropped.
                                            if (!screens.TryGetValue(currentFactoryName, out availability))
                                            {
                                                availability = new ScreenAvailability();
                                                availability.Factory = factory;
                                                screens.Add(currentFactoryName, availability);
                                            }

                                            // The checks run in a fixed order and stop at the
                                            // first match. A type that implements several of these
                                            // interfaces lands only in the first matching list,
                                            // and a type that matches none goes to Other.
                                            if (type.ImplementsInterface(typeof(ISummaryBase)))
                                            {
                                                availability.Summary.Add(type);
                                            }
                                            else if (type.ImplementsInterface(typeof(ISummaryBaseForm)))
                                            {
                                                availability.SummaryForm.Add(type);
                                            }
                                            else if (type.ImplementsInterface(typeof(IDetailsBase)))
                                            {
                                                availability.Detail.Add(type);
                                            }
                                            else if (type.ImplementsInterface(typeof(IDetailsEditBase)))
                                            {
                                                availability.Edit.Add(type);
                                            }
                                            else if (type.ImplementsInterface(typeof(IDetailsEditBaseForm)))
                                            {
                                                availability.EditForm.Add(type);
                                            }
                                            else if (type.ImplementsInterface(typeof(IListBase)))
                                            {
                                                availability.List.Add(type);
                                            }
                                            else if (type.ImplementsInterface(typeof(ISearchPanelBase)))
                                            {
                                                availability.Search.Add(type);
                                            }
                                            else
                                            {
                                                availability.Other.Add(type);
                                            }

                                            testMaster.AppendLineToOverviewLog(
                                                string.Format("Type '{0}' applies to table '{1}'.", type.Name, currentFactoryName)
                                                );
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            testMaster.AppendToErrorLog(type, e, type.FullName + ": " + currentFactoryName);

                            numberOfErrors += 1;

                            // The check is strictly greater than, so with maxErrors 5 the sixth
                            // error throws. The outer catch logs that exception and ends the run.
                            if (numberOfErrors > maxErrors)
                            {
                                throw new Exception("This is getting out of hand now. Too many errors.");
                            }
                        }
                    }
                }

                // Clears the context once the scan is over, so the table writing that follows runs
                // without one.
                if (setContext != null)
                {
                    setContext.Invoke(null);
                }

                testMaster.AppendLineToOverviewLog("Screens per table.");
                testMaster.AppendLineToOverviewLog("The instantiation of this type logs into this module, which writes entries into the trace tables. See log4net");
                testMaster.AppendLineToOverviewLog("and/or prepared statements correctly typed are instantiated and cause otherwise unnecessary auditing/changes or errors.");

                // The rule is as wide as a full row: 9 name columns × 60 + 2 narrow columns × 20 +
                // 10 separators × 570 = 6280 dashes.
                testMaster.AppendLineToOverviewLog("".PadRight(9 * maxNameLength + 2 * maxLength + 10 * helpDashedLine.Length, '-'));
                testMaster.AppendLineToOverviewLog();
                // Header row: two 20-wide and nine 60-wide blank columns, each followed or
                // separated by a 570-space separator. It is all spaces and only sets the row
                // width.
                testMaster.AppendToOverviewLog("".PadRight(maxLength));
                testMaster.AppendToOverviewLog(helpDashedLine);
                testMaster.AppendToOverviewLog("".PadRight(maxLength));
                testMaster.AppendToOverviewLog(helpDashedLine);
                testMaster.AppendToOverviewLog("".PadRight(maxNameLength));
                testMaster.AppendToOverviewLog(helpDashedLine);
                testMaster.AppendToOverviewLog("".PadRight(maxNameLength));
                testMaster.AppendToOverviewLog(helpDashedLine);
                testMaster.AppendToOverviewLog("".PadRight(maxNameLength));
                testMaster.AppendToOverviewLog(helpDashedLine);
                testMaster.AppendToOverviewLog("".PadRight(maxNameLength));
                testMaster.AppendToOverviewLog(helpDashedLine);
                testMaster.AppendToOverviewLog("".PadRight(maxNameLength));
                testMaster.AppendToOverviewLog(helpDashedLine);
                testMaster.AppendToOverviewLog("".PadRight(maxNameLength));
                testMaster.AppendToOverviewLog(helpDashedLine);
                testMaster.AppendToOverviewLog("".PadRight(maxNameLength));
                testMaster.AppendToOverviewLog(helpDashedLine);
                testMaster.AppendToOverviewLog("".PadRight(maxNameLength));
                testMaster.AppendToOverviewLog(helpDashedLine);
                testMaster.AppendToOverviewLog("".PadRight(maxNameLength));
                testMaster.AppendLineToOverviewLog();

                testMaster.AppendToOverviewLog("".PadRight(9 * maxNameLength + 2 * maxLength + 10 * helpDashedLine.Length, '-'));

                testMaster.AppendLineToOverviewLog();

                // SortedDictionary lists the tables by name under the default string comparer, so
                // the table appears in that order whatever the order of the assemblies.
                foreach (var kvp in screens)
                {
                    // Each table takes MaxItems rows. Row j shows the j-th type of each screen
                    // kind, with blank cells where a kind has fewer types.
                    int maxItems = kvp.Value.MaxItems;

                    for (var j = 0; j < maxItems; j++)
                    {
                        // The first row leaves the first column blank and puts the lowercase table
                        // short key in the second. Later rows put the 1-based row number (j + 1,
                        // so the second row shows "2") in the first column and leave the second
                        // blank.
                        if (j == 0)
                        { 
                            testMaster.AppendToOverviewLog(string.Empty.PadRight(maxLength));
                            testMaster.AppendToOverviewLog(helpDashedLine);

                            // A missing or empty short key is shown as "-" so the column never
                            // looks merged with its neighbour.
                            if (string.IsNullOrEmpty(kvp.Value.Factory.EntityFields.TableShortKey))
                            {
                                testMaster.AppendToOverviewLog("-".PadRight(maxLength));
                            }
                            else
                            { 
                                testMaster.AppendToOverviewLog(kvp.Value.Factory.EntityFields.TableShortKey.ToLower().PadRight(maxLength));
                            }
                        }
                        else
                        {
                            testMaster.AppendToOverviewLog(string.Format("{0}", j + 1).PadRight(maxLength));
                            testMaster.AppendToOverviewLog(helpDashedLine);
                            testMaster.AppendToOverviewLog(string.Empty.PadRight(maxLength));
                        }

                        testMaster.AppendToOverviewLog(helpDashedLine);

                        // The table name appears only on the first row of each table.
                        if (j == 0)
                        { 
                            testMaster.AppendToOverviewLog(kvp.Value.Factory.EntityFields.TableName.ToLower().PadRight(maxNameLength));
                        }
                        else
                        {
                            testMaster.AppendToOverviewLog(string.Empty.PadRight(maxNameLength));
                        }

                        testMaster.AppendToOverviewLog(helpDashedLine);
                        // The column order is Detail, Edit, EditForm, List, Other, Search,
                        // Summary, SummaryForm. This is not the order used when the types were
                        // sorted into the lists.
                        if (j < kvp.Value.Detail.Count)
                        { 
                            testMaster.AppendToOverviewLog(kvp.Value.Detail[j].Name.PadRight(maxNameLength));
                        }
                        else
                        { 
                            testMaster.AppendToOverviewLog(string.Empty.PadRight(maxNameLength));
                        }

                        testMaster.AppendToOverviewLog(helpDashedLine);
                        if (j < kvp.Value.Edit.Count)
                        { 
                            testMaster.AppendToOverviewLog(kvp.Value.Edit[j].Name.PadRight(maxNameLength));
                        }
                        else
                        { 
                            testMaster.AppendToOverviewLog(string.Empty.PadRight(maxNameLength));
                        }

                        testMaster.AppendToOverviewLog(helpDashedLine);
                        if (j < kvp.Value.EditForm.Count)
                        { 
                            testMaster.AppendToOverviewLog(kvp.Value.EditForm[j].Name.PadRight(maxNameLength));
                        }
                        else
                        { 
                            testMaster.AppendToOverviewLog(string.Empty.PadRight(maxNameLength));
                        }

                        testMaster.AppendToOverviewLog(helpDashedLine);
                        if (j < kvp.Value.List.Count)
                        { 
                            testMaster.AppendToOverviewLog(kvp.Value.List[j].Name.PadRight(maxNameLength));
                        }
                        else
                        { 
                            testMaster.AppendToOverviewLog(string.Empty.PadRight(maxNameLength));
                        }

                        testMaster.AppendToOverviewLog(helpDashedLine);
                        if (j < kvp.Value.Other.Count)
                        { 
                            testMaster.AppendToOverviewLog(kvp.Value.Other[j].Name.PadRight(maxNameLength));
                        }
                        else
                        { 
                            testMaster.AppendToOverviewLog(string.Empty.PadRight(maxNameLength));
                        }

                        testMaster.AppendToOverviewLog(helpDashedLine);
                        if (j < kvp.Value.Search.Count)
                        { 
                            testMaster.AppendToOverviewLog(kvp.Value.Search[j].Name.PadRight(maxNameLength));
                        }
                        else
                        { 
                            testMaster.AppendToOverviewLog(string.Empty.PadRight(maxNameLength));
                        }

                        testMaster.AppendToOverviewLog(helpDashedLine);
                        if (j < kvp.Value.Summary.Count)
                        { 
                            testMaster.AppendToOverviewLog(kvp.Value.Summary[j].Name.PadRight(maxNameLength));
                        }
                        else
                        { 
                            testMaster.AppendToOverviewLog(string.Empty.PadRight(maxNameLength));
                        }

                        testMaster.AppendToOverviewLog(helpDashedLine);
                        if (j < kvp.Value.SummaryForm.Count)
                        { 
                            testMaster.AppendToOverviewLog(kvp.Value.SummaryForm[j].Name.PadRight(maxNameLength));
                        }
                        else
                        { 
                            testMaster.AppendToOverviewLog(string.Empty.PadRight(maxNameLength));
                        }

                        testMaster.AppendLineToOverviewLog();
                    }
                }

                // The second pass goes over every type list of every table. Only subclasses of
                // Form are instantiated; other types appear in the table but get no screenshot.
                foreach (var kvp in screens.Values)
                {
                    var all = kvp.All;

                    foreach (var typesOfScreen in all)
                    {
                        foreach (var type in typesOfScreen)
                        {
                            if (setContext != null)
                            {
                                setContext.Invoke(type.FullName);
                            }

                            // Keeps the type for the error log in the catch below.
                            var t1 = type;

                            if (type.IsSubclassOf(typeof(Form)))
                            {
                                // Declared outside the try so the finally can close the form
                                // whatever happens.
                                var frm = default(Form);
                                string tabIndex = null;

                                try
                                {
                                    frm = (Form)Activator.CreateInstance(type);

                                    var searchFilterObject = new FilterObject();

                                    // Asks the fetch for a single row; the first entity found
                                    // becomes the data shown on the screenshot.
                                    searchFilterObject.NumberOfRows = 1;

                                    // Summary forms get the entity through SetDataSource with a
                                    // null second argument. Edit forms are handled in the next
                                    // branch, and any other form is skipped by continue, which
                                    // still runs the finally that closes it.
                                    if (type.ImplementsInterface(typeof(ISummaryBaseForm)))
                                    {
                                        var summary = ((ISummaryBaseForm)frm);
                                        var firstEntity = summary.Factory.FetchSingle(searchFilterObject);

                                        summary.SetDataSource(firstEntity, null);
                                        tabIndex = ConvertKeywords(summary.GetKeywords());
                                    }
                                    else if (type.ImplementsInterface(typeof(IDetailsEditBaseForm)))
                                    {
                                        var edit = ((IDetailsEditBaseForm)frm);
                                        var firstEntity = edit.Factory.FetchSingle(searchFilterObject);

                                        edit.SetDataSource(firstEntity);
                                        tabIndex = ConvertKeywords(((IGenericUIComponent)edit).GetKeywords());
                                    }
                                    else
                                    {
                                        continue;
                                    }

                                    // The bitmap takes the form's size as it stands after the data
                                    // source has been set.
                                    var bitmap = new Bitmap(frm.Width, frm.Height);

                                    try
                                    {
                                        // Showing the form creates its window and lays it out
                                        // before DrawToBitmap renders it. SendToBack pushes the
                                        // window behind others, and Hide follows right after the
                                        // drawing.
                                        frm.ShowInTaskbar = true;
                                        frm.Show();
                                        frm.SendToBack();

                                        frm.DrawToBitmap(bitmap, new Rectangle(0, 0, frm.Width, frm.Height));
                                        frm.Hide();

                                        if (!string.IsNullOrEmpty(outputDirectory))
                                        {
                                            // For example, type "CustomerEditForm" with prefix
                                            // "scr_" is saved as "scr_customer_edit.png".
                                            string outputFileName = Path.Combine(outputDirectory, string.Format("{0}.png", ConvertScreenNameToFileName(type.Name, screenshotPrefix)));
                                        
                                            SaveBitmap(bitmap, outputFileName, DateTime.Now);

                                            // The counter is checked after the save, so with
                                            // maxImageFiles 10 the eleventh file is written and
                                            // then the exception is thrown.
                                            numberOfImages += 1;

                                            if (numberOfImages > maxImageFiles)
                                            {
                                                throw new Exception("This is getting out of hand now. Too many image files.");
                                            }

                                            Console.WriteLine("Progress " + numberOfImages + ": " + outputFileName);
                                        }
                                    }
                                    finally
                                    {
                                        // Disposes the bitmap whether or not the drawing or saving
                                        // threw.
                                        if (bitmap != null)
                                        {
                                            bitmap.Dispose();
                                        }
                                    }

                                    // The keyword file is written next to the screenshot and only
                                    // when keywords were returned. An empty keyword list still
                                    // produces an empty file.
                                    if (tabIndex != null && !string.IsNullOrEmpty(outputDirectory))
                                    {
                                        File.WriteAllText(Path.Combine(outputDirectory, string.Format("{0}_TabIndex.txt", ConvertScreenNameToFileName(type.Name, screenshotPrefix))), tabIndex);
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Rethrows the image-limit exception as it is, so it is not
                                    // counted as a normal error and it reaches the outer catch,
                                    // which ends the run.
                                    if (numberOfImages > maxImageFiles)
                                    {
                                        throw;
                                    }

                                    testMaster.AppendToErrorLog(t1, e, type.Name);

                                    numberOfErrors += 1;

                                    if (numberOfErrors > maxErrors)
                                    {
                                        throw new Exception("This is getting out of hand now. Too many errors.");
                                    }
                                }
                                finally
                                {
                                    // Closes the form in every case: after success, after an error
                                    // and after the continue for other form types.
                                    if (frm != null)
                                    {
                                        frm.Close();
                                        frm = null;
                                    }
                                }
                            }

                            if (setContext != null)
                            {
                                setContext.Invoke(null);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // All failures that escape the inner handlers end here, including both limit
                // exceptions. They are logged and not passed on to the caller.
                testMaster.AppendToErrorLog(null, e);
            }
            finally
            {
                // The end marker is logged whether the run finished or stopped early.
                testMaster.AppendToErrorLog(null, "Automated testing application end.");
            }
        }

        /// <summary>
        /// Returns null for a null list, so no keyword file is written. Otherwise each keyword is
        /// followed by two line breaks, so ["Name", "Code"] gives "Name", a blank line, "Code", a
        /// blank line.
        /// </summary>
        private string ConvertKeywords(List<string> list)
        {
            if (list == null)
            {
                return null;
            }

            var sb = new StringBuilder();

            foreach (var keyword in list)
            {
                sb
                    .AppendLine(keyword)
                    .AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns null for a null or empty name. Otherwise it turns the type name into a lowercase
        /// file name with an underscore before each uppercase letter after the first.
        /// </summary>
        private string ConvertScreenNameToFileName(string screenName, string screenshotPrefix)
        {
            if (string.IsNullOrEmpty(screenName))
            {
                return null;
            }

            // The comparison is case-sensitive: "CustomerForm" loses its suffix, but
            // "Customerform" keeps it.
            if (screenName.EndsWith("Form"))
            {
                screenName = screenName.Substring(0, screenName.Length - 4);
            }

            var targetFileName = new StringBuilder();

            // Without a prefix the first character is kept as it is, so "CustomerEdit" becomes
            // "Customer_edit". With a prefix it is lowercased and no underscore is added between
            // the prefix and the name.
            if (string.IsNullOrEmpty(screenshotPrefix))
            {
                targetFileName.Append(screenName[0]);
            }
            else
            {
                targetFileName.Append(screenshotPrefix);

                char currentCharacter = screenName[0];

                // Only ASCII 'A' to 'Z' are lowered, by adding the distance from 'A' to 'a' (32).
                // All other characters, accented capitals included, are copied unchanged.
                if (currentCharacter >= 'A' && currentCharacter <= 'Z')
                {
                    targetFileName.Append((char)(currentCharacter + 'a' - 'A'));
                }
                else
                {
                    targetFileName.Append(currentCharacter);
                }
            }

            for (var index = 1; index < screenName.Length; index++)
            {
                char currentCharacter = screenName[index];
                
                if (currentCharacter >= 'A' && currentCharacter <= 'Z')
                {
                    targetFileName
                        .Append('_')
                        .Append((char)(currentCharacter + 'a' - 'A'));
                }
                else
                {
                    targetFileName.Append(currentCharacter);
                }
            }

            return targetFileName.ToString();
        }

        /// <summary>
        /// Writes an interlaced PNG that embeds a thumbnail and a DateTaken metadata entry.
        /// FileMode.Create replaces any file of the same name.
        /// </summary>
        private void SaveBitmap(Bitmap bitmap, string fileName, DateTime dateTaken)
        {
            var image = UtilityBase.Current.ConvertBitmapToBitmapImage(bitmap);

            // The thumbnail is 100 pixels wide and 100 × width / height high in integer maths, so
            // an 800 × 600 form gives a 100 × 133 thumbnail.
            var thumbnailImage = bitmap.GetThumbnailImage(100, 100 * bitmap.Width / bitmap.Height, ThumbnailCallback, IntPtr.Zero);
            var thumbnail = UtilityBase.Current.ConvertBitmapToBitmapImage(new Bitmap(thumbnailImage));

            var metadata = new BitmapMetadata("png");
            // The invariant short date pattern gives month/day/year whatever the current culture
            // is.
            metadata.DateTaken = dateTaken.ToString("d", CultureInfo.InvariantCulture);

            using (var fileStream = new FileStream(fileName, FileMode.Create))
            {
                var encoder = new PngBitmapEncoder();
                encoder.Interlace = PngInterlaceOption.On;
                // The frame combines the converted full image, the thumbnail and the metadata,
                // with no colour contexts.
                encoder.Frames.Add(BitmapFrame.Create(image, thumbnail, metadata, null));
                encoder.Save(fileStream);
            }
        }

        /// <summary>
        /// Passed to GetThumbnailImage as its abort callback; returning false means the thumbnail
        /// is never aborted.
        /// </summary>
        private bool ThumbnailCallback()
        {
            return false;
        }

    }
}
