/*
 * Holds HRESULT constants and packs severity, facility and code bits into an HRESULT.
 */
namespace Draritix.Producer.Windows.Forms;
public static class WinError
{
public const int S_OK = 0;
public const int S_FALSE = 1;
public const uint SEVERITY_ERROR = 1;
public static int MAKE_HRESULT(uint sev, uint fac, uint code) => (int) ((sev<<31) | (fac<<16) | code);
}
