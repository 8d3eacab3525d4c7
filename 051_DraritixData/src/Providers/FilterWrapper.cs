/*
 * Converts a Filter to and from a form that keeps its field as a name and its sub-filter as a
 * SubFilterObjectWrapper, copying both operators, the logical operator and both values as they
 * are. ToFilter needs the EntityFieldCollection to turn the name back into a field.
 */
using Conversions;

namespace Draritix.Data.Providers
{
    public class FilterWrapper
    {
        public FilterWrapper()
        {

        }

        public FilterWrapper(Filter filter) : this()
        {
            this.CompareOperator = filter.CompareOperator;
            this.EquationOperation = filter.EquationOperation;

            // Field stays null when the filter's field equals EntityFieldHolder.Field, and
            // ToFilter then leaves the rebuilt filter's field unset.
            if (EntityFieldComparison.NotEquals(filter.Field, EntityFieldHolder.Field))
                this.Field = filter.Field.FieldName;

            this.LogicalOperator = filter.LogicalOperator;

            // Casting to object makes this a plain reference null check that bypasses any
            // overloaded == on the sub-filter type.
            if ((object)filter.SubFilterObject != null)
                this.SubFilterObject = new SubFilterObjectWrapper(filter.SubFilterObject);

            this.Value = filter.Value;
            this.Value2 = filter.Value2;
        }

        public CompareOperator CompareOperator { get; set; }

        public EquationOperation EquationOperation { get; set; }

        public string Field { get; set; }

        public LogicalOperator LogicalOperator { get; set; }

        public object Value { get; set; }

        public object Value2 { get; set; }

        public SubFilterObjectWrapper SubFilterObject { get; set; }

        public Filter ToFilter(EntityFieldCollection entityFields)
        {
            Filter filter = new Filter();

            filter.CompareOperator = this.CompareOperator;
            filter.EquationOperation = this.EquationOperation;
            
            if (!string.IsNullOrEmpty(this.Field))
            {
                // If the lookup result equals EntityFieldHolder.Field, filter.Field keeps the
                // value a new Filter starts with.
                EntityField field = entityFields.GetField(this.Field);
                if (EntityFieldComparison.NotEquals(field, EntityFieldHolder.Field))
                    filter.Field = field;
            }

            filter.LogicalOperator = this.LogicalOperator;

            // The sub-filter is rebuilt without entityFields.
            if (this.SubFilterObject != null)
                filter.SubFilterObject = this.SubFilterObject.ToSubFilterObject();                

            // Value and Value2 are assigned as object references, with no conversion.
            filter.Value = this.Value;
            filter.Value2 = this.Value2;
            

            return filter;
        }
    }
}
