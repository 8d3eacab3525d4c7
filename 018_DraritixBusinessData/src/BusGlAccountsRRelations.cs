/*
 * Provides a single BusGlAccountsRRelations, a RelationCollection with no members beyond the base
 * class. Current creates it on first access, and the private constructor blocks any other way of
 * building it.
 */
using Draritix.Data;
using Draritix.Basics;

namespace Draritix.Business.Data
{
	/// <summary>Implements the relations factory for the entity: BusGlAccountsR. </summary>
	public class BusGlAccountsRRelations: RelationCollection
	{
		private static readonly GlobalState owner = GlobalState.ForAuto("", "owner");
        private readonly static ExecutionOptions executionOptions = null;
        private static object currentDoubleCheckedLocker = new object();
 
		/// <summary>CTor</summary>
		private BusGlAccountsRRelations()
		{
		}
        private static BusGlAccountsRRelations current;

        /// <summary>Gets current instance</summary>
        public static BusGlAccountsRRelations Current
        {
			get
            {
                if (current == null)
                {
                    lock (currentDoubleCheckedLocker)
                    {
                        // The inner null test keeps racing threads that both saw null outside the
                        // lock from constructing two instances.
                        if (current == null)
                        {
                            current = new BusGlAccountsRRelations();
                        }
                    }
                }

                return current;
            }
		}
	}
}
