/*
 * Describes one leaf setting found by ConfigurationDeclarations. It keeps the setting's property,
 * colon-joined key, documentation, requirements, rendered defaults and secret flag. From these it
 * derives an environment variable name and the declared and required tests.
 */
using System.Reflection;

namespace Draritix.Basics;

public sealed class ConfigurationDeclaredSetting
{
    public ConfigurationDeclaredSetting(PropertyInfo property)
    {
        Property = property;
    }

    public string Key {
        get;
        set;
    } = string.Empty;

    public string EnvironmentVariable {
        get {
            // For example, "App:Db:Host" maps to "App__Db__Host".
            return Key.Replace(":", "__");
        }
    }

    public string ParentKey {
        get;
        set;
    } = string.Empty;

    public PropertyInfo Property {
        get;
    }

    public JsonDocumentationAttribute Documentation {
        get;
        set;
    }

    public IReadOnlyList<ConfigurationRequirementAttribute> Requirements {
        get;
        set;
    } = Array.Empty<ConfigurationRequirementAttribute>();

    public IReadOnlyList<string> Defaults {
        get;
        set;
    } = Array.Empty<string>();

    public bool IsSecret {
        get;
        set;
    }

    public bool IsDeclared {
        get {
            return Requirements.Count > 0 || Defaults.Count > 0;
        }
    }

    public bool IsRequired {
        get {
            // A setting counts as required only when some requirement sentence equals "must be
            // present", ignoring case and surrounding whitespace.
            return Requirements.Any(
                (requirement) => requirement.Sentence.Trim().Equals("must be present", StringComparison.OrdinalIgnoreCase));
        }
    }
}
