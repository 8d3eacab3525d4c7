/*
 * Holds one row of a test results tree: an alias, driver name and icon fixed at construction, a
 * list of nested child rows, and outcome fields kept through the base class's GetValue and
 * SetValue.
 */
using System.Collections.ObjectModel;

namespace Draritix.Producer
{
    /// <summary>One row of the test results tree: a driver stage with its outcome.</summary>
    public class TestRowViewModel : AsyncNotifyObject
    {
        public TestRowViewModel(string alias, string driverName, object icon)
        {
            // Null alias and driver name become empty strings, so Label and ToString never see
            // null. An empty alias makes Label fall back to DriverName.
            Alias = alias ?? string.Empty;
            DriverName = driverName ?? string.Empty;
            Icon = icon;
            // Children is created once here and has no setter, so nested rows are added to this
            // same collection rather than swapped in.
            Children = new AsyncObservableCollection<TestRowViewModel>();
        }

        public string Alias { get; }

        public string DriverName { get; }

        public string Label => !string.IsNullOrEmpty(Alias) ? Alias : DriverName;

        public object Icon { get; }

        public AsyncObservableCollection<TestRowViewModel> Children { get; }

        /// <summary>
        /// This property and the ones below have no backing fields here; their values live behind
        /// the base class's GetValue and SetValue.
        /// </summary>
        public DatabaseTestState State
        {
            get => GetValue<DatabaseTestState>();
            set => SetValue(value);
        }

        public double DurationMs
        {
            get => GetValue<double>();
            set => SetValue(value);
        }

        public string StateText
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string Version
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string Error
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string KindRequest
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string NaturalKey
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string Summary
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string MessageCode
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string Hint
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Unlike Children, Tips can be replaced as a whole through its setter.
        /// </summary>
        public ObservableCollection<ErrorTipsViewModel> Tips
        {
            get => GetValue<ObservableCollection<ErrorTipsViewModel>>();
            set => SetValue(value);
        }

        public string TipsHeader
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// N0 rounds the duration to a whole number with group separators, so 1234.6 shows as
        /// "1,235" under a culture that uses commas.
        /// </summary>
        public override string ToString() => $"{Label}: {State} in {DurationMs:N0} ms";
    }
}
