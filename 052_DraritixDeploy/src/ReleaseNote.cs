/*
 * Holds one release note as a JSON-serializable record, with Newtonsoft attributes fixing the
 * output order and which null or default values are left out. SemanticVersion is parsed lazily
 * from VersionLabel and cached until the label text changes. The UniqueId setter turns null or
 * empty input into a new GUID string, so both constructors leave every instance with an id. Clone
 * builds a new instance from most of the settable values and gives it its own tag set.
 */
namespace Draritix.Deploy
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Draritix.Deploy.Semver;

    using JetBrains.Annotations;

    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    [JsonObject(NamingStrategyType = typeof(Newtonsoft.Json.Serialization.DefaultNamingStrategy))]
    public class ReleaseNote
    {
        /// <summary>
        /// Lock for the SemanticVersion getter, so that the cached label and the parsed value are
        /// updated together.
        /// </summary>
        private object _semanticVersionLock = new object();
        /// <summary>
        /// The label that _semanticVersion was parsed from; comparing it with VersionLabel by
        /// string equality tells whether the cache is stale.
        /// </summary>
        private string _semanticVersionCache;
        private SemVersion _semanticVersion;
        private string _uniqueId;
        private bool _publicVisible;
        private DateTime? _dateEstablished;
        private bool _featuring;
        private long? _sortingOrder;

        [JsonIgnore]
        public SemVersion SemanticVersion
        {
            get
            {
                // Double-checked: the unlocked test keeps repeated reads cheap, and the test
                // inside the lock stops a second thread from parsing again after another thread
                // has already refreshed the cache. Example: on the first read of "1.2.3" the cache
                // is null, so the label is parsed and stored, and later reads return that result
                // until the label becomes, say, "2.0.0".
                if (_semanticVersionCache != this.VersionLabel)
                {
                    lock (_semanticVersionLock)
                    {
                        if (_semanticVersionCache != this.VersionLabel)
                        {
                            // Reached only when the label changed from non-null to null, because a
                            // null label with a null cache already matches at the first test.
                            if (this.VersionLabel == null)
                            {
                                _semanticVersion = null;
                                _semanticVersionCache = this.VersionLabel;
                                return _semanticVersion;
                            }

                            // The cache label is set only after Parse returns, so if Parse throws,
                            // the old pair stays in place and the next read tries again.
                            _semanticVersion = SemVersion.Parse(this.VersionLabel, false);
                            _semanticVersionCache = this.VersionLabel;
                        }
                    }
                }

                return _semanticVersion;
            }
        }

        [JsonProperty(Order = 100)]
        public string VersionLabel { get; set; }

        /// <summary>
        /// Leaving out an id in JSON passes null to the constructor's uniqueId parameter, and the
        /// setter then creates a fresh GUID.
        /// </summary>
        [JsonProperty(Order = 101, NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        public string UniqueId
        {
            get => _uniqueId;
            set
            {
                // A null or empty value gets a new GUID string, so after construction the getter
                // returns a non-empty id.
                if (value == null || string.IsNullOrEmpty(value))
                {
                    _uniqueId = Guid.NewGuid().ToString();
                }
                else
                {
                    _uniqueId = value;
                }
            }
        }

        [JsonProperty(Order = 102, NullValueHandling = NullValueHandling.Ignore)]
        public string ProcessCode { get; set; }

        [JsonProperty(Order = 103, NullValueHandling = NullValueHandling.Ignore)]
        public string GitCommitId { get; set; }

        [JsonProperty(Order = 104, NullValueHandling = NullValueHandling.Ignore)]
        public string GitRepositoryName { get; set; }

        [JsonProperty(Order = 105, NullValueHandling = NullValueHandling.Ignore)]
        public string GitAuthor { get; set; }

        [JsonProperty(Order = 106, NullValueHandling = NullValueHandling.Ignore)]
        public string GitCommitter { get; set; }

        [JsonProperty(Order = 107, NullValueHandling = NullValueHandling.Ignore)]
        public string ProductState { get; set; }

        /// <summary>
        /// With IgnoreAndPopulate, false is not written out, and a missing value is read back as
        /// false through the constructor parameter. The parameterless constructor's default is
        /// true.
        /// </summary>
        [JsonProperty(Order = 8, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        public bool PublicVisible
        {
            get => _publicVisible;
            set => _publicVisible = value;
        }

        [JsonProperty(Order = 4, NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateEstablished
        {
            get => _dateEstablished;
            set => _dateEstablished = value;
        }

        [JsonProperty(Order = 5, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        public bool Featuring
        {
            get => _featuring;
            set => _featuring = value;
        }

        [JsonProperty(Order = 20, NullValueHandling = NullValueHandling.Ignore)]
        public string ShortTitle { get; set; }

        [JsonProperty(Order = 12, NullValueHandling = NullValueHandling.Ignore)]
        public string PictureUrl { get; set; }

        [JsonProperty(Order = 32, NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        [JsonProperty(Order = 60, NullValueHandling = NullValueHandling.Ignore)]
        public string UpgradeNotes { get; set; }

        [JsonProperty(Order = 61, NullValueHandling = NullValueHandling.Ignore)]
        public string UsageInstructions { get; set; }

        [JsonProperty(Order = 7, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        public ReleaseNoteStatus Status { get; set; }

        [JsonProperty(Order = 2, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        public ReleaseNoteCategory Category { get; set; }

        /// <summary>
        /// Public field that both constructors reassign; the JSON constructor may store null here,
        /// and Clone and AssignedTags allow for that.
        /// </summary>
        public HashSet<ReleaseNoteTag> Tags = new HashSet<ReleaseNoteTag>();

        /// <summary>
        /// Defaults for code-built notes: UniqueId goes through its setter and so gets a GUID,
        /// Category is Unknown, Status is Production and PublicVisible is true.
        /// </summary>
        public ReleaseNote()
        {
            this.UniqueId = null;
            this.ProcessCode = null;
            this.Featuring = false;
            this.ShortTitle = null;
            this.SortingOrder = null;
            this.Description = null;
            this.VersionLabel = null;
            this.Category = ReleaseNoteCategory.Unknown;
            this.Tags = new HashSet<ReleaseNoteTag>();
            this.PictureUrl = null;
            this.UpgradeNotes = null;
            this.UsageInstructions = null;
            this.Status = ReleaseNoteStatus.Production;
            this.GitCommitId = null;
            this.GitAuthor = null;
            this.GitCommitter = null;
            this.ProductState = null;
            this.PublicVisible = true;
        }

        [JsonProperty(Order = 6, NullValueHandling = NullValueHandling.Ignore)]
        public long? SortingOrder
        {
            get => _sortingOrder;
            set => _sortingOrder = value;
        }

        [Pure]
        public ReleaseNote Clone()
        {
            // UniqueId is copied, so the clone keeps the same id instead of getting a new GUID.
            return new ReleaseNote()
            {
                UniqueId = this.UniqueId,
                ProcessCode = this.ProcessCode,
                Featuring = this.Featuring,
                ShortTitle = this.ShortTitle,
                SortingOrder = this.SortingOrder,
                Description = this.Description,
                VersionLabel = this.VersionLabel,
                Category = this.Category,
                Tags = this.Tags == null ? null : new HashSet<ReleaseNoteTag>(this.Tags),
                PictureUrl = this.PictureUrl,
                UpgradeNotes = this.UpgradeNotes,
                UsageInstructions = this.UsageInstructions,
                Status = this.Status,
                GitCommitId = this.GitCommitId,
                GitAuthor = this.GitAuthor,
                GitCommitter = this.GitCommitter,
                ProductState = this.ProductState,
                PublicVisible = this.PublicVisible
            };
        }

        /// <summary>
        /// Newtonsoft matches these parameters to JSON properties by name. uniqueId defaults to
        /// null, which the setter replaces with a GUID.
        /// </summary>
        [JsonConstructor]
        public ReleaseNote(string processCode, string description, string versionLabel, string productState, ReleaseNoteCategory category, string pictureUrl, HashSet<ReleaseNoteTag> tags, string upgradeNotes, string usageInstructions, string shortTitle, long? sortingOrder, ReleaseNoteStatus status, bool featuring, string gitCommitId, DateTime? dateEstablished, string gitAuthor, string gitCommitter, string gitRepositoryName, bool publicVisible, string uniqueId = null)
        {
            UniqueId = uniqueId;
            ProcessCode = processCode;
            Description = description;
            VersionLabel = versionLabel;
            Category = category;
            // Stored as passed, with no copy and no null check.
            Tags = tags;
            PictureUrl = pictureUrl;
            UpgradeNotes = upgradeNotes;
            UsageInstructions = usageInstructions;
            ShortTitle = shortTitle;
            SortingOrder = sortingOrder;
            Status = status;
            Featuring = featuring;
            GitCommitId = gitCommitId;
            DateEstablished = dateEstablished;
            GitAuthor = gitAuthor;
            GitCommitter = gitCommitter;
            GitRepositoryName = gitRepositoryName;
            ProductState = productState;
            PublicVisible = publicVisible;
        }

        /// <summary>
        /// Returns a list of assigned tags to this release note.
        /// </summary>
        [JsonIgnore]
        public string AssignedTags
        {
            get
            {
                if (Tags == null) return null;

                // Tags are ordered with the default comparer and joined by their string form.
                // Example: a set holding B and A gives "A, B" when A sorts first.
                return string.Join(", ", Tags.OrderBy(h => h).Distinct());
            }
        }

        public bool IsTagProductSpecific(ReleaseNoteTag releaseNoteTag)
        {
            // Tests the text of the tag's ToString, so any tag whose name begins with "Product"
            // counts.
            return releaseNoteTag.ToString().StartsWith("Product");
        }

        public bool IsTagProviderSpecific(ReleaseNoteTag releaseNoteTag)
        {
            // Same prefix test on the tag text, for the "Provider" prefix.
            return releaseNoteTag.ToString().StartsWith("Provider");
        }
    }
}
