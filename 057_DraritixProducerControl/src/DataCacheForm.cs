using Draritix.Basics;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// The window of the data cache that the ribbon's data cache button opens (and 062's Query Tool control), declared in
    /// no file of the add-in or of 062 and written from its callers: no file says what it shows, so creating it refuses
    /// with its message, which the ribbon reports as the data cache's failure to open (itgendch019).
    /// </summary>
    public class DataCacheForm : System.Windows.Forms.Form
    {
        public DataCacheForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            throw new ValidationException(owner, executionOptions, "itgenuty735", "The window of the data cache is in no file of the add-in.");
        }
    }
}
