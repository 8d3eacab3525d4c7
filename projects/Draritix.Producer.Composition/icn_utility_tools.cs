// icn_utility_tools, in no file of 054: the repository's version numbers that Utility's conversion (RepositoryConverteer)
// steps through, written from its callers. version_to_vN marks a repository still in the format before N, so the first
// format (version_v1) is the one that goes to version 2; version_unknown is a document with no version; version_current is
// the version that ReadAndInitializeModel reads as current.
namespace Draritix.Producer.Composition
{
  public enum icn_utility_tools : long
  {
    version_unknown = 0,
    version_v1 = 1,
    version_to_v2 = version_v1,
    version_to_v3 = 2,
    version_to_v4 = 3,
    version_to_v5 = 4,
    version_to_v6 = 5,
    version_to_v7 = 6,
    version_to_v8 = 7,
    version_current = 20130614,
  }
}
