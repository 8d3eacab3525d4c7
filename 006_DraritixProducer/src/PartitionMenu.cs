/*
 * Builds a tree of menu nodes, independent of any UI platform, for choosing partitions of one or
 * more data providers, and works out the selection and label that follow from the user's choices.
 * Build groups partition infos by database segment and hands each one to BuildProviderGroup. That
 * method fills a node with optional All and Default entries, grouping submenus by owner company,
 * city, state and user-visible tag domain, and then the partitions themselves, either sorted flat
 * or bucketed by label prefix. After a click, FindCurrentPartitionInfo finds the matching
 * PartitionInfo and GetSelectionAfterChoice turns the clicked node into a new selection keyed by
 * partition code. GetLabel summarizes the selection across providers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
  /// <summary>
  /// Kinds of nodes in the partition context menu tree.
  /// </summary>
  public enum PartitionMenuNodeKind
  {
    /// <summary>
    /// Wrapper for one database segment; also the kind of the invisible root that Build creates and
    /// never returns.
    /// </summary>
    Group,
    /// <summary>
    /// Submenu for one provider, created only when Build sees more than one partition info, and
    /// hidden when the provider has no partitions.
    /// </summary>
    Provider,
    /// <summary>
    /// Leaf that carries a Partition and its checked state; the only kind GetSelectionAfterChoice
    /// treats as a single toggle.
    /// </summary>
    Partition,
    Submenu,
    /// <summary>
    /// Selects every partition leaf among its siblings, found through Parent.
    /// </summary>
    AddAll,
    All,
    Default,
    /// <summary>
    /// Placeholder created hidden and made visible only when the partition cap is reached.
    /// </summary>
    Truncated,
    /// <summary>
    /// Has no header; GetSelectionAfterChoice returns null for it, as it does for Group, Provider,
    /// Submenu and Truncated.
    /// </summary>
    Separator
  }

  /// <summary>
  /// Platform-independent node in the partition context menu tree.
  /// Built by <see cref="PartitionMenu.Build"/>.
  /// </summary>
  public sealed class PartitionMenuNode
  {
    private readonly PartitionMenuNodeKind kind;
    /// <summary>
    /// Null for Group nodes; FindCurrentPartitionInfo needs it on a clicked node to match the
    /// provider.
    /// </summary>
    private readonly PartitionInfo partitionInfo;
    private string header;
    private string toolTip;
    private bool isChecked;
    private bool isVisible;
    private string iconResourceName;
    private bool hasCredentialsOverlay;
    /// <summary>
    /// Set only on Partition leaves; AddAll and partition clicks read it, and other kinds leave it
    /// null.
    /// </summary>
    private Partition partition;
    /// <summary>
    /// Null for nodes that were never passed to Add; the top-level nodes Build returns have the
    /// invisible root as parent.
    /// </summary>
    private PartitionMenuNode parent;

    /// <summary>
    /// The order in which nodes are added is the display order.
    /// </summary>
    private readonly List<PartitionMenuNode> children
      = new List<PartitionMenuNode>();

    public PartitionMenuNode(PartitionMenuNodeKind kind,
      PartitionInfo partitionInfo)
    {
      this.kind = kind;
      this.partitionInfo = partitionInfo;
      // Nodes start visible; only Truncated and Provider nodes change this during building.
      isVisible = true;
    }

    public PartitionMenuNodeKind Kind
    {
      get { return kind; }
    }

    public PartitionInfo PartitionInfo
    {
      get { return partitionInfo; }
    }

    public string Header
    {
      get { return header; }
      set { header = value; }
    }

    public string ToolTip
    {
      get { return toolTip; }
      set { toolTip = value; }
    }

    public bool IsChecked
    {
      get { return isChecked; }
      set { isChecked = value; }
    }

    public bool IsVisible
    {
      get { return isVisible; }
      set { isVisible = value; }
    }

    /// <summary>
    /// Icon resource name.
    /// </summary>
    public string IconResourceName
    {
      get { return iconResourceName; }
      set { iconResourceName = value; }
    }

    /// <summary>
    /// Whether a credentials overlay icon is drawn over the base icon.
    /// </summary>
    public bool HasCredentialsOverlay
    {
      get { return hasCredentialsOverlay; }
      set { hasCredentialsOverlay = value; }
    }

    public Partition Partition
    {
      get { return partition; }
      set { partition = value; }
    }

    public PartitionMenuNode Parent
    {
      get { return parent; }
      private set { parent = value; }
    }

    public List<PartitionMenuNode> Children
    {
      get { return children; }
    }

    /// <summary>
    /// Sets Parent before appending, which the AddAll handling depends on to find siblings; nodes
    /// appended straight through Children keep a null Parent. Returns the child so callers can add
    /// and keep a reference in one step.
    /// </summary>
    public PartitionMenuNode Add(PartitionMenuNode child)
    {
      child.Parent = this;
      Children.Add(child);
      return child;
    }
  }

  /// <summary>
  /// Platform-independent construction of the partition (tenant) selection menu.
  /// </summary>
  public static class PartitionMenu
  {
    /// <summary>
    /// Partition count at which a provider switches from a flat sorted list to prefix buckets; also
    /// the target maximum number of buckets.
    /// </summary>
    private const int THRESHOLD_SUBMENU = 25;
    /// <summary>
    /// Cap on entries in the flat list, counting the Truncated, All and Default nodes as well as
    /// partitions.
    /// </summary>
    private const int MAXIMUM_SUBMENU_COUNT = 500;
    /// <summary>
    /// 50: the largest bucket size AddFlattedPartitions accepts.
    /// </summary>
    private const int MAXIMUM_SHOWN_AT_FIRST_LEVEL = THRESHOLD_SUBMENU * 2;
    /// <summary>
    /// Key for partition infos whose provider has no database segment; also used as a sentinel when
    /// comparing group keys.
    /// </summary>
    private const string NO_DATABASE_SEGMENT_KEY = "~";

    /// <summary>
    /// Builds the complete partition selection menu tree.
    /// 
    /// Returns the top-level nodes: one Group node per database segment when
    /// there are multiple database segments, otherwise the provider or
    /// partition nodes themselves.
    /// </summary>
    public static IReadOnlyList<PartitionMenuNode> Build(
      GlobalState owner, ExecutionOptions executionOptions,
      PartitionInfo[] partitionInfos)
    {
      // Invisible root; returning its Children gives callers only the real top-level nodes.
      PartitionMenuNode root = new PartitionMenuNode(
        PartitionMenuNodeKind.Group, null);

      // With null input the result is an empty list, not null.
      if (partitionInfos == null)
      {
        return root.Children;
      }

      // GetSegmentKey may fetch credentials once per partition info; GroupBy keeps groups in order
      // of first appearance.
      IGrouping<string, PartitionInfo>[] partitionInfoGroups
        = partitionInfos.GroupBy(p => GetSegmentKey(owner, executionOptions, p)).ToArray();

      // With a single segment, no Group wrapper is made, so provider or partition nodes sit
      // directly under the root.
      bool multipleDatabaseSegments = partitionInfoGroups.Length > 1;

      foreach (IGrouping<string, PartitionInfo> partitionInfoGroup
        in partitionInfoGroups)
      {
        PartitionMenuNode groupNode;

        if (multipleDatabaseSegments)
        {
          groupNode = root.Add(new PartitionMenuNode(
            PartitionMenuNodeKind.Group, null));

          if (partitionInfoGroup.Key == NO_DATABASE_SEGMENT_KEY)
          {
            groupNode.Header = DataContext.Current.Translations.fenladex_local;
            groupNode.IconResourceName = "data_container_local_16.png";
          }
          else
          {
            groupNode.Header = partitionInfoGroup.Key;
            groupNode.IconResourceName = "draritix_credentials_server_16.png";
          }
        }
        else
        {
          groupNode = null;
        }

        foreach (PartitionInfo partitionInfo in partitionInfoGroup)
        {
          // Based on the total number of infos, not on this group, so a segment holding one
          // provider still gets a Provider node when other segments exist: three infos in two
          // segments give three Provider nodes.
          bool multipleProviders = partitionInfos.Length > 1;
          BuildProviderGroup(owner, executionOptions, root, groupNode,
            partitionInfo, multipleProviders);
        }
      }

      return root.Children;
    }

    /// <summary>
    /// Returns the credentials' DatabaseSegment, or "~" when the provider is not a connection
    /// provider, has no credentials container, or has an empty segment.
    /// </summary>
    private static string GetSegmentKey(GlobalState owner,
      ExecutionOptions executionOptions, PartitionInfo partitionInfo)
    {
      IConnectionDataProvider connectionDataProvider
        = partitionInfo.Provider as IConnectionDataProvider;

      if (connectionDataProvider != null)
      {
        SerializableCredentialsDataContainer credentialsDataContainer
          = connectionDataProvider.GetCredentialsDataContainer(
            owner, executionOptions, null);

        if (credentialsDataContainer != null
          && !String.IsNullOrEmpty(credentialsDataContainer.DatabaseSegment))
        {
          return credentialsDataContainer.DatabaseSegment;
        }
      }

      return NO_DATABASE_SEGMENT_KEY;
    }

    /// <summary>
    /// menuNode is the invisible root and groupNode is the segment wrapper or null; entries go
    /// under a new Provider node, or else straight into groupNode or the root.
    /// </summary>
    private static void BuildProviderGroup(
      GlobalState owner, ExecutionOptions executionOptions,
      PartitionMenuNode menuNode, PartitionMenuNode groupNode,
      PartitionInfo partitionInfo, bool multipleProviders)
    {
      IDataProvider dataProvider = partitionInfo.Provider;

      PartitionMenuNode subMenuNode;

      if (multipleProviders)
      {
        subMenuNode = new PartitionMenuNode(
          PartitionMenuNodeKind.Provider, partitionInfo)
        {
          Header = GenericUIHelper.GetAccessibleProviderLabel(
            owner, executionOptions, dataProvider),
          IconResourceName = String.IsNullOrEmpty(
            dataProvider.IconResourceName16)
            ? "data_container_16.png"
            : dataProvider.IconResourceName16
        };

        // The credentials overlay is only worked out when there is no segment grouping; inside a
        // group it stays false.
        if (groupNode == null)
        {
          subMenuNode.HasCredentialsOverlay
            = dataProvider as IConnectionDataProvider != null
            && (dataProvider as IConnectionDataProvider)
              .GetCredentialsDataContainer(owner, executionOptions, null)
              != null;
        }

        (groupNode ?? menuNode).Add(subMenuNode);
      }
      else
      {
        subMenuNode = groupNode ?? menuNode;
      }

      // Counts nodes toward MAXIMUM_SUBMENU_COUNT, starting with the Truncated node, so special
      // entries reduce how many partitions fit.
      int everything = 0;

      // Added first, so when it is revealed it appears at the top of the list.
      PartitionMenuNode truncatedNode = subMenuNode.Add(
        new PartitionMenuNode(PartitionMenuNodeKind.Truncated, partitionInfo)
        {
          Header
            = DataContext.Current.Translations.fenladex_list_too_long_some_items_truncated,
          IsVisible = false
        });

      everything++;

      // Copied to a list because the partitions are enumerated many times and later sorted in
      // place.
      List<Partition> partitions = partitionInfo.Partitions.ToList();

      int numberOfPartitions = partitions.Count;

      bool specialsAdded = false;
      // All is only offered when there is more than one partition and the provider allows
      // selecting several.
      if (numberOfPartitions > 1 && dataProvider.SupportsMultipleSelectedPartitions)
      {
        subMenuNode.Add(new PartitionMenuNode(PartitionMenuNodeKind.All, partitionInfo)
        {
          Header = DataContext.Current.Translations.fenladex_all_par1.FormatSafe(
            numberOfPartitions)
        });

        everything++;
        specialsAdded = true;
      }

      // Default does not depend on multiple selection; its header joins the default codes and
      // shortens the text with "...", for example "a, b, c, d, e, f" becomes its first 15
      // characters with "..." appended.
      if (numberOfPartitions > 1
        && partitionInfo.DefaultPartitions != null
        && partitionInfo.DefaultPartitions.Length > 0)
      {
        subMenuNode.Add(new PartitionMenuNode(
          PartitionMenuNodeKind.Default, partitionInfo)
        {
          Header = DataContext.Current.Translations.fenladex_default_partition_label_par1.FormatSafe(
            StringifyFormat.JoinNull(", ", partitionInfo.DefaultPartitions)
              .Truncate(15, "..."))
        });

        everything++;
        specialsAdded = true;
      }

      // One separator closes the All/Default block only if either entry was added.
      if (specialsAdded)
      {
        subMenuNode.Add(new PartitionMenuNode(
          PartitionMenuNodeKind.Separator, partitionInfo));
      }

      int groupedPartitionAdded = 0;

      // Three fixed groupings, each pairing a property selector with a translated submenu title.
      var groupingSelectors = new[]
      {
        new { Selector = new System.Func<Partition, string>(
          g => g.OwnerCompanyName),
          Label = DataContext.Current.Translations.fenladex_owner_company },
        new { Selector = new System.Func<Partition, string>(
          y => y.CompanyCity),
          Label = DataContext.Current.Translations.fenladex_city },
        new { Selector = new System.Func<Partition, string>(
          ac => ac.CompanyState),
          Label = DataContext.Current.Translations.fenladex_state }
      };

      foreach (var groupingSelector in groupingSelectors)
      {
        System.Func<Partition, string> groupingSelectorDelegate
          = groupingSelector.Selector;

        string label = groupingSelector.Label;

        List<IGrouping<string, Partition>> groupedPartitions
          = partitions.GroupBy(groupingSelectorDelegate).ToList();

        // A grouping is offered only when the property splits the partitions into at least two
        // keys; a null value counts as its own key.
        if (groupedPartitions.Count > 1)
        {
          int groupAdded = AddGroupedPartitions(
            owner, executionOptions, subMenuNode, groupedPartitions,
            label, partitionInfo);

          if (groupAdded > 1)
          {
            groupedPartitionAdded += groupAdded;
          }
        }
      }

      if (groupedPartitionAdded > 0)
      {
        subMenuNode.Add(new PartitionMenuNode(
          PartitionMenuNodeKind.Separator, partitionInfo));
      }

      // Distinct domain codes of user-visible tags across all partitions, in order of first
      // appearance; partitions with null Tags are skipped.
      List<string> tagDomainCodes = partitions
        .Where(g => g.Tags != null)
        .SelectMany(t => t.Tags)
        .Where(tag => tag.UserVisible)
        .Select(tag => tag.DomainCode)
        .Distinct()
        .ToList();

      if (tagDomainCodes.Any())
      {
        foreach (string tagDomainCode in tagDomainCodes)
        {
          // For one domain, only partitions carrying a visible tag of it are included, and each is
          // grouped by the label of its first such tag. The submenu is titled with the raw domain
          // code.
          var groupedPartitionsForTag = partitions
            .Where(p => p.Tags != null && p.Tags.Any(tag => tag.UserVisible &&
              tag.DomainCode == tagDomainCode))
            .ToList()
            .GroupBy(p => p.Tags.First(tag =>
              tag.UserVisible && tag.DomainCode == tagDomainCode)
              .GetLabelWithinDomain(owner, executionOptions));

          AddGroupedPartitions(owner, executionOptions, subMenuNode,
            groupedPartitionsForTag, tagDomainCode, partitionInfo);
        }

        subMenuNode.Add(new PartitionMenuNode(
          PartitionMenuNodeKind.Separator, partitionInfo));
      }

      // At 25 or more partitions, AddFlattedPartitions buckets by label prefix; the
      // MAXIMUM_SUBMENU_COUNT check below applies only in the else branch.
      if (numberOfPartitions >= THRESHOLD_SUBMENU)
      {
        AddFlattedPartitions(owner, executionOptions, subMenuNode,
          partitions, partitionInfo);
      }
      else
      {
        // Ordinal culture rules of the default string comparer apply, and null labels sort first.
        partitions.Sort((am, an)
          => Comparer<string>.Default.Compare(am.Label, an.Label));

        foreach (Partition partition in partitions)
        {
          if (everything >= MAXIMUM_SUBMENU_COUNT)
          {
            truncatedNode.IsVisible = true;

            break;
          }

          subMenuNode.Add(GetMenuNode(owner, executionOptions,
            partition, partitionInfo));

          everything++;
        }
      }

      // Only a Provider node is hidden when empty; a Group wrapper or the root stays visible.
      if (subMenuNode.Kind == PartitionMenuNodeKind.Provider)
      {
        subMenuNode.IsVisible = numberOfPartitions != 0;
      }
    }

    private static PartitionMenuNode GetMenuNode(
      GlobalState owner, ExecutionOptions executionOptions,
      Partition partition, PartitionInfo partitionInfo)
    {
      // Checked state is read from the partition at build time, so the tree has to be rebuilt to
      // show later selection changes.
      return new PartitionMenuNode(PartitionMenuNodeKind.Partition, partitionInfo)
      {
        Header = partition.Label,
        ToolTip = partition.GetSuperTip(owner, executionOptions),
        Partition = partition,
        IsChecked = partition.GetIsSelected(owner, executionOptions)
      };
    }

    /// <summary>
    /// Tries label prefixes of length 1 to 10 until the bucket count is at most 25 and the largest
    /// bucket holds at most 50, or until a shorter length already gave at most 25 buckets and the
    /// current largest bucket is at most 50. Example: length 1 gives 3 buckets, the largest 120;
    /// length 2 gives 40 buckets, the largest 45, so it stops there with 40 buckets. If no length
    /// fits, the length-10 grouping is used.
    /// </summary>
    private static void AddFlattedPartitions(
      GlobalState owner, ExecutionOptions executionOptions,
      PartitionMenuNode menuNode, List<Partition> partitions,
      PartitionInfo partitionInfo)
    {
      bool done = false;
      int currentTruncationIndex = 1;
      bool previousMaximalCountWasBelowSibling = false;

      IEnumerable<IGrouping<string, Partition>> groupedPartitionsAtTruncation = null;

      while (!done && currentTruncationIndex <= 10)
      {
        // Loop-local copy: the GroupBy below is lazy and enumerated later, so capturing
        // currentTruncationIndex would group by its final value.
        int length = currentTruncationIndex;

        // Partitions with a null Label fall into one bucket keyed null, shown with the translated
        // no-value text.
        groupedPartitionsAtTruncation = partitions.GroupBy(
          k => k.Label?.Truncate(length, string.Empty));

        bool newMaximalCountIsBelowSibling
          = groupedPartitionsAtTruncation.Count()
            <= THRESHOLD_SUBMENU;

        // Max needs a non-empty sequence; callers reach this method only with at least 25
        // partitions.
        bool newMaximalCountIsGood
          = groupedPartitionsAtTruncation
            .Select(w => w.Count()).Max()
            <= MAXIMUM_SHOWN_AT_FIRST_LEVEL;

        if ((newMaximalCountIsBelowSibling && newMaximalCountIsGood)
          || (previousMaximalCountWasBelowSibling && newMaximalCountIsGood))
        {
          done = true;
        }
        else
        {
          currentTruncationIndex++;
        }

        // Once any tried length gives at most 25 buckets, the flag stays set for all longer
        // lengths.
        if (newMaximalCountIsBelowSibling)
        {
          previousMaximalCountWasBelowSibling = true;
        }
      }

      if (groupedPartitionsAtTruncation == null)
        return;

      foreach (IGrouping<string, Partition> grouping
        in groupedPartitionsAtTruncation)
      {
        List<Partition> partitionsInGroup = grouping.ToList();

        partitionsInGroup.Sort((x, y)
          => Comparer<string>.Default.Compare(x.Label, y.Label));

        // A bucket holding one partition is shown as a plain leaf, not a submenu.
        if (partitionsInGroup.Count == 1)
        {
          menuNode.Add(GetMenuNode(owner, executionOptions,
            partitionsInGroup[0], partitionInfo));
        }
        else
        {
          PartitionMenuNode groupMenuNode = menuNode.Add(
            new PartitionMenuNode(PartitionMenuNodeKind.Submenu, partitionInfo));

          int checkedItems = 0;

          foreach (Partition partition in partitionsInGroup)
          {
            PartitionMenuNode node = groupMenuNode.Add(
              GetMenuNode(owner, executionOptions, partition, partitionInfo));

            if (node.IsChecked)
            {
              checkedItems++;
            }
          }

          // The header is set after the children are added so that the checked count is known, for
          // example "Ab... 3 selected of 12".
          string groupLabel = grouping.Key
            ?? DataContext.Current.Translations.fenladex_no_value;

          if (checkedItems == 0)
          {
            groupMenuNode.Header = $"{groupLabel}... contains {partitionsInGroup.Count:N0}";
          }
          else if (checkedItems == partitionsInGroup.Count)
          {
            groupMenuNode.Header = $"{groupLabel}... all {partitionsInGroup.Count:N0}";
          }
          else
          {
            groupMenuNode.Header = $"{groupLabel}... {checkedItems:N0} selected of {partitionsInGroup.Count:N0}";
          }
        }
      }
    }

    /// <summary>
    /// Adds one Submenu titled groupLabel holding a sub-submenu per key, sorted by key, each with
    /// its partitions sorted by label. Returns 1 when the category was added and 0 when there were
    /// no groups.
    /// </summary>
    private static int AddGroupedPartitions(
      GlobalState owner, ExecutionOptions executionOptions,
      PartitionMenuNode menuNode,
      IEnumerable<IGrouping<string, Partition>> groupedPartitions,
      string groupLabel, PartitionInfo partitionInfo)
    {
      int groupedPartitionAdded = 0;

      if (groupedPartitions.Any())
      {
        PartitionMenuNode categoryMenuNode = menuNode.Add(
          new PartitionMenuNode(PartitionMenuNodeKind.Submenu, partitionInfo)
          {
            Header = groupLabel
          });

        groupedPartitionAdded++;

        List<IGrouping<string, Partition>> sortedGroupedPartitions
          = groupedPartitions.ToList();

        sortedGroupedPartitions.Sort((a, p)
          => Comparer<string>.Default.Compare(a.Key, p.Key));

        foreach (IGrouping<string, Partition> grouping
          in sortedGroupedPartitions)
        {
          List<Partition> details = grouping.ToList();

          details.Sort((q, r)
            => Comparer<string>.Default.Compare(q.Label, r.Label));

          PartitionMenuNode groupForPropertyMenuNode = categoryMenuNode.Add(
            new PartitionMenuNode(PartitionMenuNodeKind.Submenu, partitionInfo));

          // Add all and its separator appear only when the key holds more than one partition.
          if (details.Count > 1)
          {
            groupForPropertyMenuNode.Add(new PartitionMenuNode(
              PartitionMenuNodeKind.AddAll, partitionInfo)
            {
              Header = DataContext.Current.Translations.fenladex_add_all
            });

            groupForPropertyMenuNode.Add(new PartitionMenuNode(
              PartitionMenuNodeKind.Separator, partitionInfo));
          }

          int checkedItems = 0;

          foreach (Partition partition in details)
          {
            PartitionMenuNode partitionMenuNode = groupForPropertyMenuNode.Add(
              GetMenuNode(owner, executionOptions, partition, partitionInfo));

            if (partitionMenuNode.IsChecked)
            {
              checkedItems++;
            }
          }

          // Null keys show the translated no-value text, or "No value" if that translation is
          // null.
          string groupCaption = (grouping.Key ?? DataContext.Current
              .Translations.fenladex_no_value
            ?? "No value");

          // Headers look like "Paris (12)", "Paris (all 12)" or "Paris (3/12)" depending on how
          // many of the leaves are checked.
          if (checkedItems == 0)
          {
            groupForPropertyMenuNode.Header = $"{groupCaption} ({details.Count:N0})";
          }
          else if (checkedItems == details.Count)
          {
            groupForPropertyMenuNode.Header = $"{groupCaption} (all {details.Count:N0})";
          }
          else
          {
            groupForPropertyMenuNode.Header = $"{groupCaption} ({checkedItems:N0}/{details.Count:N0})";
          }
        }
      }

      return groupedPartitionAdded;
    }

    /// <summary>
    /// Gets the label of the selected partitions among the known partition infos.
    /// </summary>
    public static string GetLabel(GlobalState owner,
      ExecutionOptions executionOptions, PartitionInfo[] partitionInfos)
    {
      // Null input gives a null label, while an empty array goes on to the translated "none
      // selected" text.
      if (partitionInfos == null)
      {
        return null;
      }

      // A single provider formats its own selection label.
      if (partitionInfos.Length == 1)
      {
        return partitionInfos[0]
          .GetPreferredUiLabelSelectedElements(owner, executionOptions);
      }

      Partition[] allSelectedPartitions = partitionInfos
        .SelectMany(p => p.SelectedPartitions)
        .ToArray();

      if (allSelectedPartitions.Length == 0)
      {
        return Helpers.Translations.GetTranslation(
          owner, executionOptions, "{res:fenladex_none_selected}");
      }

      // Checked only after the empty case, so "all selected" needs at least one selected partition
      // overall.
      if (partitionInfos.All(p => p.AllPartitionsSelected))
      {
        return Helpers.Translations.GetTranslation(
          owner, executionOptions, "{res:fenladex_all_selected}");
      }

      // A single selection shows its Name, or its Code when Name is null; more than one shows a
      // translated count.
      return allSelectedPartitions.Length == 1
        ? allSelectedPartitions[0].Name ?? allSelectedPartitions[0].Code
        : Helpers.Translations.GetTranslation(
          owner, executionOptions, "{res:fenladex_par1_selected}").FormatSafe(
          allSelectedPartitions.Length);
    }

    /// <summary>
    /// Computes the selected partitions for a provider after the user changed
    /// the concerned node's state (partition choice, All, AddAll or Default).
    /// Returns null when the node kind changes nothing (header click, truncated
    /// or separator).
    /// </summary>
    public static Dictionary<string, Partition> GetSelectionAfterChoice(
      GlobalState owner, ExecutionOptions executionOptions,
      PartitionInfo partitionInfo, PartitionMenuNode chosen,
      bool checkedState)
    {
      // Keyed by partition Code; an empty dictionary means nothing is selected, while null means
      // there is no change.
      Dictionary<string, Partition> newSelection
        = new Dictionary<string, Partition>();

      switch (chosen.Kind)
      {
        case PartitionMenuNodeKind.Partition:
        {
          Partition chosenPartition = chosen.Partition;

          if (chosenPartition == null)
          {
            return null;
          }

          // A multi-select provider starts from the current selection without the clicked
          // partition; a single-select provider starts empty, so the click replaces the selection.
          if (partitionInfo.Provider.SupportsMultipleSelectedPartitions)
          {
            newSelection
              = partitionInfo.SelectedPartitions
                .Where(g => g.Code != chosenPartition.Code)
                .ToDictionarySafe(owner, executionOptions, g => g.Code,
                  g => g);
          }

          // The partition is added when checked, or kept when the provider needs at least one
          // selection and removing it would leave none. Example: on a single-select provider
          // without empty selection, unchecking the only partition still returns it.
          if ((!partitionInfo.Provider.SupportsNoSelectedPartitions
              && newSelection.Count == 0)
            || checkedState)
          {
            newSelection.AddSafe(owner, executionOptions,
              chosenPartition.Code, chosenPartition);
          }

          return newSelection;
        }

        case PartitionMenuNodeKind.All:
          return partitionInfo.Partitions.ToList().ToDictionarySafe(
            owner, executionOptions, g => g.Code, g => g);

        // Adds the partitions of every sibling leaf under the same parent; the AddAll and
        // separator siblings have no Partition and are skipped.
        case PartitionMenuNodeKind.AddAll:
          newSelection
            = partitionInfo.SelectedPartitions
              .ToDictionarySafe(owner, executionOptions, g => g.Code, g => g);

          foreach (PartitionMenuNode pmi
            in (chosen.Parent?.Children
              ?? new List<PartitionMenuNode>()))
          {
            Partition p = pmi.Partition;

            if (p != null && !newSelection.ContainsKey(p.Code))
            {
              // A single-select provider gains only the first sibling, and only when the current
              // selection is empty.
              if (newSelection.Count == 0
                || partitionInfo.Provider.SupportsMultipleSelectedPartitions)
              {
                newSelection.AddSafeUntyped(
                  owner, executionOptions, p.Code, p);
              }
            }
          }

          return newSelection;

        // Selects the partitions whose Code is listed as default; with no defaults, it falls back
        // to the first partition when an empty selection is not allowed.
        case PartitionMenuNodeKind.Default:
          if (partitionInfo.DefaultPartitions != null
            && partitionInfo.DefaultPartitions.Length > 0)
          {
            return partitionInfo.Partitions.ToList()
              .Where(k => partitionInfo.DefaultPartitions.Contains(k.Code))
              .ToDictionarySafe(owner, executionOptions, g => g.Code,
                g => g);
          }
          else
          {
            if (!partitionInfo.Provider.SupportsNoSelectedPartitions)
            {
              Partition partition = partitionInfo.Partitions.FirstOrDefault();

              if (partition != null)
              {
                newSelection.AddSafe(owner, executionOptions,
                  partition.Code, partition);
              }
            }

            return newSelection;
          }

        // Header click doesn't change anything.
        default:
          // Returns null for Group, Provider, Submenu, Truncated and Separator nodes.
          return null;
      }
    }

    /// <summary>
    /// Finds the partition info of the given collection that belongs to the
    /// provider behind the chosen node.
    /// </summary>
    public static PartitionInfo FindCurrentPartitionInfo(
      PartitionInfo[] currentPartitionInfos, PartitionMenuNode chosen)
    {
      // The clicked node must carry its PartitionInfo; Group nodes have none and give null.
      if (currentPartitionInfos == null || chosen.PartitionInfo == null)
      {
        return null;
      }

      // A single info is returned without comparing providers.
      if (currentPartitionInfos.Length == 1)
      {
        return currentPartitionInfos[0];
      }

      // Matches by provider instance; returns null when no info has that provider.
      return currentPartitionInfos.FirstOrDefault(p
        => p.Provider == chosen.PartitionInfo.Provider);
    }
  }
}
