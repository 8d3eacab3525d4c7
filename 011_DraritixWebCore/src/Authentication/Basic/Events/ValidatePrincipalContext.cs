using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using System.Text;

namespace Draritix.Web.Core.Authentication.Basic.Events;

/// <summary>
/// Context used for ValidatePrincipal.
/// </summary>
public class ValidatePrincipalContext : PrincipalContext<BasicAuthenticationOptions>
{
    /// <summary>
    /// Constructs a new instance of <see cref="ValidatePrincipalContext" />.
    /// </summary>

    public ValidatePrincipalContext(HttpContext context, AuthenticationScheme scheme, BasicAuthenticationOptions options, string userName, string password)
        : base(context, scheme, options, properties: null)
    {
        // Passwords are kept only on this context for the validator; the handler never writes them
        // to traces.
        UserName = userName;
        Password = password;
    }

    /// <summary>
    /// Free text failure message to return to the client.
    /// </summary>
    public string AuthenticationFailMessageText { get; set; } = "Authentication failed.";

    /// <summary>
    /// Error identifier which can be linked to the logging at server side for problem analysis.
    /// </summary>
    public Guid? AuthenticationFailMessageId { get; set; }

    /// <summary>
    /// Machine-readable error code, e.g. itgenbar050.
    /// </summary>
    public string AuthenticationFailMessageCode { get; set; }

    /// <summary>
    /// The interval a system should wait by cloud solutions before a new attempt, which reduces login attempts while a system is incorrectly configured.
    /// </summary>
    public int? AuthenticationFailRetryAfterSec { get; set; }

    /// <summary>
    /// The label including the message, code and id.
    /// </summary>
    public string AuthenticationFailMessageLabel
    {
        // Builds a log text like "itgenbar050 Authentication failed. (alice, <id>)"; code and id
        // are left out when unset, the user name is always included.
        get
        {
            // 128 is only an initial capacity; longer labels grow the builder as needed.
            var builder = new StringBuilder(128);

            if (!string.IsNullOrEmpty(AuthenticationFailMessageCode))
            {
                builder.Append(AuthenticationFailMessageCode);
                builder.Append(" ");
            }

            builder.Append(AuthenticationFailMessageText);

            builder.Append(" (");
            builder.Append(UserName);

            if (AuthenticationFailMessageId != null)
            {
                builder.Append(", ");
                builder.Append(AuthenticationFailMessageId);
            }

            builder.Append(")");

            return builder.ToString();
        }
    }



    /// <summary>
    /// Supplies the password that was provided in the Basic Authentication header.
    /// </summary>
    public string Password { get; } = null!;

    /// <summary>
    /// Supplies the user name that was provided in the Basic Authentication header.
    /// </summary>
    public string UserName { get; }
}
