using System;
using System.IO;
using System.Reflection;
namespace DRABEDEX
{
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {

        }
    }

	/// <summary>
	/// Resolves assemblies and resources from a packed copy embedded in this library. Initialize is
	/// empty; calling it only forces the static constructor to run.
	/// </summary>
	internal class EmbeddedAssemblyResolver
	{
		static EmbeddedAssemblyResolver()
		{
			// Both handlers are attached before the Assembly.Load below, so that load can itself
			// be served by ResolveAssembly.
			AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(EmbeddedAssemblyResolver.ResolveResource);
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(EmbeddedAssemblyResolver.ResolveAssembly);
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			EmbeddedAssemblyResolver.resourceAssembly = Assembly.Load(EmbeddedAssemblyResolver.GetResourceName(executingAssembly));
		}

		internal static void Initialize()
		{
		}

		private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string text = EmbeddedAssemblyResolver.GetResourceName(executingAssembly);
			// Requests whose name does not begin with the resource name return null, leaving them
			// to other handlers.
			if (!args.Name.StartsWith(text))
			{
				return null;
			}
			Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(text);
			byte[] array = TON.H(97L, manifestResourceStream);
			return Assembly.Load(array);
		}

		private static string GetResourceName(Assembly assembly)
		{
			string fullName = assembly.FullName;
			int num = fullName.IndexOf(',');
			if (num >= 0)
			{
				fullName = fullName.Substring(0, num);
			}
			return SGD.I(fullName, '&', '&');
		}

		private static Assembly ResolveResource(object sender, ResolveEventArgs args)
		{
			// While the static field is null, this returns null.
			if (EmbeddedAssemblyResolver.resourceAssembly == null)
			{
				return EmbeddedAssemblyResolver.resourceAssembly;
			}
			foreach (string text in EmbeddedAssemblyResolver.resourceAssembly.GetManifestResourceNames())
			{
				// Exact, case-sensitive match against the requested resource name.
				if (text.Equals(args.Name))
				{
					return EmbeddedAssemblyResolver.resourceAssembly;
				}
			}
			return null;
		}

		private static readonly Assembly resourceAssembly;
	}
}
