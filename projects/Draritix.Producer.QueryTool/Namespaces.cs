// The namespace that 060's WPF start imports and that no file of the product declares (a name of another version). It
// holds no type.
namespace Draritix.Data.Interfaces { }
