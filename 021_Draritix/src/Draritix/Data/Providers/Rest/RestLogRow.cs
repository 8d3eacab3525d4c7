/*
 * Holds one DRARITIX_RESTLOG row, tying each property to a lowercase column name through
 * ObtaRelbaseColumnName, and has no behaviour of its own. It records an object and optional
 * subobject by entity and key, an action letter, request details and the time of receipt.
 */
using System;
using System.Net;

using Draritix.Data;

namespace Draritix.Data.Providers.Rest;

/// <summary>
/// Defintion of table DRARITIX_RESTLOG.
/// </summary>
internal class RestLogRow
{
  /// <summary>
  /// Id and CsRefKey are non-nullable long, so an unset value reads as 0.
  /// </summary>
  [ObtaRelbaseColumnName("id")]
  public long Id { get; set; }

  [ObtaRelbaseColumnName("cs_ref_key")]
  public long CsRefKey { get; set; }

  [ObtaRelbaseColumnName("object_entity")]
  public string ObjectEntity { get; set; }

  [ObtaRelbaseColumnName("object_key")]
  public string ObjectKey { get; set; }

  [ObtaRelbaseColumnName("subobject_entity")]
  public string SubobjectEntity { get; set; }

  [ObtaRelbaseColumnName("subobject_key")]
  public string SubobjectKey { get; set; }

  [ObtaRelbaseColumnName("appl_partition_c")]
  public string ApplPartitionCode { get; set; }

  [ObtaRelbaseColumnName("message_key")]
  public string MessageKey { get; set; }

  /// <summary>
  /// RestLogActionConstants defines 'I', 'U' and 'D' for this column. An unset char reads as '\0'.
  /// </summary>
  [ObtaRelbaseColumnName("action")]
  public char Action { get; set; }

  [ObtaRelbaseColumnName("receiving_url")]
  public string ReceivingUrl { get; set; }

  [ObtaRelbaseColumnName("license_contract_code")]
  public string LicenseContractCode { get; set; }

  [ObtaRelbaseColumnName("data_container_id")]
  public string DataContainerId { get; set; }

  [ObtaRelbaseColumnName("type")]
  public string Type { get; set; }

  [ObtaRelbaseColumnName("verb")]
  public string Verb { get; set; }

  [ObtaRelbaseColumnName("ip_address_external_sender")]
  public IPAddress IpAddressExternalSender { get; set; }

  [ObtaRelbaseColumnName("table_full_qualified_name")]
  public string TableFullQualifiedName { get; set; }

  /// <summary>
  /// DateReceived is non-nullable, so an unset value reads as DateTime.MinValue.
  /// </summary>
  [ObtaRelbaseColumnName("date_received")]
  public DateTime DateReceived { get; set; }
}
