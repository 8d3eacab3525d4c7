/*
 * Three sources, Xml = 0, Rest = 1 and Premium = 2; Xml is the default.
 */
namespace Draritix.Data.Providers.ExactOnline;

public enum CombinedObjectDefinitionSource { Xml, Rest, Premium }
