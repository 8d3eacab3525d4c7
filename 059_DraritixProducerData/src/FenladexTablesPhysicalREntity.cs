using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity class for 'FenladexTablesPhysicalR'.
    /// </summary>
    public class FenladexTablesPhysicalREntity : EntityBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pointInTime">
        /// Point in time to retrieve the row for or null for the most recent row.
        /// </param>
        /// <param name="fields">
        /// Names of the fields in the row.
        /// </param>
        /// <param name="values">
        /// Values of the row, corresponding to the position in <paramref name="fields"/>.
        /// </param>
        public FenladexTablesPhysicalREntity( DateTime? pointInTime, List<FieldDefinition> fields, List<object> values ) : 
            base(DataContext.Current.FenladexTablesPhysicalRFactory, pointInTime, fields, values)
        {
        }

        /// <summary>
        /// Clones this entity.
        /// </summary>
        /// <returns>
        /// Clone of this entity, without reference to it.
        /// </returns>
        public FenladexTablesPhysicalREntity Clone()
        {
            // The cast relies on base.Clone producing an instance of the runtime type. A clone
            // made from this class is therefore typed as FenladexTablesPhysicalREntity, and callers
            // need no cast of their own. This method hides the base Clone rather than overriding
            // it. A call through an EntityBase reference still reaches the base version and gets
            // the base return type.
            return (FenladexTablesPhysicalREntity) base.Clone();
        }
        #region Member fields

        /// <summary>
        /// Sum of the number of blocks in a table and its indexes.
        /// </summary>
        public decimal? blocks_sum
        {
            get
            {
                // Every member goes through GetField with the descriptor from
                // FenladexTablesPhysicalRFields.Current. Renaming a property therefore leaves the
                // stored field untouched. Renaming the descriptor changes which column is read.
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.blocks_sum);
            }

            set
            {
                // The setter stores only this one field. It does not recompute blocks_sum from
                // table_blocks and index_blocks_sum. With 120 table blocks and 80 index blocks,
                // blocks_sum stays whatever was set, not 200, until it is assigned again.
                SetField(FenladexTablesPhysicalRFields.Current.blocks_sum, value);
            }
        }

        /// <summary>
        /// Size of the table in bytes.<br />
        /// Gegevens afkomstig van USER_SEGMENTS.
        /// </summary>
        public decimal? bytes
        {
            get
            {
                // bytes and table_bytes carry the same summary but are separate fields. Setting
                // one leaves the other unchanged.
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.bytes);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.bytes, value);
            }
        }

        /// <summary>
        /// Bytes allocated to the table.<br />
        /// Gegevens afkomstig van USER_SEGMENTS.
        /// </summary>
        public decimal? bytes_allocated
        {
            get
            {
                // Likewise kept apart from table_bytes_allocated. Each is stored under its own
                // descriptor.
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.bytes_allocated);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.bytes_allocated, value);
            }
        }

        /// <summary>
        /// Code van het element.<br />
        /// Code moet uniek zijn (insensitive), maar wordt alleen aangemaakt
        /// indien de deployment anders moeilijk wordt.
        /// </summary>
        public string code
        {
            get
            {
                return GetField<string>(FenladexTablesPhysicalRFields.Current.code);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.code, value);
            }
        }

        /// <summary>
        /// Commentaar van tabel.<br />
        /// Gegevens afkomstig van USER_TAB_COMMENTS.
        /// </summary>
        public string comments
        {
            get
            {
                return GetField<string>(FenladexTablesPhysicalRFields.Current.comments);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.comments, value);
            }
        }

        /// <summary>
        /// No summary is given for this key. It is read and written like any other nullable decimal
        /// column. Null means the row holds no value, and the setter does not reject it.
        /// </summary>
        public decimal? id
        {
            get
            {
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.id);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.id, value);
            }
        }

        /// <summary>
        /// Maximum number of blocks in the table's indexes.
        /// </summary>
        public decimal? index_blocks_max
        {
            get
            {
                // The setters here do not keep index_blocks_min at or below index_blocks_max.
                // Callers that assign one must keep the pair consistent themselves.
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.index_blocks_max);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.index_blocks_max, value);
            }
        }

        /// <summary>
        /// Minimum number of blocks in the table's indexes.
        /// </summary>
        public decimal? index_blocks_min
        {
            get
            {
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.index_blocks_min);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.index_blocks_min, value);
            }
        }

        /// <summary>
        /// Sum of the number of blocks in the table's indexes.
        /// </summary>
        public decimal? index_blocks_sum
        {
            get
            {
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.index_blocks_sum);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.index_blocks_sum, value);
            }
        }

        /// <summary>
        /// Sum of the number of bytes in the table's indexes.
        /// </summary>
        public decimal? index_bytes_sum
        {
            get
            {
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.index_bytes_sum);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.index_bytes_sum, value);
            }
        }

        /// <summary>
        /// Number of indexes on the table.
        /// </summary>
        public decimal? index_cnt
        {
            get
            {
                // A table without indexes may have 0 or null here. Nothing in this class enforces
                // that the other index_* figures are null when this count is 0.
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.index_cnt);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.index_cnt, value);
            }
        }

        /// <summary>
        /// Maximum date of index statistics analysis in the table's indexes.
        /// </summary>
        public DateTime? index_last_analyzed_max
        {
            get
            {
                // Paired with index_last_analyzed_min. Null appears when no index was analysed.
                // Callers comparing the two must handle either being null.
                return GetField<DateTime?>(FenladexTablesPhysicalRFields.Current.index_last_analyzed_max);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.index_last_analyzed_max, value);
            }
        }

        /// <summary>
        /// Minimum date of index statistics analysis in the table's indexes.
        /// </summary>
        public DateTime? index_last_analyzed_min
        {
            get
            {
                return GetField<DateTime?>(FenladexTablesPhysicalRFields.Current.index_last_analyzed_min);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.index_last_analyzed_min, value);
            }
        }

        /// <summary>
        /// Maximum number of rows in the table's indexes.
        /// </summary>
        public decimal? index_num_rows_max
        {
            get
            {
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.index_num_rows_max);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.index_num_rows_max, value);
            }
        }

        /// <summary>
        /// Minimum number of rows in the table's indexes.
        /// </summary>
        public decimal? index_num_rows_min
        {
            get
            {
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.index_num_rows_min);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.index_num_rows_min, value);
            }
        }

        /// <summary>
        /// Number of allocated Oracle blocks containing rows for this (view).<br />
        /// Gegevens afkomstig van USER_LOB_PARTITIONS.
        /// </summary>
        public decimal? lob_blocks
        {
            get
            {
                // Holds large-object blocks apart from table_blocks. A caller totalling storage
                // must add both explicitly.
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.lob_blocks);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.lob_blocks, value);
            }
        }

        /// <summary>
        /// Gegevens afkomstig van USER_LOB_PARTITIONS.
        /// </summary>
        public decimal? lob_bytes
        {
            get
            {
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.lob_bytes);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.lob_bytes, value);
            }
        }

        /// <summary>
        /// Oracle inlog-naam van de eigenaar van de tabel.<br />
        /// Veld OWNER van USER_TABLES.
        /// </summary>
        public string owner
        {
            get
            {
                return GetField<string>(FenladexTablesPhysicalRFields.Current.owner);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.owner, value);
            }
        }

        /// <summary>
        /// This member has no summary and sits beside owner. The setter does not derive it from
        /// owner, so the two can disagree if only one is assigned.
        /// </summary>
        public decimal? ownerHash
        {
            get
            {
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.ownerHash);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.ownerHash, value);
            }
        }

        /// <summary>
        /// Average row length, including row overhead.<br />
        /// Gegevens afkomstig van USER_TABLES.
        /// </summary>
        public decimal? table_avg_row_len
        {
            get
            {
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.table_avg_row_len);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.table_avg_row_len, value);
            }
        }

        /// <summary>
        /// Average available free space in each table block based on ANALYZE sampling.<br />
        /// Gegevens afkomstig van USER_TABLES.
        /// </summary>
        public decimal? table_avg_space
        {
            get
            {
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.table_avg_space);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.table_avg_space, value);
            }
        }

        /// <summary>
        /// Number of blocks below the high-water mark.<br />
        /// Gegevens afkomstig van USER_TABLES.
        /// </summary>
        public decimal? table_blocks
        {
            get
            {
                // table_empty_blocks is described as lying below the high-water mark counted here.
                // Nothing here checks that it does not exceed this value.
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.table_blocks);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.table_blocks, value);
            }
        }

        /// <summary>
        /// Number of blocks ever allocated to this table.<br />
        /// Gegevens afkomstig van USER_TABLES.
        /// </summary>
        public decimal? table_blocks_allocated
        {
            get
            {
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.table_blocks_allocated);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.table_blocks_allocated, value);
            }
        }

        /// <summary>
        /// Size of the table in bytes.<br />
        /// Gegevens afkomstig van USER_SEGMENTS.
        /// </summary>
        public decimal? table_bytes
        {
            get
            {
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.table_bytes);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.table_bytes, value);
            }
        }

        /// <summary>
        /// Bytes allocated to the table.<br />
        /// Gegevens afkomstig van USER_SEGMENTS.
        /// </summary>
        public decimal? table_bytes_allocated
        {
            get
            {
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.table_bytes_allocated);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.table_bytes_allocated, value);
            }
        }

        /// <summary>
        /// Number of rows that are chained to another block.<br />
        /// Gegevens afkomstig van USER_TABLES.
        /// </summary>
        public decimal? table_chain_cnt
        {
            get
            {
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.table_chain_cnt);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.table_chain_cnt, value);
            }
        }

        /// <summary>
        /// Definitie van tabel.
        /// </summary>
        public string table_definition
        {
            get
            {
                return GetField<string>(FenladexTablesPhysicalRFields.Current.table_definition);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.table_definition, value);
            }
        }

        /// <summary>
        /// Number of empty (never used) blocks below the high water in table.<br />
        /// Gegevens afkomstig van USER_TABLES.
        /// </summary>
        public decimal? table_empty_blocks
        {
            get
            {
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.table_empty_blocks);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.table_empty_blocks, value);
            }
        }

        /// <summary>
        /// Voorbeelden van de inhoud van de tabel.<br />
        /// Deze geven een indicatie van de aard van de data in de tabel.
        /// </summary>
        public string table_example
        {
            get
            {
                return GetField<string>(FenladexTablesPhysicalRFields.Current.table_example);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.table_example, value);
            }
        }

        /// <summary>
        /// Datum laatste stats-analyse voor deze tabel.<br />
        /// Gegevens afkomstig van USER_TABLES.
        /// </summary>
        public DateTime? table_last_analyzed
        {
            get
            {
                // Null here can stand for a table that was never analysed. Averages and row counts
                // read from the same row may then also be null.
                return GetField<DateTime?>(FenladexTablesPhysicalRFields.Current.table_last_analyzed);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.table_last_analyzed, value);
            }
        }

        /// <summary>
        /// Actuele naam van de tabel.<br />
        /// Tabel name in upper-case. Voor tabellen die eigendom zijn van de applicatie
        /// wordt deze afgeleid van het veld TBE_NAME. Bij een code &lt; 30 wordt deze
        /// afgeleid met APN_PREFIX en TBE_NAME. Bij een code &gt;= 30 geldt alleen de
        /// TBE_NAME. Het veld TBE_NAME dient dan derhalve conform Oracle
        /// naamgevingsconventies te worden opgesteld.
        /// </summary>
        public string table_name
        {
            get
            {
                // The naming rule in the summary is not applied by this setter. Whatever string is
                // assigned is stored as is, with no upper-casing or prefixing.
                return GetField<string>(FenladexTablesPhysicalRFields.Current.table_name);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.table_name, value);
            }
        }

        /// <summary>
        /// Aantal rijen in de tabel volgens de laatste berekening.<br />
        /// Gegevens afkomstig van USER_TABLES.
        /// </summary>
        public decimal? table_num_rows
        {
            get
            {
                return GetField<decimal?>(FenladexTablesPhysicalRFields.Current.table_num_rows);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.table_num_rows, value);
            }
        }

        /// <summary>
        /// Actuele maximaal 8 karakter verkorte naam van de tabel.<br />
        /// Tabel name in upper-case. Voor tabellen die eigendom zijn van de applicatie
        /// wordt deze afgeleid van het veld TBE_NAME. Bij een code &lt; 30 wordt deze
        /// afgeleid met APN_PREFIX en TBE_NAME. Bij een code &gt;= 30 geldt alleen de
        /// TBE_NAME. Het veld TBE_NAME dient dan derhalve conform Oracle
        /// naamgevingsconventies te worden opgesteld.
        /// </summary>
        public string table_short
        {
            get
            {
                // The 8-character limit from the summary is not checked here. Longer strings are
                // passed on to SetField unchanged.
                return GetField<string>(FenladexTablesPhysicalRFields.Current.table_short);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.table_short, value);
            }
        }

        /// <summary>
        /// Naam van de tablespace die de tabel bevat.<br />
        /// Gegevens afkomstig van USER_TABLES.
        /// </summary>
        public string table_tablespace_name
        {
            get
            {
                return GetField<string>(FenladexTablesPhysicalRFields.Current.table_tablespace_name);
            }

            set
            {
                SetField(FenladexTablesPhysicalRFields.Current.table_tablespace_name, value);
            }
        }
        #endregion
    } // class
} // namespace
