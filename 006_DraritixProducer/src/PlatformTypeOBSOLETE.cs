/*
 * A single-member enum whose only value, Database, is also its default.
 */
namespace Draritix.Producer;

public enum PlatformTypeOBSOLETE
{
    Database
}
