/*
 * Static helpers for the WPF client: turning GDI bitmaps and resource paths into WPF images,
 * writing the clipboard with a read-back check, picking a random information text, reading the
 * version label, showing user messages for an application event, and mapping issuer names to icon
 * names. Two pieces of static state, the credentials cache and the issuer table, are each built
 * once under their own lock and then shared by every later caller. Failures are passed through
 * HandleException to the current data context's error handler. ShowUserMessages can close the
 * application: it shuts it down when it fails or when any message is fatal.
 */
using System;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using WindowInterop;
using Application = System.Windows.Application;

namespace Draritix.Authenticator
{
    public static class Utility
    {
        /// <summary>
        /// Guards only the one-time creation of the credentials cache. The issuer table uses the
        /// separate SyncObject further down, so the two lazy initialisations never wait on each
        /// other.
        /// </summary>
        static readonly
            object _SyncObject = new object();

        /// <summary>
        /// Cache for the credentials.
        /// </summary>
        static CredentialsCache _credentialsCache;

        /// <summary>
        /// Name of the application.
        /// </summary>
        public const string ApplicationName = "Draritix Authenticator";

        /// <summary>
        /// Returns null both for a null bitmap and when WPF refuses the handle with a
        /// Win32Exception, so callers must handle a null image instead of catching an error.
        /// </summary>
        public static BitmapSource ConvertBitmapToBitmapImage(System.Drawing.Bitmap bitmap)
        {
            BitmapSource destination = null;

            if (bitmap != null)
            {
                // GetHbitmap creates a new GDI bitmap handle that the garbage collector does not
                // track, so the handle has to be released explicitly.
                var destinationPtr = bitmap.GetHbitmap();

                try
                {
                    destination = Imaging.CreateBitmapSourceFromHBitmap(destinationPtr, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    destination = null;
                }
                finally
                {
                    // Runs on success and on failure. Without it every conversion would leak one
                    // GDI handle. The BitmapSource created above does not need the handle once it
                    // has been built.
                    NativeMethods.DeleteObject(destinationPtr);
                }
            }

            return destination;
        }

        /// <summary>
        /// Returns null for a null or empty path. The resulting URI is produced by
        /// HttpHelper.ConstructUri from the combined pack string.
        /// </summary>
        public static Uri GetImageUri(GlobalState owner, ExecutionOptions executionOptions, string uri)
        {
            if (String.IsNullOrEmpty(uri))
                return null;

            // The resource path is appended as given, with no separator added, so it must start
            // with "/". For example "/Images/a.png" becomes the component prefix followed by
            // "/Images/a.png". A path without the slash would run into the component name.
            var imageUriString = "pack://application:,,,/Draritix.Authenticator;component" + uri;

            return
                HttpHelper.ConstructUri(owner, executionOptions, imageUriString);
        }

        /// <summary>
        /// Never throws. Every failure is reported through HandleException and ends in a null
        /// result, and an empty path gives null without an error.
        /// </summary>
        public static ImageSource CreateWpfImageSourceFromResourceUri(GlobalState owner, ExecutionOptions executionOptions, string uri)
        {
            try
            {
                var imageUri = GetImageUri(owner, executionOptions, uri);

                BitmapImage result;
                // The first attempt can fail when the pack URI scheme is not yet registered, for
                // example when no WPF Application object exists in the process.
                try
                {
                    result =
                        imageUri == null
                            ? null
                            : new BitmapImage(imageUri);
                }
                catch (Exception ex)
                {
                    // Constructing a WPF Application registers the pack scheme as a side effect.
                    // It is done only when the scheme is still unknown, so an existing Application
                    // is not duplicated. The instance is not kept.
                    if (!UriParser.IsKnownScheme("pack"))
                        new Application();

                    // The retry happens whatever the first error was. If the first failure had
                    // another cause, the retry usually fails the same way and ends in the catch
                    // below.
                    try
                    {
                        result =
                            imageUri == null
                                ? null
                                : new BitmapImage(imageUri);

                        // Logged as a warning so it can be seen that the image loaded only after
                        // the scheme was registered.
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Tried again to load URI " + uri + " after instantiating application and succeeded.",
                            "itgenaty007",
                            level: LoggingLevel.Warning);
                    }
                    catch (Exception ex2)
                    {
                        // The failing resource path is attached to the exception data before the
                        // report, so the log shows which image could not be loaded.
                        ex2.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-now-discovery-platform-image-uri", uri);
                        // This report passes showErrorToUser as false, so a missing image after
                        // the retry is logged without an error dialog. The method then returns
                        // null.
                        HandleException(owner, executionOptions, null, ex, false, null, false);

                        return null;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                // Catches failures outside the load attempts, such as building the URI. This
                // report keeps the default showErrorToUser, so the error can be shown to the user.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-now-discovery-platform-image-uri", uri);
                HandleException(owner, executionOptions, null, ex, false);
                return null;
            }
        }

        /// <summary>
        /// Writes a value to the clipboard, or clears it when the value is null or empty. Only a
        /// failed write whose result cannot be confirmed is raised, as a DraritixSystemException
        /// that wraps the original error.
        /// </summary>
        public static void SetClipboardText(GlobalState owner, ExecutionOptions executionOptions, string messageCode, string value)
        {
            try
            {
                // The value's length is passed, with 0 for null, and not the text itself. The
                // lambda holds the actual clipboard change that the guard runs.
                ClipboardGuard.Write(owner, executionOptions, messageCode, (value?.Length ?? 0), () =>
                {
                    // A null or empty value clears the clipboard instead of writing an empty
                    // string.
                    if (string.IsNullOrEmpty(value))
                    {
                        Clipboard.Clear();
                    }
                    else
                    {
                        Clipboard.SetText(value, TextDataFormat.UnicodeText);
                    }
                });
            }
            catch (Exception ex)
            {
                //
                // When the write failed other than by a timeout, the clipboard
                // may still hold the requested text. In that case no error is surfaced.
                //
                if (!(ex is TimeoutException))
                {
                    // The read-back goes through the same guard with its own message code. A null
                    // result is compared as an empty string, so a cleared clipboard matches a
                    // request to clear with null or "".
                    try
                    {
                        string currentClipboardText = ClipboardGuard.GetText(
                            owner,
                            executionOptions,
                            "itgenauc006",
                            () => Clipboard.GetText(TextDataFormat.UnicodeText));

                        // Ordinal comparison requires an exact match. For example, writing "abc"
                        // fails but the clipboard holds "abc": the call returns quietly. If it
                        // holds "ABC", the original error is raised.
                        if (string.Equals(currentClipboardText ?? string.Empty,
                                          value ?? string.Empty,
                                          StringComparison.Ordinal))
                        {
                            return;
                        }
                    }
                    catch (Exception ex2)
                    {
                        //
                        // Trace the failure of the read back and report the failure of the write.
                        //
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Reading back the clipboard after a failed write failed with: {ex2}. Report the failure of the write instead.",
                            "itgenauc007",
                            tags: LoggingTags.ExceptionHandlingTags,
                            level: LoggingLevel.Warning);
                    }
                }

                // Reached after a timeout, after a read-back that differs, or after a read-back
                // that itself failed. The original write exception is always the inner exception,
                // never the read-back error.
                throw
                    new DraritixSystemException(
                        owner, executionOptions, "itgenaty002",
                        "Could not change clipboard contents.",
                        null,
                        innerException: ex);
            }
        }

        /// <summary>
        /// Each entry pairs a translated text with an optional link target. A null TargetUri means
        /// the text has no link. All seven translations are fetched again on every call.
        /// </summary>
        public static (string Text, Uri TargetUri) GetInformationTextRotated(GlobalState owner, ExecutionOptions executionOptions)
        {
            var artifactsSubstitute =
                new (string Text, Uri TargetUri)[]
                {
                    
                    (
                        Text: ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_infotextrot_use_exact_online_with_excel"),
                        TargetUri: new("https://vendor.example/?utm_source=Authenticator#control")
                    ),

                    
                    (
                        Text: ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_infotextrot_whenever_you_leave_your_pc"),
                        TargetUri: null
                    ),
                    
                    (
                        Text: ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_infotextrot_create_document_using_data"),
                        TargetUri: new("https://vendor.example/?utm_source=Authenticator#composition")
                    ),
                    
                    (
                        Text: ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_infotextrot_what_is_the_maximum_distance"),
                        TargetUri: null
                    ),
                    
                    (
                        Text: ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_infotextrot_replicate_thousands_of_eol_companies"),
                        TargetUri: new("https://vendor.example/?utm_source=Authenticator#datareplicator")
                    ),
                    
                    (
                        Text: ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_infotextrot_generate_totp_passwords_on"),
                        TargetUri: null
                    ),
                    
                    (
                        Text: ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_infotextrot_make_your_accounts_untraceable"),
                        TargetUri: null
                    ),
                };

            // Random.Shared.Next() is never negative, so the remainder always falls in 0..6 for
            // the seven entries. For example, 20 % 7 = 6 selects the last entry.
            var textElementNr = Random.Shared.Next() % artifactsSubstitute.Length;

            return artifactsSubstitute[textElementNr];
        }

        /// <summary>
        /// The first caller's owner and options are used to build the cache and the connection
        /// manager. Later calls return that same instance and their arguments play no part.
        /// </summary>
        public static CredentialsCache GetCredentialsCache(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This unlocked check avoids taking the lock once the cache exists. The ??= inside the
            // lock ensures that two threads racing past this check still create only one cache.
            if (_credentialsCache == null)
            {
                lock (_SyncObject)
                {
                    _credentialsCache ??=
                        new
                        (
                            owner, executionOptions,
                            DataContext
                                .GetCurrent(owner, executionOptions)
                                .GetConnectionManager(owner, executionOptions)
                        );
                }
            }

            return _credentialsCache;
        }

        /// <summary>
        /// Gets the version of the embedded application current executing.
        /// </summary>
        public static string GetApplicationVersion(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The translated "unofficial" label is fetched even when it is not used. It is
            // returned only when no assembly information could be obtained for the running
            // assembly.
            AssemblyInfo executingAssemblyInfo = AssemblyInfo.FromAssembly(owner, executionOptions, System.Reflection.Assembly.GetExecutingAssembly());

            //
            // Determine version label.
            //
            string unofficialLabel = ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_unofficial");

            string result =
                executingAssemblyInfo != null
                    ? executingAssemblyInfo.VersionLabel
                    : unofficialLabel;

            return result;
        }

        /// <summary>
        /// Fetches the messages for an event, shows each one in a message box, and shuts down the
        /// application when any message is fatal or when anything fails before the end of the try
        /// block. In the failure case the exception still propagates after the shutdown request.
        /// </summary>
        public static void ShowUserMessages(GlobalState owner, ExecutionOptions executionOptions, string applicationEvent)
        {
            // Set only as the last step of the try block. Any exception thrown earlier, for
            // example by the data context, the trace set-up or a message box, leaves it false, and
            // the finally block then closes the application.
            bool startupMessagesDone = false;
            bool showMessagesHasFatal = false;
            // Placeholder used in the shutdown trace when the method fails before any real fatal
            // message is seen. It is replaced by the first fatal message actually shown.
            UserMessage fatalMessage =
                new()
                {
                    Fatal = true,
                    Level = "E",
                    MessageCode = "itgenaty004",
                    Text = "Internal failure on user messages.",
                    Label = "itgenaty004"
                };

            try
            {
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Retrieve user messages for event '{applicationEvent}'.",
                    "itgenaty010",
                    level: LoggingLevel.Debug);

                var dc = DataContext.GetCurrent(owner, executionOptions);
                // Reinitialises tracing when needed before the message query, using the current
                // connection manager and a fixed context name.
                TraceUtility.ReinitializeWhenNeeded(owner, executionOptions, dc.GetConnectionManager(owner, executionOptions), "ShowUserMessages-AdoNet");

                UserMessages userMessages;
                try
                {
                    // Either failure below is turned into a single fatal message instead of being
                    // thrown, so retrieval errors still reach the user and then close the
                    // application.
                    userMessages = dc.Error.GetUserMessages(owner, executionOptions, applicationEvent);
                }
                catch (ValidationException vex)
                {
                    // A validation error keeps its own message code, full message text, request
                    // kind and natural key, so the dialog shows the validation detail.
                    userMessages = new();
                    userMessages.Messages.Add
                    (new()
                    {
                        Fatal = true,
                        Level = "E",
                        MessageCode = vex.MessageCode,
                        Text = vex.GetAllMessages(owner, executionOptions),
                        KindRequest = vex.KindRequest,
                        NaturalKey = vex.GetNaturalKey(owner, executionOptions),
                        Label = vex.MessageCode,
                        Action1Text = null,
                        Action1Url = null
                    }
                    );
                }
                catch (Exception ex)
                {
                    // Any other error is shown with a generic message code and only the exception
                    // message. The request kind and natural key stay empty.
                    userMessages = new();
                    userMessages.Messages.Add
                    (new()
                    {
                        Fatal = true,
                        Level = "E",
                        MessageCode = "itgenaty003",
                        Text = ex.Message,
                        Label = "itgenaty003",
                        Action1Text = null,
                        Action1Url = null
                    }
                    );
                }

                if (userMessages != null && userMessages.Messages.Any())
                {
                    // With exactly one message the event's natural key is that message's code.
                    // Otherwise it is the count as text, for example "3" for three messages.
                    string hasLabel =
                        userMessages.Messages.Count == 1
                        ? userMessages.Messages.First().MessageCode
                        : userMessages.Messages.Count.ToString();

                    var eventContext =
                        new EventContext()
                        {
                            ActionName = ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_show_messages"),
                            NaturalKey = hasLabel
                        };

                    // Reports a status event through the connection manager before anything is
                    // shown, so the event is raised even if a message box later throws.
                    dc
                        .GetConnectionManager(owner, executionOptions)
                        .FireEvent(owner, executionOptions, "itgenaty005", EventType.StatusReport, eventContext, null);

                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        $"Retrieved {userMessages.Messages.Count:N0} user messages for event '{applicationEvent}'.",
                        "itgenaty011",
                        quantity: userMessages.Messages.Count,
                        level: LoggingLevel.Debug);

                    // Comparer<bool> orders false before true, so non-fatal messages are shown
                    // first and fatal ones last. Within each group messages are ordered by Label
                    // with the default string comparer.
                    userMessages.Messages.Sort((b, c) =>
                    {
                        int fatalCompare = Comparer<bool>.Default.Compare(b.Fatal, c.Fatal);

                        if (fatalCompare == 0)
                            return Comparer<string>.Default.Compare(b.Label, c.Label);

                        return fatalCompare;
                    }
                    );

                    foreach (UserMessage message in userMessages.Messages)
                    {
                        // E maps to the error icon, W to the warning icon, and I, D and M to the
                        // information icon. Any other or null level gets the error icon, whether
                        // or not the message is fatal.
                        MessageBoxImage imageStyle =
                            message.Level switch
                            {
                                "E" => MessageBoxImage.Error,
                                "W" => MessageBoxImage.Warning,
                                "I" => MessageBoxImage.Information,
                                "D" => MessageBoxImage.Information,
                                "M" => MessageBoxImage.Information,
                                _ =>
                                        message.Fatal
                                            ? MessageBoxImage.Error
                                            : MessageBoxImage.Error
                            };

                        // Builds the text as message, request kind, bracketed natural key, then
                        // bracketed action. For example Text "Expired", KindRequest "Licence" and
                        // NaturalKey "A1" give "Expired Licence (A1)".
                        System.Text.StringBuilder messageBoxText = new System.Text.StringBuilder(128);

                        messageBoxText.Append(message.Text);

                        if (!String.IsNullOrEmpty(message.KindRequest))
                        {
                            messageBoxText.Append(" ");
                            messageBoxText.Append(message.KindRequest);
                        }

                        if (!String.IsNullOrEmpty(message.NaturalKey))
                        {
                            messageBoxText.Append(" (");
                            messageBoxText.Append(message.NaturalKey);
                            messageBoxText.Append(")");
                        }

                        // The action is appended only when both its text and its URL are present.
                        // A URL without text, or text without a URL, is left out.
                        if (!String.IsNullOrEmpty(message.Action1Text) && !String.IsNullOrEmpty(message.Action1Url))
                        {
                            messageBoxText.Append(" (");
                            messageBoxText.Append(message.Action1Text);
                            messageBoxText.Append(", ");
                            messageBoxText.Append(message.Action1Url);
                            messageBoxText.Append(")");
                        }

                        // Each message waits for OK before the next one appears. A message without
                        // a code is shown with a fixed fallback code.
                        MessageBoxWindow.Show
                        (
                            owner, executionOptions,
                            null,
                            String.IsNullOrEmpty(message.MessageCode) ? "itgenaty016" : message.MessageCode,
                            messageBoxText.ToString(),
                            Utility.ApplicationName,
                            MessageBoxButton.OK,
                            imageStyle,
                            MessageBoxResult.OK
                        );

                        // Only the first fatal message in sorted order is kept. Later fatal
                        // messages are still displayed but do not change the code in the shutdown
                        // trace.
                        if (message.Fatal)
                        {
                            if (!showMessagesHasFatal)
                            {
                                // Remember the first fatal message.
                                showMessagesHasFatal = true;

                                fatalMessage = message;
                            }
                        }
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        $"Retrieved NO user messages for event '{applicationEvent}'.",
                        "itgenaty012",
                        level: LoggingLevel.Debug);
                }

                startupMessagesDone = true;
            }
            finally
            {
                // Runs after normal completion and during exception unwinding. For example, if
                // retrieval succeeds with no fatal messages the application keeps running, but if
                // a message box throws the application is shut down with the placeholder code.
                if (!startupMessagesDone || showMessagesHasFatal)
                {
                    // The placeholder always has a code, so the fallback is used only when a real
                    // fatal message has an empty code.
                    string fatalCode = fatalMessage.MessageCode;
                    if (String.IsNullOrEmpty(fatalCode))
                        fatalCode = "itgenlic514";

                    string fatalMessageText = fatalMessage.Text;
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        $"Application will be closed with message code '{fatalCode}': {fatalMessageText} {fatalMessage.KindRequest}",
                        "itgenaty013",
                        naturalKey: fatalMessage.NaturalKey,
                        level: LoggingLevel.Error
                        );

                    System.Windows.Application.Current.Shutdown();
                }
            }
        }

        /// <summary>
        /// A separate lock for the issuer table, so building it does not contend with the
        /// credentials cache lock above.
        /// </summary>
        static readonly
            object SyncObject = new object();

        /// <summary>
        /// Maps an issuer name to an icon name. It stays null until the first call to GetIssuers
        /// and is never rebuilt afterwards.
        /// </summary>
        static Dictionary<string, string> _issuers;

        /// <summary>
        /// Gets the list of issuers to check.
        /// </summary>
        /// <returns>Collection of issuer and icon name.</returns>
        [System.ComponentModel.Localizable(false)]
        public static Dictionary<string, string> GetIssuers(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_issuers == null)
            {
                lock (SyncObject)
                {
                    if (_issuers == null)
                    {
                        // Keys are compared ordinally and ignore case, so lookups succeed
                        // regardless of the letters' case. The capacity of 64 only pre-sizes the
                        // dictionary.
                        Dictionary<string, string> issuers = new(64, StringComparer.OrdinalIgnoreCase);

                        issuers
                            .AddSafe(owner, executionOptions, "Amazon", "amazon-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "AppJS", "appjs-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "ArboNed webportal Vandaag", "arboned-vandaag-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Amazon Web Services", "aws-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Atlassian", "atlassian-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Autotask", "autotask-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Bitcoin", "bitcoin-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Bitium", "bitium-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Btcjam", "btcjam-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "C4P Prodeba", "c4p-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Dashlane", "dashlane-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Declaree", "declaree-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "DigitalOcean", "digitalocean-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Discord", "discord-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Dreamhost", "dreamhost-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Dropbox", "dropbox-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "EA", "electronic-arts-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Evernote", "evernote-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Facebook", "facebook-logo");
                        // Several issuer names share one icon name, for example the unsuffixed
                        // name and its "(nl)" variant both map to the same icon.
                        issuers
                            .AddSafe(owner, executionOptions, "Exact Online", "exact-online-nl");
                        issuers
                            .AddSafe(owner, executionOptions, "Exact Online (nl)", "exact-online-nl");
                        issuers
                            .AddSafe(owner, executionOptions, "Exact Online (be)", "exact-online-be");
                        issuers
                            .AddSafe(owner, executionOptions, "Exact Online (de)", "exact-online-de");
                        issuers
                            .AddSafe(owner, executionOptions, "Exact Online (es)", "exact-online-es");
                        issuers
                            .AddSafe(owner, executionOptions, "Exact Online (fr)", "exact-online-fr");
                        issuers
                            .AddSafe(owner, executionOptions, "Exact Online (uk)", "exact-online-uk");
                        issuers
                            .AddSafe(owner, executionOptions, "Exact Online (us)", "exact-online-us");
                        issuers
                            .AddSafe(owner, executionOptions, "GitHub", "github-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Gmail", "gmail-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Google", "google-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "GMX", "gmx-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Heroku", "heroku-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Hootsuite", "hootsuite-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Ifttt", "ifttt-logo");
                        // Three different issuer spellings all map to the same icon name.
                        issuers
                            .AddSafe(owner, executionOptions, "Draritix", "draritix-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Draritix Cloud", "draritix-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Draritix Software B.V.", "draritix-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "InterNetWorx", "inwx-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Kickstarter", "kickstarter-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Koding", "koding-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Lastpass", "lastpass-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Linode", "linode-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Logmein", "logmein-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Mailchimp", "mailchimp-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Microsoft", "microsoft-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Monkeybox", "monkeybox-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Odoo", "odoo-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Okta", "okta-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "One Exact Identity", "one-exact-identity-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "One Identity", "one-identity-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Outlook", "outlook-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Purse", "purse-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Rackspace", "rackspace-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "SalesforceIQ", "relateiq-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Salesforce", "salesforce-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Slack", "slack-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Snapchat", "snapchat-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Stripe", "stripe-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Synology", "synology-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Teamviewer", "teamviewer-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Tumblr", "tumblr-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Twitter", "twitter-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Uplay", "uplay-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "WK Account", "wolters-kluwer-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Wordpress", "wordpress-logo");
                        issuers
                            .AddSafe(owner, executionOptions, "Zoho", "zoho-logo");

                        // Store in static state for re-use.
                        _issuers = issuers;
                    }
                }
            }

            // Every caller receives the same shared dictionary instance, so any change a caller
            // makes to it affects all later lookups.
            return _issuers;
        }

        /// <summary>
        /// Returns null for a null or empty issuer and for an issuer that is not in the table.
        /// Because the table ignores case, a name that differs from a key only in letter case still
        /// finds its icon.
        /// </summary>
        public static string GetIconNameByIssuer(GlobalState owner, ExecutionOptions executionOptions, string issuer)
        {
            if (String.IsNullOrEmpty(issuer))
                return null;

            return GetIssuers(owner, executionOptions).TryGetValue(issuer, out string result) ? result : null;
        }

        /// <summary>
        /// Forwards every argument unchanged and in the same order to the current data context's
        /// error handler, and returns that handler's result. The defaults show the error to the
        /// user without asking whether to continue, at error level.
        /// </summary>
        public static bool HandleException(
            GlobalState owner, ExecutionOptions executionOptions,
            Guid? messageId, Exception message,
            bool askContinue = false,
            string customErrorMessage = null,
            bool showErrorToUser = true,
            string parameters = null,
            LoggingLevel level = LoggingLevel.Error)
        {
            return DataContext
                    .GetCurrent(owner, executionOptions)
                    .Error
                    .HandleUnexpectedException
                    (
                        owner, executionOptions,
                        messageId,
                        message,
                        askContinue,
                        customErrorMessage,
                        showErrorToUser,
                        parameters,
                        level
                    );
        }
    }
}
