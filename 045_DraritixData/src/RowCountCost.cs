/*
 * What it costs to learn a row count, from nothing or metadata up to several requests.
 */
namespace Draritix.Data;


public enum RowCountCost
  {
   None,

   Metadata,

   OneRequest,

   Statement,

   SeveralRequests
  }
