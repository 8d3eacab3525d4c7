namespace Draritix.Basics
{
    /// <summary>
    /// A licence key candidate with its origin.
    /// </summary>
    public sealed class LicenceKeyCandidate
    {
        /// <summary>
        /// Fields are set once in the constructor; nothing here checks for null or empty values,
        /// which Choose treats as no candidate.
        /// </summary>
        private readonly string _key;
        private readonly LicenceKeyOrigin _origin;
        private readonly string _originDetail;

        /// <summary>
        /// A licence key candidate with its origin.
        /// </summary>
        /// <param name="key">The key value.</param>
        /// <param name="origin">The source of this candidate.</param>
        /// <param name="originDetail">Free text that explains the origin, for instance the file name or the environment variable name.</param>
        public LicenceKeyCandidate(string key, LicenceKeyOrigin origin, string originDetail)
        {
            _key = key;
            _origin = origin;
            // Describe shows the detail in log text, so it must name the source, never hold the
            // key.
            _originDetail = originDetail;
        }

        /// <summary>
        /// The licence key.
        /// </summary>
        public string Key => _key;

        /// <summary>
        /// The source of the key.
        /// </summary>
        public LicenceKeyOrigin Origin => _origin;

        /// <summary>
        /// What exactly in the origin gave the key.
        /// </summary>
        public string OriginDetail => _originDetail;
    }
}
