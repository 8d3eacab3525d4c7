/*
 * Carries a difference result in public fields: an initially empty list of edit blocks and four
 * integer counts that start at zero.
 */
using System.Collections.Generic;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Result of difference calulation.
  /// </summary>
  public class DifferenceResult
  {
    public IList<EditBlock> edits = new List<EditBlock>();
    public int leftLength,
               deleteCount,
               rightLength,
               insertCount;
  }
}
