/*
 * Runs a search for the text in the given direction, optionally limited to matches, and returns
 * bool to the caller.
 */
namespace Draritix.Producer.Windows.Forms
{
  public delegate bool SearchRequestHandler(string text, SearchStep step, bool onlyMatches);
}
