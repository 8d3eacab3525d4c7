/*
 * Holds the column numbers of an Order token and renders them as text: for example, [1, 3] gives
 * "Order[1, 3]".
 */
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Data.Tools.TdsLib.Tokens.Order
{
    public class OrderToken : Token
    {
        public override TokenType Type => TokenType.Order;

        private readonly List<ushort> _columnNumbers;

        /// <summary>
        /// Returns the same list that was passed to the constructor, so later changes the caller
        /// makes to it show through here.
        /// </summary>
        public List<ushort> ColumnNumbers => _columnNumbers;

        public OrderToken(List<ushort> columnNumbers)
        {
            _columnNumbers = columnNumbers;
        }

        public override string ToString()
        {
            return $"Order[{string.Join(", ", ColumnNumbers.Select(c => c.ToString()))}]";
        }
    }
}
