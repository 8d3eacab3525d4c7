using System;

namespace Draritix.Data
{
    /// <summary>
    /// How one connection of a <see cref="SerializableConnection"/> is made: through a connection string
    /// (<see cref="SerializableConnectionString"/>) or a web service (<see cref="SerializableWebserviceSetting"/>).
    /// </summary>
    [Serializable]
    public abstract class ConnectionSetting : ICloneable
    {
        /// <summary>
        /// Makes a copy of the setting.
        /// </summary>
        public abstract ConnectionSetting Clone();

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
