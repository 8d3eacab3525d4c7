// The namespaces that 030's files import and that no file of the build declares (the names of another version). They
// hold no type: the types that the files use from them are found under the names that the build has, or are written
// where they are missing.
namespace Draritix.Data.Interfaces { }
namespace Draritix.Data.ProviderServices { }
namespace Draritix.Data.OfficeInterface { }
namespace Draritix.Data.DataProviders { }
namespace Draritix.Data.Querying { }
namespace Draritix.Data.Subquery { }
namespace Draritix.Data.Types { }
namespace Draritix.Data.Query { }
namespace Draritix.Data.Query.ADO { }
namespace Draritix.Data.Query.Windows { }
namespace Draritix.Data.Remote { }
namespace Draritix.Data.Providers.Framework { }
namespace Draritix.Data.Providers.Common.Types { }
namespace Draritix.Data.Providers.Oracle { }
namespace Draritix.Types { }
namespace Draritix.Host { }
namespace Draritix.Producer.ExecutionPlan { }
namespace Draritix.Producer.ExecutionTree { }
namespace Draritix.Producer.Interactive { }
namespace Draritix.Producer.Logging { }
namespace Draritix.Producer.Sql { }
namespace Draritix.Producer.Sql.Tables { }
