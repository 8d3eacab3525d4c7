/*
 * Carries the outcome of a webservice action back to the caller: a scalar value or a result set, a
 * returned-row count and an unpaged count, an error, cache details and the session id.
 */
namespace Draritix.Data
{
    public class ActionResponse
    {
        public ActionResponse()
        {
        }

        public object ScalarResult { get; set; }

        public ResultSet Result { get; set; }

        public int NumberOfRowsReturned { get; set; }

        public int CountUnpaged { get; set; }
        
        public ProcessingException ErrorMessage { get; set; }
        
        public int CacheId { get; set; }

        public bool LoadFromCache { get; set; }
        
        public string SessionId { get; set; }
    }
}
