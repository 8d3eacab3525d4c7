// Stand-in for the unserved LogicNP.CryptoLicensing library: outcome flags of a validation.
// Callers use several names for the same outcome; those names share one flag.
namespace LogicNP.CryptoLicensing;

[Flags]
public enum LicenseStatus
{
    Valid = 0,

    NotValidated = 1 << 0,
    NotValidatedYet = NotValidated,

    SerialCodeFailed = 1 << 1,
    Invalid = SerialCodeFailed,
    SerialCodeInvalid = SerialCodeFailed,

    SignatureFailed = 1 << 2,
    SignatureInvalid = SignatureFailed,

    AnotherDevice = 1 << 3,
    AnotherMachine = AnotherDevice,
    MachineCodeInvalid = AnotherDevice,
    LicenseServerMachineCodeInvalid = AnotherDevice,

    KeyExpired = 1 << 4,
    Expired = KeyExpired,

    UseModeInvalid = 1 << 5,
    UsageModeInvalid = UseModeInvalid,

    ActivationFailed = 1 << 6,
    Activations = ActivationFailed,

    EndOfLifeAlreadyReached = 1 << 7,
    LifetimeInDays = EndOfLifeAlreadyReached,

    EndOfLifeReachedUseDays = 1 << 8,
    MaxRunTimeDays = EndOfLifeReachedUseDays,
    UsageDaysExceeded = EndOfLifeReachedUseDays,

    EndOfLifeReachedUseCount = 1 << 9,
    MaxExecuteTimes = EndOfLifeReachedUseCount,
    ExecutionsExceeded = EndOfLifeReachedUseCount,

    Tampered = 1 << 10,
    CryptoLicensingModuleTampered = Tampered,
    EvaluationlTampered = Tampered,
    DebuggerDetected = Tampered,

    ValidationFailed = 1 << 11,
    Failed = ValidationFailed,
    GenericFailure = ValidationFailed,

    EndOfLifeReachedNoComputers = 1 << 12,
    MaxInstanceCount = EndOfLifeReachedNoComputers,
    InstancesExceeded = EndOfLifeReachedNoComputers,

    EndOfLifeReachedMaxTime = 1 << 13,
    MaxRunLength = EndOfLifeReachedMaxTime,
    RunTimeExceeded = EndOfLifeReachedMaxTime,

    EndOfLifeReachedMaxCumTime = 1 << 14,
    MaxRunLengthCum = EndOfLifeReachedMaxCumTime,
    CumulativeRunTimeExceeded = EndOfLifeReachedMaxCumTime,

    EvaluationExpired = 1 << 15,
    EvalPeriodExpired = EvaluationExpired,

    DownloadFailed = 1 << 16,
    InternetConnectionNeeded = DownloadFailed,
    ServiceNotificationFailed = DownloadFailed,

    SoftwareHostFailed = 1 << 17,
    SoftHostFailure = SoftwareHostFailed,
    HostAssemblyDifferent = SoftwareHostFailed,

    SoftwareNameFailed = 1 << 18,
    SoftNameFailure = SoftwareNameFailed,

    KeyWithdrawn = 1 << 19,
    ServiceRevoked = KeyWithdrawn,
    Deactivated = KeyWithdrawn,

    EnvironmentFailed = 1 << 20,
    UnsupportedRuntimeEnvironment = EnvironmentFailed,

    WinDomainFailed = 1 << 21,
    AnotherDomain = WinDomainFailed,
    DomainInvalid = WinDomainFailed,

    LocalClockFailed = 1 << 22,
    ClockFailure = LocalClockFailed,
    LocalTimeInvalid = LocalClockFailed,
    DateRollbackDetected = LocalClockFailed,

    LocalClockDeviation = 1 << 23,
    ClockDeviationAtomic = LocalClockDeviation,

    SoftwareVerificationFailed = 1 << 24,
    SoftwareVerificationFailure = SoftwareVerificationFailed,
    StrongNameVerificationFailed = SoftwareVerificationFailed,

    WinRemoteSessionFailed = 1 << 25,
    RdpFailure = WinRemoteSessionFailed,
    RemoteSessionDetected = WinRemoteSessionFailed,

    NameFailed = 1 << 26,
    DeviceNameFailure = NameFailed,

    IOStorageFailed = 1 << 27,
    IoFailure = IOStorageFailed,
    EvaluationDataLoadSaveFailed = IOStorageFailed,

    AnyFailure = 1 << 28,
    Default = AnyFailure,
    InValid = AnyFailure,

    UniqueUsageDaysExceeded = 1 << 29,
}
