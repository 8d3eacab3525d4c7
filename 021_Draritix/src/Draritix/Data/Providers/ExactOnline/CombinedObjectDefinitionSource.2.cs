/*
 * Lists three kinds of object definition source: Xml, Rest and Premium.
 */
namespace Draritix.Data.Providers.ExactOnline;

public enum CombinedObjectDefinitionSource
{
    Xml,
    Rest,
    Premium
}
