using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// An entity's values in the call forms of the newer screens (with the state and execution options), read through
    /// the members that IEntity has.
    /// </summary>
    public static class EntityExtensions
    {
        /// <summary>
        /// The entity's natural key value (NK) as the text that the screens show and name it by.
        /// </summary>
        public static string GetNaturalKeyValue(this IEntity entity, GlobalState owner, ExecutionOptions executionOptions)
        {
            return entity.NK?.ToString();
        }

        /// <summary>
        /// A copy of the entity (IEntity's Clone), typed as the entity.
        /// </summary>
        public static T Clone<T>(this T entity, GlobalState owner, ExecutionOptions executionOptions) where T : class, IEntity
        {
            return (T)entity.Clone();
        }

        /// <summary>
        /// The entity's value of the column, by the column's name.
        /// </summary>
        public static object GetFieldValue(this IEntity entity, GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn column)
        {
            return entity.GetField(column);
        }

        /// <summary>
        /// The entity's value of the column as the type asked for.
        /// </summary>
        public static T GetFieldValue<T>(this IEntity entity, GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn column)
        {
            return entity.GetField<T>(column);
        }

        /// <summary>
        /// The entity's value of the column, by the column's name (the field definitions hold columns).
        /// </summary>
        public static object GetField(this IEntity entity, DatabaseColumn column)
        {
            return column == null ? null : entity.GetField(new EntityField(column.Name));
        }

        /// <summary>
        /// The entity's value of the column as the type asked for.
        /// </summary>
        public static T GetField<T>(this IEntity entity, DatabaseColumn column)
        {
            return entity.GetField<T>(new EntityField(column.Name));
        }

        /// <summary>
        /// Sets the entity's value of the column, by the column's name.
        /// </summary>
        public static void SetField(this IEntity entity, DatabaseColumn column, object value)
        {
            entity.SetField(column.Name, value);
        }
    }
}
