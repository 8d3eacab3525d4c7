using System;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// One resource in the workbench, carrying the values of both language versions.
    /// </summary>
    public sealed class TranslationWorkbenchRow
    {
        private readonly string _resourceCode;
        private decimal? _sourceTranslationId;
        private string? _sourceText;
        private bool _isLanguageIndependent;
        private bool _isResource;
        private bool _isGlossary;
        private DateTime? _sourceDateCreated;
        private DateTime? _sourceDateLastUpdated;
        private string? _sourceUpdatedBy;
        private decimal? _targetTranslationId;
        private string? _targetText;
        private decimal? _targetTransactionUpdated;
        private DateTime? _targetDateLastUpdated;
        private string? _targetUpdatedBy;
        private string? _machineText;
        private string? _reference1Text;
        private string? _reference2Text;
        private int _originIndicator;
        private string? _pendingText;
        private string? _notSavedReason;
        private bool _isSavedInThisSession;
        /// <summary>
        /// Together with the pending and not-saved fields these hold the session state of the row;
        /// everything above mirrors what the repository returned.
        /// </summary>
        private bool _isChangedElsewhere;

        /// <summary>
        /// Creates a row for the named resource.
        /// </summary>
        /// <param name="resourceCode">The resource code, unique within the repository content.</param>
        public TranslationWorkbenchRow(string resourceCode)
        {
            _resourceCode = resourceCode;
        }

        /// <summary>
        /// The resource code.
        /// </summary>
        public string ResourceCode
        {
            get { return _resourceCode; }
        }

        /// <summary>
        /// The id of the source translation.
        /// </summary>
        public decimal? SourceTranslationId
        {
            get { return _sourceTranslationId; }
            set { _sourceTranslationId = value; }
        }

        /// <summary>
        /// The source text, the four columns joined.
        /// </summary>
        public string? SourceText
        {
            get { return _sourceText; }
            set { _sourceText = value; }
        }

        /// <summary>
        /// Whether the text is language independent.
        /// </summary>
        public bool IsLanguageIndependent
        {
            get { return _isLanguageIndependent; }
            set { _isLanguageIndependent = value; }
        }

        /// <summary>
        /// Whether the text is marked as a resource.
        /// </summary>
        public bool IsResource
        {
            get { return _isResource; }
            set { _isResource = value; }
        }

        /// <summary>
        /// Whether the resource is part of the glossary.
        /// </summary>
        public bool IsGlossary
        {
            get { return _isGlossary; }
            set { _isGlossary = value; }
        }

        /// <summary>
        /// When the source translation was written.
        /// </summary>
        public DateTime? SourceDateCreated
        {
            get { return _sourceDateCreated; }
            set { _sourceDateCreated = value; }
        }

        /// <summary>
        /// When the source content last changed.
        /// </summary>
        public DateTime? SourceDateLastUpdated
        {
            get { return _sourceDateLastUpdated; }
            set { _sourceDateLastUpdated = value; }
        }

        /// <summary>
        /// Who updated the source translation.
        /// </summary>
        public string? SourceUpdatedBy
        {
            get { return _sourceUpdatedBy; }
            set { _sourceUpdatedBy = value; }
        }

        /// <summary>
        /// The id of the target translation, null where none is saved.
        /// </summary>
        public decimal? TargetTranslationId
        {
            get { return _targetTranslationId; }
            set { _targetTranslationId = value; }
        }

        /// <summary>
        /// The target text, the four columns joined; null where nothing is saved yet.
        /// </summary>
        public string? TargetText
        {
            get { return _targetText; }
            set { _targetText = value; }
        }

        /// <summary>
        /// The transaction in which the target language state was saved.
        /// </summary>
        public decimal? TargetTransactionUpdated
        {
            get { return _targetTransactionUpdated; }
            set { _targetTransactionUpdated = value; }
        }

        /// <summary>
        /// When the target state last changed.
        /// </summary>
        public DateTime? TargetDateLastUpdated
        {
            get { return _targetDateLastUpdated; }
            set { _targetDateLastUpdated = value; }
        }

        /// <summary>
        /// Who last updated the target.
        /// </summary>
        public string? TargetUpdatedBy
        {
            get { return _targetUpdatedBy; }
            set { _targetUpdatedBy = value; }
        }

        /// <summary>
        /// The machine proposal, null where not a single proposal was made.
        /// </summary>
        public string? MachineText
        {
            get { return _machineText; }
            set { _machineText = value; }
        }

        /// <summary>
        /// First reference text, null where the reference store is not configured.
        /// </summary>
        public string? Reference1Text
        {
            get { return _reference1Text; }
            set { _reference1Text = value; }
        }

        /// <summary>
        /// Second reference text, null where the reference store is not configured.
        /// </summary>
        public string? Reference2Text
        {
            get { return _reference2Text; }
            set { _reference2Text = value; }
        }

        /// <summary>
        /// Where the saved target text came from.
        /// </summary>
        public int OriginIndicator
        {
            get { return _originIndicator; }
            set { _originIndicator = value; }
        }

        /// <summary>
        /// The changed text awaiting save; null where the row is unchanged.
        /// </summary>
        public string? PendingText
        {
            get { return _pendingText; }
            set { _pendingText = value; }
        }

        /// <summary>
        /// Why the pending text was not saved, where it was refused.
        /// </summary>
        public string? NotSavedReason
        {
            get { return _notSavedReason; }
            set { _notSavedReason = value; }
        }

        /// <summary>
        /// Whether this session saved the stored text.
        /// </summary>
        public bool IsSavedInThisSession
        {
            get { return _isSavedInThisSession; }
            set { _isSavedInThisSession = value; }
        }

        /// <summary>
        /// Whether the row was changed elsewhere since the pending edit was made.
        /// </summary>
        public bool IsChangedElsewhere
        {
            get { return _isChangedElsewhere; }
            set { _isChangedElsewhere = value; }
        }

        /// <summary>
        /// Whether the pending text differs from the target.
        /// </summary>
        public bool IsDirty
        {
            // A pending text equal to the stored one is not dirty; a null target compares as
            // empty, so an empty pending text on a row with no target is not dirty either.
            get { return PendingText != null && !string.Equals(PendingText, TargetText ?? string.Empty, StringComparison.Ordinal); }
        }

        /// <summary>
        /// The target text currently shown in the editor — the pending
        /// text where one is present, else the stored target.
        /// </summary>
        public string? EditorText
        {
            get { return PendingText ?? TargetText; }
        }

        /// <summary>
        /// The state derived from the values of the row.
        /// </summary>
        public TranslationWorkbenchRowState State
        {
            // The checks run in priority order: a refused save outranks a conflict, which outranks
            // an unsaved edit, so an edit that failed to save still shows as not saved.
            get
            {
                if (NotSavedReason != null)
                {
                    return TranslationWorkbenchRowState.NotSaved;
                }

                if (IsChangedElsewhere)
                {
                    return TranslationWorkbenchRowState.ChangedElsewhere;
                }

                if (IsDirty)
                {
                    return TranslationWorkbenchRowState.Editing;
                }

                if (IsSavedInThisSession)
                {
                    return TranslationWorkbenchRowState.Saved;
                }

                if (IsLanguageIndependent)
                {
                    return TranslationWorkbenchRowState.LanguageIndependent;
                }

                // A row with a stored target id counts as reviewed even when a machine proposal
                // also exists.
                if (TargetTranslationId != null)
                {
                    return TranslationWorkbenchRowState.Reviewed;
                }

                return MachineText == null ? TranslationWorkbenchRowState.EnglishOnly : TranslationWorkbenchRowState.MachineProposal;
            }
        }

        /// <summary>
        /// Records that the pending text was saved.
        /// </summary>
        /// <param name="translationId">The stored translation id.</param>
        /// <param name="text">The saved text.</param>
        /// <param name="transactionUpdated">The transaction in which it was saved.</param>
        /// <param name="dateLastUpdated">When it was saved.</param>
        /// <param name="updatedBy">Who saved it.</param>
        public void AcceptSave(decimal? translationId, string text, decimal? transactionUpdated, DateTime? dateLastUpdated, string? updatedBy)
        {
            TargetTranslationId = translationId;
            TargetText = text;
            TargetTransactionUpdated = transactionUpdated;
            TargetDateLastUpdated = dateLastUpdated;
            TargetUpdatedBy = updatedBy;

            // 1 for a stored translation, else 2 where a machine proposal exists, else 3; the same
            // 3 the reader uses when no indicator came back.
            OriginIndicator = translationId != null ? 1 : (MachineText != null ? 2 : 3);

            // Clearing the pending text, the refusal and the conflict flag together is what lets
            // State fall through to Saved.
            PendingText = null;
            NotSavedReason = null;
            IsChangedElsewhere = false;
            IsSavedInThisSession = true;
        }
    }
}
