/*
 * Holds the values that a page layout reads: language and text direction, user identity,
 * application version, node name, and switches for external tag manager, chat and tracking
 * services. Every member is a plain settable property, so strings stay null and flags stay false
 * until the caller sets them.
 */
namespace Draritix.UniversalSQL.Server.Models;

public class LayoutModel
{
    public string LanguageCode { get; set; }

    public string CurrentYear { get; set; }

    public string UserCompanyName { get; set; }

    public string PoolIdentity { get; set; }

    public string LanguageDirection { get; set; }

    public string Username { get; set; }
    
    public string TrackingUserId { get; set; }
    
    public string FirstName { get; set; }
    
    public string LastName { get; set; }

    public string UserEmailAddress { get; set; }
    
    public string ApplicationVersion { get; set; }
    
    public string GoogleTagManagerId { get; set; }
    /// <summary>
    /// Being false unless set, each Use flag leaves its service off by default.
    /// </summary>
    public bool UseGoogleTagManager { get; set; }
    public string MatomoContainerIdWithIwid { get; set; }
    public string MatomoContainerIdWithoutIwid { get; set; }
    public string MatomoServerUrl { get; set; }
    public bool UseMatomoTagManager { get; set; }
    
    public string NodeName { get; set; }
    
    public bool UseCrispChat { get; set; }

    public bool UseBrevo { get; set; }

    public bool UseInspectlet { get; set; }
}
