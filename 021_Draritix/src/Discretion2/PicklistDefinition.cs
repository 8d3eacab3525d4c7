namespace Discretion2
{
    /// <summary>
    /// One picklist view of the emulated replica, registered in <see cref="PicklistRegistry"/> by its name.
    /// </summary>
    internal sealed class PicklistDefinition
    {
        /// <summary>
        /// The name of the picklist view.
        /// </summary>
        internal readonly string Name;

        internal PicklistDefinition(string name, string table, bool flag, string columns, string filter, string order)
        {
            Name = name;
        }
    }
}
