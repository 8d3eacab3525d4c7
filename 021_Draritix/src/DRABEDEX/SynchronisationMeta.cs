using System;
using System.Net;

using Draritix.Basics;
using Draritix.Data;

namespace DRABEDEX
{
  /// <summary>
  /// Keeps track of synchronisations.
  /// </summary>
  internal class SynchronisationMeta
  {
    /// <summary>
    /// Every field maps one-to-one to a column through the attribute on its property. The column
    /// names must match the database table.
    /// </summary>
    private long _id;
    private long _csRefKey;
    private string _synchronizationMetaObjectEntity;
    private string _synchronizationMetaObjectKey;
    private string _synchronizationMetaSubObjectEntity;
    private string _subObjectKey;
    private string _partitionName;
    private string _messageKey;
    /// <summary>
    /// This holds a one-character operation code. The default char value stays in place until an
    /// action is assigned, and it matches none of the PendingOperation codes.
    /// </summary>
    private char _action;
    private string _receivingURL;
    private string _licenseContractCode;
    private string _dataContainerID;
    private string _type;
    private string _verb;
    /// <summary>
    /// This is null when the sender's external address could not be determined.
    /// </summary>
    private IPAddress _ipAddressExternalSender;
    private string _tableFullQualifiedName;

    /// <summary>
    /// Initialises an instance of the <see cref="SynchronisationMeta"/> class.
    /// </summary>
    public SynchronisationMeta()
    {
    }

    /// <summary>
    /// Identifier for the tiny synchronisation record.
    /// </summary>
    [ObtaRelbaseColumnName("id")]
    public long Id
    {
      get
      {
        return this._id;
      }

      set
      {
        this._id = value;
      }
    }

    /// <summary>
    /// Referring identifier for ETR.
    /// </summary>
    [ObtaRelbaseColumnName("cs_ref_key")]
    public long CsRefKey
    {
      get
      {
        return this._csRefKey;
      }

      set
      {
        this._csRefKey = value;
      }
    }

    /// <summary>
    /// Entity the operation applied to.
    /// </summary>
    [ObtaRelbaseColumnName("object_entity")]
    public string ObjectEntity
    {
      get
      {
        return this._synchronizationMetaObjectEntity;
      }

      set
      {
        this._synchronizationMetaObjectEntity = value;
      }
    }

    /// <summary>
    /// Key of the object the operation applied to.
    /// </summary>
    [ObtaRelbaseColumnName("object_key")]
    public string ObjectKey
    {
      get
      {
        return this._synchronizationMetaObjectKey;
      }

      set
      {
        this._synchronizationMetaObjectKey = value;
      }
    }

    /// <summary>
    /// Entity the operation applied to while related to an object entity.
    /// </summary>
    [ObtaRelbaseColumnName("subobject_entity")]
    public string SubObjectEntity
    {
      get
      {
        return this._synchronizationMetaSubObjectEntity;
      }

      set
      {
        this._synchronizationMetaSubObjectEntity = value;
      }
    }

    /// <summary>
    /// Key of the object the operation applied to while related to an object entity.
    /// </summary>
    [ObtaRelbaseColumnName("subobject_key")]
    public string SubObjectKey
    {
      get
      {
        return this._subObjectKey;
      }

      set
      {
        this._subObjectKey = value;
      }
    }

    /// <summary>
    /// Name of the partition the table resides in.
    /// </summary>
    [ObtaRelbaseColumnName("appl_partition_c")]
    public string PartitionName
    {
      get
      {
        return this._partitionName;
      }

      set
      {
        this._partitionName = value;
      }
    }

    /// <summary>
    /// Key of the record for which the operation applied to.
    /// </summary>
    [ObtaRelbaseColumnName("message_key")]
    public string MessageKey
    {
      get
      {
        return this._messageKey;
      }

      set
      {
        this._messageKey = value;
      }
    }

    /// <summary>
    /// 'N'oop, 'I'insert,'Update', 'D'elete
    /// </summary>
    [ObtaRelbaseColumnName("action")]
    public char Action
    {
      // The value is returned as stored, and no check limits it to the documented codes. The
      // insert, update and delete letters correspond to the constants in PendingOperation.
      get
      {
        return this._action;
      }

      // Any char is accepted here. Keep this in line with the PendingOperation constants when
      // adding codes.
      set
      {
        this._action = value;
      }
    }

    /// <summary>
    /// URL on which the message was received.
    /// </summary>
    [ObtaRelbaseColumnName("receiving_url")]
    public string ReceivingUrl
    {
      get
      {
        return this._receivingURL;
      }

      set
      {
        this._receivingURL = value;
      }
    }

    /// <summary>
    /// (contract nummer van de) licentie voor het gebruiken van het product.
    /// </summary>
    [ObtaRelbaseColumnName("license_contract_code")]
    public String LicenseContractCode
    {
      // This maps to the same column name as ClientApplication.LicenseContractCode, so both hold
      // the same kind of contract code.
      set { _licenseContractCode = value; }
      get { return _licenseContractCode; }
    }

    /// <summary>
    /// ID van de data container in scope op het moment van uitvoeren van de operatie.
    /// </summary>
    [ObtaRelbaseColumnName("data_container_id")]
    public string DataContainerId
    {
      set { _dataContainerID = value; }
      get { return _dataContainerID; }
    }

    /// <summary>
    /// Type resource gerelateerd aan met deze synchronisatie.
    /// </summary>
    [ObtaRelbaseColumnName("type")]
    public String Type
    {
      set { _type = value; }
      get { return _type; }
    }

    /// <summary>
    /// Internet request type verb.
    /// </summary>
    [ObtaRelbaseColumnName("verb")]
    public String Verb
    {
      set { _verb = value; }
      get { return _verb; }
    }

    /// <summary>
    /// IP address seen from the internet, if determinable.
    /// </summary>
    [ObtaRelbaseColumnName("ip_address_external_sender")]
    public IPAddress IpAddressExternalSender
    {
      get
      {
        return this._ipAddressExternalSender;
      }
      set
      {
        this._ipAddressExternalSender = value;
      }
    }

    /// <summary>
    /// This maps the table name to its own column. It is separate from PartitionName, which names
    /// the partition the table resides in.
    /// </summary>
    [ObtaRelbaseColumnName("table_full_qualified_name")]
    public string TableFullQualifiedName
    {
      get
      {
        return this._tableFullQualifiedName;
      }
      set
      {
        this._tableFullQualifiedName = value;
      }
    }

    /// <summary>
    /// Datum/tijd van het ontvangen van dit bericht in Tijdzone UTC (=universele tijd)
    /// </summary>
    [ObtaRelbaseColumnName("date_received")]
    public DateTime DateReceivedUtc { get; set; }
  }
}
