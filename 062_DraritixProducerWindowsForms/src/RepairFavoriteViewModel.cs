/*
 * Backs a dialog that points a favourite database at one of the databases the connection manager
 * defines, or removes the favourite. The constructor wraps every defined database with a non-empty
 * full name in a RepairFavoriteCandidate. Candidates whose full name matches one the favourite
 * recorded are flagged, sorted first, and the first of them is preselected. ChooseCommand is
 * enabled only while a candidate is selected; both commands remove the favourite by name, Choose
 * then pins the selected database, and each sets Changed and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// One database the repair could point a favourite at.
    /// </summary>
    public sealed class RepairFavoriteCandidate
    {
        /// <summary>
        /// All three values are fixed by the constructor, so a candidate does not change once the
        /// list is built.
        /// </summary>
        private readonly SerializableDatabase _database;
        private readonly bool _carriesSameIdentifier;
        private readonly string _description;

        public RepairFavoriteCandidate(SerializableDatabase database,
                                       bool carriesSameIdentifier,
                                       string description)
        {
            _database = database;
            _carriesSameIdentifier = carriesSameIdentifier;
            _description = description;
        }

        /// <summary>
        /// The database itself.
        /// </summary>
        public SerializableDatabase Database => _database;

        /// <summary>
        /// Full name the favourite would get when pointed at this database.
        /// </summary>
        public string FullName => Database.FullName ?? string.Empty;

        /// <summary>
        /// True when this database carries a full name the favourite recorded among its candidates.
        /// </summary>
        public bool CarriesSameIdentifier => _carriesSameIdentifier;

        /// <summary>
        /// Summary of the data containers of the database, with their alias and provider.
        /// </summary>
        public string Description => _description;
    }

    /// <summary>
    /// View model of the window which lets the user pick the database a favourite is to point at,
    /// when no database carries the very identifier the favourite recorded.
    /// </summary>
    public class RepairFavoriteViewModel : ViewModelBase
    {
        private readonly FavoriteDatabaseEntry _favorite;
        private readonly ObservableCollection<RepairFavoriteCandidate> _candidates;
        private RepairFavoriteCandidate _selectedCandidate;
        private bool _changed;
        private readonly ICommand _choose;
        private readonly ICommand _forget;

        public RepairFavoriteViewModel(GlobalState owner, ExecutionOptions executionOptions,
                                       FavoriteDatabaseEntry favorite, ConnectionManager manager)
            : base(owner, executionOptions)
        {
            if (favorite == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenrfv001", "Missing favorite.");
            }

            _favorite = favorite;

            // Names are compared case-insensitively, and a recorded candidate with no full name
            // counts as the empty string; since databases with an empty full name are skipped
            // below, that entry never matches anything.
            var expectedIdentifiers = new HashSet<string>(from c in favorite.Candidates
                                                          select c.FullName ?? string.Empty,
                                                          StringComparer.OrdinalIgnoreCase);

            // The 64 is only a starting capacity; the list grows past it as needed.
            var candidates = new List<RepairFavoriteCandidate>(64);

            foreach (var databaseGroup in manager.DefinedDatabases.DatabaseGroups)
            {
                foreach (var database in databaseGroup.Databases)
                {
                    // Databases without a full name are left out entirely, so the dialog never
                    // offers them.
                    if (string.IsNullOrEmpty(database.FullName))
                    {
                        continue;
                    }

                    // Contains uses the set's ignore-case comparer, so "Sales" here matches a
                    // recorded "SALES".
                    candidates.Add(new RepairFavoriteCandidate(database,
                                                               expectedIdentifiers.Contains(database.FullName),
                                                               Describe(database)));
                }
            }

            // Sorts true before false, so matching databases come first, each group ordered by
            // name ignoring case; for example, b, A and c, with only c matching, become c, A, b.
            _candidates = new ObservableCollection<RepairFavoriteCandidate>(
                candidates.OrderByDescending(c => c.CarriesSameIdentifier)
                          .ThenBy(c => c.FullName, StringComparer.OrdinalIgnoreCase));

            // A database carrying the very identifier is the obvious choice.

            SelectedCandidate = _candidates.FirstOrDefault(c => c.CarriesSameIdentifier);

            // These are created after SelectedCandidate is set above, so during construction the
            // setter finds ChooseCommand null and the ?. skips the refresh.
            _choose = new RelayCommand(ExecuteChoose, CanExecuteChoose);
            _forget = new RelayCommand(ExecuteForget);
        }

        /// <summary>
        /// Databases the favourite can be pointed at.
        /// </summary>
        public ObservableCollection<RepairFavoriteCandidate> Candidates => _candidates;

        public RepairFavoriteCandidate SelectedCandidate
        {
            get => _selectedCandidate;
            // Raises the change and refreshes the Choose command on every set, even for the same
            // value, so a bound button follows the selection as it is picked or cleared.
            set
            {
                _selectedCandidate = value;
                OnPropertyChanged(nameof(SelectedCandidate));
                (ChooseCommand as RelayCommand)?.UpdateCanExecuteState();
            }
        }

        /// <summary>
        /// The favourite's full name fills {0} of the prompt, so the user sees which favourite is
        /// being repaired.
        /// </summary>
        public string TitleText =>
            StringifyFormat.FormatSafe(
                TranslationsManual.Untranslated(
                    Owner, ExecutionOptions,
                    "fenladex_favorite_repair_title_par1",
                    "Which database was '{0}' meant for?"),
                _favorite.FullName);

        /// <summary>
        /// Null becomes an empty string so a bound text element shows nothing rather than a null
        /// value.
        /// </summary>
        public string ReasonText => _favorite.UnresolvedReason ?? string.Empty;

        public string ExplanationText =>
            TranslationsManual.Untranslated(
                Owner, ExecutionOptions,
                "fenladex_favorite_repair_explain",
                "Choose the database this favourite is to point at from now on. The databases marked with an asterisk carry the identification the favourite recorded.");

        public string ChooseText =>
            TranslationsManual.Untranslated(
                Owner, ExecutionOptions,
                "fenladex_favorite_repair_choose",
                "This is the one");

        public string ForgetText =>
            TranslationsManual.Untranslated(
                Owner, ExecutionOptions,
                "fenladex_favorite_repair_forget",
                "Remove this favourite");

        /// <summary>
        /// True when the favourite was repaired or is to be taken off the list.
        /// </summary>
        public bool Changed
        {
            get => _changed;
            // Only the two commands set it, and only after their removal and logging have
            // succeeded.
            private set => _changed = value;
        }

        public ICommand ChooseCommand => _choose;

        public ICommand ForgetCommand => _forget;

        /// <summary>
        /// Does nothing without a selection. The favourite is removed by its full name before the
        /// chosen database is pinned. If either call throws, the error goes to the application
        /// handler, Changed stays false and the window stays open.
        /// </summary>
        private void ExecuteChoose()
        {
            try
            {
                var candidate = SelectedCandidate;

                if (candidate == null)
                {
                    return;
                }

                // Re-point the favourite at the chosen database, then make sure it gets back on
                // the list, as a repair naming a specific database is worth a permanent spot.

                FavoriteDatabases.Remove(Owner, ExecutionOptions, _favorite.FullName, Guid.Empty);
                FavoriteDatabases.SetPinned(Owner, ExecutionOptions, candidate.Database, true);

                DraritixTrace.WriteLine(Owner, ExecutionOptions,
                    $@"Favorite '{_favorite.FullName}' now points at database '{candidate.FullName}'.", "itgenrfv002",
                    loggingLevel: LoggingLevel.Info);

                Changed = true;

                Close(true);; // Close window.
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, ex);
            }
        }

        /// <summary>
        /// Removes the favourite by full name without pinning anything; a failure is handled as in
        /// ExecuteChoose, leaving Changed false.
        /// </summary>
        private void ExecuteForget()
        {
            try
            {
                FavoriteDatabases.Remove(Owner, ExecutionOptions, _favorite.FullName, Guid.Empty);

                DraritixTrace.WriteLine(Owner, ExecutionOptions,
                    $@"Favorite '{_favorite.FullName}' is taken off the list on request.", "itgenrfv003",
                    loggingLevel: LoggingLevel.Info);

                Changed = true;

                Close(true);; // Close window.
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, ex);
            }
        }

        private static string Describe(SerializableDatabase candidate)
        {
            // Each container gives "Alias (Provider)" when it has an alias, otherwise just its
            // provider name; empty entries are dropped. For example, containers with alias Main
            // and provider Prov, and with no alias and provider Files, give "Main (Prov), Files".
            var providerNames = (from c in candidate.DataContainers
                                 select !string.IsNullOrEmpty(c.Alias)
                                            ? $"{c.Alias} ({c.ProviderName})"
                                            : c.ProviderName ?? string.Empty
                                ).Where(f => !string.IsNullOrEmpty(f))
                                 .ToArray();

            return string.Join(", ", providerNames);
        }

        /// <summary>
        /// Command adapters: the parameter is ignored and the work is done by the parameterless
        /// overloads.
        /// </summary>
        private void ExecuteChoose(object parameter)
        {
            ExecuteChoose();
        }

        /// <summary>
        /// Decides whether ChooseCommand can run; the SelectedCandidate setter asks the command to
        /// re-evaluate this.
        /// </summary>
        private bool CanExecuteChoose(object parameter)
        {
            return SelectedCandidate != null;
        }

        private void ExecuteForget(object parameter)
        {
            ExecuteForget();
        }
    }
}
