using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Data needed to refresh an OAuth token.
    /// </summary>
    public class OAuthTokenRefreshData
    {
        private readonly SerializableDatabase _database;
        private readonly DataContainer _dataContainer;
        private readonly OAuthToken _oAuthToken;
        private readonly string _refreshToken;
        private readonly IDataProvider _provider;

        /// <summary>
        /// Initializes a new instance of the <see cref="OAuthTokenRefreshData"/> class.
        /// </summary>
        /// <param name="owner">The database.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="database">The database.</param>
        /// <param name="dataContainer">The data container.</param>
        /// <param name="oAuthToken">The OAuth token.</param>
        /// <param name="refreshToken">The refresh token.</param>
        /// <param name="provider">The provider.</param>
        /// <exception cref="DraritixSystemException">
        /// Missing database.
        /// or
        /// Missing data container.
        /// or
        /// Missing OAuth token.
        /// or
        /// Missing provider.
        /// </exception>
        public OAuthTokenRefreshData(GlobalState owner, ExecutionOptions executionOptions, SerializableDatabase database, DataContainer dataContainer, OAuthToken oAuthToken, string refreshToken, IDataProvider provider)
        {
            // The checks run in a fixed order, so with several missing arguments only the first
            // one is reported.
            if (database == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenota001", "Missing database.");
            }

            if (dataContainer == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenota002", "Missing data container.");
            }

            if (oAuthToken == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenota003", "Missing OAuth token.");
            }

            if (provider == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenota004", "Missing provider.");
            }

            _database = database;
            _dataContainer = dataContainer;
            _oAuthToken = oAuthToken;
            // The refresh token is the only argument allowed to be null or empty here.
            _refreshToken = refreshToken;
            _provider = provider;
        }

        /// <summary>
        /// Gets the database.
        /// </summary>
        public SerializableDatabase Database
        {
            get { return _database; }
        }

        /// <summary>
        /// Gets the data container.
        /// </summary>
        public DataContainer DataContainer
        {
            get { return _dataContainer; }
        }

        /// <summary>
        /// Gets the OAuth token.
        /// </summary>
        public OAuthToken OAuthToken
        {
            get { return _oAuthToken; }
        }

        /// <summary>
        /// Gets the refresh token.
        /// </summary>
        public string RefreshToken
        {
            get { return _refreshToken; }
        }

        /// <summary>
        /// Gets the provider.
        /// </summary>
        public IDataProvider Provider
        {
            get { return _provider; }
        }
    }
}
