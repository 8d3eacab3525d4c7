namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Describes a property that is projected by an OData $apply.
    /// </summary>
    public class ODataApplyProjectedProperty
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Name of the property.</param>
        /// <param name="isAggregate">Whether the property is an aggregate.</param>
        public ODataApplyProjectedProperty(string name, bool isAggregate)
        {
            // Plain assignment with no checks; name may be null or duplicate another projected
            // property.
            Name = name;
            // Both values are fixed at construction and cannot change later.
            IsAggregate = isAggregate;
        }
        /// <summary>
        /// Name of the property.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Whether the property is an aggregate.
        /// </summary>
        public bool IsAggregate { get; }
    }
}
