/*
 * Holds one login feature extension as a raw id byte and its data buffer, and maps the byte to a
 * defined FeatureId member when one exists.
 */
using System;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Tokens.FeatureExtAck;
namespace Microsoft.Data.Tools.TdsLib.Payloads.Login7;
public sealed class FeatureExtension
{
    public byte FeatureId => featureId;
    public ByteBuffer Data => data;
    public FeatureId? KnownFeatureId
    {
        get
        {
            // Ids with no defined FeatureId member give null rather than an unnamed cast value.
            if (!Enum.IsDefined(typeof(FeatureId), (object)FeatureId))
            {
                return null;
            }
            return (FeatureId)FeatureId;
        }
    }
    private readonly byte featureId;
    private readonly ByteBuffer data;
    public FeatureExtension(byte featureId, ByteBuffer data)
    {
        this.featureId = featureId;
        this.data = data;
    }
    public override string ToString()
    {
        string? knownFeatureId = KnownFeatureId?.ToString();
        // Example: id 10 with 1234 bytes prints 0x0A and DataLength=1,234 under a culture using
        // comma separators.
        return $"FeatureExtension[FeatureId=0x{FeatureId:X2}({knownFeatureId ?? "unnamed"}), DataLength={Data.Length:N0}]";
    }
}
