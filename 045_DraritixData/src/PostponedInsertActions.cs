/*
 * Postponed insert actions keyed by string, using the default case-sensitive ordinal comparison.
 */
using Draritix.Basics;

namespace Draritix.Data;

public class PostponedInsertActions : Dictionary<string, PostponedInsertAction>
{
}
