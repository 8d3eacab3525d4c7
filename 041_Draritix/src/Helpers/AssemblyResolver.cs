/*
 * Lets the runtime find an assembly and resources that are embedded in this assembly. The static
 * constructor subscribes two AppDomain handlers, then loads an assembly by this assembly's simple
 * name into _embedded. AssemblyResolve answers requests whose name starts with that simple name by
 * loading the bytes of the manifest resource of the same name. ResourceResolve answers requests
 * for any resource name listed in _embedded.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;

using Draritix.Basics;

namespace Helpers
{
    /// <summary>
    ///    Functionaliteit voor het oplossen van bij compile-time in de resource-file opgenomen 3rd party assemblies.
    ///
    ///    Doel: het vereenvoudigen van het beheer van de 3rd party bibliotheken.
    /// </summary>
    internal class AssemblyResolver
   {
      private static readonly Assembly _embedded;

      static AssemblyResolver()
      {
         // The handlers are subscribed before the Assembly.Load below, so any resolve that load
         // triggers can already be served.
         AppDomain.CurrentDomain.ResourceResolve +=
            Current_ResourceResolve;

         AppDomain.CurrentDomain.AssemblyResolve +=
            CurrentDomain_AssemblyResolve;

         Assembly assemblyThisCode = Assembly.GetExecutingAssembly();

         string embeddedResourceName = GetEmbeddedResourceName(assemblyThisCode);

         // If this load throws, the static constructor fails, and every later use of
         // AssemblyResolver throws TypeInitializationException.
         _embedded = Assembly.Load(embeddedResourceName);
      }

      /// <summary>
      ///    Ensure this method is called from the executing code (hence internal) to trigger static constructor.
      /// </summary>
      internal static void Initialize()
      {
      }

      private static Assembly CurrentDomain_AssemblyResolve(Object sender, ResolveEventArgs args)
      {
         Assembly assemblyThisCode = Assembly.GetExecutingAssembly();

         string embeddedResourceName = GetEmbeddedResourceName(assemblyThisCode);

         if (args.Name.StartsWith(embeddedResourceName))
         {
            Stream manifestResourceStream =
               assemblyThisCode.GetManifestResourceStream(embeddedResourceName);

            byte[] assemblyBytes = manifestResourceStream.FromStreamToByteArray(0);
            Assembly assemblyLoaded = Assembly.Load(assemblyBytes);

            return assemblyLoaded;
         }

         return null;
      }

      private static string GetEmbeddedResourceName(Assembly assemblyThisCode)
      {
         string assemblyName = assemblyThisCode.FullName;
         Int32 firstCommaIdx = assemblyName.IndexOf(',');

         if (firstCommaIdx >= 0)
         {
            assemblyName = assemblyName.Substring(0, firstCommaIdx);
         }

         return assemblyName.Replace('&', '&');
      }

      private static Assembly Current_ResourceResolve(Object sender, ResolveEventArgs e)
      {
         // With no embedded assembly there is nothing to search, so null is returned.
         if (_embedded == null) return _embedded;

         foreach (string resource in _embedded.GetManifestResourceNames())
         {
            // An exact, case-sensitive match of the requested name against the embedded manifest
            // resource names.
            if (resource == e.Name)
            {
               return _embedded;
            }
         }

         return null;
      }
   }
}
