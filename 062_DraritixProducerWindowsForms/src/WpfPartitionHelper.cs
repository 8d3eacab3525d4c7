/*
 * Builds a Fluent ribbon drop-down for choosing data partitions and applies the user's choice to
 * the data provider. LoadPartitions clears the drop-down and refills it from the view model's
 * PartitionInfo array, nesting items by database segment and by provider where there is more than
 * one. AddPartitionsForDataProvider fills each level with special entries, grouped submenus and
 * the partitions themselves. Every clickable item calls OnPartitionSelected, which finds the
 * owning PartitionInfo through the Tag chain, sets the new selection, resets the view model and
 * calls LoadPartitions again. UpdateMenuHeader then summarises the selection in the drop-down
 * header.
 */
using Fluent;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using MenuItem = Fluent.MenuItem;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Shows and loads the partition chooser.
    /// </summary>
    public class WpfPartitionHelper
    {
        /// <summary>
        /// Cap on the entries in the flat partition list built when there are fewer than 25
        /// partitions. The count also includes the hidden truncation notice and the All and Default
        /// entries that come before the partitions. Once it is reached, the notice is shown and no
        /// more partitions are added.
        /// </summary>
        private const int MaxPartitionMenuItems = 500;

        /// <summary>
        /// Tag strings put on the special menu entries. OnPartitionSelected matches them in its
        /// switch, and any other string tag throws itgenwph005. Changing a value here without
        /// changing that switch breaks the entry it belongs to.
        /// </summary>
        public const string ALL_CHECKBOX_TAG = "ALL";
        public const string DEFAULT_CHECKBOX_TAG = "DEFAULT";
        public const string ADD_ALL_CHECKBOX_TAG = "ADDALL";

        /// <summary>
        /// Fills the menu with the available partitions sorted by company name and company classifications.
        /// </summary>
        public static void LoadPartitions(GlobalState owner, ExecutionOptions executionOptions, IPartitionViewModel viewModel, DropDownButton menu)
        {
            // Full rebuild, run at start-up and again after every selection change. Each rebuild
            // creates new menu items and new click handlers.
            DraritixTrace.WriteLine(owner, executionOptions, "Populate list of partitions.", "itgenwph008", LoggingLevel.Debug);

            // When no one is logged on, the else branch drops the cached partition info and hides
            // the whole drop-down instead of leaving an empty one.
            if (DataContext.Current.GetConnectionManager(owner, executionOptions)
                    .IsLoggedOn)
            {
                // Clearing first matters because OnPartitionSelected calls this method again.
                // Without the clear, every rebuild would append a second copy of the items.
                menu.Items.Clear();
                menu.Visibility = Visibility.Visible;

                PartitionInfo[] pia = viewModel.PartitionInfos;

                if (pia != null)
                {
                    // Groups the partition infos by the DatabaseSegment of the provider's
                    // credentials container. Providers with no connection, no container or an
                    // empty segment all share the key "~", which is later shown as the local
                    // group. For example, two server providers on segment "S1" plus one local
                    // provider give two groups, "S1" and "~".
                    IGrouping<string, PartitionInfo>[] pisPerContainer =
                        pia.GroupBy(b =>
                                    {
                                        if (b.Provider is IConnectionDataProvider connectionProvider)
                                        {
                                            SerializableCredentialsDataContainer dataContainer = connectionProvider.GetCredentialsDataContainer(owner, executionOptions, null);

                                            return dataContainer != null && !string.IsNullOrEmpty(dataContainer.DatabaseSegment) ? dataContainer.DatabaseSegment : "~";
                                        }

                                        return "~";
                                    }
                                   )
                           .ToArray();

                    // The container level of menus is built only when there are two or more
                    // groups. With a single group, provider items go straight into the drop-down.
                    bool hasMoreThanOneConnection = pisPerContainer.Length > 1;

                    foreach (IGrouping<string, PartitionInfo> pisOneContainer in pisPerContainer)
                    {
                        MenuItem containerMenu = null;
                        if (hasMoreThanOneConnection)
                        {
                            containerMenu = new MenuItem();

                            string               containerLabel;
                            System.Windows.Media.ImageSource containerIconSource;
                            // The "~" key is the local group, so it gets a translated label and
                            // the local icon. Every other key is shown as-is, with the server
                            // credentials icon.
                            if (pisOneContainer.Key == "~")
                            {
                                containerLabel      = DataContext.Current.Translations.fenladex_local;
                                containerIconSource = UtilityBase.Current.CreateWpfImageSourceFromResourceUri(owner, executionOptions, $"/Resources/data_container_local_16.png");
                            }
                            else
                            {
                                containerLabel      = pisOneContainer.Key;
                                containerIconSource = UtilityBase.Current.CreateWpfImageSourceFromResourceUri(owner, executionOptions, $"/Resources/draritix_credentials_server_16.png");
                            }

                            containerMenu.Header = containerLabel;
                            containerMenu.Icon   = containerIconSource;
                            menu.Items.Add(containerMenu);
                        }

                        foreach (PartitionInfo pi in pisOneContainer)
                        {
                            // This counts all partition infos in the view model, not those in the
                            // current group. With two providers in separate segments, each
                            // provider still gets its own submenu inside its container menu.
                            bool hasMoreThanOneProvider = pia.Length > 1;

                            // containerMenu is null when there is no container level.
                            // AddPartitionsForDataProvider then attaches the provider's items to
                            // the drop-down itself.
                            AddPartitionsForDataProvider(owner, executionOptions, viewModel, menu, containerMenu, pi, hasMoreThanOneProvider);
                        }
                    }
                }

                // Runs after the items are built, so the header shows the selection read from the
                // same PartitionInfos.
                UpdateMenuHeader(owner, executionOptions, viewModel, menu);
            }
            else
            {
                // Resetting makes the next read of PartitionInfos rebuild its data after a later
                // log-on, instead of reusing data from the earlier session.
                viewModel.ResetPartitionInfo();
                menu.Items.Clear();

                menu.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Adds all available partitions for a particular data provider to the menu.
        /// </summary>
        private static void AddPartitionsForDataProvider(GlobalState owner, ExecutionOptions executionOptions, IPartitionViewModel viewModel, DropDownButton menu, MenuItem groupMenu, PartitionInfo pi, bool isMultipleProvider)
        {
            // Fills one level of the menu for a single PartitionInfo. That level is a new provider
            // submenu when isMultipleProvider is true; otherwise it is the container menu
            // (groupMenu) or, without one, the drop-down itself.
            IDataProvider dataProvider = pi.Provider;

            ItemsControl current;
            if (isMultipleProvider)
            {
                MenuItem providerMenu = new MenuItem();

                // The provider submenu's icon comes from the provider's 16-pixel resource name, or
                // the generic container icon when the name is empty.
                providerMenu.Header = GenericUIHelper.GetAccessibleProviderLabel(owner, executionOptions, dataProvider);

                ImageSource providerIconSource;

                string iconResourceName16 = dataProvider.IconResourceName16;

                if (!string.IsNullOrEmpty(iconResourceName16))
                {
                    providerIconSource = UtilityBase.Current.CreateWpfImageSourceFromResourceUri(owner, executionOptions, $"/Resources/{iconResourceName16}");
                }
                else
                {
                    providerIconSource = UtilityBase.Current.CreateWpfImageSourceFromResourceUri(owner, executionOptions, $"/Resources/data_container_16.png");
                }

                // The server overlay is added only when there is no container menu, because a
                // container menu already shows the server icon. A provider with a credentials
                // container is then still marked as connection-backed at the top level.
                if (groupMenu == null)
                {
                    if (dataProvider is IConnectionDataProvider icdp && icdp.GetCredentialsDataContainer(owner, executionOptions, null) != null)
                    {
                        System.Windows.Media.ImageSource overlayIconSource = UtilityBase.Current.CreateWpfImageSourceFromResourceUri(owner, executionOptions, $"/Resources/draritix_credentials_server_16.png");

                        if (overlayIconSource != null)
                        {
                            providerIconSource = WindowsUIHelper.CreateOverlay(owner, executionOptions, providerIconSource, overlayIconSource, false, null, null);
                        }
                    }
                }

                providerMenu.Icon = providerIconSource;

                current = providerMenu;

                // The provider submenu goes under its container menu when one exists, otherwise
                // straight into the drop-down.
                if (groupMenu != null)
                {
                    groupMenu.Items.Add(providerMenu);
                }
                else
                {
                    menu.Items.Add(providerMenu);
                }
            }
            else
            {
                if (groupMenu != null)
                {
                    current = groupMenu;
                }
                else
                {
                    current = menu;
                }
            }

            // OnPartitionSelected walks up from a clicked item until it finds a Tag that is a
            // PartitionInfo, so this tag must sit on the level that holds the items. In the
            // single-provider case without containers, that level is the DropDownButton itself.
            current.Tag = pi;

            bool hasPartitions = false;

            if (pi != null)
            {
                int nrActualPartitions = 0;

                // The truncation notice is always added first and collapsed. It is counted in
                // nrActualPartitions, so the 500 cap counts it as well.
                MenuItem listTruncatedMenu = new MenuItem();

                listTruncatedMenu.Header = DataContext.Current.Translations.fenladex_list_too_long_some_items_truncated;
                current.Items.Add(listTruncatedMenu);

                nrActualPartitions++;

                listTruncatedMenu.Visibility = Visibility.Collapsed;

                List<Partition> partitions = pi.Partitions.ToList();

                int nrPartitions = partitions.Count;

                bool menuItemAdded = false;
                MenuItem selectAllMenu;
                // "All" is offered only when there are at least two partitions and the provider
                // allows several selected at once. Its header is the translated text formatted
                // with the partition count, and its tag makes OnPartitionSelected select every
                // partition.
                if (nrPartitions > 1 && dataProvider.SupportsMultipleSelectedPartitions)
                {
                    selectAllMenu = new MenuItem();

                    selectAllMenu.Click += delegate(object sender, RoutedEventArgs args)
                                           {
                                               OnPartitionSelected(owner, executionOptions, sender, menu, viewModel);
                                           };

                    selectAllMenu.IsCheckable = false;
                    
                    selectAllMenu.Header =
                        StringifyFormat.FormatSafe(
                                                   DataContext.Current.Translations.fenladex_all_par1,
                                                   nrPartitions);

                    selectAllMenu.Tag   = WpfPartitionHelper.ALL_CHECKBOX_TAG;

                    current.Items.Add(selectAllMenu);
                    nrActualPartitions++;
                    menuItemAdded = true;
                }
                else
                {
                    selectAllMenu = null;
                }

                MenuItem selectDefaultMenu;
                // "Default" needs at least two partitions and a non-empty DefaultPartitions array.
                // Its header lists the default codes joined with ", " and cut to 15 characters, so
                // "P01, P02, P03" would be shortened.
                if (nrPartitions > 1 && pi.DefaultPartitions != null && pi.DefaultPartitions.Length > 0)
                {
                    selectDefaultMenu = new MenuItem();

                    selectDefaultMenu.Click += delegate(object sender, RoutedEventArgs args)
                                               {
                                                   OnPartitionSelected(owner, executionOptions, sender, menu, viewModel);
                                               };

                    selectDefaultMenu.Header =
                        StringifyFormat.FormatSafe(
                                                   DataContext.Current.Translations.fenladex_default_partition_label_par1,
                                                   StringifyFormat.JoinNull(", ", pi.DefaultPartitions).TruncateWithEllipsis(15));

                    selectDefaultMenu.IsCheckable = false;
                    selectDefaultMenu.Tag   = WpfPartitionHelper.DEFAULT_CHECKBOX_TAG;

                    current.Items.Add(selectDefaultMenu);
                    nrActualPartitions++;
                    menuItemAdded = true;
                }
                else
                {
                    selectDefaultMenu = null;
                }

                // One separator closes the block of special entries, and only if at least one of
                // them was added.
                if (menuItemAdded) current.Items.Add(new GroupSeparatorMenuItem());

                int addedMenuLinesGroup = 0;

                // Owner company, city and state submenus appear only when the partitions hold more
                // than one distinct value for that field. One shared value would give a group that
                // repeats the full list.
                List<IGrouping<string, Partition>> ownerCompanyGroups = partitions.GroupBy(b => b.OwnerCompanyName)
                                                                                  .ToList();

                if (ownerCompanyGroups.Count > 1)
                {
                    // AddPartitionGroup returns 1 when it added a heading and 0 for an empty
                    // grouping. That value feeds addedMenuLinesGroup, which decides the separator
                    // below.
                    int nr = AddPartitionGroup(owner, executionOptions, viewModel, current, ownerCompanyGroups, DataContext.Current.Translations.fenladex_owner_company, pi, menu);

                    if (nr > 1)
                    {
                        addedMenuLinesGroup += nr;
                    }
                }

                List<IGrouping<string, Partition>> cityGroups = partitions.GroupBy(b => b.CompanyCity)
                                                                          .ToList();

                if (cityGroups.Count > 1)
                {
                    int nr = AddPartitionGroup(owner, executionOptions, viewModel, current, cityGroups, DataContext.Current.Translations.fenladex_city, pi, menu);

                    if (nr > 1)
                    {
                        addedMenuLinesGroup += nr;
                    }
                }

                List<IGrouping<string, Partition>> stateGroups = partitions.GroupBy(b => b.CompanyState)
                                                                           .ToList();

                if (stateGroups.Count > 1)
                {
                    int nr = AddPartitionGroup(owner, executionOptions, viewModel, current, stateGroups, DataContext.Current.Translations.fenladex_state, pi, menu);

                    if (nr > 1)
                    {
                        addedMenuLinesGroup += nr;
                    }
                }

                if (addedMenuLinesGroup > 0)
                {
                    current.Items.Add(new GroupSeparatorMenuItem());
                }

                // Allows division of partitions over groups.

                List<string> tagDomainCodes = partitions.Where(b => b.Tags != null)
                                                        .SelectMany(b => b.Tags)
                                                        .Where(b => b.UserVisible)
                                                        .Select(b => b.DomainCode)
                                                        .Distinct()
                                                        .ToList();

                if (tagDomainCodes.Any())
                {
                    foreach (string tagDomainCode in tagDomainCodes)
                    {
                        // Only partitions with a visible tag in this domain take part. Each one is
                        // keyed by the label of its first such tag, so a partition with two tags
                        // in the same domain appears under only one label.
                        IEnumerable<IGrouping<string, Partition>> tagGroups =
                            partitions.Where(b => b.Tags != null && b.Tags.Any(c => c.UserVisible && c.DomainCode == tagDomainCode)).ToList()
                                      .GroupBy(b => b.Tags.First(c => c.UserVisible && c.DomainCode == tagDomainCode).GetLabelWithinDomain(owner, executionOptions));

                        // The heading is the raw domain code. The return value is not needed here,
                        // because one separator is added after all domains.
                        AddPartitionGroup(owner, executionOptions, viewModel, current, tagGroups, tagDomainCode, pi, menu);
                    }

                    current.Items.Add(new GroupSeparatorMenuItem());
                }

                // From 25 partitions up, the list is split into buckets by the start of each label
                // instead of being shown flat. Each bucket with more than one partition becomes a
                // submenu.
                if (nrPartitions >= 25)
                {
                    bool chosen         = false;
                    int  leftLength     = 1;
                    bool prevTranslated = false;

                    IEnumerable<IGrouping<string, Partition>> leftLabelGroups = null;

                    // Tries prefix lengths from 1 to 10. A length is chosen when it gives at most
                    // 25 buckets and no bucket holds more than 50. It is also chosen when the
                    // largest bucket is at most 50 and some earlier length gave at most 25
                    // buckets. For 300 labels all starting with "A", length 1 gives one bucket of
                    // 300, which is not chosen but sets prevTranslated; length 2 giving 30 buckets
                    // of 10 is then chosen. If no length is chosen, the length-10 grouping from
                    // the last pass is used.
                    while (!chosen && leftLength <= 10)
                    {
                        // Labels are cut to leftLength characters with no suffix. A null label
                        // stays null and forms its own bucket, which is shown with the "no value"
                        // text.
                        leftLabelGroups = partitions.GroupBy(b => b.Label?.Truncate(leftLength, string.Empty));

                        bool translated        = leftLabelGroups.Count() <= 25;
                        // Max is safe here because at least 25 partitions always give at least one
                        // bucket.
                        bool manyTranslateable = leftLabelGroups.Select(b => b.Count()).Max() <= 50;

                        if ((translated && manyTranslateable) || (prevTranslated && manyTranslateable))
                        {
                            chosen = true;
                        }
                        else
                        {
                            leftLength++;
                        }

                        if (translated)
                        {
                            prevTranslated = translated;
                        }
                    }

                    if (leftLabelGroups != null)
                    {
                        foreach (IGrouping<string, Partition> leftLabelSubset in leftLabelGroups)
                        {
                            string labelGroup = leftLabelSubset.Key;

                            List<Partition> subPartitions = leftLabelSubset.ToList();
                            subPartitions.Sort((b, c) => Comparer<string>.Default.Compare(b.Label, c.Label));

                            // A bucket with one partition is shown as a plain item rather than a
                            // submenu of one. Like the flat list, it shows the selection with both
                            // IsChecked and the tick icon.
                            if (subPartitions.Count == 1)
                            {
                                Partition partition = leftLabelSubset.First();

                                MenuItem subMenu = new MenuItem();
                                subMenu.Click += delegate(object sender, RoutedEventArgs args)
                                                 {
                                                     OnPartitionSelected(owner, executionOptions, sender, menu, viewModel);
                                                 };

                                subMenu.Header       = partition.Label;
                                subMenu.ToolTip      = partition.GetSuperTip(owner, executionOptions);
                                subMenu.Tag          = partition;
                                subMenu.IsChecked    = partition.GetIsSelected(owner, executionOptions);
                                subMenu.Icon         = partition.GetIsSelected(owner, executionOptions) ? new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draritix.Producer.Windows.Forms;component/Resources/tick-16.png")) : null;
                                // With IsCheckable false, a click does not toggle IsChecked.
                                // OnPartitionSelected therefore reads IsChecked as the selection
                                // state the item was built with.
                                subMenu.IsCheckable = false;

                                current.Items.Add(subMenu);
                            }
                            else
                            {
                                MenuItem subMenu = new MenuItem();
                                current.Items.Add(subMenu);

                                // Counts the selected partitions in this bucket to choose the
                                // submenu header below.
                                int addedMenuLines5 = 0;

                                foreach (Partition partition in subPartitions)
                                {
                                    MenuItem subsubMenu = new MenuItem();

                                    subsubMenu.Click += delegate(object sender, RoutedEventArgs args)
                                                        {
                                                            OnPartitionSelected(owner, executionOptions, sender, menu, viewModel);
                                                        };

                                    subsubMenu.Header       = partition.Label;
                                    subsubMenu.ToolTip      = partition.GetSuperTip(owner, executionOptions);
                                    subsubMenu.Tag          = partition;
                                    subsubMenu.IsCheckable = false;

                                    if (partition.GetIsSelected(owner, executionOptions))
                                    {
                                        subsubMenu.IsChecked = true;

                                        addedMenuLines5++;
                                    }

                                    subMenu.Items.Add(subsubMenu);
                                }

                                string safeLabelGroup = labelGroup ?? DataContext.Current.Translations.fenladex_no_value;

                                // Header forms for a bucket "Ab" with 12 partitions: none selected
                                // gives "Ab... contains 12"; all selected gives "Ab... all 12"; 3
                                // selected gives "Ab... 3 selected of 12".
                                if (addedMenuLines5 == 0)
                                {
                                    subMenu.Header = $"{safeLabelGroup}... contains {subPartitions.Count:N0}";
                                }
                                else if (addedMenuLines5 == subPartitions.Count)
                                {
                                    subMenu.Header = $"{safeLabelGroup}... all {subPartitions.Count:N0}";
                                }
                                else
                                {
                                    subMenu.Header = $"{safeLabelGroup}... {addedMenuLines5:N0} selected of {subPartitions.Count:N0}";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Fewer than 25 partitions: shown flat, sorted by label with the default
                    // string comparer.
                    partitions.Sort((b, c) => Comparer<string>.Default.Compare(b.Label, c.Label));

                    // Show all partitions.

                    foreach (Partition partition in partitions)
                    {
                        // nrActualPartitions already includes the truncation notice and any All or
                        // Default entries. The cap is therefore reached slightly before 500
                        // partitions have been added.
                        if (nrActualPartitions >= WpfPartitionHelper.MaxPartitionMenuItems)
                        {
                            listTruncatedMenu.Visibility = Visibility.Visible;
                            break;
                        }

                        MenuItem subMenu = new MenuItem();

                        subMenu.Click += delegate(object sender, RoutedEventArgs args)
                                         {
                                             OnPartitionSelected(owner, executionOptions, sender, menu, viewModel);
                                         };

                        subMenu.Header       = partition.Label;
                        subMenu.ToolTip      = partition.GetSuperTip(owner, executionOptions);
                        subMenu.Tag          = partition;
                        subMenu.IsChecked    = partition.GetIsSelected(owner, executionOptions);
                        subMenu.Icon         = partition.GetIsSelected(owner, executionOptions) ? new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draritix.Producer.Windows.Forms;component/Resources/tick-16.png")) : null;
                        subMenu.IsCheckable = false;

                        current.Items.Add(subMenu);

                        nrActualPartitions++;
                    }
                }

                // This also counts partitions that were not added because of the cap. The level is
                // hidden only when the provider has no partitions at all.
                hasPartitions = nrPartitions != 0;
            }

            // Collapsing current hides the provider submenu, the container menu or, in the
            // single-provider case, the whole drop-down.
            current.Visibility = hasPartitions ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Adds a subgroup to the parent menu.
        /// </summary>
        private static int AddPartitionGroup(GlobalState owner, ExecutionOptions executionOptions, IPartitionViewModel viewModel, ItemsControl current, IEnumerable<IGrouping<string, Partition>> ownerCompanyGroups, string groupLabel, PartitionInfo pi, DropDownButton menu)
        {
            // Adds one heading item titled groupLabel, with a submenu per key sorted by key. Each
            // submenu lists that key's partitions sorted by label. Returns 1 when the heading was
            // added and 0 when the grouping was empty.
            int addedMenuLines = 0;

            if (ownerCompanyGroups.Any())
            {
                MenuItem ownerCompanyGroup = new MenuItem();

                ownerCompanyGroup.Header = groupLabel;
                current.Items.Add(ownerCompanyGroup);

                addedMenuLines++;

                List<IGrouping<string, Partition>> ownerCompanyGroups2 = ownerCompanyGroups.ToList();
                ownerCompanyGroups2.Sort((i, s) => Comparer<string>.Default.Compare(i.Key, s.Key));

                foreach (IGrouping<string, Partition> ownerCompanyGroup2 in ownerCompanyGroups2)
                {
                    string       companyName    = ownerCompanyGroup2.Key;
                    List<Partition> ownerCompanyGroup2Subset = ownerCompanyGroup2.ToList();
                    ownerCompanyGroup2Subset.Sort((x, y) => Comparer<string>.Default.Compare(x.Label, y.Label));

                    MenuItem ownerCompanySubMenu = new MenuItem();

                    ownerCompanyGroup.IsCheckable = true;

                    ownerCompanyGroup.Items.Add(ownerCompanySubMenu);

                    // "Add all" appears only for keys with more than one partition.
                    // OnPartitionSelected adds its sibling items through me.Parent, so it must
                    // stay a direct child of ownerCompanySubMenu.
                    if (ownerCompanyGroup2Subset.Count > 1)
                    {
                        // Add all these items linked to this company...

                        MenuItem ownerCompanySubAddAllMenu = new MenuItem();

                        ownerCompanySubAddAllMenu.Click += delegate(object sender, RoutedEventArgs args)
                                                           {
                                                               OnPartitionSelected(owner, executionOptions, sender, menu, viewModel);
                                                           };

                        ownerCompanySubAddAllMenu.Header = DataContext.Current.Translations.fenladex_add_all;
                        ownerCompanySubAddAllMenu.Tag          = WpfPartitionHelper.ADD_ALL_CHECKBOX_TAG;
                        ownerCompanySubAddAllMenu.IsCheckable = false;

                        ownerCompanySubMenu.Items.Add(ownerCompanySubAddAllMenu);

                        ownerCompanySubMenu.Items.Add(new GroupSeparatorMenuItem());
                    }

                    int addedSubMenuLines = 0;

                    // Items here show the selection with IsChecked only, without the tick icon,
                    // and count the selected ones for the header.
                    foreach (Partition partition in ownerCompanyGroup2Subset)
                    {
                        MenuItem companySingleSubMenu = new MenuItem();

                        companySingleSubMenu.Click += delegate(object sender, RoutedEventArgs args)
                                                      {
                                                          OnPartitionSelected(owner, executionOptions, sender, menu, viewModel);
                                                      };

                        companySingleSubMenu.Header       = partition.Label;
                        companySingleSubMenu.ToolTip      = partition.GetSuperTip(owner, executionOptions);
                        companySingleSubMenu.Tag          = partition;
                        companySingleSubMenu.IsCheckable = false;

                        if (partition.GetIsSelected(owner, executionOptions))
                        {
                            companySingleSubMenu.IsChecked = true;

                            addedSubMenuLines++;
                        }

                        ownerCompanySubMenu.Items.Add(companySingleSubMenu);
                    }

                    // A null key, such as partitions with no city, falls back to the translated
                    // "no value" text, or to "No value" if that translation is null.
                    string companyToShow = companyName ?? DataContext.Current.Translations.fenladex_no_value ?? "No value";

                    // For key "Acme" with 4 partitions: none selected gives "Acme (4)"; all
                    // selected gives "Acme (all 4)"; 1 selected gives "Acme (1/4)".
                    if (addedSubMenuLines == 0)
                    {
                        ownerCompanySubMenu.Header = $"{companyToShow} ({ownerCompanyGroup2Subset.Count:N0})";
                    }
                    else if (addedSubMenuLines == ownerCompanyGroup2Subset.Count)
                    {
                        ownerCompanySubMenu.Header = $"{companyToShow} (all {ownerCompanyGroup2Subset.Count:N0})";
                    }
                    else
                    {
                        ownerCompanySubMenu.Header = $"{companyToShow} ({addedSubMenuLines:N0}/{ownerCompanyGroup2Subset.Count:N0})";
                    }
                }
            }

            return addedMenuLines;
        }

        /// <summary>
        /// Shows a summary of the selected partitions as the menu header.
        /// </summary>
        private static void UpdateMenuHeader(GlobalState owner, ExecutionOptions executionOptions, IPartitionViewModel viewModel, DropDownButton menu)
        {
            // Errors are reported through ApplicationErrorHelper rather than passed on, so a
            // failing label lookup leaves the old header in place.
            try
            {
                PartitionInfo[] partitionInfos = viewModel.PartitionInfos;

                if (partitionInfos != null)
                {
                    string partitionSelectionLabel;

                    // With one provider, the provider's own preferred label for its selection is
                    // used. The else branch builds a summary across all providers.
                    if (partitionInfos.Length == 1)
                    {
                        partitionSelectionLabel = partitionInfos[0]
                            .GetPreferredUiLabelSelectedElements(owner, executionOptions);
                    }
                    else
                    {
                        Partition[] allSelectedPartitions = partitionInfos.SelectMany(b => b.SelectedPartitions)
                                                                          .ToArray();

                        if (allSelectedPartitions == null || allSelectedPartitions.Length == 0)
                        {
                            partitionSelectionLabel = Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_none_selected}");
                        }
                        else if (partitionInfos.All(b => b.AllPartitionsSelected))
                        {
                            partitionSelectionLabel = Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_all_selected}");
                        }
                        else if (allSelectedPartitions.Length == 1)
                        {
                            // A single selected partition is shown by Name, or by Code when Name
                            // is null.
                            partitionSelectionLabel = allSelectedPartitions[0].Name == null ? allSelectedPartitions[0].Code : allSelectedPartitions[0].Name;
                        }
                        else
                        {
                            // For example, three selected partitions spread over two providers
                            // give the translated "{res:fenladex_par1_selected}" text formatted
                            // with 3.
                            partitionSelectionLabel = StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_par1_selected}"), allSelectedPartitions.Length);
                        }
                    }

                    menu.Header = partitionSelectionLabel;
                }
            }
            catch (Exception ueex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ueex);
            }
        }

        /// <summary>
        /// Sets the picked partition to the data provider.
        /// </summary>
        private static void OnPartitionSelected(GlobalState owner, ExecutionOptions executionOptions, object sender, DropDownButton menu, IPartitionViewModel viewModel)
        {
            try
            {
                // Shared click handler for every item built above. The item's Tag says what to do:
                // a Partition toggles that partition, and the ALL, ADDALL and DEFAULT strings pick
                // sets of partitions.
                if (viewModel == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenwph001", $"The viewModel has not the correct type.");
                }

                Dictionary<string, Partition> targetSelectedPartitions = new Dictionary<string, Partition>();

                if (sender is MenuItem me)
                {
                    FrameworkElement parent = me;
                    PartitionInfo    partitionInfo;

                    // Climbs the logical parents from the clicked item to the nearest level tagged
                    // with a PartitionInfo, which AddPartitionsForDataProvider sets. Reaching a
                    // null parent first throws itgenwph006.
                    do
                    {
                        if (parent == null)
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenwph006", "Could not find partition information.");
                        }

                        partitionInfo = parent.Tag as PartitionInfo;
                        parent        = parent.Parent as FrameworkElement;
                    }
                    while (partitionInfo == null);

                    // The PartitionInfo found on the menu came from when the menu was built. It is
                    // swapped for the view model's current one, matched by Provider reference when
                    // there are several, so the change uses current selection data.
                    if (viewModel.PartitionInfos == null)
                    {
                        partitionInfo = null;
                    }
                    else if (viewModel.PartitionInfos.Length == 1)
                    {
                        partitionInfo = viewModel.PartitionInfos[0];
                    }
                    else
                    {
                        partitionInfo = viewModel.PartitionInfos.FirstOrDefault(i => i.Provider == partitionInfo.Provider);
                    }

                    if (partitionInfo == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenwph007", "Could not find up-to-date partition information.");
                    }

                    // Because items are not checkable, this is the state shown when the menu was
                    // built: true means the clicked partition is currently selected.
                    bool changeToChecked = me.IsChecked;

                    object              tag          = me.Tag;
                    Partition chosenPartition = tag as Partition;

                    if (chosenPartition != null)
                    {
                        // With multi-selection, the new set starts as the current selection minus
                        // the clicked partition, matched by Code. Without it, the set starts
                        // empty, so the clicked partition replaces any earlier choice.
                        if (partitionInfo.Provider.SupportsMultipleSelectedPartitions)
                        {
                            targetSelectedPartitions = partitionInfo.SelectedPartitions.Where(b => b.Code != chosenPartition.Code)
                                                                    .ToDictionarySafe(owner, executionOptions, b => b.Code, b => b);
                        }

                        // The clicked partition is added when it was not selected, or when the
                        // provider needs at least one and the set would otherwise be empty.
                        // Example: selected {A,B}, clicking checked B gives {A}; clicking
                        // unchecked C gives {A,B,C}. On a single-selection provider that allows
                        // none, clicking the checked item clears the selection.
                        if ((!partitionInfo.Provider.SupportsNoSelectedPartitions && targetSelectedPartitions.Count == 0) || !changeToChecked)
                        {
                            targetSelectedPartitions.AddSafe(owner, executionOptions, chosenPartition.Code, chosenPartition);
                        }
                    }
                    else
                    {
                        string tagText = tag as string;

                        if (tagText != null)
                        {
                            switch (tagText)
                            {
                                case WpfPartitionHelper.ALL_CHECKBOX_TAG:
                                    {
                                        targetSelectedPartitions = partitionInfo.Partitions
                                                                                .ToList()
                                                                                .ToDictionarySafe(owner, executionOptions, x => x.Code, x => x);

                                        break;
                                    }

                                case WpfPartitionHelper.ADD_ALL_CHECKBOX_TAG:
                                    {
                                        // Keeps the current selection and adds every partition
                                        // item beside the Add all entry that is not already in it.
                                        // On a single-selection provider, a partition is added
                                        // only while the set is empty, so only one ends up
                                        // selected.
                                        targetSelectedPartitions = partitionInfo.SelectedPartitions
                                                                                .ToDictionarySafe(owner, executionOptions, x => x.Code, x => x);

                                        MenuItem parentMenu = me.Parent as MenuItem;

                                        if (parentMenu == null)
                                        {
                                            break;
                                        }

                                        foreach (object selectObject in parentMenu.Items)
                                        {
                                            Partition checkBoxPartition = ((FrameworkElement)selectObject).Tag as Partition;
                                            if (checkBoxPartition != null && !targetSelectedPartitions.ContainsKey(checkBoxPartition.Code))
                                            {
                                                if (targetSelectedPartitions.Count == 0 || partitionInfo.Provider.SupportsMultipleSelectedPartitions)
                                                {
                                                    ((IDictionary)targetSelectedPartitions).AddSafeUntyped(owner, executionOptions, checkBoxPartition.Code, checkBoxPartition);
                                                }
                                            }
                                        }

                                        break;
                                    }

                                case WpfPartitionHelper.DEFAULT_CHECKBOX_TAG:
                                    {
                                        // Selects the partitions whose Code is listed in
                                        // DefaultPartitions. If there are no defaults and the
                                        // provider needs a selection, the first partition is used.
                                        if (partitionInfo.DefaultPartitions != null && partitionInfo.DefaultPartitions.Length > 0)
                                        {
                                            targetSelectedPartitions = partitionInfo.Partitions
                                                                                    .ToList().Where(x => partitionInfo.DefaultPartitions.Contains(x.Code))
                                                                                    .ToDictionarySafe(owner, executionOptions, b => b.Code, b => b);
                                        }
                                        else if (!partitionInfo.Provider.SupportsNoSelectedPartitions)
                                        {
                                            Partition firstPartitionFromPartitions = partitionInfo.Partitions.FirstOrDefault();
                                            targetSelectedPartitions.AddSafe(owner, executionOptions, firstPartitionFromPartitions.Code, firstPartitionFromPartitions);
                                        }

                                        break;
                                    }

                                default:
                                    {
                                        throw new DraritixSystemException(owner, executionOptions, "itgenwph005", $"Unhandled tag value when setting partitions: '{tagText}'.");
                                    }
                            }
                        }
                        else
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenwph003", $"Unsupported partition chooser type '{tag?.GetType()}'.");
                        }
                    }

                    // An empty set on a provider that needs at least one is reported as a
                    // validation error. Execution goes on, and the empty code list is still passed
                    // to SetSelectedPartitions below.
                    if (!partitionInfo.Provider.SupportsNoSelectedPartitions)
                    {
                        if (targetSelectedPartitions == null || targetSelectedPartitions.Count == 0)
                        {
                            ApplicationErrorHelper.HandleUnexpectedException(
                                                                             owner,
                                                                             executionOptions,
                                                                             null, new ValidationException(
                                                                                                         owner,
                                                                                                         executionOptions,
                                                                                                         "itgenarn037",
                                                                                                         StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_provider_does_not_support_zero_partitions_par1, partitionInfo.Provider.GetPartitionsLabelSingular(owner, executionOptions))
                                                                                                        )
                                                                            );
                        }
                    }

                    try
                    {
                        string[] partitionCodesToSet = targetSelectedPartitions.Values.Select(b => b.Code)
                                                                               .ToArray();

                        if (partitionInfo != null)
                        {
                            // The codes replace the provider's selection as a whole list. A result
                            // that is not a success, with no exception, is reported as
                            // itgenwph002.
                            ActionResultStatus setResult = partitionInfo.Provider.SetSelectedPartitions(owner, executionOptions, null, SetPartitionMode.SpecificList, partitionCodesToSet);

                            if (!setResult.IsSuccessState())
                            {
                                ApplicationErrorHelper.HandleUnexpectedException(
                                                                                 owner,
                                                                                 executionOptions,
                                                                                 null, new DraritixSystemException(owner, executionOptions, "itgenwph002", "Changing the active partitions was not successful, but didn't return an exception either."));
                            }
                        }
                        else
                        {
                            DataContext.Current.GetConnectionManager(owner, executionOptions)
                                       .SetSelectedPartitions(owner, executionOptions, SetPartitionMode.SpecificList, "itgenwph009", partitionCodesToSet);
                        }

                        // Saves the selection after it is set. If the set throws, this save is
                        // skipped.
                        UtilityBase.Current.SaveSelectedPartitions(owner, executionOptions);
                    }
                    finally
                    {
                        // Resetting in finally means the next read of PartitionInfos reloads from
                        // the providers even when setting or saving fails.
                        viewModel.ResetPartitionInfo();
                    }

                    // These run only when no exception was raised. LoadPartitions then rebuilds
                    // the whole menu, and with it the checks and the header, from the reset data.
                    viewModel.OnAfterPartitionChange();

                    WpfPartitionHelper.LoadPartitions(owner, executionOptions, viewModel, menu);
                }
            }
            catch (Exception ex)
            {
                // Any error from the steps above, including the itgenwph exceptions, is reported
                // here and not passed on to the click event.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }
    }
}
