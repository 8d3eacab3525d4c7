/*
 * Describes one table's fields and settings as a single shared object, reached through Current.
 * The table's text settings come from EmbeddedStringReader and its insert, update and delete
 * permissions from EmbeddedDataReader, read again on every access. Each named field property reads
 * a key string and looks it up in the collection's own dictionary of EntityField values. PK, NK
 * and FreeFields return values held in private fields. Audit, label, icon and free-column-type
 * properties return null, so callers must handle a missing field there.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Draritix.Data;
using Accessors;

namespace Draritix.Producer.Data
{
  public class FenladexTablesPhysicalRFields : EntityFieldCollection
  {
      /// <summary>
      /// Returned by PK; nothing in this class assigns it, so it stays null unless it is set
      /// elsewhere.
      /// </summary>
      private EntityField pk;
      /// <summary>
      /// Returned as this same list object by NK, so a caller that adds to or removes from that
      /// list changes what every later caller sees.
      /// </summary>
      private List<EntityField> _nk;
      /// <summary>
      /// Shared with callers through FreeFields in the same way as _nk: the list object itself is
      /// handed out, not a copy.
      /// </summary>
      private List<EntityField> _freeFields;
      /// <summary>
      /// Holds the one instance that Current creates and then hands back on every later access.
      /// </summary>
      private static FenladexTablesPhysicalRFields current;
      /// <summary>
      /// Stays null until something calls the protected setter of DefaultSelectFields.
      /// </summary>
      private ReadOnlyCollection<EntityField> defaultSelectFields;

      /// <summary>
      /// The constructor is private, so Current is the only way to obtain an instance.
      /// </summary>
      private FenladexTablesPhysicalRFields()
      {
      }

      /// <summary>
      /// Gives the single shared instance, creating it on first access.
      /// </summary>
      public static FenladexTablesPhysicalRFields Current
      {
          get
          {
              // The first call finds null and builds the instance; later calls skip creation and
              // return that same object.
              if (current == null)
                  current = new FenladexTablesPhysicalRFields();
              return current;
          }
      }

      /// <summary>
      /// Reads its text again on every access; nothing here caches the value.
      /// </summary>
      public override string ApplicationPrefix
      {
          get
          {
              return EmbeddedStringReader.ReadString(577571);
          }
      }

      /// <summary>
      /// Any nonzero value read from the embedded data means inserts are allowed, and zero means
      /// they are not; CanUpdate and CanDelete follow the same rule with their own arguments.
      /// </summary>
      public override bool CanInsert
      {
          get
          {
              return EmbeddedDataReader.ReadInt32(155144) != 0;
          }
      }

      public override bool CanUpdate
      {
          get
          {
              return EmbeddedDataReader.ReadInt32(155148) != 0;
          }
      }

      public override bool CanDelete
      {
          get
          {
              return EmbeddedDataReader.ReadInt32(155152) != 0;
          }
      }

      /// <summary>
      /// Reads through Current rather than this, but because the constructor is private the two are
      /// the same object.
      /// </summary>
      public override EntityField PK
      {
          get
          {
              return FenladexTablesPhysicalRFields.Current.pk;
          }
      }

      /// <summary>
      /// Goes through the code property, so each access does a key lookup. If that key is absent
      /// from the dictionary, the Dictionary indexer throws KeyNotFoundException instead of
      /// returning null.
      /// </summary>
      public override EntityField NaturalKeyField
      {
          get
          {
              return FenladexTablesPhysicalRFields.Current.code;
          }
      }

      /// <summary>
      /// No label field is defined for this table, so this returns null; IconField below behaves
      /// the same way.
      /// </summary>
      public override EntityField LabelField
      {
          get
          {
              return (EntityField)null;
          }
      }

      public override EntityField IconField
      {
          get
          {
              return (EntityField)null;
          }
      }

      /// <summary>
      /// Returns the list held in _nk directly, so a null there reaches the caller as null.
      /// </summary>
      public override List<EntityField> NK
      {
          get
          {
              return FenladexTablesPhysicalRFields.Current._nk;
          }
      }

      public override List<EntityField> FreeFields
      {
          get
          {
              return FenladexTablesPhysicalRFields.Current._freeFields;
          }
      }

      /// <summary>
      /// All the creation and last-update audit properties from here on return null, so code that
      /// writes audit values must check each one before use.
      /// </summary>
      public override EntityField AuditDateCreated
      {
          get
          {
              return (EntityField)null;
          }
      }

      public override EntityField AuditCreatedIn
      {
          get
          {
              return (EntityField)null;
          }
      }

      public override EntityField AuditCreatedBy
      {
          get
          {
              return (EntityField)null;
          }
      }

      public override EntityField AuditTransactionCreated
      {
          get
          {
              return (EntityField)null;
          }
      }

      public override EntityField AuditSessionCreated
      {
          get
          {
              return (EntityField)null;
          }
      }

      public override EntityField AuditDateLastUpdated
      {
          get
          {
              return (EntityField)null;
          }
      }

      public override EntityField AuditLastUpdatedIn
      {
          get
          {
              return (EntityField)null;
          }
      }

      public override EntityField AuditLastUpdatedBy
      {
          get
          {
              return (EntityField)null;
          }
      }

      public override EntityField AuditTransactionLastUpdated
      {
          get
          {
              return (EntityField)null;
          }
      }

      public override EntityField AuditSessionLastUpdated
      {
          get
          {
              return (EntityField)null;
          }
      }

      /// <summary>
      /// The interface audit dates are also absent and return null.
      /// </summary>
      public override EntityField AuditDateInterfaceCreated
      {
          get
          {
              return (EntityField)null;
          }
      }

      public override EntityField AuditDateInterfaceLastUpdated
      {
          get
          {
              return (EntityField)null;
          }
      }

      /// <summary>
      /// Returns null even though FreeColumnPrefix below returns a string, so code that relies on a
      /// free-column type field must not assume the two are set together.
      /// </summary>
      public override EntityField FreeColumnType
      {
          get
          {
              return (EntityField)null;
          }
      }

      public override string FreeColumnPrefix
      {
          get
          {
              return EmbeddedStringReader.ReadString(712956);
          }
      }

      /// <summary>
      /// The original-system group and reference fields are absent as well and return null.
      /// </summary>
      public override EntityField AuditOrigSystemGroup
      {
          get
          {
              return (EntityField)null;
          }
      }

      public override EntityField AuditOrigSystemReference
      {
          get
          {
              return (EntityField)null;
          }
      }

      /// <summary>
      /// TableName, TableShortKey and TimeTravelTableName each read a separate string on every
      /// access; nothing ties their values together in this class.
      /// </summary>
      public override string TableName
      {
          get
          {
              return EmbeddedStringReader.ReadString(7962);
          }
      }

      public override string TableShortKey
      {
          get
          {
              return EmbeddedStringReader.ReadString(712981);
          }
      }

      public override string TimeTravelTableName
      {
          get
          {
              return EmbeddedStringReader.ReadString(712992);
          }
      }

      /// <summary>
      /// The getter returns whatever the setter last stored, or null before any set. Only this
      /// class or a derived class can call the protected setter.
      /// </summary>
      public override ReadOnlyCollection<EntityField> DefaultSelectFields
      {
          get
          {
              return this.defaultSelectFields;
          }
          // Stores the collection reference as given, with no null check.
          protected set
          {
              this.defaultSelectFields = value;
          }
      }

      /// <summary>
      /// Documentation, Example and the two labels are plain text read on each access, like the
      /// other string settings above.
      /// </summary>
      public override string Documentation
      {
          get
          {
              return EmbeddedStringReader.ReadString(713039);
          }
      }

      public override string Example
      {
          get
          {
              return EmbeddedStringReader.ReadString(190029);
          }
      }

      public override string LabelSingular
      {
          get
          {
              return EmbeddedStringReader.ReadString(271577);
          }
      }

      public override string LabelPlural
      {
          get
          {
              return EmbeddedStringReader.ReadString(271630);
          }
      }

      /// <summary>
      /// Each field property from here down works the same way: it reads a key string, casts
      /// Current to Dictionary&lt;string, EntityField&gt; and indexes it. Nothing is cached, so
      /// every access repeats the read and the lookup.
      /// </summary>
      public EntityField blocks_sum
      {
          get
          {
              // The cast works only because the collection itself is this dictionary type; the
              // indexer throws KeyNotFoundException if the key read here is not among its entries.
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713299)];
          }
      }

      public EntityField bytes
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713320)];
          }
      }

      public EntityField bytes_allocated
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713331)];
          }
      }

      /// <summary>
      /// NaturalKeyField returns this property, so a change to the key read here also changes the
      /// natural key the collection reports.
      /// </summary>
      public EntityField code
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(578113)];
          }
      }

      public EntityField comments
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713362)];
          }
      }

      /// <summary>
      /// This is looked up by key like the others and is not the value of PK, which comes from the
      /// pk field instead.
      /// </summary>
      public EntityField id
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(578447)];
          }
      }

      public EntityField index_blocks_max
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713379)];
          }
      }

      public EntityField index_blocks_min
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713412)];
          }
      }

      public EntityField index_blocks_sum
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713445)];
          }
      }

      public EntityField index_bytes_sum
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713478)];
          }
      }

      public EntityField index_cnt
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713509)];
          }
      }

      public EntityField index_last_analyzed_max
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713528)];
          }
      }

      public EntityField index_last_analyzed_min
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713575)];
          }
      }

      public EntityField index_num_rows_max
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713622)];
          }
      }

      public EntityField index_num_rows_min
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713659)];
          }
      }

      public EntityField lob_blocks
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713696)];
          }
      }

      public EntityField lob_bytes
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713717)];
          }
      }

      public EntityField owner
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713736)];
          }
      }

      /// <summary>
      /// The key argument here comes from a lower range than its neighbours, but the lookup follows
      /// the same rule: a missing key throws rather than returning null.
      /// </summary>
      public EntityField ownerHash
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(652661)];
          }
      }

      public EntityField table_avg_row_len
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713747)];
          }
      }

      public EntityField table_avg_space
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713782)];
          }
      }

      public EntityField table_blocks
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713813)];
          }
      }

      public EntityField table_blocks_allocated
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713838)];
          }
      }

      public EntityField table_bytes
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713883)];
          }
      }

      public EntityField table_bytes_allocated
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713906)];
          }
      }

      public EntityField table_chain_cnt
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713949)];
          }
      }

      /// <summary>
      /// Gives a field entry named for the table definition; it is a dictionary lookup like the
      /// rest and not the Documentation text.
      /// </summary>
      public EntityField table_definition
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(713980)];
          }
      }

      public EntityField table_empty_blocks
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(714013)];
          }
      }

      /// <summary>
      /// Likewise a dictionary lookup, separate from the Example string property above.
      /// </summary>
      public EntityField table_example
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(714050)];
          }
      }

      public EntityField table_last_analyzed
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(714077)];
          }
      }

      public EntityField table_name
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(714116)];
          }
      }

      public EntityField table_num_rows
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(714137)];
          }
      }

      public EntityField table_short
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(714166)];
          }
      }

      /// <summary>
      /// The last field accessor, built the same way; adding a new field means adding another
      /// property of this shape with its own key.
      /// </summary>
      public EntityField table_tablespace_name
      {
          get
          {
              return ((Dictionary<string, EntityField>)FenladexTablesPhysicalRFields.Current)[EmbeddedStringReader.ReadString(714189)];
          }
      }
  }
}
