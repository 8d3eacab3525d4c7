/*
 * Holds a serializable list of ReleaseNote entries plus repository metadata, loads it from XML
 * text, saves it back, and renders chosen entries as plain text, an HTML fragment, an RSS 2.0 feed
 * or a full per-version document. A typical path reads the XML with Read, may collapse and reorder
 * entries with SortOnPopularDemand, narrows them with GetRelevantReleaseNotes, and passes the
 * result to a renderer. The renderers emit a heading whenever the build label or category changes
 * between consecutive rendered entries, so their output depends on the order the list arrives in.
 * Read stamps the static LastReadReleaseNotesXmlUtc, which the RSS renderer uses as its
 * publication date, so Read should run before the feed is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Web;
using System.Xml.Serialization;
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;

namespace Draritix.Deploy
{
  /// <summary>
  /// Release notes per release.
  /// 
  /// The contents is NOT XML-Safe, so it is needed to write the individual
  /// fields XML-safe.
  /// </summary>
  public class ReleaseNotes
      : ISerializableQueryable
  {
    #region Fields
    /// <summary>
    /// The getter returns the constant 2 and the setter discards its argument, so every serialized
    /// file carries 2 and a deserialized instance reports 2 whatever the file contained.
    /// </summary>
    [XmlElement(ElementName = "FileFormatVersion")]
    public int FileFormatVersion
    {
      get { return 2; }
      set { }
    }

    /// <summary>
    /// Repository the release notes came from.
    /// </summary>
    [XmlElement(ElementName = "RepositoryName")]
    public string RepositoryName { get; set; }

    /// <summary>
    /// (1) We all love (us) Git.
    /// (2) We all fear (us) Git.
    /// </summary>
    [XmlElement(ElementName = "LastGitCommitId")]
    public string LastGitCommitId { get; set; }

    /// <summary>
    /// Serialized as LastGitCommitDate, without the Utc suffix the property carries; changing
    /// ElementName would stop existing files from filling this property.
    /// </summary>
    [XmlElement(ElementName = "LastGitCommitDate")]
    public DateTime? LastGitCommitDateUtc { get; set; }

    /// <summary>
    /// Serialized as the Notes element holding the entries. The setter accepts null, which is why
    /// GetEnumerator and the renderers check Notes for null.
    /// </summary>
    public List<ReleaseNote> Notes
    {
      get { return notes; }
      set { notes = value; }
    }

    /// <summary>
    /// Starts as an empty list, so a new instance can be appended to without a null check; this
    /// includes the one Read returns for empty text.
    /// </summary>
    private List<ReleaseNote> notes = new List<ReleaseNote>();
    /// <summary>
    /// Only SetLoaded changes this flag; the constructor and Read leave it false.
    /// </summary>
    private bool loaded = false;

    #endregion Fields

    public ReleaseNotes()
    {
    }

    public bool IsLoaded()
    {
      return loaded;
    }

    public void SetLoaded(bool loaded)
    {
      this.loaded = loaded;
    }

    /// <summary>
    /// Last time the release notes XML was read.
    /// </summary>
    public static DateTime LastReadReleaseNotesXmlUtc { get; set; }

    /// <summary>
    /// Reads the release notes from the specified text. If the text
    /// is empty an empty set of release notes is returned.
    /// 
    /// Encoding: http://stackoverflow.com/questions/40675/is-utf-16-character-encoding-always-two-bytes
    /// 
    /// Note that UTF-16 is not easily handleable from a UNIX console.
    /// </summary>
    /// <param name="sessionState">How to access environment.</param>
    /// <param name="releaseNotesString">The release notes to read.</param>
    /// <returns>Read release notes.</returns>
    public static ReleaseNotes Read(SessionState sessionState, string releaseNotesString)
    {
      // Null or empty text skips deserialization and yields a fresh instance with an empty Notes
      // list.
      ReleaseNotes result;

      if (!string.IsNullOrEmpty(releaseNotesString))
      {
        result = releaseNotesString.FromXml<ReleaseNotes>(sessionState, true);
      }
      else
      {
        result = new ReleaseNotes();
      }

      // Set on both branches and stored statically, so it reflects the latest Read across all
      // instances. GetReleaseNotesRss writes it as pubDate and lastBuildDate, and it stays
      // DateTime.MinValue until Read is first called.
      LastReadReleaseNotesXmlUtc = DateTime.UtcNow;

      return result;
    }

    /// <summary>
    /// Save the release notes to the specified file.
    /// </summary>
    /// <param name="fileName">What file to write the file to.</param>
    public void Save(string fileName)
    {
      string xsiSchemaLocation = null;
      // File.WriteAllText replaces any existing file at fileName with the serialized XML.
      File.WriteAllText(fileName, this.ToXml<ReleaseNotes>());
    }

    /// <summary>
    /// Enumerate over the release notes.
    /// </summary>
    /// <returns>IEnumerator instance.</returns>
    public IEnumerator<ReleaseNote> GetEnumerator()
    {
      // When Notes is null this returns null rather than an empty enumerator, so a caller
      // iterating the result must check for that.
      if (Notes == null)
      {
        return null;
      }

      return Notes.GetEnumerator();
    }

    /// <summary>
    /// Gets the build number for the current day: the year (2 numerals)
    /// followed by the day of year (3 numerals).
    /// </summary>
    public static short TodaysBuildNumber
    {
      get
      {
        // The yy format gives two year digits and D3 pads the day of year to three, so year digits
        // 12 and day 7 give "12007", which converts to 12007. Convert.ToInt16 throws
        // OverflowException once the text exceeds 32767.
        return Convert.ToInt16(string.Format("{0:yy}{1:D3}", DateTime.UtcNow, DateTime.UtcNow.DayOfYear));
      }
    }

    /// <summary>
    /// Restrict the release notes to the visible ones with at least one of the
    /// relevant tags and order them.
    /// </summary>
    /// <param name="allReleaseNotes">The total list of release notes.</param>
    /// <param name="relevantReleaseNoteTags">The release note tags where at least one must apply, example for a SDF for SAP product "Sdf, Provider365"</param>
    /// <param name="previousVersionBuildNumber">The build number of the previous release.</param>
    /// <param name="currentVersionBuildNumber">The build number for the current release.</param>
    /// <param name="showChangesByBuild">Show which build for which product changes take place.</param>
    /// <param name="includeFutureNotes">Include release notes with a release date beyond now (UTC)?</param>
    /// <param name="includeInternalOnly">Include internal only release notes.</param>
    /// <returns>Release notes limited to the relevant ones.</returns>
    public static ReleaseNotes GetRelevantReleaseNotes(ReleaseNotes allReleaseNotes, List<ReleaseNoteTag> relevantReleaseNoteTags, int? previousVersionBuildNumber, int? currentVersionBuildNumber, bool showChangesByBuild, bool includeFutureNotes, bool includeInternalOnly)
    {
      // A null input gives null, not an empty set.
      if (allReleaseNotes == null)
      {
        return null;
      }

      short todaysBuildNumber = TodaysBuildNumber;

      // Internal-only entries drop out unless includeInternalOnly is set. The tag filter then
      // keeps an entry in three cases: no tags were requested, the entry has no tags, or its tags
      // share at least one value with the requested ones.
      IEnumerable<ReleaseNote> selectedReleaseNotes = allReleaseNotes.Notes
          .Where(k => includeInternalOnly || k.PublicVisible)
          .Where(k =>
          {
            if (relevantReleaseNoteTags != null)
            {
              if (k.Tags != null && k.Tags.Overlaps(relevantReleaseNoteTags) == false)
              {
                // With no direct overlap, ProviderAny in the request still admits an entry that
                // carries any tag whose name starts with "Provider". An entry whose only tag
                // begins with "Product" stays out.
                if (relevantReleaseNoteTags.Contains(ReleaseNoteTag.ProviderAny))
                {
                  return k.Tags.Where(l => l.ToString().StartsWith("Provider")).Count() != 0;
                }
                return false;
              }
            }

            return true;
          });

      IOrderedEnumerable<ReleaseNote> orderedSelectedReleaseNotes;
      // Both orderings share the tie-breakers: SortingOrder ascending, featured entries before
      // others, then PictureUrl descending and Description. They differ only in whether build
      // label or category leads, which decides the headings the renderers emit. VersionLabel is
      // compared as a string, so "9.1" sorts above "10.0" in descending order.
      if (showChangesByBuild)
      {
        orderedSelectedReleaseNotes = selectedReleaseNotes
          .OrderByDescending(k => k.VersionLabel) // Major
          .ThenBy(k => k.Category)
          .ThenBy(k => k.SortingOrder)
          .ThenByDescending(k => k.Featuring)
          .ThenByDescending(k => k.PictureUrl)
          .ThenBy(k => k.Description);
      }
      else
      {
        orderedSelectedReleaseNotes = selectedReleaseNotes
          .OrderBy(k => k.Category)
          .ThenByDescending(k => k.VersionLabel) // Major
          .ThenBy(k => k.SortingOrder)
          .ThenByDescending(k => k.Featuring)
          .ThenByDescending(k => k.PictureUrl)
          .ThenBy(k => k.Description);
      }

      // Each kept entry is cloned before its Tags are replaced, so the narrowed tag sets never
      // touch the entries of allReleaseNotes.
      ReleaseNotes result = new ReleaseNotes();

      foreach (ReleaseNote j in orderedSelectedReleaseNotes)
      {
        ReleaseNote newJ = j.Clone();
        // A tag survives unless both IsTagProductSpecific and IsTagProviderSpecific report it. In
        // that case it must itself be requested, or be provider specific while ProviderAny is
        // requested.
        var selectedTags = j.Tags.Where(k => (!j.IsTagProductSpecific(k) || !j.IsTagProviderSpecific(k)) || relevantReleaseNoteTags.Contains(k) || (relevantReleaseNoteTags.Contains(ReleaseNoteTag.ProviderAny) && (j.IsTagProviderSpecific(k))));
        newJ.Tags = new HashSet<ReleaseNoteTag>(selectedTags);

        result.Notes.Add(newJ);
      }

      return result;
    }

    /// <summary>
    /// The release notes inside are not ordered, which our readers hardly prefer.
    /// </summary>
    internal void SortOnPopularDemand(SessionState sessionState)
    {
      // Sorts newest DateEstablished first, with GitCommitId breaking ties, so entries of one
      // commit with one date end up adjacent. Only adjacent repeats of a commit id are dropped, so
      // the same id under two different dates keeps both entries.
      List<ReleaseNote> newNotes = new List<ReleaseNote>(Notes.Count);
      string previousGitCommitId = null;

      foreach (ReleaseNote note in Notes.OrderByDescending(k => k.DateEstablished).ThenBy(k => k.GitCommitId))
      {
        // QA uitzonderingetje: toch de auteur laten zien...

        if (note.Category != ReleaseNoteCategory.Unknown)
        {
          // Entries are changed in place. Author and committer are cleared on every entry whose
          // Category is not Unknown, and only Unknown entries keep them.
          note.GitAuthor = null;
          note.GitCommitter = null;
        }

        // An entry with an empty commit id is always kept. It also resets the comparison:
        // previousGitCommitId becomes empty, so the next entry is kept as well.
        if (string.IsNullOrEmpty(previousGitCommitId) ||
            string.IsNullOrEmpty(note.GitCommitId) ||
            note.GitCommitId != previousGitCommitId)
        {
          newNotes.Add(note);
          previousGitCommitId = note.GitCommitId;
        }
        else if (note.GitCommitId == previousGitCommitId)
        {
          // Reached when the id equals the one of the previous kept entry; the entry is logged and
          // left out of newNotes.
          LogUtility.LogLine(sessionState, "Remove duplicate with GIT commit ID '" + previousGitCommitId + "'.", "itgenmsi602");
        }
      }

      // Replaces the list as a whole, so anyone still holding the previous Notes list keeps the
      // unsorted content with its duplicates.
      Notes = newNotes;
    }

    /// <summary>
    /// The release notes to contuct the text from.
    /// </summary>
    /// <param name="relevantReleaseNotes">Release notes to retrieve the text for.</param>
    /// <param name="showChangesByBuild">Show which build for which product changes take place.</param>
    /// <param name="includeInternalOnly">Include internal only release notes.</param>
    /// <returns>Release notes text for the specified release note information.</returns>
    public static string GetReleaseNotesText(ReleaseNotes relevantReleaseNotes, bool showChangesByBuild, bool includeInternalOnly)
    {
      // Entries are rendered in list order, so equal build labels and categories must already be
      // adjacent, as GetRelevantReleaseNotes arranges.
      if (relevantReleaseNotes == null || relevantReleaseNotes.Notes == null)
      {
        return null;
      }

      StringBuilder sb = new StringBuilder(1024);

      string previousVersionLabel = null;
      ReleaseNoteCategory? previousCategory = null;

      foreach (ReleaseNote releaseNote in relevantReleaseNotes.Notes)
      {
        if (includeInternalOnly || releaseNote.PublicVisible)
        {
          // With showChangesByBuild, a new build label prints a build banner followed by the
          // category. The reset of previousCategory is overwritten at the end of the iteration, so
          // a later category change within the same build falls to the else branch and prints only
          // the category.
          if (showChangesByBuild && previousVersionLabel != releaseNote.VersionLabel)
          {
            sb.AppendLine();
            sb.AppendLine();
            sb.AppendFormat("*** Build {0}", releaseNote.VersionLabel);
            sb.AppendLine(" ***");
            sb.AppendLine();
            sb.AppendFormat(releaseNote.Category.ToString(), Array.Empty<object>());
            sb.AppendLine();

            previousCategory = null;
          }
          else if (previousCategory != releaseNote.Category)
          {
            sb.AppendLine();
            sb.AppendLine();
            sb.Append(releaseNote.Category.ToString());
            sb.AppendLine();
          }

          // Each entry renders as "* CODE: Title - Status, tags" on one line; the code and tags
          // parts appear only when non-empty. Description, upgrade note and usage each follow on
          // their own line.
          sb.AppendLine();
          sb.Append("* ");

          if (!string.IsNullOrEmpty(releaseNote.ProcessCode))
          {
            sb.AppendFormat("{0}: ", releaseNote.ProcessCode);
          }

          sb.Append(releaseNote.ShortTitle);
          sb.Append(" - ");
          sb.Append(releaseNote.Status);

          string assignedTags = releaseNote.AssignedTags;
          if (!string.IsNullOrEmpty(assignedTags))
          {
            sb.Append(", ");
            sb.Append(assignedTags);
          }

          if (!string.IsNullOrEmpty(releaseNote.Description))
          {
            sb.AppendLine();
            sb.Append(releaseNote.Description);
          }

          if (!string.IsNullOrEmpty(releaseNote.UpgradeNotes))
          {
            sb.AppendLine();
            sb.AppendFormat("  Upgrade Note: {0}", releaseNote.UpgradeNotes);
          }

          if (!string.IsNullOrEmpty(releaseNote.UsageInstructions))
          {
            sb.AppendLine();
            sb.AppendFormat("  Usage: {0}", releaseNote.UsageInstructions);
          }

          // Updated only for rendered entries, so hidden internal entries never trigger or
          // suppress a heading.
          previousVersionLabel = releaseNote.VersionLabel;
          previousCategory = releaseNote.Category;
        }
      }

      return sb.ToString();
    }

    /// <summary>
    /// Convert release note object instances with the provided information to
    /// HTML. It seems Google is having problems interpreting the UL UL sequence
    /// except from <div>'s.
    /// </summary>
    /// <param name="relevantReleaseNotes">Release notes to retrieve the text for.</param>
    /// <param name="showChangesByBuild">Show which build for which product changes take place.</param>
    /// <param name="showProductTags">Show the product tags in the release notes.</param>
    /// <param name="buildSpecificHyperlink">Root for the embedded hyperlinks, intended to refer to the build number on the Build Specific page.</param>
    /// <param name="includeInternalOnly">Include internal only release notes.</param>
    /// <returns>The text to be shown for the specified release notes.</returns>
    public static string GetReleaseNotesHtml(ReleaseNotes relevantReleaseNotes, bool showChangesByBuild, bool showProductTags, string buildSpecificHyperlink, bool includeInternalOnly)
    {
      // Same null rules as the text renderer: a missing container or list gives null, an empty
      // list gives just the empty outer list.
      if (relevantReleaseNotes == null || relevantReleaseNotes.Notes == null)
      {
        return null;
      }

      StringBuilder sb = new StringBuilder(1024);

      string previousVersionLabel = null;
      ReleaseNoteCategory? previousCategory = null;

      // Produces a fragment, not a document: one outer list holding build and category headings,
      // with one li per visible entry.
      sb.Append("<ul class=\"releasenoteslist\">");

      string categoryStackClosingString = null;
      bool appendedVersionHeader = false;

      foreach (ReleaseNote releaseNote in relevantReleaseNotes.Notes)
      {
        if (includeInternalOnly || releaseNote.PublicVisible)
        {
          // Same heading rules as the text output. A new build label emits a linked h2 build
          // heading plus an h3 category heading; otherwise an h3 appears only when the category
          // differs from the previous rendered entry.
          if (showChangesByBuild && previousVersionLabel != releaseNote.VersionLabel)
          {
            // categoryStackClosingString is only ever set to an empty string, so this appends just
            // a line break before the next build heading.
            if (appendedVersionHeader)
            {
              sb.AppendLine(categoryStackClosingString);
            }

            // The format string carries one placeholder, {3}, inside two attributes. The second
            // argument is the build's version label, as used by the RSS build links.
            sb.AppendFormat("<a href=\"{0}/{1}\"><h{2} class=\"releasenotesbuildheading\" data-transaction-name=\"Build {3}\" insp-label=\"Build {3}\">", buildSpecificHyperlink, SecurityElement.Escape(releaseNote.VersionLabel ?? ""), 2, HttpUtility.HtmlAttributeEncode(releaseNote.VersionLabel));
            sb.AppendFormat("Build {0}", SecurityElement.Escape(releaseNote.VersionLabel ?? ""));
            // The literal closing tag here must match level 2, which is passed as argument {2} in
            // the heading format above. That format also joins buildSpecificHyperlink and the
            // escaped label with a slash in the href, and puts the attribute-encoded label in both
            // data attributes through {3}.
            sb.AppendLine("</h2></a>");
            sb.AppendFormat("<h{0} class=\"releasenotescategoryheading {1}\">{1}</h{0}>", 3, SecurityElement.Escape(releaseNote.Category.ToString()));
            sb.AppendLine();
            categoryStackClosingString = "";

            appendedVersionHeader = true;
            previousCategory = null;
          }
          else
          {
            if (previousCategory != releaseNote.Category)
            {
              sb.AppendFormat("<h{0} class=\"releasenotescategoryheading {1}\">{1}</h{0}>", 3, SecurityElement.Escape(releaseNote.Category.ToString()));
              sb.AppendLine();
            }
          }

          // Featured entries get an extra featuring class on their li.
          sb.Append("<li class=\"releasenotetext");

          if (releaseNote.Featuring)
          {
            sb.Append(" featuring");
          }

          sb.Append("\">");

          // The anchor id and name come from UniqueId, so links can target a single entry. The
          // short title is attribute-encoded for the data attributes and escaped separately as the
          // visible text.
          sb.AppendFormat("<a class=\"anchor\" id=\"{0}\" name=\"{0}\" data-transaction-name=\"{1}\" insp-label=\"{1}\">", releaseNote.UniqueId, HttpUtility.HtmlAttributeEncode(releaseNote.ShortTitle));
          sb.Append(SecurityElement.Escape(releaseNote.ShortTitle));

          if (!string.IsNullOrEmpty(releaseNote.ProcessCode))
          {
            sb.AppendFormat(" ({0})", SecurityElement.Escape(releaseNote.ProcessCode));
          }

          sb.Append("</a>");

          sb.Append("<ul class=\"releasenotetags\">");
          // Status serves as both a CSS class and the visible text of the first tag item.
          sb.AppendFormat("<li class=\"releasenotetag releasenotestatus {0}\">{0}</li>", releaseNote.Status);

          if (releaseNote.Tags != null)
          {
            foreach (ReleaseNoteTag releaseNoteTag in releaseNote.Tags)
            {
              string releaseNoteTagLabel = releaseNoteTag.ToString();

              // Equivalent to showProductTags || !label.StartsWith("Product"): tags whose names
              // begin with Product are hidden unless showProductTags is set, and all other tags
              // always show.
              if (!(showProductTags == false) || !releaseNoteTagLabel.StartsWith("Product"))
              {
                sb.Append("<li class=\"releasenotetag " + releaseNoteTagLabel + " " + releaseNoteTagLabel + "\">");
                sb.Append(releaseNoteTagLabel);
                sb.Append("</li>");
                sb.AppendLine();
              }
            }
          }

          sb.Append("</ul>");

          if (!string.IsNullOrEmpty(releaseNote.PictureUrl))
          {
            sb.Append("<img src=\"");
            sb.Append(SecurityElement.Escape(releaseNote.PictureUrl));
            sb.Append("\"");
            sb.Append(" alt=\"Sample within Draritix software: ");
            // The alt text keeps the short title only up to and including its first period
            // followed by a space, so "Faster export. Now with CSV" becomes "Faster export.".
            string value2 = releaseNote?.ShortTitle;

            if (value2 != null && value2.Contains(". "))
            {
              value2 = value2.Substring(0, value2.IndexOf(". ") + 1);
            }

            sb.Append(SecurityElement.Escape(value2));
            sb.Append("\"");
            sb.Append("/>");
            sb.AppendLine();
          }

          if (releaseNote?.Description != null && !string.IsNullOrEmpty(releaseNote.Description))
          {
            sb.Append("<p class=\"releasenotedescription\">");
            sb.Append(SecurityElement.Escape(releaseNote.Description));
            sb.Append("</p>");
            sb.AppendLine();
          }

          if (releaseNote?.UpgradeNotes != null && !string.IsNullOrEmpty(releaseNote.UpgradeNotes))
          {
            sb.Append("<p class=\"releasenoteupgradenote\">");
            sb.AppendFormat("Upgrade Notes: {0}", SecurityElement.Escape(releaseNote.UpgradeNotes));
            sb.Append("</p>");
            sb.AppendLine();
          }

          if (releaseNote?.UsageInstructions != null && !string.IsNullOrEmpty(releaseNote.UsageInstructions))
          {
            sb.AppendFormat("<p class=\"releasenoteusageinstructions\">Usage: {0}</p>", SecurityElement.Escape(releaseNote.UsageInstructions));
            sb.AppendLine();
          }

          sb.AppendLine("</li>");

          previousVersionLabel = releaseNote?.VersionLabel;
          previousCategory = releaseNote?.Category;
        }
      }

      // After the last build, the same empty closing string adds a final line break before the
      // outer list closes.
      if (appendedVersionHeader)
      {
        sb.AppendLine(categoryStackClosingString);
      }

      sb.Append("</ul>");

      return sb.ToString();
    }

    /// <summary>
    /// Convert release note object instances with the provided information to
    /// RSS.
    /// 
    /// The &lt;description&gt; in the &lt;channel&gt; is supposed to be a
    /// different one than in the &lt;item&gt;.
    /// </summary>
    /// <param name="relevantReleaseNotes">Release notes to retrieve the text for.</param>
    /// <param name="rootUrl">Root for relative URLs.</param>
    /// <param name="buildSpecificHyperlink">Root for the embedded hyperlinks, intended to refer to the build number on the Build Specific page.</param>
    /// <param name="channelTitle">Title of the channel.</param>
    /// <param name="includeInternalOnly">Include internal only release notes.</param>
    /// <returns>RSS-formatted.</returns>
    public static string GetReleaseNotesRss(ReleaseNotes relevantReleaseNotes, string rootUrl, string buildSpecificHyperlink, string channelTitle, bool includeInternalOnly)
    {
      // Returns null for a missing container or list; an empty list still yields a valid channel
      // with no items.
      if (relevantReleaseNotes == null || relevantReleaseNotes.Notes == null)
      {
        return null;
      }

      StringBuilder sb = new StringBuilder(1024);

      string currentVersionLabel = null;

      // The same fixed text serves as the description of both the channel and its image block.
      string description = "Release notes on Draritix Software's products.";

      string postMaster = "info@releasenotes.example";
      string author = "info@releasenotes.example";

      sb.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
      sb.AppendLine("<rss version=\"2.0\">");

      sb.AppendLine("<channel>");
      sb.AppendLine("<title>" + SecurityElement.Escape(channelTitle) + "</title>");
      sb.AppendLine("<link>" + rootUrl + "</link>");
      sb.AppendLine("<description>" + description + "</description>");
      sb.AppendLine("<language>en-us</language>");

      sb.AppendLine(string.Format("<copyright>Copyright 2004-{0:yyyy} Draritix Software B.V.</copyright>", DateTime.UtcNow));
      // The "r" format writes dates in RFC 1123 form, as RSS 2.0 expects.
      sb.AppendLine(string.Format("<pubDate>{0:r}</pubDate>", LastReadReleaseNotesXmlUtc));
      sb.AppendLine(string.Format("<lastBuildDate>{0:r}</lastBuildDate>", LastReadReleaseNotesXmlUtc));
      sb.AppendLine("<docs>" + SecurityElement.Escape("https://validator.w3.org/feed/docs/rss2.html") + "</docs>");
      sb.AppendLine("<managingEditor>" + postMaster + "</managingEditor>");
      sb.AppendLine("<webMaster>" + postMaster + "</webMaster>");
      // Cache lifetime in minutes: 1 while a debugger is attached, otherwise 15.
      sb.AppendLine(string.Format("<ttl>{0}</ttl>", Debugger.IsAttached ? 1 : 15));

      sb.AppendLine("<image>");
      sb.AppendLine("<url>https://releasenotes.example/favicon.ico</url>");
      sb.AppendLine("<title>" + SecurityElement.Escape(channelTitle) + "</title>");
      sb.AppendLine("<link>" + rootUrl + "</link>");
      sb.AppendLine("<description>" + description + "</description>");
      sb.AppendLine("</image>");

      // first stays true until an item opens. A closing tag is therefore written before every item
      // but the first, plus once after the loop if any item was opened.
      bool first = true;
      foreach (ReleaseNote releaseNote in relevantReleaseNotes.Notes)
      {
        if (includeInternalOnly || releaseNote.PublicVisible)
        {
          // A new item starts only when the build label differs from the previous visible entry's,
          // so a build whose entries are not adjacent yields several items. Title, link,
          // description and enclosure all come from the first entry of each run.
          if (currentVersionLabel != releaseNote.VersionLabel)
          {
            if (first)
            {
              first = false;
            }
            else
            {
              sb.AppendLine("</item>");
            }

            sb.AppendLine("<item>");
            sb.AppendLine("<title>Draritix software build " + SecurityElement.Escape(releaseNote.VersionLabel?.ToString()) + "</title>");
            sb.AppendLine("<author>" + SecurityElement.Escape(author) + "</author>");

            string buildSpecificHyperlinkTotal;

            // A value starting with "http" is used as absolute; otherwise it is appended to
            // rootUrl. For example, rootUrl "root", "builds" and label 7.1 give "root/builds/7.1".
            // buildSpecificHyperlink must not be null, or StartsWith throws.
            if (buildSpecificHyperlink.StartsWith("http"))
            {
              buildSpecificHyperlinkTotal = buildSpecificHyperlink + "/" + releaseNote.VersionLabel;
            }
            else
            {
              buildSpecificHyperlinkTotal = rootUrl + "/" + buildSpecificHyperlink + "/" + releaseNote.VersionLabel;
            }

            sb.AppendLine("<link>" + SecurityElement.Escape(buildSpecificHyperlinkTotal) + "</link>");

            // Only the first entry's short title appears; later entries of the same build add
            // nothing to the item.
            string itemDescription = SecurityElement.Escape("Includes: " + releaseNote.ShortTitle);

            sb.AppendLine("<description>" + itemDescription + "</description>");

            if (!string.IsNullOrEmpty(releaseNote.PictureUrl))
            {
              sb.Append("<enclosure url=\"");
              sb.Append(SecurityElement.Escape(releaseNote.PictureUrl));
              sb.Append("\"/>");
              sb.AppendLine();
            }
          }

          currentVersionLabel = releaseNote.VersionLabel;
          _ = releaseNote.Category;
        }
      }

      // Closes the last open item, if there was one.
      if (!first)
      {
        sb.AppendLine("</item>");
      }

      sb.AppendLine("</channel>");
      sb.AppendLine("</rss>");

      return sb.ToString();
    }

    /// <summary>
    /// The current release notes as text for an aggregation of versions.
    /// </summary>
    /// <param name="sessionState">State of current session.</param>
    /// <param name="title">What title to use for the release notes file.</param>
    /// <param name="includeInternalOnlyToo">Include the internal only solutions too.</param>
    /// <param name="includeHeader">Include the release notes header.</param>
    /// <param name="asHtml">True for HTML, false for plain ASCII.</param>
    /// <param name="headVersionLabel">Current version of the map for which the release notes were built.</param>
    /// <returns>The release notes suitable for publication.</returns>
    public string GetAsTextPerVersion(SessionState sessionState, bool includeInternalOnlyToo, bool includeHeader, string title, bool asHtml, string headVersionLabel)
    {
      // The title is validated before any output, so a missing title throws DeployException even
      // when Notes is null.
      if (string.IsNullOrEmpty(title))
      {
        throw new DeployException(sessionState, "itgenmsj010", "Title is missing.");
      }

      // A 64K initial capacity, since a whole document with all versions is built in this one
      // buffer.
      StringBuilder sb = new StringBuilder(65536);

      if (Notes == null)
      {
        return null;
      }

      // Only HTML mode writes a head and body, and includeHeader has an effect only there. Plain
      // text mode starts directly with the version sections.
      if (asHtml)
      {
        sb.AppendLine("<!DOCTYPE html>");
        sb.AppendLine("<html lang=\"en\">");
        sb.AppendLine("<head id=\"Head\">");
        sb.AppendLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\">");
        sb.AppendLine("<meta id=\"MetaAuthor\" name=\"AUTHOR\" content=\"Draritix Software B.V.\">");
        if (string.IsNullOrEmpty(title))
        {
          sb.AppendLine("<title>Release notes</title>");
        }
        else
        {
          sb.AppendLine("<title>" + SecurityElement.Escape(title) + " | Release notes</title>");
        }

        sb.AppendLine("<link href=\"http://cdn.releasenotes.example/cdn/Portals/_default/Skins/skin-2012/skin.css\" type=\"text/css\" rel=\"stylesheet\"></link>");
        sb.AppendLine("<link href=\"http://cdn.releasenotes.example/cdn/Portals/_default/Skins/skin-2012/print.css\" media=\"print\" type=\"text/css\" rel=\"stylesheet\"></link>");
        sb.AppendLine("<link href=\"http://cdn.releasenotes.example/cdn/Portals/_default/Skins/skin-2012/mobile.css\" media=\"screen and (max-width: 400px)\" type=\"text/css\" rel=\"stylesheet\"></link>");
        sb.AppendLine("<link href=\"http://cdn.releasenotes.example/cdn/Portals/_default/Skins/skin-2012/mobile.css\" media=\"screen and (max-device-width: 768px)\" type=\"text/css\" rel=\"stylesheet\"></link>");

        sb.AppendLine("<body id=\"Body\">");

        if (includeHeader)
        {
          if (!string.IsNullOrEmpty(title))
          {
            if (asHtml)
            {
              sb.AppendLine("<h1 class=\"title\">" + SecurityElement.Escape(title) + "</h1>");
            }
            else
            {
              sb.AppendLine(title);
            }
          }
        }
      }

      // first starts false and turns true after the first version heading; repeated does the same
      // for the first description heading. Together they decide where headVersionLabel is used.
      bool first = false;
      bool repeated = false;

      // Visible entries, except those in the Unknown category, are grouped by the major and then
      // the minor part of SemanticVersion, with a missing version counting as 0. GroupBy keeps
      // first-appearance order, so the incoming list order decides which group comes first and
      // receives headVersionLabel.
      foreach (var versionGroup in Notes
              .Where(k => includeInternalOnlyToo || k.PublicVisible)
              .Where(k => k.Category != ReleaseNoteCategory.Unknown)
              .GroupBy(k => k.SemanticVersion?.Major ?? 0))
      {
        foreach (var majorGroup in versionGroup
            .GroupBy(k => k.SemanticVersion?.Minor ?? 0))
        {
          StringBuilder enhancements = new StringBuilder(4096);
          StringBuilder bugFixes = new StringBuilder(4096);
          StringBuilder descriptive = new StringBuilder(4096);

          int enhancementsCount = 0;
          int bugFixesCount = 0;

          // DistinctBy keeps the first entry for each short title within a minor group, then the
          // entries are sorted alphabetically by title. Other entries sharing a title are dropped,
          // along with their descriptions.
          var orderedChangeNotes = majorGroup
              .DistinctBy(k => k.ShortTitle)
              .OrderBy(k => k.ShortTitle).ToArray();

          if (orderedChangeNotes.Length == 0)
          {
            continue;
          }

          // firstReleaseNote is the alphabetically first entry and lastReleaseNote the one with
          // the latest DateEstablished; both feed the heading of every group after the first.
          ReleaseNote firstReleaseNote = orderedChangeNotes.First();
          ReleaseNote lastReleaseNote = orderedChangeNotes.OrderByDescending(k => k.DateEstablished).Take(1).First();

          foreach (ReleaseNote note in orderedChangeNotes)
          {
            if (asHtml)
            {
              // Only the Enhancement category goes to the enhancements list; every other category
              // is counted as a bug fix.
              if (note.Category == ReleaseNoteCategory.Enhancement)
              {
                enhancements.Append("<li class=\"checkmarks intext changeshorttitle\">");
                enhancements.Append(SecurityElement.Escape(note.ShortTitle));
                enhancements.Append("</li>");
                enhancements.AppendLine();
                enhancementsCount++;
              }
              else
              {
                bugFixes.Append("<li class=\"checkmarks intext changeshorttitle\">");
                bugFixes.Append(SecurityElement.Escape(note.ShortTitle));
                bugFixes.Append("</li>");
                bugFixes.AppendLine();
                bugFixesCount++;
              }
            }
            else
            {
              if (note.Category == ReleaseNoteCategory.Enhancement)
              {
                enhancements.Append("- ");
                enhancements.Append(note.ShortTitle);
                enhancements.AppendLine();
                enhancementsCount++;
              }
              else
              {
                bugFixes.Append("- ");
                bugFixes.Append(note.ShortTitle);
                bugFixes.AppendLine();
                bugFixesCount++;
              }
            }

            if (!string.IsNullOrEmpty(note.Description))
            {
              descriptive.AppendLine();

              string headingVersionLabel;
              // The very first description heading in the whole output uses headVersionLabel;
              // every later one uses the entry's own VersionLabel.
              if (!repeated)
              {
                repeated = true;
                headingVersionLabel = headVersionLabel;
              }
              else
              {
                headingVersionLabel = note.VersionLabel;
              }

              if (asHtml)
              {
                descriptive.AppendLine("<h2 class=\"changedescriptionsversiontitle\">Version " + SecurityElement.Escape(headingVersionLabel) + "</h2>");
              }
              else
              {
                descriptive.AppendLine("Version " + headingVersionLabel + ":");
              }

              if (asHtml)
              {
                descriptive.AppendLine("<h3 class=\"changedescriptiontitle\">" + SecurityElement.Escape(note.ShortTitle) + "</h3>" + Environment.NewLine +
                                       "<div>" + SecurityElement.Escape(note.Description) + "</div>");
              }
              else
              {
                descriptive.AppendLine(note.ShortTitle + Environment.NewLine + note.Description);
              }
            }
          }

          // The postfix comes from the ProductState of the newest entry and is placed right after
          // the version label.
          string stateReleaseLabelPostfix = ProductState.GetStateReleaseLabelPostfix(sessionState, lastReleaseNote.ProductState);

          string headingVersionLabel2;
          DateTime? headingReleaseDate;
          // The first group printed is labelled headVersionLabel and dated now. Later groups use
          // the newest entry's label and the alphabetically first entry's DateEstablished, printed
          // as yyyy-MM-dd.
          if (!first)
          {
            first = true;
            headingVersionLabel2 = headVersionLabel;
            headingReleaseDate = DateTime.UtcNow;
          }
          else
          {
            headingVersionLabel2 = lastReleaseNote.VersionLabel;
            headingReleaseDate = firstReleaseNote.DateEstablished;
          }

          if (asHtml)
          {
            sb.AppendLine(string.Format("<h2 class=\"versiontitle\">Version {0}{1}, released {2:yyyy-MM-dd}</h2>", SecurityElement.Escape(headingVersionLabel2), stateReleaseLabelPostfix, headingReleaseDate));
          }
          else
          {
            // In text mode a bare "\n" separates sections only when something precedes them, so
            // the output does not open with a blank line.
            if (sb.Length != 0)
            {
              sb.Append("\n");
            }

            sb.Append(string.Format("Version {0}{1}, released {2:yyyy-MM-dd}.", headingVersionLabel2, stateReleaseLabelPostfix, headingReleaseDate));
            sb.AppendLine();
          }

          // Logs the counts per minor group, labelled with the alphabetically first entry's
          // VersionLabel.
          LogUtility.LogLine(sessionState, string.Format("Include {0:N0} enhancements and {1:N0} bug fixes with header for {2}.", enhancementsCount, bugFixesCount, firstReleaseNote.VersionLabel), "itgenmsi603");

          // Empty lists are left out entirely rather than shown as headings without items.
          if (asHtml)
          {
            if (enhancements.Length != 0)
            {
              sb.AppendLine("<p>Enhancements:</p>");
              sb.AppendLine("<ul>");
              sb.Append(enhancements);
              sb.AppendLine("</ul>");
            }

            if (bugFixes.Length != 0)
            {
              sb.AppendLine("<p>Bug fixes:</p>");
              sb.AppendLine("<ul>");
              sb.Append(bugFixes);
              sb.AppendLine("</ul>");
            }
          }
          else
          {
            if (enhancements.Length != 0)
            {
              if (sb.Length != 0)
              {
                sb.Append("\n");
              }

              sb.AppendLine("Enhancements:");
              sb.Append(enhancements);
            }

            if (bugFixes.Length != 0)
            {
              if (sb.Length != 0)
              {
                sb.Append("\n");
              }

              sb.AppendLine("Bug fixes:");
              sb.Append(bugFixes);
            }
          }

          // Descriptions collected for this group follow its lists under their own heading, so
          // each minor version's details stay beside its summary.
          if (descriptive.Length != 0)
          {
            if (asHtml)
            {
              sb.AppendLine("<h2>Details of Release Notes</h2>");
              sb.Append(descriptive);
            }
            else
            {
              sb.AppendLine();
              sb.AppendLine();
              sb.AppendLine("Details of Release Notes:");
              sb.AppendLine();
              sb.Append(descriptive);
            }
          }
        }
      }

      // Closes the body and html elements opened at the start, which only HTML mode wrote.
      if (asHtml)
      {
        sb.AppendLine("</body>");
        sb.AppendLine("</html>");
      }

      return sb.ToString();
    }
  }
}
