using System.Text;

namespace Draritix.Data.Providers.Bouw7.CustomAttributes
{
    /// <summary>
    /// Item streamlining content and metadata.
    ///
    /// Actually representing an entity type.
    /// </summary>
    public class Item
    {
        /// <summary>
        /// Type of item.
        /// </summary>
        public int? Type { get; set; }

        /// <summary>
        /// Unique technical identifier of the item referenced by <see cref="OwnerType"/>.
        /// </summary>
        public int? Id { get; set; }

        /// <summary>
        /// Type of the owner referenced by <see cref="Id"/>.
        /// </summary>
        public int? OwnerType { get; set; }

        /// <summary>
        /// Name of the item.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// -<c>true</c> when the item is removed, <c>false</c> otherwise.
        /// </summary>
        public bool? IsDeleted { get; set; }

        /// <summary>
        /// - <c>true</c> when the item is read only, <c>false</c> otherwise.
        /// </summary>
        public bool? IsReadOnly { get; set; }

        /// <summary>
        /// - <c>true</c> when the item is required, <c>false</c> otherwise.
        /// </summary>
        public bool? IsRequired { get; set; }

        /// <summary>
        /// - <c>true</c> when the item is available in forms, <c>false</c> otherwise.
        /// </summary>
        public bool? IsPresentableInForms { get; set; }

        /// <summary>
        /// - <c>true</c> when the item is filterable, <c>false</c> otherwise.
        /// </summary>
        public bool? IsFilterable { get; set; }

        /// <summary>
        /// - <c>true</c> when the item is sortable, <c>false</c> otherwise.
        /// </summary>
        public bool? IsSortable { get; set; }

        /// <summary>
        /// - <c>true</c> when the item is editable, <c>false</c> otherwise.
        /// </summary>
        public bool? IsEditable { get; set; }

        /// <summary>
        /// - <c>true</c> when the item is mandatory, <c>false</c> otherwise.
        /// </summary>
        public bool? IsMandatory { get; set; }

        /// <summary>
        /// - <c>true</c> when the item is viewable, <c>false</c> otherwise.
        /// </summary>
        public bool? IsViewable { get; set; }

        /// <summary>
        /// - <c>true</c> when the item is disabled, <c>false</c> otherwise.
        /// </summary>
        public bool? IsDisabled { get; set; }

        /// <summary>
        /// - <c>true</c> when the item is defined by the system, <c>false</c> otherwise.
        /// </summary>
        public bool? IsSystem { get; set; }

        /// <summary>
        /// - <c>true</c> when the item is unique, <c>false</c> otherwise.
        /// </summary>
        public bool? IsUnique { get; set; }

        /// <summary>
        /// - <c>true</c> when the item is searchable, <c>false</c> otherwise.
        /// </summary>
        public bool? IsSearchable { get; set; }

        /// <summary>
        /// Value of the item.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// User fulfilling the action which creates the item.
        /// </summary>
        public ActingUser CreatedBy { get; set; }

        /// <summary>
        /// Moment of time of the item creation.
        /// </summary>
        public System.DateTime? CreatedAt { get; set; }

        /// <summary>
        /// User fulfilling the action which updates the item.
        /// </summary>
        public ActingUser UpdatedBy { get; set; }

        /// <summary>
        /// Moment of time of the item update.
        /// </summary>
        public System.DateTime? UpdatedAt { get; set; }

        /// <summary>
        /// Internal name of the item.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// One-line summary covering only the identity, the names, the read-only and required flags
        /// and the audit data. The other flags and Value are left out.
        /// </summary>
        public override string ToString()
        {
            var result = new StringBuilder(256);

            // Each line appends a value, then the label of the next value. A null value appends
            // nothing and leaves an empty slot, as in "5: owner type , type 1, name ...".
            result.Append(Id);                          result.Append(": owner type ");
            result.Append(OwnerType);                   result.Append(", type ");
            result.Append(Type);                        result.Append(", name ");
            result.Append(Name);                        result.Append(", property name ");
            result.Append(PropertyName);                result.Append(", read-only ");
            // Nullable booleans print as True or False, or as nothing when null.
            result.Append(IsReadOnly);                  result.Append(", required ");
            result.Append(IsRequired);                  result.Append(", created by ");
            // A null CreatedBy appends nothing; otherwise the text comes from ActingUser's own
            // ToString.
            result.Append(CreatedBy?.ToString());       result.Append(" at ");
            // Dates are formatted with the current culture.
            result.Append(CreatedAt);                   result.Append(", updated by ");
            result.Append(UpdatedBy?.ToString());       result.Append(" at ");
            result.Append(UpdatedAt);

            return result.ToString();
        }
    }
}
