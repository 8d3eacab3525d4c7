/*
 * Windows status codes as int constants, plus a helper that builds an error code from its parts.
 */
namespace Draritix.SupportAssistant;

internal static class WinError
{
  public const int S_OK = 0;
  public const int S_FALSE = 1;
  public const int E_FAIL = unchecked((int)0x80004005);
  public const int E_INVALIDARG = unchecked((int)0x80070057);
  public const int E_OUTOFMEMORY = unchecked((int)0x8007000E);
  public const int E_LIBNOTREGISTERED = unchecked((int)0x8002801D);
  public const int STRSAFE_E_INSUFFICIENT_BUFFER = unchecked((int)0x8007007A);
  public const uint SEVERITY_ERROR = 1;

  /// <summary>
  /// Severity goes to bit 31, facility from bit 16 up, and code in the low bits, so MAKE_HRESULT(1,
  /// 7, 0x57) gives 0x80070057, the same value as E_INVALIDARG.
  /// </summary>
  public static int MAKE_HRESULT(uint sev, uint fac, uint code)
  {
    return ((int)(((uint)(sev) << 31) | ((uint)(fac) << 16) | ((uint)(code))));
  }
}
