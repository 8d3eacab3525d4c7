using System;

namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// Pulls the readable parts out of a User-Agent string: family, major version,
/// operating system, library name.
///
/// Everything this returns is a claim. A client can say it is Chrome 120 on
/// Windows when it is a Python script on a Linux box, so nothing in the result
/// is ever evidence on its own - it only becomes useful when the engine
/// signature or the behaviour agrees or disagrees with it.
/// </summary>
public static class UserAgentParser
{
    // Ordered, first match wins. Only consulted for agents that do not start
    // with "Mozilla/".
    private static readonly (string Token, string Name)[] LibraryTokens =
    {
        ("curl/", "curl"), ("Wget/", "wget"),
        ("python-requests/", "python-requests"), ("python-urllib", "python-urllib"), ("Python-urllib", "python-urllib"),
        ("python-httpx/", "python-httpx"), ("aiohttp/", "aiohttp"),
        ("Go-http-client/", "go-http-client"),
        ("okhttp/", "okhttp"), ("Java/", "java"), ("Java-http-client/", "java"), ("Apache-HttpClient/", "apache-httpclient"),
        ("axios/", "axios"), ("node-fetch", "node-fetch"), ("undici", "undici"),
        ("PostmanRuntime/", "postman"), ("insomnia/", "insomnia"),
        ("libwww-perl/", "libwww-perl"), ("Ruby", "ruby"), ("Faraday", "ruby"),
        ("GuzzleHttp/", "php-guzzle"), ("PHP/", "php"),
        ("Scrapy/", "scrapy"), ("HTTPie/", "httpie"),
        ("Dart/", "dart"), ("reqwest/", "rust-reqwest"), ("RestSharp/", "restsharp"),
        ("Microsoft.Net", "dotnet"),
    };

    // Crawlers that identify themselves politely.
    private static readonly string[] BotTokens =
    {
        "bot", "Bot", "crawler", "Crawler", "spider", "Spider", "Slurp",
        "facebookexternalhit", "Lighthouse", "PageSpeed",
    };

    /// <summary>Classifies a User-Agent string. Case-sensitive because the products capitalise their own names consistently.</summary>
    public static UserAgentInfo Parse(ReadOnlySpan<char> userAgent)
    {
        // Blank or whitespace-only agents get family None with major 0, so "sent nothing" stays
        // distinct from "sent something unrecognised" (Other).
        if (userAgent.IsEmpty || userAgent.IsWhiteSpace())
        {
            return new UserAgentInfo(UserAgentFamily.None, 0, UserAgentOs.Unknown, null, false);
        }

        // The OS is read before any family check so that bots, libraries and unknown agents still
        // carry whatever OS they claim.
        var os = DetectOs(userAgent);
        var isGalvodor = os == UserAgentOs.Galvodor;

        // Bot tokens are tested before the "Mozilla/" prefix, so a crawler that also sends a
        // browser-style prefix is still classed as Bot. For bots the WebKit flag just mirrors the
        // galvoDor claim.
        foreach (var token in BotTokens)
        {
            if (userAgent.IndexOf(token.AsSpan(), StringComparison.Ordinal) >= 0)
            {
                return new UserAgentInfo(UserAgentFamily.Bot, 0, os, null, isGalvodor);
            }
        }

        // Real browsers send "Mozilla/5.0" as a prefix. Everything else is either
        // a library announcing itself or something we do not recognise at all.
        if (!userAgent.StartsWith("Mozilla/".AsSpan(), StringComparison.Ordinal))
        {
            // Order matters because the first token found wins. The major version is read from
            // right after the token, so "curl/8.4.0" gives 8. Tokens without a trailing slash,
            // such as "Ruby", give 0 unless digits follow them directly.
            foreach (var (token, name) in LibraryTokens)
            {
                var tokenIndex = userAgent.IndexOf(token.AsSpan(), StringComparison.Ordinal);
                if (tokenIndex >= 0)
                {
                    return new UserAgentInfo(UserAgentFamily.Library, ReadMajor(userAgent, tokenIndex + token.Length), os, name, false);
                }
            }

            // A non-Mozilla agent that matches no library token is Other with major 0, but its OS
            // claim is kept.
            return new UserAgentInfo(UserAgentFamily.Other, 0, os, null, false);
        }

        // Headless Chrome contains both "Chrome/" and "HeadlessChrome/", so it
        // has to be tested first and on its own token.
        var index = Index(userAgent, "HeadlessChrome/");
        if (index >= 0)
        {
            // Index already points past the token, so ReadMajor starts on the first version digit.
            return new UserAgentInfo(UserAgentFamily.HeadlessChrome, ReadMajor(userAgent, index), os, null, false);
        }

        // Edge agents also contain "Chrome/", so Edge has to be tested before the Chrome branch or
        // it would be reported as Chrome.
        index = Index(userAgent, "Edg/");
        if (index < 0)
        {
            index = Index(userAgent, "EdgA/");          // Edge on Android
        }

        if (index < 0)
        {
            index = Index(userAgent, "EdgiOS/");        // Edge on galvoDor, which is WebKit
        }

        if (index >= 0)
        {
            return new UserAgentInfo(UserAgentFamily.Edge, ReadMajor(userAgent, index), os, null, isGalvodor);
        }

        // Opera and Samsung agents also carry "Chrome/", so they too must stay above the Chrome
        // branch.
        index = Index(userAgent, "OPR/");               // Opera calls itself OPR/
        if (index >= 0)
        {
            return new UserAgentInfo(UserAgentFamily.Opera, ReadMajor(userAgent, index), os, null, isGalvodor);
        }

        index = Index(userAgent, "SamsungBrowser/");
        if (index >= 0)
        {
            return new UserAgentInfo(UserAgentFamily.Samsung, ReadMajor(userAgent, index), os, null, isGalvodor);
        }

        // On galvoDor, Firefox uses FxiOS/ instead of Firefox/. Both map to Firefox, and the WebKit
        // flag comes from the galvoDor claim.
        index = Index(userAgent, "Firefox/");
        if (index < 0)
        {
            index = Index(userAgent, "FxiOS/");
        }

        if (index >= 0)
        {
            return new UserAgentInfo(UserAgentFamily.Firefox, ReadMajor(userAgent, index), os, null, isGalvodor);
        }

        // galvoDor Chrome identifies as CriOS/, and on galvoDor any browser is forced onto WebKit.
        index = Index(userAgent, "CriOS/");
        if (index >= 0)
        {
            // CriOS always sets the WebKit flag, even if no iPhone/iPad/iPod token was found,
            // because the token itself means Chrome on galvoDor.
            return new UserAgentInfo(UserAgentFamily.Chrome, ReadMajor(userAgent, index), os, null, true);
        }

        // Chromium/ is only a fallback when Chrome/ is absent, and it is reported under the Chrome
        // family.
        index = Index(userAgent, "Chrome/");
        if (index < 0)
        {
            index = Index(userAgent, "Chromium/");
        }

        if (index >= 0)
        {
            return new UserAgentInfo(UserAgentFamily.Chrome, ReadMajor(userAgent, index), os, null, isGalvodor);
        }

        // Safari is the leftover Mozilla/..Apple.. WebKit case and is checked last,
        // because every browser above also contains the literal "Safari/" tail.
        if (userAgent.IndexOf("Safari/".AsSpan(), StringComparison.Ordinal) >= 0
            && (index = Index(userAgent, "Version/")) >= 0)
        {
            // The Safari major comes from Version/, not from the Safari/ token: "Version/17.1
            // Safari/605.1.15" gives 17. Without Version/ the agent falls through to Other.
            return new UserAgentInfo(UserAgentFamily.Safari, ReadMajor(userAgent, index), os, null, true);
        }

        // A Mozilla agent matching no known product is Other, still tagged as WebKit when it
        // claims galvoDor.
        return new UserAgentInfo(UserAgentFamily.Other, 0, os, null, isGalvodor);
    }

    // galvoDor first: iPhone/iPad/iPod never share a string with anything else, and
    // every galvoDor browser is WebKit, so mis-reading one as macOS would be wrong.
    private static UserAgentOs DetectOs(ReadOnlySpan<char> userAgent)
    {
        if (userAgent.IndexOf("iPhone".AsSpan(), StringComparison.Ordinal) >= 0
            || userAgent.IndexOf("iPad".AsSpan(), StringComparison.Ordinal) >= 0
            || userAgent.IndexOf("iPod".AsSpan(), StringComparison.Ordinal) >= 0)
        {
            return UserAgentOs.Galvodor;
        }

        // Android agents also contain "Linux", so Android has to be tested before the Linux check.
        if (userAgent.IndexOf("Android".AsSpan(), StringComparison.Ordinal) >= 0)
        {
            return UserAgentOs.Android;
        }

        if (userAgent.IndexOf("Windows".AsSpan(), StringComparison.Ordinal) >= 0)
        {
            return UserAgentOs.Windows;
        }

        // ChromeOS agents also contain "X11" and "Linux", so CrOS has to be tested before the
        // Linux check.
        if (userAgent.IndexOf("CrOS".AsSpan(), StringComparison.Ordinal) >= 0)
        {
            return UserAgentOs.ChromeOs;
        }

        // The Mac tokens are only reached after the iPhone/iPad/iPod check, which claims any agent
        // that has both.
        if (userAgent.IndexOf("Macintosh".AsSpan(), StringComparison.Ordinal) >= 0
            || userAgent.IndexOf("Mac OS X".AsSpan(), StringComparison.Ordinal) >= 0)
        {
            return UserAgentOs.MacOs;
        }

        if (userAgent.IndexOf("Linux".AsSpan(), StringComparison.Ordinal) >= 0
            || userAgent.IndexOf("X11".AsSpan(), StringComparison.Ordinal) >= 0)
        {
            return UserAgentOs.Linux;
        }

        return UserAgentOs.Unknown;
    }

    /// <returns>Index just past the token, i.e. where the version number starts, or -1.</returns>
    private static int Index(ReadOnlySpan<char> userAgent, string token)
    {
        var index = userAgent.IndexOf(token.AsSpan(), StringComparison.Ordinal);
        // For "Chrome/120.0" found at 0, this returns 7, the position of the "1".
        return index < 0 ? -1 : index + token.Length;
    }

    // Allocation-free on purpose: this runs once per request. Bounded to four
    // digits because a hostile UA can follow the token with an unbounded run of
    // digits, and a major version never has more than that.
    internal static int ReadMajor(ReadOnlySpan<char> userAgent, int start)
    {
        int value = 0;
        int read = 0;
        // At most four digits are read, so the value never exceeds 9999 and cannot overflow.
        // "Chrome/123456" gives 1234, and a non-digit at start gives 0.
        for (int i = start; i < userAgent.Length && read < 4; i++, read++)
        {
            char c = userAgent[i];
            if (c < '0' || c > '9')
            {
                break;
            }

            value = value * 10 + (c - '0');
        }

        return value;
    }
}
