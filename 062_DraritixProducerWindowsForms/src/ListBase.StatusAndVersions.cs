/*
 * Holds part of a generic list control: raising its title-changed event, a delayed row count for
 * the status bar, a refresh loop, and a versions drop-down. RefreshData keeps calling
 * RefreshContent until a pass ends without needsRefetch being set again, and sets IsRefreshing
 * around each pass. The versions drop-down is rebuilt only when the selected row's primary key
 * differs from the key stored after the last fetch. Each menu entry opens a new summary form for
 * one similar row. Failures in building the menu or in a menu click are tagged with the function
 * code and passed to the application error handler.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// List for multiple rows.
    /// </summary>
    /// <typeparam name="T0">Entity-list type.</typeparam>
    /// <typeparam name="T1">Entity type.</typeparam>
    /// <typeparam name="T2">Factory.</typeparam>
    /// <typeparam name="R">Relation collection.</typeparam>
    /// <typeparam name="EF">Entity fields collection.</typeparam>
    /// <typeparam name="EI">Entity info.</typeparam>
    public abstract partial class ListBase<T0, T1, T2, EF, R, EI> :
        AdvancedControl,
        IDataSourceCollection<T0, T1, T2, EF, R>,
        IGenericUIComponent,
        IEventHandlerHelper,
        IDocument,
        IListBase,
        IChangeFunctionSource
        where T0 : EntityCollectionBase<T1>, new()
        where T1 : EntityBase
        where T2 : FactoryBase<T1, T0, EF, R>, new()
        where EF : EntityFieldCollection
        where R : RelationCollection
        where EI : EntityInformation<T1>, new()
    {
        /// <summary>
        /// Raise the title of the document has changed event.
        /// </summary>
        private void OnTitleChanged()
        {
            // The control is passed both as the sender and inside the event args.
            TitleChanged(
                this,
                new TitleChangedEventArgs(this));
        }

        /// <summary>
        /// Status bar refresher.
        /// </summary>
        private void StatusbarRefresher()
        {
            // The refresher only does work when the document manager is a summary base; other
            // hosts return at once.
            if (!(DocumentManager is ISummaryBase))
                return;

            // Blocks the calling thread for two seconds before counting.
            Thread.Sleep(2000);

            // The control may be disposed during the wait, so the count is skipped then. Otherwise
            // reading RowCount is done only for its side effect and the value is thrown away.
            if (IsDisposed)
                return;

            // Force count, needed for createed rows...
            long dummy = RowCount;
        }

        /// <summary>
        /// Refresh the current grid.
        /// Only refresh again if needsRefetch is set during this run.
        /// </summary>
        private void RefreshData()
        {
            do
            {
                // The flag is cleared before each pass, so only a refetch asked for while
                // RefreshContent runs causes another pass. A request made between passes is
                // dropped by this reset.
                needsRefetch = false;

                // IsRefreshing is true only while RefreshContent runs within a pass.
                IsRefreshing = true;

                RefreshContent(ownerClass, executionOptionsClass);

                IsRefreshing = false;

                if (needsRefetch)
                {
                    // Writes a trace line such as "03:15:02.120 | listName | Needs refetch..."
                    // before the next pass runs.
                    DraritixTrace.WriteLine(
                        ownerClass,
                        executionOptionsClass,
                        StringifyFormat.FormatSafe(
                            "{0} | {1} | {2}",
                            new object[]
                            {
                                DateTime.UtcNow.ToString("hh:mm:ss.fff"),
                                this.Name,
                                "Needs refetch..."
                            }),
                        "itgenlbe033",
                        null,
                        null,
                        null,
                        null,
                        (LoggingLevel)4);
                }
            }
            while (needsRefetch);
        }

        /// <summary>
        /// Fill the versions drop-down with the entities similar to the selected row.
        /// </summary>
        private void PrepareDropdownVersionsMenuItem(
            object sender,
            EventArgs a)
        {
            try
            {
                // Rebuilding is skipped when the selected row's key equals the key stored after
                // the last fetch, so opening the menu again on the same row keeps its entries.
                if (LastFetchedVersionRowPK != (object)SelectedRow.GetPrimaryKeyValue(ownerClass, executionOptionsClass))
                {
                    // Old entries are removed first, so entries for an earlier row never mix with
                    // the new ones.
                    if (VersionToolStripMenuItem.HasDropDownItems)
                        VersionToolStripMenuItem.DropDownItems.Clear();

                    // The entity information supplies the query for rows similar to the selection.
                    // A null query means there is nothing to look up.
                    var qo = this.EntityInformation.QueryObjectSimilarEntities(
                        ownerClass,
                        executionOptionsClass,
                        SelectedRow);

                    if (qo != null)
                    {
                        var relatedRows =
                            Factory.FetchMulti(
                                ownerClass,
                                executionOptionsClass,
                                qo,
                                false,
                                0,
                                true);

                        // A null or empty result adds no entries, but the key below is still
                        // stored, so the empty menu stays until the selection changes.
                        if (relatedRows != null && relatedRows.Count > 0)
                        {
                            foreach (var row in relatedRows)
                            {
                                // The row is copied into a local that the click handler captures,
                                // so each entry opens its own row.
                                T1 version = row;

                                // The entry text is the row's natural key, with the patch icon.
                                ToolStripMenuItem versionButton = new ToolStripMenuItem(
                                    version.GetNaturalKeyValue(ownerClass, executionOptionsClass),
                                    global::Draritix.Producer.Windows.Forms.Properties.Resources.patch_16);

                                EventHandler versionButtonEventHandler =
                                    new EventHandler(
                                        (ss, aa) =>
                                        {
                                            ToolStripMenuItem tsb = ss as ToolStripMenuItem;

                                            if (tsb != null)
                                            {
                                                try
                                                {
                                                    // Each click creates a new summary form; forms
                                                    // opened earlier are not reused.
                                                    var summaryForm = CreateSummaryForm(ownerClass, executionOptionsClass);

                                                    if (version != null)
                                                    {
                                                        // Where the row goes depends on whether the new form
                                                        // already has a data item: the first argument is
                                                        // used when it has none, the second when it has one.
                                                        if (summaryForm.DataItem != null)
                                                        {
                                                            // little bit hacky....
                                                            summaryForm.SetDataSource(
                                                                null,
                                                                version);
                                                        }
                                                        else
                                                        {
                                                            summaryForm.SetDataSource(
                                                                version,
                                                                null);
                                                        }

                                                        // The form is shown only if the summary form is a
                                                        // WinForms Form.
                                                        if (summaryForm is Form form)
                                                        {
                                                            form.Show();
                                                        }
                                                    }
                                                }
                                                catch (Exception x)
                                                {
                                                    // The function code is added to the exception data
                                                    // under the GUI-module key before the error is
                                                    // handled, so a failed click reports which module it
                                                    // came from and does not leave the event.
                                                    x.Data.AddOrKeepUntyped(
                                                        ownerClass,
                                                        executionOptionsClass,
                                                        "draritix-exception-gui-module",
                                                        this.FunctionCode);

                                                    ApplicationErrorHelper.HandleUnexpectedException(
                                                        ownerClass,
                                                        executionOptionsClass,
                                                        null,
                                                        x);
                                                }
                                            }
                                        });

                                // The subscribe and unsubscribe delegates are handed over
                                // together, so the click handler can later be detached through
                                // RegisterEventHandler's bookkeeping.
                                RegisterEventHandler(
                                    delegate
                                    {
                                        versionButton.Click += versionButtonEventHandler;
                                    },
                                    delegate
                                    {
                                        versionButton.Click -= versionButtonEventHandler;
                                    });

                                VersionToolStripMenuItem.DropDownItems.Add(versionButton);
                            }
                        }

                        LastFetchedVersionRowPK = SelectedRow.GetPrimaryKeyValue(ownerClass, executionOptionsClass);
                    }
                    else
                    {
                        // When there is no query, only the "no similar objects" text is added and
                        // the key is not stored, so the next opening tries the query again.
                        VersionToolStripMenuItem.DropDownItems.Add(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_no_similar_objects);
                    }
                }
            }
            catch (Exception x)
            {
                // Any failure while building the menu is tagged and handled the same way as a
                // failed click, so opening the menu never throws.
                x.Data.AddOrKeepUntyped(
                    ownerClass,
                    executionOptionsClass,
                    "draritix-exception-gui-module",
                    this.FunctionCode);

                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass,
                    executionOptionsClass,
                    null,
                    x);
            }
        }
    }
}
