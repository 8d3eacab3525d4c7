// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: TDS protocol versions as sent in LOGIN7 and LOGINACK (MS-TDS 2.2.6.4, 2.2.7.14).
namespace Microsoft.Data.Tools.TdsLib;

/// <summary>
/// TDS versions. Compare them with <see cref="TdsVersionExtensionMethods"/>, since V8_0 has a
/// lower number than the 7.x versions.
/// </summary>
public enum TdsVersion : uint
{
    Tds70 = 0x70000000,
    V7_0 = Tds70,
    V7_1 = 0x71000000,
    V7_1_Rev1 = 0x71000001,
    V7_2 = 0x72090002,
    V7_3_A = 0x730A0003,
    V7_3_B = 0x730B0003,
    V7_3B = V7_3_B,
    TDS73B = V7_3_B,
    V7_4 = 0x74000004,
    V8_0 = 0x08000000,
}
