using System.Collections.Generic;
using System.Windows.Forms;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  public partial class Studio
  {
    /// <summary>
    /// What a node of the Studio's object tree holds in
    /// its Tag: the object it shows, what fetches its content, the user's rights on it, and the content
    /// controls once they are loaded. An entity that is edited in the property grid keeps its unchanged
    /// copy in <see cref="revertItem"/> until it is saved or reverted.
    /// </summary>
    public class DisplayCache
    {
      /// <summary>
      /// The unchanged copy of an edited entity; null while nothing is edited.
      /// </summary>
      public IEntity revertItem;

      public DisplayCache(object tag)
        : this(tag, null)
      {
      }

      public DisplayCache(object tag, object fetchTag)
      {
        Tag      = tag;
        FetchTag = fetchTag;
      }

      /// <summary>
      /// The object the node shows: an entity, a collection, a folder's tag or a source text.
      /// </summary>
      public object Tag { get; set; }

      /// <summary>
      /// What the node's content is fetched with (the collection's relation or the folder's tag).
      /// </summary>
      public object FetchTag { get; set; }

      public string NodeName { get; set; }

      public bool ViewAllowed { get; set; }

      public bool EditAllowed { get; set; }

      /// <summary>
      /// True once the content controls are made (or the source is read).
      /// </summary>
      public bool IsLoaded { get; set; }

      public Control ContentControl { get; set; }

      public Control SecundaryContentControl { get; set; }
    }

    /// <summary>
    /// One hop of a go-to-definition path: from the selected entity's source field to the node
    /// under the destination fetch tag whose entity holds the same value in the destination field.
    /// </summary>
    public class GotoDef
    {
      public string srcFT;
      public string lookup;
      public string destFT;
      public EntityField srcField;
      public EntityField destField;

      public GotoDef(string srcFT, string lookup, string destFT, EntityField srcField, EntityField destField)
      {
        this.srcFT     = srcFT;
        this.lookup    = lookup;
        this.destFT    = destFT;
        this.srcField  = srcField;
        this.destField = destField;
      }

      public string DestFT => destFT;
    }

    /// <summary>
    /// The go-to-definition paths of the object tree: for each source fetch tag, the hops to follow
    /// under each lookup key, in the order they were added.
    /// </summary>
    public class GotoDefinitions
    {
      private readonly Dictionary<string, Dictionary<object, List<GotoDef>>> destinations = new Dictionary<string, Dictionary<object, List<GotoDef>>>();

      public void AddDestination(string srcFT, string lookup, string destFT, EntityField srcField, EntityField destField)
      {
        if (!destinations.TryGetValue(srcFT, out Dictionary<object, List<GotoDef>> paths))
        {
          paths = new Dictionary<object, List<GotoDef>>();
          destinations.Add(srcFT, paths);
        }

        if (!paths.TryGetValue(lookup, out List<GotoDef> path))
        {
          path = new List<GotoDef>();
          paths.Add(lookup, path);
        }

        path.Add(new GotoDef(srcFT, lookup, destFT, srcField, destField));
      }

      /// <summary>
      /// The paths from a source fetch tag by lookup key; null when none starts there.
      /// </summary>
      public Dictionary<object, List<GotoDef>> GetDestinationPath(string srcFT)
      {
        destinations.TryGetValue(srcFT, out Dictionary<object, List<GotoDef>> paths);
        return paths;
      }
    }
  }
}
