using System;
using System.Drawing;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Draritix.Basics
{
    /// <summary>
    /// Stores images in JSON as a Base64 string of PNG bytes.
    /// </summary>
    public class STJJsonBitmapConverter : JsonConverter<Image>
    {
        /// <summary>
        /// Static owner and options are used because the serializer creates the converter without a
        /// caller context.
        /// </summary>
        private static readonly GlobalState owner = GlobalState.ForAuto("STJJsonBitmapConverter", "_owner");

        private static readonly ExecutionOptions executionOptions =
            ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, "_executionOptions");

        public override bool CanConvert(Type typeToConvert) => typeof(Image).IsAssignableFrom(typeToConvert);

        public override Image Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var dataString = reader.GetString();
            // A missing or empty string reads back as a null image, matching the null that Write
            // emits for non-bitmaps.
            if (string.IsNullOrEmpty(dataString))
                return null;

            var data = Encryption.FromBase64String(owner, executionOptions, dataString);
            if (data == null)
                return null;

            // The stream is left open because GDI+ needs the source stream for the whole lifetime
            // of the image.
            return Image.FromStream(new MemoryStream(data)) as Bitmap;
        }

        public override void Write(Utf8JsonWriter writer, Image value, JsonSerializerOptions options)
        {
            // Only Bitmap instances are written; other Image kinds, such as metafiles, are written
            // as JSON null.
            if (value is Bitmap bitmap)
            {
                var stream = new MemoryStream();
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                var data = stream.ToArray();
                writer.WriteStringValue(Encryption.ToBase64String(data));
            }
            else writer.WriteNullValue();
        }
    }
}
