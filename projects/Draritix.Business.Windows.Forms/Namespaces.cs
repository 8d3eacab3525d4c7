// The namespaces that 035's files import and that no file of the product declares (the names of another version).
// They hold no type: the types that the files use from them are found under the names that the build has.
namespace Draritix.Producer.Type { }
namespace Draritix.Producer.Exceptions { }
namespace Draritix.Producer.EnvironmentInformation { }
namespace Draritix.Producer.Windows.Forms.Esp { }
namespace Draritix.Producer.Windows.Forms.Dialogs { }
namespace Draritix.Producer.Windows.Forms.Dialogs.Results { }
namespace Draritix.Business.Data.Provider { }
namespace Draritix.Business.Application { }
namespace Draritix.Scripting { }
namespace Infragistics.Shared { }
