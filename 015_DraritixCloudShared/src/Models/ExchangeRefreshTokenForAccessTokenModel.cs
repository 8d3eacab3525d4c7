/*
 * Carries the inputs for trading an OAuth refresh token for a new access token: the data container
 * and provider, the refresh token, and the client identity, redirect URI and token endpoint. It
 * has the same shape as the authorization-code request model, with RefreshToken in place of
 * AuthorizationCode. Every property is an unchecked get/set over a private field, so values stay
 * null until assigned.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    public class ExchangeRefreshTokenForAccessTokenModel
    {
        /// <summary>
        /// Nullable, so an unset data container id stays null instead of zero.
        /// </summary>
        private long? _dataContainerId;

        public long? DataContainerId
        {
            get { return _dataContainerId; }
            set { _dataContainerId = value; }
        }

        /// <summary>
        /// Backs ProviderName; the field and property names differ, and only ProviderName is
        /// visible outside the class.
        /// </summary>
        private string _provider;

        public string ProviderName
        {
            get { return _provider; }
            set { _provider = value; }
        }


        private string _refreshToken;

        public string RefreshToken
        {
            get { return _refreshToken; }
            set { _refreshToken = value; }
        }


        private string _redirectUri;

        public string RedirectUri
        {
            get { return _redirectUri; }
            set { _redirectUri = value; }
        }


        private string _clientId;

        public string ClientId
        {
            get { return _clientId; }
            set { _clientId = value; }
        }


        private string _clientSecret;

        public string ClientSecret
        {
            get { return _clientSecret; }
            set { _clientSecret = value; }
        }


        private string _tokenUrl;

        public string TokenUrl
        {
            get { return _tokenUrl; }
            set { _tokenUrl = value; }
        }


        /// <summary>
        /// Null until assigned; the getter returns this same instance, so edits through it change
        /// this model.
        /// </summary>
        private Dictionary<string, string> _additionalAuthorizationUrlParameters;

        public Dictionary<string, string> AdditionalAuthorizationUrlParameters
        {
            get { return _additionalAuthorizationUrlParameters; }
            set { _additionalAuthorizationUrlParameters = value; }
        }
    }
}
