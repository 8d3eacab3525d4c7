namespace Draritix.Producer;

#nullable enable annotations

/// <summary>
/// Why at least one technical operation is denied. Drives the kind of notice and, where it
/// is actionable, the offer beside it.
/// </summary>
public enum FunctionPrivilegeReason
{
    /// <summary>
    /// No resolvable function code: the user is not connected, or the provider runs
    /// against a callback and no host has taken an acknowledgement.
    /// </summary>
    NoFunctionCode,

    /// <summary>The denial follows from the account having no rights at all.</summary>
    RightsNotLoaded,

    /// <summary>
    /// Licensed before log-on. The license-tied coverage is incomplete until log-on
    /// supplies the organization and product; this is expected, not a fault.
    /// </summary>
    LicensedBeforeLogOn,

    /// <summary>
    /// Not licensed before log-on. These functions cannot work from a certified server;
    /// log on to Draritix and add it to the license so the coverage is complete.
    /// </summary>
    NotLicensedBeforeLogOn,

    /// <summary>Licensed, but the granted level cannot supply this function.</summary>
    NotLicensed,

    /// <summary>
    /// The system user is not a regular user. Such a connection exists for other
    /// processes, not for end users of that platform to perform actions on Draritix.
    /// </summary>
    SystemUser,

    /// <summary>The user was not granted the required privileges.</summary>
    NotGranted,

    /// <summary>The granted level falls one level short of read-write.</summary>
    GrantedReadOnly,

    /// <summary>
    /// The granted level falls one level short of read-write, while the license,
    /// for this organization and product, permits the owner level.
    /// </summary>
    GrantedForChangesLicensedReadOnly,

    /// <summary>The granted level falls outright short of read-write. Rare by construction.</summary>
    GrantedForChanges,
}
