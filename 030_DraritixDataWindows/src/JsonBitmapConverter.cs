using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data.Windows;

/// <summary>
/// Converter to serialize a <see cref="System.Drawing.Bitmap"/>.
/// </summary>
public class JsonBitmapConverter : Newtonsoft.Json.JsonConverter
{
    /// <summary>
    /// Creates an instance of an <see cref="JsonBitmapConverter"/>.
    /// </summary>
    public JsonBitmapConverter() :
        base()
    {
    }

    /// <summary>
    /// Answers whether the converter can serialize <see cref="System.Drawing.Bitmap"/> types.
    /// </summary>
    /// <param name="objectType">The .NET override of <see cref="System.Drawing.Bitmap"/>.</param>
    /// <returns>True when the converter can handle the object type; false otherwise.</returns>
    public override bool CanConvert(Type objectType)
    {
        // Subclasses of Bitmap are also accepted.
        return typeof(Bitmap).IsAssignableFrom(objectType);
    }

    /// <summary>
    /// Reads an object.
    /// </summary>
    /// <param name="reader">JSON reader.</param>
    /// <param name="objectType">The type of object.</param>
    /// <param name="existingValue">Existing value.</param>
    /// <param name="serializer">Serializer to use.</param>
    /// <returns>Object read.</returns>
    public override object? ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        // The token is expected to be a JSON string holding Base64 text, the same format that
        // WriteJson produces.
        string? base64String = (string?)reader.Value;
        if (base64String == null)
        {
            return null;
        }
        byte[] bytes = Encryption.FromBase64String(GlobalState.ForAuto(nameof(ReadJson)), ExecutionOptions.Current, base64String);

        // The stream is left open because GDI+ may read from it for as long as the image exists.
        MemoryStream ms = new(bytes);
        return (Bitmap)Image.FromStream(ms);
    }

    /// <summary>
    /// Writes a JSON object.
    /// </summary>
    /// <param name="writer">Writer to use.</param>
    /// <param name="value">Value to write.</param>
    /// <param name="serializer">Serializer to use.</param>
    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        // The value must be a Bitmap; any other type makes the cast throw.
        Bitmap bitmap = (Bitmap)value;

        MemoryStream ms = new();
        // The image is always written as PNG, whatever its original format, so reading it back
        // yields a PNG-decoded bitmap.
        bitmap.Save(ms, ImageFormat.Png);

        byte[] bytes = ms.ToArray();

        writer.WriteValue(Encryption.ToBase64String(bytes));
    }
}
