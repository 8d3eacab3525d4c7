/*
 * Keeps one BusGlTransactionLinesRRelations object, a RelationCollection with no members of its
 * own. Because the constructor is private, Current is the sole way to reach it, and it creates the
 * object on first read.
 */
using Draritix.Data;
using Draritix.Basics;

namespace Draritix.Business.Data
{
	/// <summary>Implements the relations factory for the entity: BusGlTransactionLinesR. </summary>
	public class BusGlTransactionLinesRRelations: RelationCollection
	{
		private static readonly GlobalState owner = GlobalState.ForAuto("", "owner");
        private readonly static ExecutionOptions executionOptions = null;
        private static object currentDoubleCheckedLocker = new object();
 
		/// <summary>CTor</summary>
		private BusGlTransactionLinesRRelations()
		{
		}
        private static BusGlTransactionLinesRRelations current;

        /// <summary>Gets current instance</summary>
        public static BusGlTransactionLinesRRelations Current
        {
			get
            {
                // Skips locking once the instance exists, so only the first reads pay for
                // synchronisation.
                if (current == null)
                {
                    lock (currentDoubleCheckedLocker)
                    {
                        if (current == null)
                        {
                            current = new BusGlTransactionLinesRRelations();
                        }
                    }
                }

                return current;
            }
		}
	}
}
