// The namespace that 062's data loader view model imports and that no file of the product declares (as in 062's
// project, Namespaces.cs). It holds no type.
namespace Draritix.Data.Windows { }
