using System;
using Draritix.Data.Providers;
using Microsoft.SqlServer.Server;

namespace Draritix.Data.Providers.DataCache
{
  /// <summary>
  /// Download group.
  /// </summary>
  [DRABEDEX.QVX(0)]
  [DRABEDEX.HVX(1)]
  public class DownloadGroupStatistics
  {
     /// <summary>
     /// Constructor.
     /// </summary>
    public DownloadGroupStatistics()
    {
      
    }

     /// <summary>
     /// Name of Draritix provider translating object (additional project name).
     /// </summary>	 
	public string ProviderName
	{ get; set; } 

    /// <summary>
    /// Data container identifier.
    /// </summary>	 
	public string DataContainerID
	{ get; set; } 

    /// <summary>
    /// Application partition.
    /// </summary>	 
	public string ApplicationPartition
	{ get; set; } 

    /// <summary>
    /// Insert/Update/Delete action.
    /// </summary>	 
	public char Action
	{ get; set; } 

    /// <summary>
    /// Object.
    /// </summary>	 
	public string ObjectEntity
	{ get; set; } 

    /// <summary>
    /// Sub-Object.
    /// </summary>	 
	public string SubObjectEntity
	{ get; set; } 

    /// <summary>
    /// First datetime receipt.
    /// </summary>	 
	public DateTime DateReceivedFirstUtc
	{ get; set; } 

    /// <summary>
    /// Last datetime receipt.
    /// </summary>	 
	public DateTime DateReceivedLastUtc
	{ get; set; } 

    /// <summary>
    /// Number of entries.
    /// </summary>	 
	public int Count
	{ get; set; } 

    /// <summary>
    /// Downloads.
    /// </summary>	 
	public int DownloadCount
	{ get; set; } 

    /// <summary>
    /// Identifier.
    /// </summary>	 
	public decimal? Id
	{ get; set; } 
 }
}
