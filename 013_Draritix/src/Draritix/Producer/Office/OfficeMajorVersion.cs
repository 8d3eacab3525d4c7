/*
 * Maps Office release names to integer major version constants.
 */
namespace Draritix.Producer.Office;
public class OfficeMajorVersion
{
  public const int Office2007 = 12;

  public const int Office2010 = 14;

  public const int Office2013 = 15;

  public const int Office2016 = 16;
}
