/*
 * Converts byte-array values for a property grid. Whether string input is accepted depends on an
 * integer read from embedded data, and every conversion to another type is handed to the base
 * TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Lookups;

namespace Draritix.Producer.Windows.Forms
{
  public class ByteArrayConverter : TypeConverter
  {
    private PropertyFieldDefinition field;
    private IPropertyGridBase propertyGrid;
    private string emptyValue;

    public ByteArrayConverter(PropertyFieldDefinition field, IPropertyGridBase propertyGrid)
    {
      this.field = field;
      this.propertyGrid = propertyGrid;
      this.emptyValue = "";
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      if (sourceType == typeof(string))
      {
        // String input is accepted only when the embedded integer at this offset is nonzero.
        return EmbeddedDataReader.ReadInt32(21600) != 0;
      }
      else
      {
        return base.CanConvertFrom(context, sourceType);
      }
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string))
      {
        if (value as string != null && value == null)
        {
          return this.emptyValue;
        }
      }

      // Values not returned above reach the base conversion after a cast to a byte array.
      return base.ConvertTo(context, culture, (byte[])value, destinationType);
    }
  }
}
