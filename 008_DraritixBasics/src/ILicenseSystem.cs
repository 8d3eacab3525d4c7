namespace Draritix.Basics;

/// <summary>
/// Licence check.
/// </summary>
public interface ILicenseSystem
{
    #region API

    /// <summary>
    /// Initializes this license system if not already done.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">Relevant execution processing options.</param>
    void Initialize(
        GlobalState owner,
        ExecutionOptions executionOptions);

    /// <summary>
    /// License file name.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">Relevant execution processing options.</param>
    string GetLicenseFileName(
        GlobalState owner,
        ExecutionOptions executionOptions);

    /// <summary>
    /// Minimum license key length.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">Relevant execution processing options.</param>
    int GetLicenseKeyMinimumLength(
        GlobalState owner,
        ExecutionOptions executionOptions);

    /// <summary>
    /// Maximum license key length.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">Relevant execution processing options.</param>
    int GetLicenseKeyMaximumLength(
        GlobalState owner,
        ExecutionOptions executionOptions);

    /// <summary>
    /// Short friendly license system name for, for example, the license file.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">Relevant execution processing options.</param>
    string GetLicenseSystemLabel(
        GlobalState owner,
        ExecutionOptions executionOptions);

    /// <summary>
    /// Extracts a license key from the given text, if it contains one.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">Relevant execution processing options.</param>
    /// <param name="textWithLicenseKey">Text with, possibly, a license key.</param>
    string ExtractLicenseKeyFromText(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string textWithLicenseKey);

    /// <summary>
    /// Whether a license is present.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">Relevant execution processing options.</param>
    bool GetIsLicensePresent(
        GlobalState owner,
        ExecutionOptions executionOptions);

    /// <summary>
    /// Whether the license is valid.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">Relevant execution processing options.</param>
    bool GetIsLicenseValid(
        GlobalState owner,
        ExecutionOptions executionOptions);

    /// <summary>
    /// Validate a license key.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">Relevant execution processing options.</param>
    /// <param name="manager">Provider manager.</param>
    /// <param name="licenseKey">License key to validate.</param>
    /// <param name="prolongationKey">Validated code to allow prolongation.</param>
    /// <param name="forceValidation">Force validation after a previous one.</param>
    /// <param name="fileOrigin">If given, the file name where the key came from.</param>
    /// <returns>Result of validation.</returns>
    LicenseValidationResult Validate(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        string licenseKey,
        string prolongationKey,
        bool forceValidation,
        string fileOrigin);

    /// <summary>
    /// Last license validation result if any.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">Relevant execution processing options.</param>
    LicenseValidationResult GetLastValidationResult(
        GlobalState owner,
        ExecutionOptions executionOptions);

    /// <summary>
    /// Returns license information if any.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">Relevant execution processing options.</param>
    LicenseInfo GetLicenseInfo(
        GlobalState owner,
        ExecutionOptions executionOptions);

    /// <summary>
    /// Start of the first validation if any.
    /// </summary>
    System.DateTime? FirstLicenseValidationStartUtc
    {
        // The Utc suffix marks these timestamps as UTC. Compare them only with other UTC values,
        // such as System.DateTime.UtcNow, so no local offset enters a duration. For example, a
        // start of 10:00:00 and an end of 10:00:02 give two seconds for the first validation.
        get;
    }

    /// <summary>
    /// End of the first validation if any.
    /// </summary>
    System.DateTime? FirstLicenseValidationEndUtc
    {
        // This is the end of the first validation, kept apart from the last one so the first
        // timing survives later runs, including forced ones. Null means no first validation has
        // ended.
        get;
    }

    /// <summary>
    /// Start of the last validation if any.
    /// </summary>
    System.DateTime? LastLicenseValidationStartUtc
    {
        // Together with the last end, this brackets the most recent validation. After a single
        // validation it may hold the same instant as the first start. Null stands for no
        // validation yet, so callers must not treat a missing value as a zero time.
        get;
    }

    /// <summary>
    /// End of the last validation if any.
    /// </summary>
    System.DateTime? LastLicenseValidationEndUtc
    {
        // The end time is nullable separately from the start, so a start can be present while the
        // end is still null. Callers deriving a duration must check both values before
        // subtracting.
        get;
    }

    /// <summary>
    /// Licence validation count.
    /// </summary>
    int NumberOfLicenseValidations
    {
        // The count is a plain int, so it starts at zero when nothing has been validated yet. The
        // first and last timestamps describe only two of the validations it counts, not an
        // average.
        get;
    }

    /// <summary>
    /// Adds license properties to an exception.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">Relevant execution processing options.</param>
    /// <param name="ex">Exception to add the license properties to.</param>
    void AddLicensePropertiesToException(
        GlobalState owner,
        ExecutionOptions executionOptions,
        System.Exception ex);

    /// <summary>
    /// Cleans up any resources for this subscription.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">Relevant execution processing options.</param>
    void Cleanup(
        GlobalState owner,
        ExecutionOptions executionOptions);

    #endregion API

    #region Modules

    /// <summary>
    /// Checks if a module is licensed for a subscription.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">Relevant execution processing options.</param>
    /// <param name="moduleCode">Module to check.</param>
    /// <returns>True if the module is licensed; false otherwise.</returns>
    bool IsModuleLicensed(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string moduleCode);

    /// <summary>
    /// Finds out if a provider is connectable.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">Relevant execution processing options.</param>
    /// <param name="moduleCode">Module to check.</param>
    /// <returns>True if the provider is connectable; false otherwise.</returns>
    bool IsProviderAllowed(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string moduleCode);

    /// <summary>
    /// If any, a forced license key.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">Relevant execution processing options.</param>
    /// <returns>Forced license key if any; null otherwise.</returns>
    string GetForcedLicenseKey(
        GlobalState owner,
        ExecutionOptions executionOptions);

    /// <summary>
    /// Human readable name of this type.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">Relevant execution processing options.</param>
    /// <returns>Friendly name.</returns>
    string GetTypeName(
        GlobalState owner,
        ExecutionOptions executionOptions);
    #endregion Modules
}
