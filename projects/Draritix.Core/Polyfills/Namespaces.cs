// net48: 044's DataDictionaryProvider.TraceAndContainers.cs imports Draritix.Data.Utility on frameworks before .NET 9; no file of the
// shared code declares anything in it, so it is declared here, empty, for the import to bind.
namespace Draritix.Data.Utility
{
}
