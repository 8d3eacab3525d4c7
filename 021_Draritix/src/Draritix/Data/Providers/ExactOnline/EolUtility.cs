using System;
using System.Text.RegularExpressions;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Utility to leverage knowledge of the Exact Online login.
/// </summary>
public static class EolUtility
{
	/// <summary>
	/// Indication if the message indicates a registered request resulting in an error message: "Client with identifier 'xxxx' not found."
	/// </summary>
	/// <param name="owner">Connection to display progress on.</param>
	/// <param name="executionOptions">Execution settings to influence execution of this operation.</param>
	/// <param name="msg">A message from Exact.</param>
	/// <returns>Indication the message indicates the problem.</returns>
	public static bool IsUnknownClientApplication(
		GlobalState        owner
	, ExecutionOptions   executionOptions
	, string             msg
	)
	{
		// A missing message never indicates the problem instead of throwing.
		if (msg == null)
		{
			return false;
		}

		// Both fragments are searched independently, so the identifier between them may be any
		// text.
		if (msg.Contains("Client with identifier") && msg.Contains(" not found."))
		{
			return true;
		}

		if (msg.Contains("Client not found"))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Indication if the message indicates a registered request resulting in an error message: "Callback URI 'http://127.0.0.1:11280/oauth2' is not valid for this client."
	/// </summary>
	/// <param name="owner">Connection to display progress on.</param>
	/// <param name="executionOptions">Execution settings to influence execution of this operation.</param>
	/// <param name="msg">A message from Exact.</param>
	/// <returns>Indication the message indicates the problem.</returns>
	public static bool IsInvalidCallbackUrl(
		GlobalState        owner
	, ExecutionOptions   executionOptions
	, string             msg
	)
	{
		if (msg == null)
		{
			return false;
		}

		var x = IsInvalidCallbackUrlRegex.Match(msg);

		if (!x.Success)
		{
			return false;
		}

		var text = x.Value;
		var url  = x.Groups["url"].Value;

		// Logs the whole matched phrase and passes the extracted URL separately.
		DraritixTrace.WriteLine(owner, executionOptions, $"An invalid callback URL is indicated by the message: {text}", "itgeneuy107", LoggingLevel.Info, null, url);

		return true;
	}

	/// <summary>
	/// Indication if the HTML code indicates a unconfirmed e-mail address.
	/// </summary>
	/// <param name="owner">Connection to display progress on.</param>
	/// <param name="executionOptions">Execution settings to influence execution of this operation.</param>
	/// <param name="msg">A message from Exact.</param>
	/// <returns>Indication the message indicates the problem.</returns>
	public static bool IsEmailAddressNotYetVerified(
		GlobalState        owner
	, ExecutionOptions   executionOptions
	, string             msg)
	{
		if (msg == null)
		{
			return false;
		}

		return msg.Contains("Your email address is not yet confirmed.")
            ;
	}

	/// <summary>
	/// Indication if the HTML code indicates an expired password.
	/// </summary>
	/// <param name="owner">Connection to display progress on.</param>
	/// <param name="executionOptions">Execution settings to influence execution of this operation.</param>
	/// <param name="msg">A message from Exact.</param>
	/// <returns>Indication the message indicates the problem.</returns>
	public static bool IsPasswordExpired(
		GlobalState        owner,
		ExecutionOptions   executionOptions
	,
		string             msg
	)
	{
		if (msg == null)
		{
			return false;
		}

		if (msg.Contains("Uw wachtwoord is verlopen."))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Indication if the login method is not available.
	/// </summary>
	/// <param name="owner">Connection to display progress on.</param>
	/// <param name="executionOptions">Execution settings to influence execution of this operation.</param>
	/// <param name="msg">A message from Exact.</param>
	/// <returns>Indication the login method is not available.</returns>
	public static bool IsLoginMethodNotAvailable(
	GlobalState        owner
, ExecutionOptions   executionOptions
, string             msg
)
	{
		if (msg == null)
		{
			return false;
		}

		if (msg.Contains("Deze gebruiker heeft geen toestemming om de huidige inlogmethode te gebruiken."))
		{
			return true;
		}

		if (msg.Contains("De gebruiker heeft niet de benodigde AzureB2CLogin-functionaliteit."))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Indication if the username got inactive.
	/// </summary>
	/// <param name="owner">Connection to display progress on.</param>
	/// <param name="executionOptions">Execution settings to influence execution of this operation.</param>
	/// <param name="msg">A message from Exact.</param>
	/// <returns>Indication the user is inactive.</returns>
	public static bool IsUserInactive(
		GlobalState        owner
		, ExecutionOptions   executionOptions
		, string             msg
	)
	{
		if (msg == null)
		{
			return false;
		}

		if (msg.Contains("Deze gebruiker is inactief."))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Indication if the message indicates a invalid OAuth request: "Invalid authorization request".
	/// </summary>
	/// <param name="owner">Connection to display progress on.</param>
	/// <param name="executionOptions">Execution settings to influence execution of this operation.</param>
	/// <param name="msg">A message from Exact.</param>
	/// <returns>Indication the message indicates the problem.</returns>
	public static bool IsInvalidOAuthParameters(
		GlobalState        owner
	,	ExecutionOptions   executionOptions
	,	string             msg
	)
	{
		if (msg == null)
		{
			return false;
		}

		return
			msg.Contains("Invalid authorization request")
		;
	}

	/// <summary>
	/// Indication if the message indicates a authentication failure: "Het inloggen is mislukt."
	/// </summary>
	/// <param name="owner">Connection to display progress on.</param>
	/// <param name="executionOptions">Execution settings to influence execution of this operation.</param>
	/// <param name="errorCode">OAuth error code.</param>
	/// <param name="msg">A message from Exact.</param>
	/// <returns>Indication the message indicates the problem.</returns>
	public static bool IsAuthenticationFailed(
		GlobalState        owner
	,	ExecutionOptions   executionOptions
	,	string             errorCode
	,	string             msg
	)
    {
        // The OAuth error code is checked before the message, so it returns true even when the
        // message is null.
        if (errorCode == "AuthenticationFailed")
        {
			return true;
        }

        if (msg == null)
		{
			return false;
		}

		// Each language needs both sentences present anywhere in the message; the texts must match
		// exactly, including the typographic apostrophe in the French one.
		return
			(msg.Contains("Het inloggen is mislukt.") && msg.Contains("Controleer uw gebruikersnaam en wachtwoord."))
		||	(msg.Contains("Logging in has failed.") && msg.Contains("Please check your username and password."))
		||	(msg.Contains("Anmelden misslungen.") && msg.Contains("Überprüfen Sie bitte Ihren Anwendernamen und Ihr Passwort."))
		||	(msg.Contains("La connexion a échouée.") && msg.Contains("Contrôler votre code d’utilisateur et le mot de passe."))
		||	(msg.Contains("No se ha podido iniciar sesión.") && msg.Contains("Compruebe sus datos de acceso."))
			;
	}

	/// <summary>
	/// Indication if the message indicates if the service is offline.
	/// </summary>
	/// <param name="owner">Connection to display progress on.</param>
	/// <param name="executionOptions">Execution settings to influence execution of this operation.</param>
	/// <param name="msg">A message from Exact.</param>
	/// <returns>Indication the service is offline.</returns>
	public static bool IsOffline(
		GlobalState        owner
	, ExecutionOptions   executionOptions
	, string             msg
	)
	{
		if (msg == null)
		{
			return false;
		}

		// The maintenance markers are literal HTML fragments and must match the page byte for
		// byte, including the quotes.
		return
			// Fail fast to user.
			msg.Contains("OFFLINE PAGE HTML CODE")
            || msg.Contains("<base href=\"/maintenance/\"") || msg.Contains("<div id=\"maintenance\"");
	}

	/// <summary>
	/// Obtain the error message from the 'hybrid' page, as used during OAuth.
	/// Values currently recognized:
	/// * "Het inloggen is mislukt. Controleer uw gebruikersnaam en wachtwoord."
	/// * "De ingevoerde verificatiecode is onjuist of verlopen. Probeer het nog een keer."
	/// </summary>
	/// <param name="owner">Connection to display progress on.</param>
	/// <param name="executionOptions">Execution settings to influence execution of this operation.</param>
	/// <param name="htmlText">Text of 'hybrid' page provided after operation.</param>
	/// <returns>Reason for failure.</returns>
	public static (string, string) GetLoginPageErrorMessage(
		GlobalState        owner
	,	ExecutionOptions   executionOptions
	,	string             htmlText)
	{
		string reasonCode;
		string reason;

		// A missing page gets its own code with no reason, distinct from a page without recognized
		// markers.
		if (htmlText == null)
		{
			reasonCode = "itgeneuy098";
			reason     = null;
		}
		else if (htmlText.Contains("div id=\"ErrorMessages\""))
		{
			// Greedy leading and trailing ".*" with Singleline make the whole page the match, so
			// only the first span after the marker remains, e.g. "...<div
			// id=\"ErrorMessages\"><span>Fout<br />Opnieuw</span>..." becomes "Fout<br />Opnieuw".
			var errorMessage = Regex.Replace(htmlText, ".*div id=\"ErrorMessages\".*?<span>(.*?)</span>.*", "$1", RegexOptions.Singleline);

			// Regex.Replace returns the input unchanged when nothing matches, so an unchanged text
			// means the marker was present without a span.
			if (errorMessage != htmlText)
			{
				// Line breaks become single spaces so the text can be compared with the one-line
				// sentences below, e.g. "Fout Opnieuw".
				errorMessage = errorMessage?.Replace("<br />", " ")
					?.Trim();

				reasonCode = "itgeneuy104";
				reason     = errorMessage;
			}
			else
			{
				reasonCode = "itgeneuy099";
				reason     = null;
			}
		}
		else if (htmlText.Contains("div id=\"ResponseTokenTotp_ErrorMessages\""))
		{
			// The capture ends at the first "<a " rather than at "</span>", so the text before the
			// link inside the span is kept and the link is dropped.
			var errorMessage = Regex.Replace(htmlText, ".*div id=\"ResponseTokenTotp_ErrorMessages\".*?<span>(.*?)<a .*", "$1", RegexOptions.Singleline);
	
			if (errorMessage != htmlText)
			{
				errorMessage = errorMessage?.Replace("<br />", " ")
					?.Trim();

				reasonCode = "itgeneuy100";
				reason     = errorMessage;
			}
			else
			{
				reasonCode = "itgeneuy101";
				reason     = null;
			}
		}
		else if (htmlText.Contains("<title>System Error</title>"))
		{
			reasonCode = "itgeneuy102";
			reason     = "Exact Online internal error";
		}
		else
		{
			reasonCode = "itgeneuy103";
			reason     = null;
		}

		// The code set by the page structure is replaced by a more specific code when the
		// extracted text begins with a known sentence; the fixed "System Error" reason matches
		// none of these and keeps its code.
		if (!string.IsNullOrEmpty(reason))
		{
			if (reason.StartsWith("Het inloggen is mislukt. Controleer uw gebruikersnaam en wachtwoord."))
			{
				reasonCode = "itgeneuy105";
			}
			else if (reason.StartsWith("De ingevoerde verificatiecode is onjuist of verlopen. Probeer het nog een keer."))
			{
				reasonCode = "itgeneuy106";
			}
			else if (reason.StartsWith("Uw One Exact Identity-account is geconfigureerd voor meerdere gebruikers. Dit type account wordt niet ondersteund door API Connections. Maak een aparte One Exact Identity-account aan voor elke gebruiker."))
			{
				reasonCode = "itgeneuy147";
			}
		}

		return (reasonCode, reason);
	}

	private static readonly Regex IsInvalidCallbackUrlRegex =
		new
			Regex(
			      @"Cal{1,2}back[ \t]+UR[IL][ \t]+['""]?(?<url>[^\s'""<>]*)['""]?[ \t]+is[ \t]+not[ \t]+valid",
			      RegexOptions.IgnoreCase | RegexOptions.CultureInvariant
			     );
}
