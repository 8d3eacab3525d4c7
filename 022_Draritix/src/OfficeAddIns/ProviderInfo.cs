/*
 * Describes one registered data provider. On each read, the three derived properties split its
 * assembly-qualified type name anew.
 */
using System.Linq;


namespace OfficeAddIns
{
    class ProviderInfo
    {
        public string Name { get; set; }

        public string InvariantName { get; set; }

        public string AssemblyQualifiedName { get; set; }

        public string TypeName
        {
            get
            {
                var parts = this.AssemblyQualifiedName?.Split(',').Select(n => n.Trim()).Where(n => !n.Contains("="))
                    .ToArray();

                if (parts == null || parts.Length < 2)
                {
                    return null;
                }

                return parts[0];
            }
        }

        public string AssemblyName
        {
            get
            {
                var parts = this.AssemblyQualifiedName?.Split(',').Select(n => n.Trim()).Where(n => !n.Contains("="))
                    .ToArray();

                // A lone part is taken as the assembly name, so "Lib" gives "Lib". A null
                // qualified name gives null.
                if (parts == null || parts.Length < 2)
                {
                    return parts?[0];
                }

                return parts[1];
            }
        }


        public string AssemblyDetails
        {
            get
            {
                var found = this.AssemblyQualifiedName?.Split(',').Select(n => n.Trim()).Where(n => !n.Contains("="))
                    .ToArray();

                if (found != null && found.Length >= 2)
                {
                    return string.Join(", ", this.AssemblyQualifiedName?.Split(',').Select(n => n.Trim()).Skip(1) ?? System.Array.Empty<string> ());
                }

                return this.AssemblyQualifiedName;
            }
        }
    }
}
