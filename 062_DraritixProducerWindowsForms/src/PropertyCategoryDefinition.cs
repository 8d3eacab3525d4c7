/*
 * Holds one category of a property grid: a dictionary from a key to field definitions, plus the
 * category's position, key and display name. Fields come in through the main Add, and the two
 * other Add forms feed into it. The main Add settles read-only and mandatory from the options and
 * numbers each field by call order. It also derives a display name from the entity field's labels
 * when none is given, and stores the field under the given name or the field name. AddGuiColumns
 * and AddGuiColumnsVcn query column metadata and add each column the factory knows as a read-only
 * field, in display order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class PropertyCategoryDefinition: Dictionary<String, PropertyFieldDefinition>
    {
        /// <summary>
        /// Order of fields in this category: each call of the main Add takes the current value and
        /// then raises it.
        /// </summary>
        private int fieldPosition = 0;

        /// <summary>
        /// Leaves position 0 and key and name null, so IsDefault is false.
        /// </summary>
        public PropertyCategoryDefinition()
        {}

        public PropertyCategoryDefinition(int position, String key, String name)
        {
            this.position = position;
            this.key = key;
            this.name = name;
        }

        /// <summary />
        public int Position
        {
            get { return position; }
        }
        private int position;

        /// <summary />
        public String Key
        {
            get { return key; }
        }
        private String key;

        /// <summary />
        public String Name
        {
            get { return name; }
        }
        private String name;

        public void AddGuiColumns(IFactory factory, EntityFieldCollection current)
        {
            var columnFilter = new FilterObject();
            // The table name is compared in upper case. Rows with a display order of 0 or less are
            // left out, and the rest come sorted by display order.
            columnFilter.Add(FenladexGuiColumnsRFields.Current.tbl_name, CompareOperator.Equals, current.TableName.ToUpper());
            columnFilter.Add(FenladexGuiColumnsRFields.Current.klm_display_order, CompareOperator.MoreThan, 0);
            columnFilter.AddSort(FenladexGuiColumnsRFields.Current.klm_display_order);

            var columnFields = columnFilter.SelectFields;
            // Append adds the column name and full label to the list that SelectFields returns, in
            // place.
            columnFields = columnFields.Append(FenladexGuiColumnsRFields.Current.klm_name, FenladexGuiColumnsRFields.Current.klm_label_full);
         
            var columns = DataContext.Current.FenladexGuiColumnsRFactory.FetchMulti(columnFilter, true, null, false);

            foreach (var column in columns)
            {
                // The column name is lowered to find the factory's entity field, and a column the
                // factory has no field for is skipped.
                var columnEntityField = factory.EntityFields.GetField(column.klm_name.ToLower());

                if (columnEntityField != null)
                {
                    // A translated label is passed as the name, so the entry is keyed by that
                    // label and not by the field name.
                    PropertyFieldDefinition columnPropertyFieldDefinition = 
                        this.Add( 
                            columnEntityField
                            , DataContext.Current.GetTranslation(column.klm_label_full)
                            , PropertyFieldOptions.None
                            , readOnly: true
                            ) ;

                }
            }
        }


        public void AddGuiColumnsVcn(IFactory factory, EntityFieldCollection current)
        {
            var viewFilter = new FilterObject();
            // Here rows are matched by view code against the table's short key instead of the
            // table name, and ordered by vcn_display_order.
            viewFilter.Add(FenladexViewColumnsVFields.Current.viw_code, CompareOperator.Equals, current.TableShortKey);
            viewFilter.Add(FenladexViewColumnsVFields.Current.vcn_display_order, CompareOperator.MoreThan, 0);
            viewFilter.AddSort(FenladexViewColumnsVFields.Current.vcn_display_order);

            var columnFields = viewFilter.SelectFields;
            columnFields = columnFields.Append(FenladexViewColumnsVFields.Current.vcn_name, FenladexViewColumnsVFields.Current.vcn_label_singular);

            var columns = DataContext.Current.FenladexViewColumnsVFactory.FetchMulti(viewFilter, true, null, false);

            foreach (var column in columns)
            {
                // The _ult name finds the entity field and the _ult singular label is translated
                // for its name. Rows without a matching field are skipped.
                var columnEntityField = factory.EntityFields.GetField(column.vcn_name_ult.ToLower());

                if (columnEntityField != null)
                {
                    PropertyFieldDefinition columnPropertyFieldDefinition =                         
                        this.Add(
                            columnEntityField
                            , DataContext.Current.GetTranslation(column.vcn_label_singular_ult)
                            , PropertyFieldOptions.None
                            , readOnly:true
                            ) ;
                }
            }
        }

        /// <summary>
        /// The positional form whose unset values are typed otherwise (default(decimal?) in the place of the name,
        /// default(bool?) in those of the format, content, display control, pick list members and filter): handed on to
        /// the Add below.
        /// </summary>
        public PropertyFieldDefinition Add(EntityField entityField, Decimal? name, PropertyFieldOptions options, bool? format, bool? getContent, bool? displayControl,
            bool? pickListDisplayMember, bool? pickListValueMember, IFactory pickListFactory, EntityField pickListDisplayField, EntityField pickListValueField,
            bool? getPickListFilterObject, bool? mandatory, bool readOnly, IGenericUIComponentOptions controlOptions)
        {
            // With a null name, the main Add derives the label from the entity field and keys the
            // entry by its FieldName. The pick list filter reaches it as null.
            return Add(entityField, null, options, null, null, null, null, null, pickListFactory, pickListDisplayField, pickListValueField, null, mandatory, readOnly, controlOptions);
        }

        /// <summary>
        /// The pick list form: the factory with its display and value fields and the filter, then whether the field is
        /// mandatory and read-only; handed on to the Add below (calls that fit both take that one).
        /// </summary>
        [System.Runtime.CompilerServices.OverloadResolutionPriority(-1)]
        public PropertyFieldDefinition Add(EntityField entityField, String name, PropertyFieldOptions options, IFactory pickListFactory, EntityField pickListDisplayField, EntityField pickListValueField,
            GetPropertyGridFilterObjectEventHandler getPickListFilterObject, bool? mandatory = null, bool? readOnly = false)
        {
            // Format, content handler, display control and pick list members go on as null, as
            // does controlOptions.
            return Add(entityField, name, options, null, null, null, null, null, pickListFactory, pickListDisplayField, pickListValueField, getPickListFilterObject, mandatory, readOnly);
        }

        /// <summary />
        public PropertyFieldDefinition Add(EntityField entityField
            , String name = null
            , PropertyFieldOptions options = PropertyFieldOptions.None
            , String format = null
            , GetPropertyContentEventHandler getContent = null
            , String displayControl = null
            , String pickListDisplayMember = null
            , String pickListValueMember = null
            , IFactory pickListFactory = null
            , EntityField pickListDisplayField = null
            , EntityField pickListValueField = null
            , GetPropertyGridFilterObjectEventHandler getPickListFilterObject = null
            , bool? mandatory = null
            , bool? readOnly = false
            , IGenericUIComponentOptions controlOptions = null
            )
        {
            // The options name the field's editability and need of a value as well: ReadOnly or
            // EnforceReadonly make it read-only; Required, EnforceMandatory or IsNotNullable make it
            // mandatory, IsNullable or Optional not, where no mandatory value is given.
            if ((options & (PropertyFieldOptions.ReadOnly | PropertyFieldOptions.EnforceReadonly)) != PropertyFieldOptions.None)
            {
                // This overrides readOnly even when false or null was passed.
                readOnly = true;
            }

            // An explicit mandatory wins over the options. With mandatory null and options
            // Required | IsNullable the result is true, because the required flags are tested
            // first. With none of these flags it stays null.
            mandatory = mandatory
                        ?? ((options & (PropertyFieldOptions.Required | PropertyFieldOptions.EnforceMandatory | PropertyFieldOptions.IsNotNullable)) != PropertyFieldOptions.None ? true
                            : (options & (PropertyFieldOptions.IsNullable | PropertyFieldOptions.Optional)) != PropertyFieldOptions.None ? false
                            : (bool?)null);

            // fieldPosition++ passes the value from before the increment, so a category's fields
            // are numbered 0, 1, 2 in the order Add is called.
            PropertyFieldDefinition field = new PropertyFieldDefinition(entityField
                    , name
                    , options
                    , fieldPosition++
                    , format
                    , getContent
                    , displayControl
                    , pickListDisplayMember
                    , pickListValueMember
                    , pickListFactory
                    , pickListDisplayField
                    , pickListValueField
                    , getPickListFilterObject
                    , mandatory
                    , readOnly
                    , controlOptions
                    );

            String fieldName = name;

            // A given name is used as it stands. Only an empty name together with an entity field
            // leads to a derived one.
            if (String.IsNullOrEmpty(name) && entityField != null)
            {
                // For the three display controls read from embedded strings, a set prefix alone
                // becomes the name.
                if (!String.IsNullOrEmpty(entityField.LabelSingularPrefix)
                    && (displayControl == Lookups.EmbeddedStringReader.ReadString(2478)
                        || displayControl == Lookups.EmbeddedStringReader.ReadString(2495)
                        || displayControl == Lookups.EmbeddedStringReader.ReadString(2537)))
                {
                    fieldName = entityField.LabelSingularPrefix;
                }
                else if (!String.IsNullOrEmpty(entityField.LabelSingular) && !String.IsNullOrEmpty(entityField.LabelSingularPrefix))
                {
                    // When both prefix and singular label are set, they are joined by a format
                    // string read from embedded strings.
                    fieldName = String.Format(Lookups.EmbeddedStringReader.ReadString(462), entityField.LabelSingularPrefix, entityField.LabelSingular);
                }
                else if (!String.IsNullOrEmpty(entityField.LabelSingular))
                {
                    fieldName = entityField.LabelSingular;
                }
                else
                {
                    // Without any labels, the field's own name is shown.
                    fieldName = entityField.FieldName;
                }
            }

            // Set after construction, so the definition ends up with the derived name rather than
            // the one passed in.
            field.Name = fieldName;

            if (String.IsNullOrEmpty(name) && entityField != null)
            {
                // With no name given, the key is the entity field's FieldName rather than the
                // derived label, so lookups by field name find it.
                Draritix.Data.ExtensionMethods.AddSafe<String, PropertyFieldDefinition>(this, entityField.FieldName, field);
            }
            else
            {
                // With a name given, the key is that name. With neither a name nor an entity
                // field, the key is the empty string.
                Draritix.Data.ExtensionMethods.AddSafe<String, PropertyFieldDefinition>(this, fieldName ?? String.Empty, field);
            }

            return field;
        }

        /// <summary />
        public List<EntityField> GetFields()
        {
            List<EntityField> fields = new List<EntityField>();
            // Walks the definitions in the dictionary's enumeration order and skips those without
            // an entity field.
            foreach (PropertyFieldDefinition definition in this.Values)
            {
                if (definition.EntityField != null)
                {
                    fields.Add(definition.EntityField);
                }
            }
            return fields;
        }

        /// <summary>
        /// True only for a category whose key equals DEFAULT_CATEGORY_KEY by ordinal string
        /// comparison.
        /// </summary>
        public bool IsDefault
        { get { return key == PropertyCategoryDefinitionCollection.DEFAULT_CATEGORY_KEY; } }
    }

    /// <summary>
    /// Adds the fields to the end of the list of selected fields, and returns that list.
    /// </summary>
    internal static class SelectFieldsExtensions
    {
        /// <summary>
        /// Adds moreFields to the given list in place and returns that same list, not a copy.
        /// </summary>
        internal static List<EntityField> Append(this List<EntityField> fields, params EntityField[] moreFields)
        {
            fields.AddRange(moreFields);
            return fields;
        }
    }
}
