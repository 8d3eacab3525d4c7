namespace Draritix.Producer.Windows.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;

    using Draritix.Basics;
    using Draritix.Data;

    /// <summary>
    /// The view model of the provider attribute chooser: the attributes of a connection in one
    /// sorted list, filterable on text, category and whether a value was set.
    /// </summary>
    public class ProviderAttributeChooserViewModel
        : ViewModelBase
    {
        public ProviderAttributeChooserViewModel(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string driverName,
            IEnumerable<ConnectionFieldViewModel> fields)
            : base(
                owner,
                executionOptions)
        {
            if (fields is null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenpac001",
                    "Missing attributes.");
            }

            this.driverName = driverName;

            // The fields are copied once into a list, so the chip counts and the event
            // subscriptions all refer to the same rows, even when the given sequence would yield
            // new objects on a second enumeration.
            rows = fields.ToList();
            rowsCollection = new ObservableCollection<ConnectionFieldViewModel>(rows);
            chips = new ObservableCollection<AttributeCategoryChipViewModel>();

            // The chips are built before the view gets its filter, because the filter reads the
            // checked chips.
            PopulateChips();

            // The default view of the collection is shared with any other binding to Rows, so the
            // sort and filter set here apply there too.
            view = CollectionViewSource.GetDefaultView(Rows);
            view.SortDescriptions.Add(new SortDescription(nameof(ConnectionFieldViewModel.SortKey), ListSortDirection.Ascending));
            // Matches runs for every row on every refresh, so it rescans the chips each time; a
            // chip toggle has to call RefreshFilter, since IsChecked does not refresh the view by
            // itself.
            view.Filter = Matches;

            // The command parameter is the row itself; anything that is not a row does nothing and
            // cannot execute.
            clearValueCommand = new RelayCommand(
                c => (c as ConnectionFieldViewModel)?.Clear(),
                c => (c as ConnectionFieldViewModel)?.IsSet ?? false);

            // Every row change re-evaluates whether Clear may run; these handlers must be removed
            // with DetachFromRows.
            foreach (var field in rows)
            {
                field.ValueChanged += OnFieldValueChanged;
            }
        }

        public string DriverName => driverName;

        /// <summary>
        /// A change of either criterion refreshes the view immediately through
        /// OnFilterCriterionChanged.
        /// </summary>
        public static readonly DependencyProperty SearchTextProperty =
            DependencyProperty.Register(
                "SearchText",
                typeof(string),
                typeof(ProviderAttributeChooserViewModel),
                new PropertyMetadata(
                    null,
                    OnFilterCriterionChanged));

        public static readonly DependencyProperty OnlyWhatISetProperty =
            DependencyProperty.Register(
                "OnlyWhatISet",
                typeof(bool),
                typeof(ProviderAttributeChooserViewModel),
                new PropertyMetadata(
                    false,
                    OnFilterCriterionChanged));

        private readonly List<ConnectionFieldViewModel> rows;

        private readonly RelayCommand clearValueCommand;

        private readonly string driverName;

        private readonly ObservableCollection<ConnectionFieldViewModel> rowsCollection;

        private readonly ICollectionView view;

        private readonly ObservableCollection<AttributeCategoryChipViewModel> chips;

        public ObservableCollection<ConnectionFieldViewModel> Rows => rowsCollection;

        /// <summary>
        /// The rows after filtering; the dialog binds to this view.
        /// </summary>
        public ICollectionView View => view;

        /// <summary>
        /// The attribute category filter, a first chip for all attributes followed by one per
        /// category the connection has at least one attribute in.
        /// </summary>
        public ObservableCollection<AttributeCategoryChipViewModel> Chips => chips;

        /// <summary>
        /// The text the label, key or description of an attribute has to contain; can be empty.
        /// </summary>
        public string SearchText
        {
            get => GetValue<string>(SearchTextProperty);

            set => SetValue(
                SearchTextProperty,
                value);
        }

        /// <summary>
        /// Hides the attributes that were not given a value.
        /// </summary>
        public bool OnlyWhatISet
        {
            get => GetValue<bool>(OnlyWhatISetProperty);

            set => SetValue(
                OnlyWhatISetProperty,
                value);
        }

        /// <summary>
        /// Clears the value of the selected attribute. Disabled for attributes that do not hold a
        /// value yet.
        /// </summary>
        public ICommand ClearValueCommand => clearValueCommand;

        /// <summary>
        /// Detaches from the attributes when the window closes, so the event subscriptions do not keep
        /// the view model alive afterwards.
        /// </summary>
        public void DetachFromRows()
        {
            foreach (var field in rows)
            {
                field.ValueChanged -= OnFieldValueChanged;
            }
        }

        /// <summary>
        /// Recalculates whether the selected attribute may be cleared.
        /// </summary>
        private void OnFieldValueChanged(
            object sender,
            EventArgs e)
        {
            clearValueCommand.UpdateCanExecuteState();
        }

        /// <summary>
        /// The sort key of the given attribute.
        /// </summary>
        public static string GetSortKey(
            ConnectionFieldViewModel field)
            => field.SortKey;

        /// <summary>
        /// Fills the category chips: one for all attributes followed by one per category holding at
        /// least one attribute of the connection.
        /// </summary>
        private void PopulateChips()
        {
            chips.Clear();

            // The 'All' chip always comes first and has a null category, which the filter ignores;
            // checking it alone therefore shows every row.
            chips.Add(
                new AttributeCategoryChipViewModel(
                    category: null,
                    label: StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            Owner,
                            ExecutionOptions,
                            "fenladex_dde_chip_all_par1"),
                        rows.Count),
                    count: rows.Count,
                    forSupport: false));

            foreach (var category in ProviderAttributeCategories.All)
            {
                // Categories are matched by name with an ordinal comparison, so a differently
                // cased name counts as another category; rows without a category count only
                // towards the 'All' chip.
                var count = rows.Count(
                    c => (c.Category is not null)
                        && string.Equals(
                            c.Category.Name,
                            category.Name,
                            StringComparison.Ordinal));

                // A category without attributes in this connection gets no chip, so the chip list
                // never offers a filter that would show an empty list.
                if (count == 0)
                {
                    continue;
                }

                var label = StringifyFormat.FormatSafe(
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        Owner,
                        ExecutionOptions,
                        "fenladex_dde_chip_par2"),
                    DatabaseEditorTexts.Readable(
                        Owner,
                        ExecutionOptions,
                        category.Label,
                        category.Name),
                    count);

                chips.Add(
                    new AttributeCategoryChipViewModel(
                        category: category,
                        label: label,
                        count: count,
                        forSupport: category.CollapseOnLogOn));
            }
        }

        /// <summary>
        /// Refreshes the filtered rows.
        /// </summary>
        private static void OnFilterCriterionChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            (d as ProviderAttributeChooserViewModel)?.View.Refresh();
        }

        /// <summary>
        /// Determines whether the given row passes all filter criteria.
        /// </summary>
        public bool Matches(
            object item)
        {
            if (item is not ConnectionFieldViewModel field)
            {
                return false;
            }

            if (OnlyWhatISet && !field.IsSet)
            {
                return false;
            }

            // Several checked chips are combined with OR: a row passes when its category matches
            // any of them. With none checked, or only 'All' checked, the category does not filter.
            var chosenCategories = Chips
                .Where(c => c.IsChecked && c.Category is not null)
                .ToArray();

            if (chosenCategories.Length > 0
                && !chosenCategories.Any(
                    c => (field.Category is not null)
                        && string.Equals(
                            c.Category.Name,
                            field.Category.Name,
                            StringComparison.Ordinal)))
            {
                return false;
            }

            var criterion = SearchText;

            // Whitespace-only search text counts as no criterion, so typing spaces does not empty
            // the list.
            if (string.IsNullOrWhiteSpace(criterion))
            {
                return true;
            }

            // For example, the criterion "time" matches a label "Timeout" because the comparison
            // ignores case; null or empty texts never match.
            return Contains(field.Label, criterion)
                || Contains(field.Key, criterion)
                || Contains(field.Description, criterion);
        }

        /// <summary>
        /// Determine whether given text contains the given criterion, case-insensitive.
        /// </summary>
        private static bool Contains(
            string text,
            string criterion)
            => !string.IsNullOrEmpty(text)
                && (text.IndexOf(
                        criterion,
                        StringComparison.OrdinalIgnoreCase)
                    >= 0);

        /// <summary>
        /// Forces a reevaluation of the filter and sort, after a criterion changed.
        /// </summary>
        public void RefreshFilter()
            => view.Refresh();
    }

}
