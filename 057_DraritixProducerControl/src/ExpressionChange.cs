using Draritix.Basics;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Class which describes an expression.
    /// </summary>
    public class ExpressionChange
    {
        string      id                   ;
        /// <summary>
        /// Readonly, unlike the other fields, although none of them is changed after construction.
        /// </summary>
        readonly string transactionLastUpdated;
        Point3d     point                ;
        string      commentRange         ;
        object      oldValue             ;
        iea_blocks_v    block;
        iea_fields_v    field;

        /// <summary>
        /// Initializer.
        /// </summary>
        public ExpressionChange()
        {
        }

        /// <summary>
        /// Initializer.
        /// </summary>
        /// <param name="owner">Glue to session, transaction, connection and statement.</param>
        /// <param name="executionOptions">Execution options for this statement execution.</param>
        public ExpressionChange(
            GlobalState        owner
          , ExecutionOptions   executionOptions
          , string id
          , string transactionLastUpdated
          , Point3d point      
          , string commentRange
          , object oldValue
          , iea_blocks_v block
          , iea_fields_v field
          )
        {
            // The owner and options arguments are accepted but not stored.
            this.id                    = id;
            this.transactionLastUpdated = transactionLastUpdated;
            this.point                 = point;
            this.commentRange          = commentRange;
            this.oldValue              = oldValue;
            this.block                 = block;
            this.field                 = field;
        }

        /// <summary>
        /// Unique key for the cell with the expression.
        /// </summary>
        public string Id
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// The date/time of the transaction when the expression was placed.
        /// </summary>
        public string TransactionLastUpdated
        {
            get
            {
                return transactionLastUpdated;
            }
        }

        /// <summary>
        /// The point of the Excel cell.
        /// </summary>
        public Point3d Point
        {
            get
            {
                return point;
            }
        }

        /// <summary>
        /// The comment range of the cell.
        /// </summary>
        public string CommentRange
        {
            get
            {
                return commentRange;
            }
        }

        /// <summary>
        /// The value of the cell.
        /// </summary>
        public object OldValue
        {
            get
            {
                return oldValue;
            }
        }

        /// <summary>
        /// The block of the cell.
        /// </summary>
        public iea_blocks_v Block
        {
            get
            {
                return block;
            }
        }

        /// <summary>
        /// The field of the cell.
        /// </summary>
        public iea_fields_v Field
        {
            get
            {
                return field;
            }
        }
    }
}
