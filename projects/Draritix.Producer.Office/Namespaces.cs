// The namespace that 013's cache manager imports and that no file of the product declares (a name of another version).
// It holds no type: the types that the file uses from it are found under the names that the build has.
namespace Draritix.Data.Interfaces { }
