/*
 * Filters and sorts one driver's connection fields for a grid. The constructor copies the fields
 * once, builds the category chips with their counts, computes the first filtered list, and
 * subscribes to each field's ValueChanged so the clear command's enabled state follows the values.
 * Three kinds of change all lead to RefreshFilter: setting SearchText or OnlyWhatISet (through
 * OnValueChanged) and toggling any chip's IsChecked (through Chip_PropertyChanged). RefreshFilter
 * replaces FilteredItems with a new collection built by GetFilteredItems. DetachFromRows removes
 * the field subscriptions that the constructor adds.
 */
namespace Draritix.Producer {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Input;

    using Draritix.Basics;
    using Draritix.Data;

    /// <summary>
    /// The attribute chooser of the database editor.
    /// </summary>
    public class ProviderAttributeChooserViewModel
    : AsyncNotifyViewModel {

        /// <summary>
        /// Sorts field keys culture-invariantly and case-sensitively.
        /// </summary>
        private static readonly StringComparer SortKeyComparer = StringComparer.Create(
            CultureInfo.InvariantCulture
        ,   ignoreCase: false);

        /// <summary>
        /// Snapshot of the fields, taken once in the constructor. Chip counts, filtering and the
        /// field subscriptions all read this list, so rows added to Rows later are neither counted
        /// nor filtered.
        /// </summary>
        private readonly List<ConnectionFieldViewModel> allFields;

        /// <summary>
        /// Kept as a RelayCommand rather than an ICommand so that Field_ValueChanged can call
        /// UpdateCanExecuteState on it.
        /// </summary>
        private readonly RelayCommand                   clearValueCommand;
        /// <summary>
        /// Not readonly because RefreshFilter swaps in a new instance each time the filter changes.
        /// </summary>
        private          ObservableCollection<ConnectionFieldViewModel> filteredItems;

        /// <summary>
        /// A chooser for one provider driver's attributes.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="driverName">Name of the provider driver.</param>
        /// <param name="fields">The driver's attributes.</param>
        public ProviderAttributeChooserViewModel(
            GlobalState                        owner
        ,   ExecutionOptions                   executionOptions
        ,   string                             driverName
        ,   IEnumerable<ConnectionFieldViewModel> fields
        )
        : base(
            owner
        ,   executionOptions) {

            // A null field sequence throws before any member of this object is set.
            if (fields == null) {
                throw new DraritixSystemException(owner, executionOptions, "itgenpac001", "Missing attributes.");
            }

            DriverName         = driverName;

            // ToList enumerates a lazy sequence only once. Rows, the chip counts, the filter and
            // the subscriptions then all share the same field instances.
            allFields          = fields.ToList();

            Rows               = new ObservableCollection<ConnectionFieldViewModel>(allFields);
            Chips              = new ObservableCollection<AttributeCategoryChipViewModel>();

            // The chips are built before the first filtered list because Matches reads the checked
            // chips.
            BuildChips();

            // The field is assigned directly instead of calling RefreshFilter, so no FilteredItems
            // change is raised while the object is still being constructed.
            filteredItems      = new ObservableCollection<ConnectionFieldViewModel>(
                                     GetFilteredItems());

            // The command can run only when its parameter is a ConnectionFieldViewModel whose
            // IsSet is true. A null parameter or a parameter of another type leaves it disabled.
            clearValueCommand  = new RelayCommand(
                p => ClearValue(p as ConnectionFieldViewModel)
            ,   p => (p as ConnectionFieldViewModel)?.IsSet == true
            );

            // Each field's value change re-evaluates whether the clear command can run, for
            // example when a field becomes set or is cleared.
            foreach (var c in allFields) {
                c.ValueChanged += Field_ValueChanged;
            }
        }

        /// <summary>
        /// Name of the provider driver.
        /// </summary>
        public string DriverName { get; }

        /// <summary>
        /// All of the driver's attributes, in the order given.
        ///
        /// <para>The grid binds to <see cref="FilteredItems"/> instead.</para>
        /// </summary>
        public ObservableCollection<ConnectionFieldViewModel> Rows { get; }

        /// <summary>
        /// The attributes shown, that is, the ones the filter says to. The grid binds to this.
        /// </summary>
        public ObservableCollection<ConnectionFieldViewModel> FilteredItems {
            get {
                return filteredItems;
            }
        }

        /// <summary>
        /// Category chips.
        /// </summary>
        public ObservableCollection<AttributeCategoryChipViewModel> Chips { get; }

        /// <summary>
        /// Text to look up.
        /// </summary>
        public string SearchText
        {
            get => GetValue<string>(propertyName: nameof(SearchText));
            set => SetValue<string>(
                    value
                ,   propertyName: nameof(SearchText)
                );
        }

        /// <summary>
        /// <i>true</i> if only the attributes with a value to give are shown; otherwise, <i>false</i>.
        /// </summary>
        public bool OnlyWhatISet
        {
            get => GetValue<bool>(propertyName: nameof(OnlyWhatISet));
            set => SetValue<bool>(
                    value
                ,   propertyName: nameof(OnlyWhatISet)
                );
        }

        /// <summary>
        /// Removes the attribute's value, if it has one.
        /// </summary>
        public ICommand ClearValueCommand {
            get {
                return clearValueCommand;
            }
        }

        /// <summary>
        /// Unhooks from the attribute rows.
        /// </summary>
        public void DetachFromRows() {
            foreach (var c in allFields) {
                c.ValueChanged -= Field_ValueChanged;
            }
        }

        private void Field_ValueChanged(
            object             sender
        ,   EventArgs          e) {

            // Only the command state is refreshed here, not the filter. With OnlyWhatISet on, a
            // row whose value is cleared stays listed until the next RefreshFilter.
            clearValueCommand.UpdateCanExecuteState();
        }

        /// <summary>
        /// Key used to sort the rows.
        /// </summary>
        public static string GetSortKey(
            ConnectionFieldViewModel field) {

            return field.SortKey;
        }

        private void BuildChips() {
            // Clearing first means a repeated call starts from an empty chip list instead of
            // adding duplicates.
            Chips.Clear();

            // The All chip comes first, with a null Category and the total field count. Matches
            // skips chips whose Category is null, so checking this chip narrows nothing.
            AddChip(new AttributeCategoryChipViewModel(
                        category        : null
                    ,   StringifyFormat.FormatSafe(
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                Owner
                            ,   ExecutionOptions
                            ,   "fenladex_dde_chip_all_par1"
                            )
                        ,   allFields.Count)
                    ,   allFields.Count
                    ,   forSupport: false));

            // Adds one chip per category, in the order of ProviderAttributeCategories.All. Fields
            // are counted by an ordinal, case-sensitive match on the category name. Fields with a
            // null Category count only toward All. Example: with 10 fields, 4 in A, 0 in B and 6
            // without a category, the chips are All (10) and A (4), and B is skipped.
            foreach (ProviderAttributeCategory c in ProviderAttributeCategories.All) {
                int count = allFields.Count(
                    x => x.Category != null
                      && string.Equals(
                             x.Category.Name
                         ,   c.Name
                         ,   StringComparison.Ordinal)
                );

                if (count == 0) {
                    continue;
                }

                string label = StringifyFormat.FormatSafe(
                                   ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                       Owner
                                   ,   ExecutionOptions
                                   ,   "fenladex_dde_chip_par2")
                               ,   DatabaseEditorTexts.Readable(Owner, ExecutionOptions, c.Label, c.Name)
                               ,   count);

                AddChip(new AttributeCategoryChipViewModel(
                            c
                        ,   label
                        ,   count
                        ,   forSupport: c.CollapseOnLogOn));
            }
        }

        private void AddChip(
            AttributeCategoryChipViewModel chip) {

            // The subscription is made as the chip is added, so every chip in Chips drives the
            // filter.
            chip.PropertyChanged += Chip_PropertyChanged;

            Chips.Add(chip);
        }

        private void Chip_PropertyChanged(
            object?                       sender
        ,   PropertyChangedEventArgs      e) {

            // Only IsChecked changes re-run the filter; other chip property changes are ignored.
            if (string.Equals(e.PropertyName, nameof(AttributeCategoryChipViewModel.IsChecked), StringComparison.Ordinal)) {
                RefreshFilter();
            }
        }

        private static void ClearValue(
            ConnectionFieldViewModel field) {

            // The null-conditional call makes a missing field a no-op; the command's can-execute
            // check already rejects non-field parameters.
            field?.Clear();
        }

        /// <inheritdoc/>
        protected override void OnValueChanged(
            string             propertyName
        ,   object             oldValue
        ,   object?            newValue) {

            // Only these two properties affect Matches; any other property change passes through
            // without re-filtering.
            if (   propertyName == nameof(SearchText)
                || propertyName == nameof(OnlyWhatISet)) {

                RefreshFilter();
            }
        }

        /// <summary>
        /// <i>true</i> if the row belongs in the list.
        /// </summary>
        public bool Matches(
            object item) {

            ConnectionFieldViewModel? field = item as ConnectionFieldViewModel;

            if (field == null) {
                return false;
            }

            if (OnlyWhatISet && !field.IsSet) {
                return false;
            }

            // The checked chips are collected again for each row tested. Chips with a null
            // Category, such as All, are excluded.
            AttributeCategoryChipViewModel[] checkedChips = Chips
                .Where(x => x.IsChecked && x.Category != null)
                .ToArray();

            // With no category chip checked, category does not restrict the list. With several
            // checked, a row needs to match any one of them. Example: with A and B checked, a row
            // in C is rejected, and so is a row with no category.
            if (checkedChips.Length != 0) {
                bool inChecked = checkedChips.Any(
                    x => field.Category != null
                      && x.Category != null
                      && string.Equals(
                             x.Category.Name
                         ,   field.Category.Name
                         ,   StringComparison.Ordinal)
                );

                if (!inChecked) {
                    return false;
                }
            }

            string? search = SearchText;

            // Empty or whitespace-only search text counts as no search, so every row that passed
            // the earlier checks is kept.
            if (search == null || string.IsNullOrWhiteSpace(search)) {
                return true;
            }

            // The search is a case-insensitive ordinal substring test against the label, key or
            // description. For example, "port" matches a key of "Port".
            return    Contains(field.Label      , search)
                   || Contains(field.Key        , search)
                   || Contains(field.Description, search);
        }

        private static bool Contains(
            string? text
        ,   string  search) {

            // A null or empty text never matches, even for a short search.
            return text != null
                && text.Length > 0
                && text.IndexOf(
                       search
                   ,   StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Re-applies the filter.
        /// </summary>
        public void RefreshFilter() {
            // A fresh collection is given for every change rather than changing the
            // contents of the current one in place.
            filteredItems = new ObservableCollection<ConnectionFieldViewModel>(
                GetFilteredItems());

            // The notification is needed because the collection instance itself changed; without
            // it, the grid would keep showing the old collection.
            OnPropertyChanged(nameof(FilteredItems));
        }

        /// <summary>
        /// Rows are filtered first, then sorted by SortKey with the invariant-culture,
        /// case-sensitive comparer. OrderBy is stable, so rows with equal keys keep their order
        /// from allFields.
        /// </summary>
        private List<ConnectionFieldViewModel> GetFilteredItems() {
            return allFields
                .Where(x => Matches(x))
                .OrderBy(x => x.SortKey, SortKeyComparer)
                .ToList();
        }
    }
}
