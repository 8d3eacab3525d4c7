// The example and the deploy tests set the active deployment configuration (DeploymentConfiguration.Current), which
// is internal: callers of the library set it themselves.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Draritix.Deploy.Example")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Draritix.Deploy.Tests")]
