// Stand-in for the unserved LogicNP.CryptoLicensing library: the licence engine.
// It validates no licence key: a key that is set is always refused, so no feature, limit or
// user data is ever read from it, and the status is never Valid.
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace LogicNP.CryptoLicensing;

public class CryptoLicense : IDisposable
{
    /// <summary>
    /// The licence key to validate.
    /// </summary>
    public string? LicenseCode { get; set; }

    /// <summary>
    /// Address of the licence service that would confirm the key.
    /// </summary>
    public string? LicenseServiceURL { get; set; }

    /// <summary>
    /// Public key the signature of a key is checked with.
    /// </summary>
    public string? ValidationKey { get; set; }

    /// <summary>
    /// Assembly the licence is bound to.
    /// </summary>
    public Assembly? HostAssembly { get; set; }

    public AssemblyName? HostAssemblyName => HostAssembly?.GetName();
    public bool HasHostAssemblyName => HostAssembly != null;

    /// <summary>
    /// Without a key the licence is not validated; any key is refused.
    /// </summary>
    public LicenseStatus Status
        => string.IsNullOrEmpty(LicenseCode) ? LicenseStatus.NotValidated : LicenseStatus.ValidationFailed;

    /// <summary>
    /// Whether the licence is valid now; never, as no key validates.
    /// </summary>
    public bool ValidAtRunTime => Status == LicenseStatus.Valid;

    /// <summary>
    /// Explains a failed status; null when nothing failed.
    /// </summary>
    public Exception? GetStatusException(LicenseStatus status)
    {
        if (status == LicenseStatus.Valid)
        {
            return null;
        }

        if (status.HasFlag(LicenseStatus.NotValidated))
        {
            return new InvalidOperationException("No license code has been set.");
        }

        return new LicenseServiceException("The license code is refused: this stand-in for CryptoLicensing validates no license code.");
    }

    /// <summary>
    /// All explanations of the current status, one a line.
    /// </summary>
    public string GetAllStatusExceptionsAsString() => GetStatusException(Status)?.Message ?? string.Empty;

    /// <summary>
    /// Asks whether the licence service answers; null when it does.
    /// </summary>
    public Exception? PingLicenseService() => null;

    public bool IsLicenseDisabledInService() => false;

    public bool IsEvaluationLicense() => false;

    public bool IsFeaturePresentEx(int feature) => IsFeaturePresentEx(feature, false);

    /// <summary>
    /// Only a valid licence carries features, and no key validates, so no feature is ever present.
    /// </summary>
    public bool IsFeaturePresentEx(int feature, bool includeDerived) => false;

    /// <summary>
    /// User data of a valid licence; a refused key yields none.
    /// </summary>
    public string? GetUserDataFieldValue(string fieldName, string separator) => null;

    /// <summary>
    /// Code identifying this machine, derived from its name; a handler of
    /// <see cref="OnGetLocalMachineCode"/> may replace it.
    /// </summary>
    public string GetLocalMachineCodeAsString()
    {
        var args = new GetLocalMachineCodeEventArgs
        {
            MachineCode = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName)).AsSpan(0, 16).ToArray()
        };

        OnGetLocalMachineCode?.Invoke(this, args);

        return Convert.ToBase64String(args.MachineCode ?? []);
    }

    public long ID => 0;
    public DateTime DateGenerated => default;

    public bool HasDateExpires => false;
    public DateTime DateExpires => default;
    public bool HasLeaseExpires => false;
    public DateTime LeaseExpires => default;
    public bool HasFloatingLeasePeriod => false;
    public TimeSpan FloatingLeasePeriod => TimeSpan.Zero;
    public bool HasFloatingHeartBeatInterval => false;
    public short FloatingHeartBeatInterval => 0;
    public bool ActivationsAreFloating => false;
    public bool DisallowInRemoteSession => false;
    public bool HasAllowedDomains => false;
    public string? AllowedDomains => null;
    public bool HasNumberOfUsers => false;
    public short NumberOfUsers => 0;

    public bool HasMaxActivations => false;
    public short MaxActivations => 0;
    public int GetCurrentActivationCount() => 0;
    public int GetRemainingActivationCount() => 0;
    public bool IsCurrentMachineActivated() => false;

    public bool HasMaxExecutions => false;
    public short MaxExecutions => 0;
    public short CurrentExecutions => 0;
    public short RemainingExecutions => 0;

    public bool HasMaxInstances => false;
    public short MaxInstances => 0;
    public short CurrentInstances => 0;
    public short RemainingInstances => 0;

    public bool HasMaxRuntime => false;
    public short MaxRuntime => 0;
    public short RemainingRuntime => 0;

    public bool HasMaxCumulativeRuntime => false;
    public short MaxCumulativeRuntime => 0;
    public short CurrentCumulativeRuntime => 0;
    public short RemainingCumulativeRuntime => 0;

    public bool HasMaxUsageDays => false;
    public short MaxUsageDays => 0;
    public short CurrentUsageDays => 0;
    public short RemainingUsageDays => 0;

    public bool HasMaxUniqueUsageDays => false;
    public short MaxUniqueUsageDays => 0;
    public short CurrentUniqueUsageDays => 0;
    public short RemainingUniqueUsageDays => 0;

    public bool NotifyServiceOnValidation { get; set; }
    public bool DetectDateRollback { get; set; }
    public bool VerifyLocalTimeWithService { get; set; }
    public bool EnableAntiDebuggerProtection { get; set; }
    public bool EnableTamperChecking { get; set; }
    public bool PerformHostAssemblyStrongNameVerification { get; set; }
    public string StorageMode { get; set; } = "None";
    public string? RegistryStoragePath { get; set; }
    public string? FileStoragePath { get; set; }
    public string? IsolatedStoragePath { get; set; }

    public event GetLocalMachineCodeEventHandler? OnGetLocalMachineCode;
    public event InitWebRequestEventHandler? OnInitWebRequest;
    public event IsMachineCodeValidEventHandler? OnIsMachineCodeValid;
    public event LoadSaveCustomInfoEventHandler? OnLoadCustomInfo;
    public event LoadSaveEvaluationInfoEventHandler? OnLoadEvaluationInfo;
    public event LoadSaveCustomInfoEventHandler? OnSaveCustomInfo;
    public event LoadSaveEvaluationInfoEventHandler? OnSaveEvaluationInfo;
    public event EventHandler? CumulativeRunTimeExceeded;
    public event FloatingHeartBeatHandler? FloatingHeartBeat;
    public event EventHandler? LeaseExpired;
    public event EventHandler? RunTimeExceeded;

    public void Dispose()
    {
        LicenseCode = null;
    }
}
