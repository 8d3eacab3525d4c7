/*
 * Sends chat messages to a chat server's REST API over synchronous HTTP calls. Send logs in on
 * first use, then builds a message request that postMessage serializes and posts. Login posts
 * credentials without auth headers, stores the returned user id and token, and then calls getMe
 * with them. Every request goes through doCall, which appends the command to the base URL, adds
 * the stored id and token as headers when asked, and returns the raw response body. The
 * credentials and the isLoginDone flag are shared state: doLogin sets them and doLogout clears
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

using Draritix.Deploy.Rocketchat.Models.LoginRequest;
using Draritix.Deploy.Rocketchat.Models.LoginResponse;
using Draritix.Deploy.Rocketchat.Models.LogoutResponse;
using Draritix.Deploy.Rocketchat.Models.MeResponse;
using Draritix.Deploy.Rocketchat.Models.PostMessageRequest;
using Draritix.Deploy.Rocketchat.Models.PostMessageResponse;

using Newtonsoft.Json;

using Attachment = Draritix.Deploy.Rocketchat.Models.PostMessageRequest.Attachment;
using Data = Draritix.Deploy.Rocketchat.Models.LoginResponse.Data;
using Object = System.Object;
using RootObject = Draritix.Deploy.Rocketchat.Models.MeResponse.RootObject;

using Draritix.Deploy.Runtime;



namespace Draritix.Deploy.Rocketchat;

public class Server
{
    #region Private Fields

    /// <summary>
    /// Shared by serializing and deserializing. Null and default-valued properties are left out of
    /// the request JSON, so a null avatar or a false flag is not sent at all.
    /// </summary>
    private static JsonSerializerSettings settings = new JsonSerializerSettings
                                                         {
                                                             NullValueHandling     = NullValueHandling.Ignore,
                                                             DefaultValueHandling  = DefaultValueHandling.Ignore,
                                                             DateFormatHandling    = DateFormatHandling.IsoDateFormat,
                                                             Formatting            = Formatting.None
                                                         };

    /// <summary>
    /// Command names are appended directly, so "login" yields ".../api/v1/login"; the trailing
    /// slash must stay.
    /// </summary>
    private readonly string url = "https://rocketchat.example/api/v1/";

    /// <summary>
    /// Display name taken from the "me" response after login.
    /// </summary>
    private string? name { get; set; }

    /// <summary>
    /// Login results, sent as headers on authenticated calls and cleared by doLogout.
    /// </summary>
    private string? authToken;
    /// <summary>
    /// Set only by doLogin, so Send logs in once per instance until a logout resets it.
    /// </summary>
    private bool   isLoginDone;

    private string? userId;

    #endregion Private Fields

    #region Public Constructors

    public Server()
    {
    }

    #endregion Public Constructors

    #region Private Methods

    private string getURL() => url;

    /// <summary>
    /// Sends one request and returns the whole response body as text. Errors propagate to the
    /// caller, including the WebException that GetResponse raises for non-success HTTP statuses.
    /// </summary>
    private string doCall(
        string  command,
        string? json,
        string  verb,
        bool    useTokenAndId)
    {
        var urlCmd = this.getURL() + command;

        byte[]? requestData;

        if (json is not null)
        {
            requestData = Encoding.UTF8.GetBytes(json);
        }
        else
        {
            requestData = null;
        }
        // Content-Length must be the byte count, not the character count: "é" is one char but 2
        // UTF-8 bytes. A null json gives 0.
        int length      = requestData == null ? 0 : requestData.Length;
        var content     = "";

        try
        {
            WebRequest req = (HttpWebRequest)WebRequest.Create(urlCmd);
            req.Method = verb;
            req.ContentType = "application/json; charset=utf-8'";
            req.ContentLength = length;

            // When true, both header values are whatever the last login stored.
            if (useTokenAndId)
            {
                req.Headers.Add("X-User-Id", this.userId);
                req.Headers.Add("X-Auth-Token", this.authToken);
            }

            // Only POST writes a body; GET sends none.
            if (verb == "POST")
            {
                var stream = req.GetRequestStream();
                if (requestData is not null)
                    stream.Write(requestData, 0, length);

                // The request stream must be closed to finish the body before GetResponse sends
                // the request.
                stream.Close();
            }

            var       response       = req.GetResponse();
            using var responseStream = new StreamReader(response.GetResponseStream());
            content = responseStream.ReadToEnd();

            responseStream.Close();
            response.Close();
        }
        catch ( Exception )
        {
            throw;
        }

        return content;
    }

    /// <summary>
    /// Authenticated overload: always sends the id and token headers.
    /// </summary>
    private string doCall(
        string  command,
        string? json,
        string  verb)
    {
        return doCall(command,
                      json,
                      verb,
                      true);
    }

    /// <summary>
    /// Sends no id or token headers; login uses it before any credentials exist.
    /// </summary>
    private string doAnonymousCall(
        string  command,
        string? json,
        string  verb)
    {
        return doCall(command,
                      json,
                      verb,
                      false);
    }


    /// <summary>
    /// The fields and isLoginDone are set before getMe because getMe's call reads the token
    /// headers. A null or unparseable answer and a status other than "success" raise different
    /// message codes.
    /// </summary>
    private void doLogin(
        SessionState?                   sessionState,
        Models.LoginRequest.RootObject  requestObject)
    {
        var requestJsonString = JsonConvert.SerializeObject(requestObject, settings);

        var respondJsonString = doAnonymousCall("login", requestJsonString, "POST");

        Draritix.Deploy.Rocketchat.Models.LoginResponse.RootObject? respondObject = JsonConvert.DeserializeObject<Models.LoginResponse.RootObject>(respondJsonString, settings);

        if (respondObject is null)
        {
            throw new DeployException(sessionState, "itgenmsj144", $"Login failed.");
        }

        if (respondObject.status != "success")
        {
            throw new DeployException(sessionState, "itgenmsj011", $"Login failed.");
        }

        this.userId     = respondObject.data?.userId;
        this.authToken  = respondObject.data?.authToken;
        this.isLoginDone = true;

        // If this throws, the login flag is already true.
        this.getMe(sessionState);
    }

    /// <summary>
    /// The finally block clears the credentials and the flag even when the call or status check
    /// throws, so the next Send logs in again.
    /// </summary>
    private void doLogout(SessionState? sessionState)
    {
        try
        {
            var respondJsonString = doAnonymousCall("logout", null, "GET");

            var respondObject = JsonConvert.DeserializeObject<Draritix.Deploy.Rocketchat.Models.LogoutResponse.RootObject>(respondJsonString, settings);

            if (respondObject is null)
            {
                throw new DeployException(sessionState, "itgenmsj145", $"Logout failed to return valid answer.");
            }

            if (respondObject.status != "success")
            {
                throw new DeployException(sessionState, "itgenmsj012", $"Logout failed.");
            }
        }
        finally
        {
            this.userId     = null;
            this.authToken  = null;
            this.isLoginDone = false;
        }
    }

    /// <summary>
    /// Keeps only the name. When parsing yields null, the raw answer goes into the exception text.
    /// </summary>
    private void getMe(SessionState? sessionState)
    {
        var respondJsonString = doCall("me", null, "GET");

        var respondObject = JsonConvert.DeserializeObject<RootObject>(respondJsonString, settings);

        if (respondObject is null)
        {
            throw new DeployException(sessionState, "itgenmsj131", $"Me response failed; answer: {respondJsonString}");
        }

        name     = respondObject.name;
    }

    /// <summary>
    /// Success is read from a boolean success field, unlike login and logout, which compare a
    /// status string.
    /// </summary>
    private void postMessage(
        SessionState? sessionState,
        Models.PostMessageRequest.RootObject requestObject)
    {
        var requestJsonString = JsonConvert.SerializeObject(requestObject, settings);

        var respondJsonString = doCall("chat.postMessage", requestJsonString, "POST");

        var respondObject = JsonConvert.DeserializeObject<Models.PostMessageResponse.RootObject>(respondJsonString, settings);

        if (respondObject is null)
        {
            throw new DeployException(sessionState, "itgenmsj130", $"Post message failed; answer: {respondJsonString}");
        }

        if (!respondObject.success)
        {
            throw new DeployException(sessionState, "itgenmsj013", $"Post message failed.");
        }
    }

    #endregion Private Methods

    #region Public Methods

    /// <summary>
    /// Logs in lazily on the first call, then posts a single message with the given text and
    /// attachments.
    /// </summary>
    public void Send(
        SessionState?                      sessionState,
        string                             text,
        string                             room,
        string?                            emoji,
        string?                            thumbnailUrl,
        List<Attachment>                   attachments)
    {
        if (!isLoginDone)
        {
            doLogin(sessionState, new Models.LoginRequest.RootObject { username = "notifier", password = "<password>" });
        }

        var postRequest = new Models.PostMessageRequest.RootObject();

        // A null room goes to "#general" and a null emoji becomes ":truck:". The alias is always
        // "Deploy". A null thumbnailUrl leaves avatar null, which the serializer settings omit
        // from the JSON.
        postRequest.channel     = room ?? "#general";
        postRequest.text        = text;
        postRequest.emoji       = emoji ?? ":truck:";
        postRequest.alias       = "Deploy";
        postRequest.avatar      = thumbnailUrl;
        postRequest.attachments = attachments;

        this.postMessage(sessionState, postRequest);
    }

        
    #endregion Public Methods
}
