namespace Draritix.Web.Core.Site;

/// <summary>
/// Bepaalt welke keuzes in de release notes door zoekmachines geïndexeerd mogen worden.
/// </summary>
public static class ReleaseNotesChoice
{
    /// <summary>
    /// Regels voor robots.txt die combinaties van meer dan één onderwerp of stap,
    /// en vernauwing op platform of belang, uitsluiten.
    /// </summary>
    public static readonly string[] RobotsRules =
    [
        "Disallow: /*/release-notes/*product=*product=",
        "Disallow: /*/release-notes/*driver=*driver=",
        "Disallow: /*/release-notes/*step=*step=",
        "Disallow: /*/release-notes/*platform=",
        "Disallow: /*/release-notes/*importance=",
    ];

    /// <summary>
    /// Geeft aan of de keuze hoogstens één onderwerp en één stap bevat en niet vernauwd is.
    /// </summary>
    /// <param name="subjects">
    /// Het aantal gekozen onderwerpen (producten en drivers).
    /// </param>
    /// <param name="steps">
    /// Het aantal gekozen stappen.
    /// </param>
    /// <param name="narrowed">
    /// Of er vernauwd is op platform of belang.
    /// </param>
    /// <returns>
    /// True als de keuze geïndexeerd mag worden.
    /// </returns>
    public static bool IsAtMostOne(int subjects, int steps, bool narrowed) =>
        subjects <= 1 && steps <= 1 && !narrowed;

    /// <summary>
    /// Bepaalt hetzelfde voor een adres, uit de padsegmenten en de query string.
    /// </summary>
    public static bool IsAtMostOne(string address)
    {
        // The fragment is cut off first, so a '?' inside it is not taken for the start of the
        // query.
        var hash = address.IndexOf('#');
        var queryAndPath = hash < 0 ? address : address.Substring(0, hash);

        var question = queryAndPath.IndexOf('?');
        var path = question < 0 ? queryAndPath : queryAndPath.Substring(0, question);

        var segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);

        // A fourth path segment counts as one subject and a fifth as one step; for example
        // "/nl/x/release-notes/p/s?step=2" gives subjects 1 and steps 2, so it is not indexable.
        var subjects = segments.Length > 3 ? 1 : 0;
        var steps = segments.Length > 4 ? 1 : 0;

        var narrowed = false;

        if (question >= 0)
        {
            foreach (var pair in queryAndPath
                .Substring(question + 1)
                .Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                // Keys are matched case-sensitively and by prefix, so "Product=" is not counted
                // and does not match the robots.txt rules either.
                if (pair.StartsWith("product=", StringComparison.Ordinal) ||
                    pair.StartsWith("driver=", StringComparison.Ordinal))
                {
                    subjects++;
                }
                else if (pair.StartsWith("step=", StringComparison.Ordinal))
                {
                    steps++;
                }
                else if (pair.StartsWith("platform=", StringComparison.Ordinal) ||
                         pair.StartsWith("importance=", StringComparison.Ordinal))
                {
                    narrowed = true;
                }
            }
        }

        // Must agree with RobotsRules: two or more subjects or steps, or any platform or
        // importance, means no indexing.
        return IsAtMostOne(subjects, steps, narrowed);
    }
}
