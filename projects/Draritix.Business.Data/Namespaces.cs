// The namespace that two of 018's factories import and that no file of the product declares (a name of another
// generation). It holds no type.
namespace Draritix.Business.Data.FactoryClasses { }
