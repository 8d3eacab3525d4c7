/*
 * Bundles the state of one block's processing into a single object. It holds progress counters for
 * the whole run and for the current block, a worksheet row position, the result set, string-keyed
 * field and cube lookups, and a bag of expression changes. The constructor copies each argument
 * into its matching private field.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Control
{
    internal class AsyncState
    {
        /// <summary>
        /// Each argument is stored as-is. The dictionaries, list and bag are therefore shared by
        /// reference with the caller, so changes made through the caller's references show through
        /// this object too.
        /// </summary>
        public AsyncState
        (iea_blocks_v block_v
        , int rowBlockCounter
        , int columnBlockCounter
        , int worksheetRowInsertCounter0Based
        , ResultSet resultSet
        , decimal totalBlocksWork
        , int totalWorkDone
        , int currentBlockTotal
        , int currentBlockDone
        , Point3d originCurrentBlock
        , Dictionary<string, FieldDefinition> fieldMetadata
        , Dictionary<string, iea_fields_v> fieldDefinitions
        , Dictionary<string, Cube> cubes
        , Dictionary<string, iea_blocks_v> blockCubesDefinition
        , List<iea_fields_v> lastFitStackForDepth
        , Dictionary<string, Cube> currentBlockCubes
        , ConcurrentBag<ExpressionChange> expressionChanges
        , Cube blockControlCube
        )
        {
            Block_v = block_v;
            RowBlockCounter = rowBlockCounter;
            ColumnBlockCounter = columnBlockCounter;
            WorksheetRowInsertCounter0Based = worksheetRowInsertCounter0Based;
            ResultSet = resultSet;
            TotalBlocksWork = totalBlocksWork;
            TotalWorkDone = totalWorkDone;
            CurrentBlockTotal = currentBlockTotal;
            CurrentBlockDone = currentBlockDone;
            OriginCurrentBlock = originCurrentBlock;
            FieldMetadata = fieldMetadata;
            FieldDefinitions = fieldDefinitions;
            Cubes = cubes;
            BlockCubesDefinition = blockCubesDefinition;
            LastFitStackForDepth = lastFitStackForDepth;
            CurrentBlockCubes = currentBlockCubes;
            ExpressionChanges = expressionChanges;
            BlockControlCube = blockControlCube;
        }

        private iea_blocks_v Block_v;
        private int RowBlockCounter;
        private int ColumnBlockCounter;
        private int WorksheetRowInsertCounter0Based;
        private ResultSet ResultSet;
        private decimal TotalBlocksWork;
        private int TotalWorkDone;
        private int CurrentBlockTotal;
        private int CurrentBlockDone;
        private Point3d OriginCurrentBlock;
        private Dictionary<string, FieldDefinition> FieldMetadata;
        private Dictionary<string, iea_fields_v> FieldDefinitions;
        private Dictionary<string, Cube> Cubes;
        private Dictionary<string, iea_blocks_v> BlockCubesDefinition;
        private List<iea_fields_v> LastFitStackForDepth;
        private Dictionary<string, Cube> CurrentBlockCubes;
        /// <summary>
        /// ConcurrentBag lets several threads add items at once without outside locking, unlike the
        /// plain Dictionary and List fields around it.
        /// </summary>
        private ConcurrentBag<ExpressionChange> ExpressionChanges;
        private Cube BlockControlCube;
    }
}
