/*
 * Builds a repair dialog for a favorite database entry that cannot be used. The constructor wraps
 * every named database in the manager's groups as a RepairFavoriteCandidate. It flags those whose
 * full name appears among the favorite's own Candidates, lists the flagged ones first and then all
 * by name, and preselects the first flagged one. ChooseCommand removes the favorite and pins the
 * selected database, while ForgetCommand only removes it. Each of the two then logs, sets Changed
 * and calls Close(true). The display texts are read from the translations each time they are
 * accessed.
 */
namespace Draritix.Producer {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;

    using Draritix.Basics;
    using Draritix.Data;
    using Draritix.Producer.Data;
    using DataContext = Draritix.Producer.Data.DataContext;

    /// <summary>
    /// One of the conforming databases a favorite could be repointed at.
    /// </summary>
    public sealed class RepairFavoriteCandidate {

        /// <summary>
        /// A candidate.
        /// </summary>
        public RepairFavoriteCandidate(
            SerializableDatabase database
        ,   bool                 carriesSameIdentifier
        ,   string               description) {

            Database              = database;
            CarriesSameIdentifier = carriesSameIdentifier;
            Description           = description;
        }

        /// <summary>
        /// The database.
        /// </summary>
        public SerializableDatabase Database {
            get;
        }

        /// <summary>
        /// Its full name.
        /// </summary>
        public string FullName {
            get {
                // A null full name becomes an empty string, so sorting and display never receive
                // null.
                return Database.FullName ?? string.Empty;
            }
        }

        /// <summary>
        /// <i>true</i> if it carries the same identifier as the failed favorite.
        /// </summary>
        public bool CarriesSameIdentifier {
            get;
        }

        /// <summary>
        /// Description of its data containers.
        /// </summary>
        public string Description {
            get;
        }
    }

    /// <summary>
    /// Offers the conforming databases a favorite could be repointed at, or taking it off the
    /// list.
    /// </summary>
    public class RepairFavoriteViewModel
    : AsyncNotifyViewModel {

        private readonly FavoriteDatabaseEntry favorite;

        /// <summary>
        /// Offers repairs for a favorite.
        /// </summary>
        public RepairFavoriteViewModel(
            GlobalState         owner
        ,   ExecutionOptions    executionOptions
        ,   FavoriteDatabaseEntry favorite
        ,   ConnectionManager   manager)
        : base(
            owner
        ,   executionOptions) {

            // A null favorite throws before the candidate list is built.
            this.favorite = favorite ?? throw new DraritixSystemException(owner, executionOptions, "itgenrfv001", "Missing favorite.");

            // The full names of the favorite's own candidates, compared case-insensitively, with
            // null names stored as empty. Example: if the favorite lists "Sales.Main", a defined
            // database named "sales.main" is flagged.
            HashSet<string> sameIdentifier = new HashSet<string>(
                favorite
                    .Candidates
                    .Select(
                        _x => _x
                            .FullName ??
                                  string
                                      .Empty
                    )
              , StringComparer.OrdinalIgnoreCase
            );

            // 64 is only the initial capacity; the list grows as needed.
            List<RepairFavoriteCandidate> candidates = new List<RepairFavoriteCandidate>(64);

            foreach (var g in manager.DefinedDatabases.DatabaseGroups) {
                foreach (var d in g.Databases) {
                    string name = d.FullName;

                    // Databases without a name are skipped, so the empty entry that a null
                    // candidate name puts into the set never flags anything.
                    if (!string.IsNullOrEmpty(name)) {
                        candidates.Add(
                            new RepairFavoriteCandidate(
                                d
                            ,   sameIdentifier.Contains(name)
                            ,   Describe(d)
                            )
                        );
                    }
                }
            }

            // Sorting descending on the flag puts true first; ties are broken by full name,
            // ignoring case. Example: B (unflagged), a (flagged) and C (flagged) are listed as a,
            // C, B.
            Candidates = new ObservableCollection<RepairFavoriteCandidate>(
                             candidates
                                .OrderByDescending(_x => _x.CarriesSameIdentifier)
                                .ThenBy(_x => _x.FullName, StringComparer.OrdinalIgnoreCase)
                         );

            // The command is enabled only while a candidate is selected. OnValueChanged refreshes
            // that state whenever the selection changes.
            ChooseCommand = new RelayCommand(
                _o => Choose()
            ,   _o => SelectedCandidate != null
            );

            ForgetCommand = new RelayCommand(
                _o => Forget()
            ,   null
            );

            // Preselects the first candidate with the same identifier, if there is one.
            SelectedCandidate = Candidates.FirstOrDefault(_x => _x.CarriesSameIdentifier);
        }

        /// <summary>
        /// The databases offered.
        /// </summary>
        public ObservableCollection<RepairFavoriteCandidate> Candidates {
            get;
        }

        /// <summary>
        /// The candidate chosen, if any.
        /// </summary>
        public RepairFavoriteCandidate? SelectedCandidate {
            get => GetValue<RepairFavoriteCandidate>(propertyName: nameof(SelectedCandidate));
            set => SetValue<RepairFavoriteCandidate>(
                    value
                ,   propertyName: nameof(SelectedCandidate)
                );
        }

        /// <summary>
        /// Title.
        /// </summary>
        public string TitleText {
            get {
                // The favorite's full name is inserted into the translated title pattern.
                return StringifyFormat.FormatSafe(
                    DataContext.Current.Translations.fenladex_favorite_repair_title_par1
                ,   favorite.FullName);
            }
        }

        /// <summary>
        /// Why the favorite cannot be used.
        /// </summary>
        public string ReasonText {
            get {
                // A null reason shows as an empty string.
                return favorite.UnresolvedReason ?? string.Empty;
            }
        }

        /// <summary>
        /// Explains what choosing a database, or taking the favorite off the list, does.
        /// </summary>
        public string ExplanationText {
            get {
                // The explanation and the asterisk note are joined with a single space.
                return DataContext.Current.Translations.fenladex_favorite_repair_explain + " " + DataContext.Current.Translations.fenladex_favorite_repair_asterisk;
            }
        }

        /// <summary>
        /// Label of the choose button.
        /// </summary>
        public string ChooseText {
            get {
                return DataContext.Current.Translations.fenladex_favorite_repair_choose;
            }
        }

        /// <summary>
        /// Label of the take-off button.
        /// </summary>
        public string ForgetText {
            get {
                return DataContext.Current.Translations.fenladex_favorite_repair_forget;
            }
        }

        /// <summary>
        /// <i>true</i> if a favorite has been repointed or taken off the list.
        /// </summary>
        public bool Changed
        {
            // The setter is private; only Choose and Forget set this, and only to true.
            get => GetValue<bool>(propertyName: nameof(Changed));
            private set => SetValue<bool>(
                    value
                ,   propertyName: nameof(Changed)
                );
        }

        /// <summary>
        /// Chooses the selected candidate as the target of the favorite.
        /// </summary>
        public ICommand ChooseCommand {
            get;
        }

        /// <inheritdoc/>
        protected override void OnValueChanged(
            string                propertyName
        ,   object                oldValue
        ,   object?               newValue) {

            // ChooseCommand is assigned before the constructor preselects a candidate, so this
            // cast already finds the command on that first selection.
            if (propertyName == nameof(SelectedCandidate)) {
                (ChooseCommand as RelayCommand)?.UpdateCanExecuteState();
            }
        }

        /// <summary>
        /// Takes the favorite off the list, pinned entry included.
        /// </summary>
        public ICommand ForgetCommand {
            get;
        }

        private void Choose() {
            try {
                RepairFavoriteCandidate? candidate = SelectedCandidate;

                // With nothing selected, the method returns without touching the favorites,
                // setting Changed or closing.
                if (candidate == null) {
                    return;
                }

                // The failed favorite is removed by its name, with an empty Guid, before the
                // chosen database is pinned.
                FavoriteDatabases.Remove(
                    Owner
                ,   ExecutionOptions
                ,   favorite.FullName
                ,   Guid.Empty);

                FavoriteDatabases.SetPinned(
                    Owner
                ,   ExecutionOptions
                ,   candidate.Database
                ,   pinned: true);

                DraritixTrace.WriteLine(
                    Owner
                ,   ExecutionOptions
                ,   $"Favorite '{favorite.FullName}' now points at database '{candidate.FullName}'."
                ,   "itgenrfv002");

                Changed = true;

                // Changed is set before Close(true), so the flag is already true when the dialog
                // closes.
                Close(true);
            }
            catch (Exception exception) {
                // If Remove or SetPinned throws, the exception goes to the central handler,
                // Changed stays false and Close is not reached.
                ApplicationErrorHelper.HandleUnexpectedException(
                    Owner
                ,   ExecutionOptions
                ,   null
                ,   exception
                );
            }
        }

        private void Forget() {
            try {
                // This removes the favorite the same way Choose does, but pins nothing in its
                // place.
                FavoriteDatabases.Remove(
                    Owner
                ,   ExecutionOptions
                ,   favorite.FullName
                ,   Guid.Empty);

                DraritixTrace.WriteLine(
                    Owner
                ,   ExecutionOptions
                ,   $"Favorite '{favorite.FullName}' is taken off the list on request."
                ,   "itgenrfv003");

                Changed = true;

                Close(true);
            }
            catch (Exception exception) {
                // A failed removal leaves Changed false and skips Close, as in Choose.
                ApplicationErrorHelper.HandleUnexpectedException(
                    Owner
                ,   ExecutionOptions
                ,   null
                ,   exception
                );
            }
        }

        /// <summary>
        /// Describes each data container as "Alias (Provider)" when it has an alias, and otherwise
        /// as its provider name. Empty results are dropped and the rest are joined with commas.
        /// Example: containers (main, X), (no alias, Y) and (no alias, no provider) give "main (X),
        /// Y".
        /// </summary>
        private static string Describe(
            SerializableDatabase database) {

            string[] names = database.DataContainers
                .Select(
                    _x => !string.IsNullOrEmpty(_x.Alias)
                              ? _x.Alias + " (" + _x.ProviderName + ")"
                              : _x.ProviderName ?? string.Empty
                )
                .Where(_x => !string.IsNullOrEmpty(_x))
                .ToArray();

            return string.Join(", ", names);
        }
    }
}
