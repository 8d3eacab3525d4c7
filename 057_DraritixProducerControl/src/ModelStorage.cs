/*
 * Holds a byte array payload together with a loaded flag. The flag starts false and changes only
 * through SetLoaded; setting the payload does not change it.
 */
using Draritix.Data;

namespace Draritix.Producer.Control
{
	public class ModelStorage : ISerializableQueryable
	{
	    #region Private Properties

        /// <summary>
        /// Despite its name, this field stores the value behind Payload.
        /// </summary>
        private byte[] previewer;
        private bool   isLoaded = false;

	    #endregion Private Properties

        #region Constructors

        public ModelStorage()
        {
        }

        public ModelStorage(byte[] payload)
        {
            // This stores the given array but does not mark the storage as loaded.
            Payload = payload;
        }

	    #endregion Constructors

        #region Properties

        public byte[] Payload
        {
            get { return previewer; }
            set { previewer = value; }
        }

	    #endregion Properties

        #region Methods
	    
        public bool IsLoaded()
        {
            return isLoaded;
        }

        public void SetLoaded(bool loaded)
        {
            isLoaded = loaded;
        }

	    #endregion Methods
    }
}
