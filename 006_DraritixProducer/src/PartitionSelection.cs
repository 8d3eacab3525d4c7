/*
 * Holds one data container's chosen partition codes for a database, filed under a memory key and
 * written to and read from XML. The MemoryKey and DatabaseId setters reject Guid.Empty by throwing
 * DraritixSystemException. The MemoryKey getter also throws while the key is still unset.
 * InternalPrefix and InternalKey build the strings that PartitionSelections uses to order, compare
 * and describe selections.
 */
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Linq;

namespace Draritix.Producer;

/// <summary>
/// Partition selection.
/// </summary>
public class PartitionSelection
{
    /// <summary>
    /// Stays Guid.Empty until the setter runs, and the getter treats that value as unset.
    /// </summary>
    private Guid memoryKey;
    private Guid databaseId;
    private string dataContainerAlias;
    private string dataContainerId;
    private string[] partitions;

    /// <summary>
    /// Memory key of the partition.
    /// </summary>
    [System.Xml.Serialization.XmlElement("MemoryKey")]
    public Guid MemoryKey
    {
        get
        {
            // Reading before assignment throws with code itgenpus003. This includes XML
            // serialization, which reads every public property, so each instance needs a key
            // before it is written out.
            if (memoryKey == default)
            {
                var owner = GlobalState.ForAuto("PartitionSelection", "MemoryKey");

                var currentExecutionOptions =
                    ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "MemoryKey");

                throw new DraritixSystemException(owner, currentExecutionOptions, "itgenpus003", "Memory key to store chosen partitions of database must be set before being used.");
            }

            return memoryKey;
        }

        set
        {
            // Refusing Guid.Empty means a selection can never be filed under the empty key.
            if (value == default)
            {
                var owner = GlobalState.ForAuto("PartitionSelection", "MemoryKey");

                var currentExecutionOptions =
                    ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "MemoryKey");

                throw new DraritixSystemException(owner, currentExecutionOptions, "itgenpus002", "Memory key to store chosen partitions of database is not set.");
            }

            memoryKey = value;
        }
    }

    /// <summary>
    /// Database ID in which a partition is located.
    /// </summary>
    [System.Xml.Serialization.XmlElement("DatabaseId")]
    public Guid DatabaseId
    {
        // Unlike MemoryKey, reading never throws and returns Guid.Empty when the ID was never set.
        get => databaseId;

        set
        {
            if (value == default)
            {
                var owner = GlobalState.ForAuto("PartitionSelection", "DatabaseId");

                var currentExecutionOptions =
                    ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "DatabaseId");

                throw new DraritixSystemException(owner, currentExecutionOptions, "itgenpus005", "Incorrect database ID.");
            }

            databaseId = value;
        }
    }

    [System.Xml.Serialization.XmlIgnore]
    internal string InternalPrefix
    {
        // Identifies the data container, for example ID "db1" with alias "main" gives "db1@main".
        // String concatenation turns null parts into empty text, so both null gives "@".
        get { return DataContainerId + "@" + DataContainerAlias; }
    }

    [System.Xml.Serialization.XmlIgnore]
    internal string InternalKey
    {
        get
        {
            // A null and an empty partition array both give just the prefix, so the two compare as
            // equal.
            if (Partitions == null || Partitions.Length == 0)
            {
                return InternalPrefix;
            }

            // Sorting the codes first makes the key independent of their input order, so
            // partitions "b","a" under "db1@main" give the same key as "a","b".
            string partitionsConcatenated = StringifyFormat.JoinNull("+", Partitions.OrderBy(b => b));

            return InternalPrefix + ":" + partitionsConcatenated;
        }
    }

    /// <summary>
    /// DataContainerAlias
    /// </summary>
    [System.Xml.Serialization.XmlElement("DataContainerAlias")]
    public string DataContainerAlias
    {
        get => dataContainerAlias;

        set => dataContainerAlias = value;
    }

    /// <summary>
    /// Data container ID.
    /// </summary>
    [System.Xml.Serialization.XmlElement("DataContainerId")]
    public string DataContainerId
    {
        get => dataContainerId;

        set => dataContainerId = value;
    }

    /// <summary>
    /// Partition Codes.
    /// </summary>
    [System.Xml.Serialization.XmlArray("Partitions")]
    [System.Xml.Serialization.XmlArrayItem("Partition")]
    public string[] Partitions
    {
        get => partitions;

        set => partitions = value;
    }

    /// <summary>
    /// ToString
    /// </summary>
    /// <returns>String representation of an object.</returns>
    public override string ToString()
    {
        // Reports 0 partitions when the array is null, instead of failing.
        return $"{DataContainerAlias}: {DataContainerId} ({Partitions?.Length??0} partitions)";
    }
}
