/*
 * Describes a field by name, data type, internal type, length, scale, precision, label and
 * documentation. It can be built from separate values, from an EntityField, or from a
 * DatabaseColumn by explicit cast. The column cast goes first through EntityField's implicit
 * conversion and then through the EntityField constructor, so it carries only what that conversion
 * copies.
 */
using System.Diagnostics.CodeAnalysis;


namespace Draritix.Data
{
   public class FieldDefinition
   {
      public FieldDefinition()
      {
         // Name and InternalDataType start empty rather than null; DataType and the other details
         // stay null.
         Name = string.Empty;
         InternalDataType = string.Empty;
      }

      public FieldDefinition(
         string name,
         string dataType,
         string internalDataType,
         decimal? maxLength = null,
         decimal? scale = null,
         decimal? precision = null,
         string labelSingular = null,
         string documentation = null)
      {
         Name = name;
         DataType = dataType;
         InternalDataType = internalDataType;
         MaxLength = maxLength;
         Scale = scale;
         Precision = precision;
         LabelSingular = labelSingular;
         Documentation = documentation;
      }

      public FieldDefinition(EntityField entityField)
      {
         // A null field leaves every property null, including Name, unlike the parameterless
         // constructor.
         if (entityField != null)
         {
            Name = entityField.FieldName;
            DataType = entityField.FieldType;
            InternalDataType = entityField.InternalFieldType;
            // The field's MaxLength is an int, so here it always becomes a value: a field without
            // a length gives 0, not null.
            MaxLength = entityField.MaxLength;
            Scale = entityField.Scale;
            Precision = entityField.Precision;
            LabelSingular = entityField.LabelSingular;
            Documentation = entityField.Documentation;
         }
      }

      public string Name { get; set; }
      public string InternalDataType { get; set; }
      public decimal? MaxLength { get; set; }
      public decimal? Scale { get; set; }
      public decimal? Precision { get; set; }
      public string LabelSingular { get; set; }
      public string Documentation { get; set; }
      public string DataType { get; set; }

      public override string ToString()
      {
         return Name;
      }

      /// <summary>
      /// The definition of a database column, for the callers of the older API that read a result's fields as
      /// definitions; null for null.
      /// </summary>
      public static explicit operator FieldDefinition(DatabaseColumn column)
      {
         // A column with no character length comes through as MaxLength 0, since the EntityField
         // conversion maps a missing length to 0.
         return column == null ? null : new FieldDefinition((EntityField)column);
      }
   }
}
