using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Draritix.Basics;

/// <summary>
/// Result info from a license validation.
/// </summary>
/// <remarks>Used to replace BODs.</remarks>
public class LicenseValidationResult
{
    /// <summary>
    /// Message code of the result.
    /// </summary>
    private readonly string _messageCode;

    /// <summary>
    /// Creates a new instance of <see cref="LicenseValidationResult"/>.
    /// </summary>
    /// <param name="owner">State of the engine.</param>
    /// <param name="executionOptions">Execution options for SQL recipes.</param>
    /// <param name="messageCode">The identifier of the message to look up in the resources.</param>
    /// <param name="licenseInfo">The details of the license.</param>
    /// <param name="licenseKey">The license key text.</param>
    /// <param name="licenseKeyFileOrigin">Filename of the origin of the license key text.</param>
    /// <param name="prolongationKey">The prolongation key text.</param>
    /// <param name="prolongationKeyFileOrigin">Filename of the origin of the prolongation key text.</param>
    private LicenseValidationResult(GlobalState owner, ExecutionOptions executionOptions, string messageCode, LicenseInfo licenseInfo, string licenseKey, string licenseKeyFileOrigin, string prolongationKey, string prolongationKeyFileOrigin)
    {
        // owner and executionOptions are accepted but not stored, so nothing built here depends on
        // them; the message code is the only value kept besides the key data.
        _messageCode = messageCode;

        // A success result leaves Exception null, so IsValid is true exactly when licenseInfo is
        // non-null; passing null here yields a result that reports itself invalid.
        License                   = licenseInfo;
        LicenseKey                = licenseKey;
        LicenseKeyFileOrigin      = licenseKeyFileOrigin;
        // The prolongation key is kept apart from the license key and may come from a different
        // file, so both origins are stored separately.
        ProlongationKey           = prolongationKey;
        ProlongationKeyFileOrigin = prolongationKeyFileOrigin;
    }

    /// <summary>
    /// Creates a success result of the license check.
    /// </summary>
    /// <param name="owner">State of the engine.</param>
    /// <param name="executionOptions">Execution options for SQL recipes.</param>
    /// <param name="messageCode">Code of the message to return.</param>
    /// <param name="licenseInfo">The details of the license.</param>
    /// <param name="licenseKey">The license key text.</param>
    /// <param name="licenseKeyFileOrigin">Filename of the origin of the license key text.</param>
    /// <param name="prolongationKey">The prolongation key text.</param>
    /// <param name="prolongationKeyFileOrigin">Filename of the origin of the prolongation key text.</param>
    // ReSharper disable once UnusedMember.Global
    public static LicenseValidationResult Success(GlobalState owner, ExecutionOptions executionOptions, string messageCode, LicenseInfo licenseInfo, string licenseKey, string licenseKeyFileOrigin, string prolongationKey = null, string prolongationKeyFileOrigin = null)
    {
        // The only public way to build a result that carries key texts and a prolongation key;
        // Fail never sets LicenseKey or the prolongation fields.
        return new LicenseValidationResult(owner, executionOptions, messageCode, licenseInfo, licenseKey, licenseKeyFileOrigin, prolongationKey, prolongationKeyFileOrigin);
    }

    /// <summary>
    /// Creates a new instance of <see cref="LicenseValidationResult"/>.
    /// </summary>
    /// <param name="owner">State of the engine.</param>
    /// <param name="executionOptions">Execution options for SQL recipes.</param>
    /// <param name="messageCode">The identifier of the message to look up in the resources.</param>
    /// <param name="ex">An exception to associates with this result.</param>
    /// <param name="licenseInfo">The details of the license, if any.</param>
    /// <param name="keyFileOrigin">The file path of the key.</param>
    private LicenseValidationResult(GlobalState owner, ExecutionOptions executionOptions, string messageCode, Exception ex, LicenseInfo? licenseInfo, string keyFileOrigin)
    {
        // Same message code storage as the success path; the caller chooses the code, nothing here
        // checks it against the exception.
        _messageCode = messageCode;

        // A non-null exception makes IsValid false even when licenseInfo is supplied, which lets a
        // failure still report the license details it managed to read.
        Exception            = ex;
        License              = licenseInfo;
        // The single key origin goes into LicenseKeyFileOrigin; ProlongationKeyFileOrigin stays
        // null on failure results.
        LicenseKeyFileOrigin = keyFileOrigin;
    }

    /// <summary>
    /// Creates a new instance of <see cref="LicenseValidationResult"/>.
    /// </summary>
    /// <param name="owner">State of the engine.</param>
    /// <param name="executionOptions">Execution options for SQL recipes.</param>
    /// <param name="messageCode">The identifier of the message to look up in the resources.</param>
    /// <param name="ex">An exception to associates with this result.</param>
    /// <param name="licenseInfo">The details of the license, if any.</param>
    /// <param name="keyFileOrigin">Vanuit welk bestand werd de key informatie afgeleid.</param>
    // ReSharper disable once UnusedMember.Global
    public static LicenseValidationResult Fail(GlobalState owner, ExecutionOptions executionOptions, string messageCode, Exception ex, LicenseInfo? licenseInfo, string keyFileOrigin)
    {
        // IsLicenseServiceUnavailable is not set by either factory and stays false unless a caller
        // sets it afterwards, for example on a time out.
        return new LicenseValidationResult(owner, executionOptions, messageCode, ex, licenseInfo, keyFileOrigin);
    }

    /// <summary>
    /// Get the validity of the license check. 
    /// </summary>
    [MemberNotNullWhen(true, nameof(License))]
    public bool IsValid => License != null && Exception == null;

    /// <summary>
    /// Get the code of the resulting message.
    /// </summary>
    // ReSharper disable once MemberCanBePrivate.Global
    public string MessageCode => _messageCode;

    /// <summary>
    /// Get or set the license.
    /// </summary>
    public LicenseInfo? License { get; set; }

    /// <summary>
    /// Get or set the license key.
    /// </summary>
    public string? LicenseKey { get; set; }

    /// <summary>
    /// Get or set where the license key originated from.
    /// </summary>
    public string? LicenseKeyFileOrigin { get; set; }

    /// <summary>
    /// Get or set the prolongation of the license key.
    /// </summary>
    /// <remarks>Separate key as prolongation offsets end date only.</remarks>
    public string? ProlongationKey { get; set; }

    /// <summary>
    /// Get or set where the prolongation key originated from.
    /// </summary>
    public string? ProlongationKeyFileOrigin { get; set; }

    /// <summary>
    /// Get or set the exception to return.
    /// </summary>
    // ReSharper disable once MemberCanBePrivate.Global
    public Exception? Exception { get; set; }

    /// <summary>
    /// Get or set whether the license service is/was unavailable due to a time out.
    /// </summary>
    // ReSharper disable once MemberCanBePrivate.Global
    public bool IsLicenseServiceUnavailable { get; set; }
}
