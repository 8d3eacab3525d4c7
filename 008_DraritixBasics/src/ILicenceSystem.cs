namespace Draritix.Basics;

/// <summary>
/// Licensing capabilities.
/// </summary>
public interface ILicenceSystem
{
    /// <summary>
    /// Initialize the licence system for execution.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    void Initialize(GlobalState owner, ExecutionOptions executionOptions);
    
    /// <summary>
    /// Gets the license filename without any folder component.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    string GetLicenseFileName(
        GlobalState owner,
        ExecutionOptions executionOptions);

    /// <summary>
    /// Returns the minimum length of a valid license key.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    int GetLicenseKeyMinimumLength(
        GlobalState owner,
        ExecutionOptions executionOptions);

    /// <summary>
    /// Returns the maximum length of a valid license key.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    int GetLicenseKeyMaximumLength(
        GlobalState owner,
        ExecutionOptions executionOptions);

    /// <summary>
    /// Returns the name of the licensing system.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    string GetLicenseSystemLabel(
        GlobalState owner,
        ExecutionOptions executionOptions);
    
    /// <summary>
    /// Extracts the license key from a text containing it.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    /// <param name="textWithLicenseKey">
    /// Text containing a license key.
    /// </param>
    string ExtractLicenseKeyFromText(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string textWithLicenseKey);

    /// <summary>
    /// Returns whether a license is present.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    bool GetIsLicensePresent(
        GlobalState owner,
        ExecutionOptions executionOptions);
    
    /// <summary>
    /// Returns whether the license is valid.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    bool GetIsLicenseValid(
        GlobalState owner,
        ExecutionOptions executionOptions);

    /// <summary>
    ///     Validates the currently in use license.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    /// <param name="manager">
    ///     Provider manager to use or <c>null</c> if an internal provider manager may be created instead.
    /// </param>
    /// <param name="licenseKey">Contents of a valid license.</param>
    /// <param name="prolongationKey">Key causing the the license to be prolonged, e.g. for trial license.</param>
    /// <param name="forceValidation">Validate a remote license key everytime.</param>
    /// <param name="fileOrigin">Origin of the license content, e.g. a URL or file path.</param>
    LicenseValidationResult Validate(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        string licenseKey,
        string prolongationKey,
        bool forceValidation,
        string fileOrigin);

    /// <summary>
    /// Returns the latest validation result.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    LicenseValidationResult? GetLastValidationResult(
        GlobalState owner,
        ExecutionOptions executionOptions);

    /// <summary>
    /// Returns information on the currently in use license.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    LicenseInfo GetLicenseInfo(
        GlobalState owner,
        ExecutionOptions executionOptions);
    
    /// <summary>
    /// The first start of the license validation start in UTC.
    /// </summary>
    DateTime? FirstLicenseValidationStartUtc { get; }

    /// <summary>
    /// The first end of the license validation start in UTC.
    /// </summary>
    DateTime? FirstLicenseValidationEndUtc { get; }

    /// <summary>
    /// The last start of the license validation start in UTC.
    /// </summary>
    DateTime? LastLicenseValidationStartUtc { get; }

    /// <summary>
    /// The last end of the license validation start in UTC.
    /// </summary>
    DateTime? LastLicenseValidationEndUtc { get; }

    /// <summary>
    /// How many times the <see cref="Validate"/> method completed.
    /// </summary>
    int NumberOfLicenseValidations { get; }

    /// <summary>
    /// Add contextual license properties to an exception for diagnostics.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    /// <param name="ex">Exception.</param>
    void AddLicensePropertiesToException(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Exception ex
    );

    /// <summary>
    /// Cleans up the licensing.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    void Cleanup(
        GlobalState owner,
        ExecutionOptions executionOptions);

    /// <summary>
    /// Returns whether a module is licensed.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    /// <param name="moduleCode">Module identification.</param>
    bool IsModuleLicensed(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string moduleCode);

    /// <summary>
    /// Returns whether a provider can be used.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    /// <param name="moduleCode">Module identification.</param>
    bool IsProviderAllowed(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string moduleCode);
    
    /// <summary>
    /// Returns the license forced on the system as an environment variable.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    string? GetForcedLicenseKey(
        GlobalState owner,
        ExecutionOptions executionOptions);

    /// <summary>
    /// Returns a type name of the licensing system.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    string GetTypeName(
        GlobalState owner,
        ExecutionOptions executionOptions);
}
