using System;

namespace Draritix.Data
{
   /// <summary>
   /// Class for the entity field information for backwards compatibility.
   /// </summary>
   public class EntityField
   {
      /// <summary>
      /// Leaves every property at its default, so FieldName is null until set.
      /// </summary>
      public EntityField()
      {
      }

      public EntityField(string fieldName)
      {
         FieldName = fieldName;
      }

      /// <summary>
      /// The .NET types of the fields that the fields collection of an entity declares itself.
      /// </summary>
      public enum DataType
      {
         String,
         Long
      }

      /// <summary>
      /// A field that the fields collection of an entity declares itself, by name, type and length.
      /// </summary>
      public EntityField(EntityFieldCollection owner, string fieldName, bool fetchByDefault, DataType dataType, int maxLength = 0, int maxSize = 0, bool nullable = false, object defaultNotLoadedValue = null, object defaultNewValue = null, bool mandatory = false)
         : this(fieldName)
      {
         FetchByDefault = fetchByDefault;
         FieldType = dataType == DataType.Long ? typeof(long).FullName : typeof(string).FullName;
         MaxLength = maxLength;
         Nullable = nullable;
      }

      public EntityField(
         int fieldId,
         string fieldName,
         string fieldType,
         string internalFieldType,
         int maxLength,
         bool fetchByDefault,
         string documentation,
         string example,
         string displayControl,
         int? precision,
         int? scale,
         string labelSingular,
         string labelPlural,
         string labelSingularPrefix,
         string labelPluralPrefix,
         bool nullable,
         bool derivedValue = false,
         bool influencesInsert = false,
         bool userChangeable = false,
         string labelHeading = null,
         int? displayOrder = null,
         int? displayLengthAverage = null,
         int? displayLengthSD = null,
         bool displayInFilter = false,
         bool displayInLOV = false,
         bool displayInRecord = false,
         bool displayInResults = false)
      {
         this.FieldId = fieldId;
         this.FieldName = fieldName;
         this.FieldType = fieldType;
         this.InternalFieldType = internalFieldType;
         this.MaxLength = maxLength;
         this.FetchByDefault = fetchByDefault;
         this.Documentation = documentation;
         this.Example = example;
         this.DisplayControl = displayControl;
         this.Precision = precision;
         this.Scale = scale;
         this.LabelSingular = labelSingular;
         this.LabelPlural = labelPlural;
         this.LabelSingularPrefix = labelSingularPrefix;
         this.LabelPluralPrefix = labelPluralPrefix;
         this.Nullable = nullable;

         this.DerivedValue = derivedValue;

         this.DisplayInFilter = displayInFilter;
         this.DisplayInLOV = displayInLOV;
         this.DisplayInRecord = displayInRecord;
         this.DisplayInResults = displayInResults;

         this.DisplayOrder = displayOrder;

         this.InfluencesInsert = influencesInsert;
         this.UserChangeable = userChangeable;

         this.DisplayLengthAverage = displayLengthAverage;
         this.DisplayLengthSD = displayLengthSD;

         this.LabelHeading = labelHeading;
      }

      public int FieldId { get; set; }
      public string FieldName { get; set; }
      public string FieldType { get; set; }
      public string InternalFieldType { get; set; }
      public int MaxLength { get; set; }
      public bool FetchByDefault { get; set; }
      public string Documentation { get; set; }
      public string Example { get; set; }
      public string DisplayControl { get; set; }
      public int? Precision { get; set; }
      public int? Scale { get; set; }
      public string LabelSingular { get; set; }
      public string LabelPlural { get; set; }
      public string LabelSingularPrefix { get; set; }
      public string LabelPluralPrefix { get; set; }
      public bool Nullable { get; set; }
      public string LabelHeading { get; set; }
      public int? DisplayLengthAverage { get; set; }
      public int? DisplayLengthSD { get; set; }
      public bool DerivedValue { get; set; }
      public bool UserChangeable { get; set; }
      public bool InfluencesInsert { get; set; }

      public bool DisplayInFilter { get; set; }
      public bool DisplayInLOV { get; set; }
      public bool DisplayInRecord { get; set; }
      public bool DisplayInResults { get; set; }

      public int? DisplayOrder { get; set; }

      /// <summary>
      /// Name of the field, as of a database column.
      /// </summary>
      public string Name => FieldName;

      /// <summary>
      /// .NET data type of the field, as of a database column.
      /// </summary>
      public string DotnetDataType => Column?.DotnetDataType ?? FieldType;

      /// <summary>
      /// Whether the field is a pseudo column, whose value is not stored; as of its database column.
      /// </summary>
      public bool IsPseudoColumn => Column?.IsPseudoColumn ?? false;

      /// <summary>
      /// The database column the field was made from; null when the field was defined on its own.
      /// </summary>
      public DatabaseColumn Column { get; set; }

      /// <summary>
      /// The field as a database column: the column it was made from, else a column with its description.
      /// </summary>
      public static implicit operator DatabaseColumn(EntityField field)
      {
         if (field == null)
         {
            return null;
         }

         return field.Column ?? new DatabaseColumn(null, null, field.FieldId, field.FieldName, field.FieldType, field.InternalFieldType, field.MaxLength, field.FetchByDefault, field.Documentation, field.Example, field.DisplayControl, field.Precision, field.Scale, field.LabelSingular, field.LabelPlural, field.LabelSingularPrefix, null, field.LabelPluralPrefix, null, field.Nullable, field.DerivedValue, field.InfluencesInsert, field.UserChangeable, field.LabelHeading, field.DisplayOrder, field.DisplayLengthAverage, field.DisplayLengthSD, field.DisplayInFilter, field.DisplayInLOV, field.DisplayInRecord, field.DisplayInResults);
      }

      /// <summary>
      /// The database column as a field, for the calls of the older API: the field of its name, made from it.
      /// </summary>
      public static implicit operator EntityField(DatabaseColumn column)
      {
         if (column == null)
         {
            return null;
         }

         return new EntityField(column.Name) { Column = column, FieldType = column.DotnetDataType, InternalFieldType = column.DatabaseDataType, MaxLength = column.MaximumLengthCharacters ?? 0, Documentation = column.Documentation, Example = column.Example, DisplayControl = column.DisplayControl, Precision = column.Precision, Scale = column.Scale, LabelSingular = column.LabelSingular, LabelPlural = column.LabelPlural, LabelSingularPrefix = column.LabelSingularPrefix };
      }

      #region Equals & Co

      /// <summary>
      /// Two fields are equal when their FieldName matches by ordinal, case-sensitive comparison;
      /// every other property is ignored. A non-EntityField argument, including null, is never
      /// equal.
      /// </summary>
      public override bool Equals(object obj)
      {
         if (obj is EntityField)
            return string.Equals(this.FieldName, ((EntityField)obj).FieldName);

         return false;
      }

      /// <summary>
      /// Two null references compare equal; a null and a non-null never do. Otherwise this defers
      /// to Equals, so only FieldName counts.
      /// </summary>
      public static bool operator ==(EntityField a, EntityField b)
      {
         // The object casts avoid calling this operator recursively when testing for null.
         if (((object)a == null || !a.Equals(b)))
         {
            return ((object)a == null) ? ((object)b == (object)null) : false;
         }

         return true;
      }

      /// <summary>
      /// Kept as the exact negation of ==, including the null cases, with the same object casts to
      /// avoid recursion.
      /// </summary>
      public static bool operator !=(EntityField a, EntityField b)
      {
         if (((object)a != null && (object)b == null))
         {
            return true;
         }

         if ((object)a == (object)null)
         {
            return (object)b != (object)null;
         }

         return !(a.Equals(b));
      }

      /// <summary>
      /// The hash follows FieldName so that fields equal by name land in the same bucket. A null or
      /// empty name falls back to the reference hash.
      /// </summary>
      public override int GetHashCode()
      {
         if (string.IsNullOrEmpty(this.FieldName)) return base.GetHashCode();
         return this.FieldName.GetHashCode();
      }

      /// <summary>
      /// Returns null when FieldName is unset.
      /// </summary>
      public override string ToString()
      {
         return FieldName;
      }

      #endregion
   }
}
