/*
 * Holds one deployment component's name, manufacturer, version text and release-note settings, and
 * derives a prerelease label, a display name and an HTML file name from them. The derived
 * properties are recomputed from the current property values on every read, so changing a flag or
 * name changes their next result. Both release-note names use the same fallback from
 * NameInReleaseNotes to Name.
 */
using System;
using System.Text;

using Draritix.Deploy.Semver;

namespace Draritix.Deploy.Specification
{
  /// <summary>
  /// Deployment component.
  /// </summary>
  public class Component
  {
    public string Name
    {
      get; set;
    }

    public string Manufacturer
    {
      get; set;
    }

    /// <summary>
    /// Flag indicating the component is included in the release notes.
    /// </summary>
    public bool IncludeInReleaseNotes
    {
      get; set;
    }

    /// <summary>
    /// Flag indicating a hyperlink is included in the release notes for this component.
    /// </summary>
    public bool IncludeHyperlinkInReleaseNotes
    {
      get; set;
    }

    /// <summary>
    /// Flag indicating the versino is included in the release notes.
    /// </summary>
    public bool IncludeVersionInReleaseNotes
    {
      get; set;
    }

    /// <summary>
    /// Name of in the release notes, if other than <c>Name</c>.
    /// </summary>
    public string NameInReleaseNotes
    {
      get; set;
    }

    /// <summary>
    /// Number indicating the relative order in the release notes.
    /// </summary>
    public string OrderInReleaseNotes
    {
      get;
      set;
    }

    /// <summary>
    /// Version.
    /// </summary>
    public string Version
    {
      get;
      set;
    }

    public string State
    {
      get
      {
        // A null Version returns null before parsing; a null parse result also gives null,
        // otherwise the parsed version's Prerelease part is returned.
        if(Version == null)
        {
          return null;
        }

        var version = SemVersion.Parse(Version, false);

        if (version == null)
        {
          return null;
        }

        return version.Prerelease;
      }
    }

    public string HtmlFileNameForReleaseNotes
    {
      get
      {
        // Both flags must be set; the hyperlink flag alone still yields null.
        if (IncludeInReleaseNotes && IncludeHyperlinkInReleaseNotes)
        {
          var proposedName = new StringBuilder(64);

          // An empty or null NameInReleaseNotes falls back to Name.
          var nameInReleaseNotes =
            !String.IsNullOrEmpty(NameInReleaseNotes) ?
              NameInReleaseNotes :
              Name;

          // Lowercases and turns spaces and dots into hyphens, while the version appended later
          // keeps its dots. With Name "My App.Core", Version "1.2.0" and the version flag set, the
          // result is "my-app-core-1.2.0.html". If both names are null, nothing is appended here,
          // leaving ".html" or "-1.2.0.html".
          proposedName
            .Append(nameInReleaseNotes?.ToLower()?.Replace(" ", "-")?.Replace(".", "-"));

          if (IncludeVersionInReleaseNotes)
          {
            proposedName.Append("-");
            proposedName.Append(Version);
          }

          proposedName.Append(".html");

          return proposedName.ToString();
        }

        return null;
      }
    }

    public string FullNameForReleaseNotes
    {
      get
      {
        // Unlike the file name, the display name keeps its original case and punctuation and joins
        // the version with a space, so the example above gives "My App.Core 1.2.0".
        if (IncludeInReleaseNotes)
        {
          var proposedName = new StringBuilder(64);

          if (!String.IsNullOrEmpty(NameInReleaseNotes))
          {
            proposedName.Append(NameInReleaseNotes);
          }
          else
          {
            proposedName.Append(Name);
          }

          if (IncludeVersionInReleaseNotes)
          {
            proposedName.Append(" ");
            proposedName.Append(Version);
          }

          return proposedName.ToString();
        }

        return null;
      }
    }

    public Component()
    {
    }

    /// <summary>
    /// Version is the second parameter, but every argument lands on its same-named property.
    /// </summary>
    public Component(string name, string version, string manufacturer, bool includeInReleaseNotes, bool includeHyperlinkInReleaseNotes, bool includeVersionInReleaseNotes, string nameInReleaseNotes, string orderInReleaseNotes)
    {
      Name = name;
      Manufacturer = manufacturer;
      IncludeInReleaseNotes = includeInReleaseNotes;
      IncludeVersionInReleaseNotes = includeVersionInReleaseNotes;
      IncludeHyperlinkInReleaseNotes = includeHyperlinkInReleaseNotes;
      NameInReleaseNotes = nameInReleaseNotes;
      OrderInReleaseNotes = orderInReleaseNotes;
      Version = version;
    }

    /// <summary>
    /// Copies all eight settable properties; the derived values need no copying because they are
    /// recomputed from these.
    /// </summary>
    public Component Clone()
    {
      return new Component
        {
          Name = Name,
          Manufacturer = Manufacturer,
          IncludeInReleaseNotes = IncludeInReleaseNotes,
          IncludeVersionInReleaseNotes = IncludeVersionInReleaseNotes,
          IncludeHyperlinkInReleaseNotes = IncludeHyperlinkInReleaseNotes,
          NameInReleaseNotes = NameInReleaseNotes,
          OrderInReleaseNotes = OrderInReleaseNotes,
          Version = Version
        };
    }

  }
}
