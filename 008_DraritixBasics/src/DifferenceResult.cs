/*
 * Stores a Levenshtein distance, lengths and counts, plus edit blocks that ToString joins with
 * commas via AppendSeparated.
 */
using System.Collections.Generic;
using System.Text;

namespace Draritix.Basics
{
	public class DifferenceResult
	{
		public int LeftLength;
		public int DeleteCharCount;
		public int RightLength;
		public int InsertCharCount;
		
		public override string ToString()
		{
			// The capacity of two characters per unit of distance is only a starting size.
			var resultString = new StringBuilder(2* LevenshteinDistance);

			foreach (var edit in edits)
			{
				resultString.AppendSeparated(edit.ToStringShort(), ",");
			}

			return resultString.ToString();
		}

		public int LevenshteinDistance;
		public IList<EditBlock> edits = new List<EditBlock>();
	}
}
