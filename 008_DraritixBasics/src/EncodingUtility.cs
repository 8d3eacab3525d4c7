/*
 * Shares one UTF-8 encoding that writes no byte order mark.
 */
using System.Text;

namespace Draritix.Basics;

public static class EncodingUtility
{
  public static readonly Encoding Utf8NoBom = new UTF8Encoding(false);
}
