namespace Draritix.Producer;

using Draritix.Basics;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

/// <summary>
/// Decides between a light and a dark color scheme for the console output.
/// </summary>
public static class ConsoleColorScheme
{
    /// <summary>
    /// Environment variable that, when set, turns the colors off.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_NO_COLOR = "NO_COLOR";

    /// <summary>
    /// Environment variable that holds the terminal.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_TERM = "TERM";

    /// <summary>
    /// Environment variable that holds the foreground and background color of several Unix terminals.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_COLORFGBG = "COLORFGBG";

    /// <summary>
    /// Environment variable that Windows Terminal sets for every shell it starts.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_WT_SESSION = "WT_SESSION";

    /// <summary>
    /// Environment variable that Visual Studio Code sets for every shell it starts.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_TERM_PROGRAM = "TERM_PROGRAM";

    /// <summary>
    /// The value of the terminal environment variable for a terminal that renders no escape sequences.
    /// </summary>
    public const string TERM_DUMB = "dumb";

    /// <summary>
    /// The timeout in milliseconds to wait for an answer of the terminal to the background color query.
    /// </summary>
    /// <remarks>
    /// Some terminals answer quicker, but in SSH as well, depending on the round trip time.
    /// </remarks>
    public const int TERMINAL_QUERY_TIMEOUT_MS = 300;

    /// <summary>
    /// Escape sequence that requests the background color followed by a device attributes request.
    /// </summary>
    /// <remarks>
    /// Any terminal answers the device attributes request, the ones that do not support the background
    /// color in OSC 11 simply answer with the device attributes only. Without this trailer the reading
    /// would have to wait for the full timeout on those terminals.
    /// </remarks>
    private const string TERMINAL_BACKGROUND_QUERY = "\u001b]11;?\u001b\\\u001b[c";

    /// <summary>
    /// Background luminance above which the background counts as light.
    /// </summary>
    /// <remarks>
    /// On the border itself the scheme decides for a dark background.
    /// </remarks>
    private const double DARK_BACKGROUND_LUMINANCE = 0.179;

    /// <summary>
    /// Caches the decided background, because querying it might take the full timeout every time.
    /// </summary>
    private static ConsoleBackground? cachedBackground;

    /// <summary>
    /// Synchronizes the decision.
    /// </summary>
    private static readonly object decisionLock = new();

    /// <summary>
    /// Gets the background of the terminal the console is written to.
    /// </summary>
    /// <remarks>
    /// On Windows the console is asked first: terminals attached via a PTY, such as Windows Terminal and Visual Studio Code,
    /// answer an unrelated window message instead, which read as a black background. There the terminal itself gets asked.
    /// </remarks>
    /// <param name="owner">For tracing.</param>
    /// <param name="executionOptions">For tracing.</param>
    /// <returns>The background of the terminal.</returns>
    public static ConsoleBackground GetBackground(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Double-checked locking: the unlocked check spares the lock once a value is cached, the
        // second check inside the lock keeps two threads from both running the possibly slow
        // terminal query.
        if (!cachedBackground.HasValue)
        {
            lock (decisionLock)
            {
                if (!cachedBackground.HasValue)
                {
                    // Every outcome is cached, Unknown and None included, so the terminal is asked
                    // at most once per process.
                    cachedBackground = DecideBackground(owner, executionOptions);
                }
            }
        }

        return cachedBackground.Value;
    }

    /// <summary>
    /// Decides the background of the terminal.
    /// </summary>
    /// <param name="owner">For tracing.</param>
    /// <param name="executionOptions">For tracing.</param>
    /// <returns>The background.</returns>
    private static ConsoleBackground DecideBackground(GlobalState owner, ExecutionOptions executionOptions)
    {
        bool isWindows = OperatingSystem.IsWindows();

        ConsoleColor? windowsBackground = null;

        // With redirected output the console buffer cannot be read, and the decision returns None
        // for that case anyway.
        if (isWindows && !Console.IsOutputRedirected)
        {
            try
            {
                // On a PTY-hosted terminal this reads as black although the real background may
                // differ; DecideWithoutTerminalQuery ignores it when WT_SESSION or TERM_PROGRAM is
                // set.
                windowsBackground = Console.BackgroundColor;
            }
            catch (IOException)
            {
                // No physical handle on the console, no colors on it neither.
            }
        }

        ConsoleBackground? decided = DecideWithoutTerminalQuery(
            isWindows,
            Console.IsOutputRedirected,
            Console.IsInputRedirected,
            Environment.UserInteractive,
            Environment.GetEnvironmentVariable(ENVIRONMENT_VARIABLE_NO_COLOR),
            Environment.GetEnvironmentVariable(ENVIRONMENT_VARIABLE_TERM),
            Environment.GetEnvironmentVariable(ENVIRONMENT_VARIABLE_COLORFGBG),
            Environment.GetEnvironmentVariable(ENVIRONMENT_VARIABLE_WT_SESSION),
            Environment.GetEnvironmentVariable(ENVIRONMENT_VARIABLE_TERM_PROGRAM),
            windowsBackground);

        if (decided.HasValue)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Console background is '{decided.Value}' without asking the terminal.",
                "itgencuy024",
                LoggingLevel.Debug);

            return decided.Value;
        }

        // The timer only feeds the trace, it does not bound the query; the timeout is enforced
        // inside QueryTerminalBackground.
        Stopwatch queryTimer = Stopwatch.StartNew();
        string answer = QueryTerminalBackground(TERMINAL_QUERY_TIMEOUT_MS);

        // A missing answer and an unparsable one both end as Unknown, so callers never see null
        // from here.
        ConsoleBackground result = answer == null
            ? ConsoleBackground.Unknown
            : (ParseBackgroundColorAnswer(answer) ?? ConsoleBackground.Unknown);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Console background is '{result}' after asking the terminal for {queryTimer.ElapsedMilliseconds:N0} ms; answered: {answer != null}.",
            "itgencuy025",
            LoggingLevel.Debug,
            durationMs: queryTimer.ElapsedMilliseconds);

        return result;
    }
    
    /// <summary>
    /// Decides the background without asking the terminal, when that is sufficient.
    /// </summary>
    /// <param name="isWindows">Running on Windows.</param>
    /// <param name="isOutputRedirected">Is output redirected?</param>
    /// <param name="isInputRedirected">Is input redirected?</param>
    /// <param name="userInteractive">Is the user interactive?</param>
    /// <param name="noColor">The value of NO_COLOR.</param>
    /// <param name="term">The value of TERM.</param>
    /// <param name="colorFgBg">The value of COLORFGBG.</param>
    /// <param name="wtSession">The value of WT_SESSION.</param>
    /// <param name="termProgram">The value of TERM_PROGRAM.</param>
    /// <param name="windowsBackground">The console background on Windows, or null when not known.</param>
    /// <returns>The background, or null when the terminal has to be asked.</returns>
    public static ConsoleBackground? DecideWithoutTerminalQuery(
        bool isWindows,
        bool isOutputRedirected,
        bool isInputRedirected,
        bool userInteractive,
        string noColor,
        string term,
        string colorFgBg,
        string wtSession,
        string termProgram,
        ConsoleColor? windowsBackground)
    {
        // Order matters: the reasons for None come first, then COLORFGBG, which wins over the
        // Windows console color, and the null that asks the terminal comes last.
        if (isOutputRedirected || !userInteractive)
        {
            return ConsoleBackground.None;
        }

        // Any non-empty NO_COLOR disables colors, whatever its value, for example "0" as well.
        if (!String.IsNullOrEmpty(noColor))
        {
            return ConsoleBackground.None;
        }

        // The comparison ignores case, so "DUMB" counts as well; a null TERM does not match.
        if (String.Equals(term, TERM_DUMB, StringComparison.OrdinalIgnoreCase))
        {
            return ConsoleBackground.None;
        }

        ConsoleBackground? colorFgBgBackground = ParseColorFgBg(colorFgBg);

        if (colorFgBgBackground != null)
        {
            return colorFgBgBackground;
        }

        if (isWindows)
        {
            if (!String.IsNullOrEmpty(wtSession) || !String.IsNullOrEmpty(termProgram))
            {
                // Windows Terminal and Visual Studio Code answer the console query with an unrelated window message,
                // which read as a black background. Only the terminal itself can tell.
                return ConsoleBackground.Unknown;
            }

            // A console color that could not be read gives Unknown rather than a guess.
            return windowsBackground == null
                ? ConsoleBackground.Unknown
                : GetBackgroundOfColor(windowsBackground.Value);
        }

        // Only Unix-like systems reach this point; the query needs both a TERM value and a
        // keyboard that is not redirected to read the answer from.
        if (String.IsNullOrEmpty(term) || isInputRedirected)
        {
            // Without a terminal there is no query either, the answer could never come.
            return ConsoleBackground.Unknown;
        }

        // Null tells the caller to query the terminal, unlike Unknown, which means no query is
        // possible.
        return null;
    }

    /// <summary>
    /// Determines whether the background of a Windows console color is light or dark.
    /// </summary>
    /// <param name="color">The background color.</param>
    /// <returns>The background.</returns>
    public static ConsoleBackground GetBackgroundOfColor(ConsoleColor color)
    {
        switch (color)
        {
            // Light are the bright colors of the Windows palette and Gray, its classic default
            // foreground; everything else, DarkGray included, counts as dark.
            case ConsoleColor.Yellow:
            case ConsoleColor.Cyan:
            case ConsoleColor.Green:
            case ConsoleColor.Gray:
            case ConsoleColor.White:
                return ConsoleBackground.Light;

            default:
                return ConsoleBackground.Dark;
        }
    }

    /// <summary>
    /// Parses a value of the COLORFGBG environment variable.
    /// </summary>
    /// <remarks>
    /// COLORFGBG holds two ANSI color numbers, the foreground and the background.
    /// The foreground does not say anything here, only the background decides.
    /// </remarks>
    /// <param name="value">The value of COLORFGBG.</param>
    /// <returns>The background, or null when the value cannot be parsed.</returns>
    public static ConsoleBackground? ParseColorFgBg(string value)
    {
        // Null, empty and blank values all give null, so the next rule of the decision applies.
        if (value == null || value.Trim().Length == 0)
        {
            return null;
        }

        string[] colors = value.Split(';');
        // Only the last field counts, so "15;0" and a three-field "15;default;0" both give
        // background 0; a last field such as "default" gives null.
        string background = colors[colors.Length - 1].Trim();

        // NumberStyles.None rejects signs and spaces inside, for example "-1" or "+7"; numbers
        // above 15 such as 256-color indexes are rejected too.
        if (!int.TryParse(background, NumberStyles.None, CultureInfo.InvariantCulture, out int colorNumber) ||
            colorNumber < 0 || colorNumber > 15)
        {
            return null;
        }

        // 7 (light gray) and 9 up to 15 render light.
        return colorNumber == 7 || colorNumber >= 9
            ? ConsoleBackground.Light
            : ConsoleBackground.Dark;
    }

    /// <summary>
    /// Extracts the background and decides its luminance.
    /// </summary>
    /// <remarks>
    /// The answer to the background color query has the form ESC ] 11 ; rgb: RRRR / GGGG / BBBB ESC \.
    /// Every component has up to 4 hexadecimal digits, terminals answering with type rgba add an alpha component as a 4th one.
    /// </remarks>
    /// <param name="answer">The answer read from the terminal.</param>
    /// <returns>The background, or null when the answer is not recognised.</returns>
    public static ConsoleBackground? ParseBackgroundColorAnswer(string answer)
    {
        // The search skips whatever precedes the OSC answer; a device attributes answer alone has
        // no "]11;" and gives null.
        int start = answer.IndexOf("]11;", StringComparison.Ordinal);

        if (start < 0)
        {
            return null;
        }

        // Skips the 4 characters of "]11;".
        start += 4;

        int colorSpaceEnd = answer.IndexOf(':', start);

        if (colorSpaceEnd < 0)
        {
            return null;
        }

        string colorSpace = answer.Substring(start, colorSpaceEnd - start);

        if (colorSpace != "rgb" && colorSpace != "rgba")
        {
            return null;
        }

        int end = colorSpaceEnd + 1;

        // Stops at the first character that is neither a hex digit nor '/', such as the ESC of the
        // terminator, so the terminator never reaches the components.
        while (end < answer.Length && (Uri.IsHexDigit(answer[end]) || answer[end] == '/'))
        {
            end++;
        }

        string[] components = answer.Substring(colorSpaceEnd + 1, end - colorSpaceEnd - 1).Split('/');

        // A 4th rgba alpha component is accepted and never read.
        if (components.Length < 3)
        {
            return null;
        }

        double[] linear = new double[3];

        for (int i = 0; i < 3; i++)
        {
            if (components[i].Length < 1 || components[i].Length > 4 ||
                !int.TryParse(components[i], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out int value))
            {
                return null;
            }

            // Scales each component by its own digit count, for example "ff" is 255/255 = 1.0 and
            // "8000" is 32768/65535 ≈ 0.5.
            double srgb = value / (Math.Pow(16, components[i].Length) - 1);

            // Standard sRGB to linear conversion; the luminance weights below need linear values.
            linear[i] = srgb <= 0.04045
                ? srgb / 12.92
                : Math.Pow((srgb + 0.055) / 1.055, 2.4);
        }

        // Relative luminance, for example mid-gray 8000/8000/8000 gives linear ≈ 0.216 and thus
        // Light; black gives 0 and thus Dark.
        double luminance = 0.2126 * linear[0] + 0.7152 * linear[1] + 0.0722 * linear[2];

        // Strictly greater: a luminance of exactly 0.179 stays Dark.
        return luminance > DARK_BACKGROUND_LUMINANCE ? ConsoleBackground.Light : ConsoleBackground.Dark;
    }

    /// <summary>
    /// Adapts a console color to the background of the terminal.
    /// </summary>
    /// <remarks>
    /// Dark is the classic default scheme, where black and dark blue are not readable on a dark background.
    /// Light avoids the colors that are not readable on a white background: white and gray carry no color underneath.
    /// </remarks>
    /// <param name="requested">The color the caller asked for.</param>
    /// <param name="background">The background of the terminal.</param>
    /// <returns>The color to use, or null when the users default colors decide.</returns>
    public static ConsoleColor? Adapt(ConsoleColor requested, ConsoleBackground background)
    {
        // None returns null for every color, leaving the text in the user's default colors.
        switch (background)
        {
            case ConsoleBackground.None:
                return null;

            case ConsoleBackground.Dark:
                switch (requested)
                {
                    case ConsoleColor.Black:
                        return ConsoleColor.Gray;

                    case ConsoleColor.DarkBlue:
                        return ConsoleColor.Blue;

                    default:
                        return requested;
                }

            case ConsoleBackground.Light:
                switch (requested)
                {
                    case ConsoleColor.White:
                        return ConsoleColor.Black;

                    case ConsoleColor.Gray:
                        return ConsoleColor.DarkGray;

                    case ConsoleColor.Yellow:
                        return ConsoleColor.DarkYellow;

                    case ConsoleColor.Green:
                        return ConsoleColor.DarkGreen;

                    case ConsoleColor.Cyan:
                        return ConsoleColor.DarkCyan;

                    case ConsoleColor.Red:
                        return ConsoleColor.DarkRed;

                    case ConsoleColor.Magenta:
                        return ConsoleColor.DarkMagenta;

                    case ConsoleColor.Blue:
                        return ConsoleColor.DarkBlue;

                    default:
                        return requested;
                }

            // Covers Unknown: the background may be light or dark, so only colors readable on both
            // are kept.
            default:
                switch (requested)
                {
                    // Not readable without a controlled background. Gray and white are carried by the users default foreground color.
                    case ConsoleColor.Black:
                    case ConsoleColor.Gray:
                    case ConsoleColor.DarkGray:
                    case ConsoleColor.White:
                        return null;

                    case ConsoleColor.Yellow:
                        return ConsoleColor.DarkYellow;

                    case ConsoleColor.Green:
                        return ConsoleColor.DarkGreen;

                    case ConsoleColor.Cyan:
                        return ConsoleColor.DarkCyan;

                    case ConsoleColor.Magenta:
                        return ConsoleColor.DarkMagenta;

                    case ConsoleColor.DarkBlue:
                        return ConsoleColor.Blue;

                    default:
                        return requested;
                }
        }
    }

    /// <summary>
    /// Asks the terminal for its background color.
    /// </summary>
    /// <param name="timeoutMilliseconds">The longest time to wait for an answer.</param>
    /// <returns>The answer read from the terminal, or null when there was none.</returns>
    private static string QueryTerminalBackground(int timeoutMilliseconds)
    {
        try
        {
            // Touching KeyAvailable first makes a console without keyboard input throw before the
            // query is written, so no stray escape sequence reaches the screen.
            _ = Console.KeyAvailable;

            // Written raw to Console.Out; the terminal's answer arrives on the input stream as
            // keys.
            Console.Out.Write(TERMINAL_BACKGROUND_QUERY);
            Console.Out.Flush();

            StringBuilder answer = new StringBuilder(64);
            Stopwatch waiting = Stopwatch.StartNew();

            // Polls instead of blocking in ReadKey, which would wait forever on a terminal that
            // never answers.
            while (waiting.ElapsedMilliseconds < timeoutMilliseconds)
            {
                if (!Console.KeyAvailable)
                {
                    Thread.Sleep(2);
                    continue;
                }

                // Each character read is appended, including the device attributes answer and any
                // key the user typed meanwhile.
                answer.Append(Console.ReadKey(true).KeyChar);

                // The device attributes answer always comes last, so reading stops there, whether
                // or not a background answer came before it.
                if (EndsWithDeviceAttributesAnswer(answer))
                {
                    return answer.ToString();
                }
            }

            // No complete answer within the timeout.
            return null;
        }
        catch (InvalidOperationException)
        {
            return null;
        }
        catch (IOException)
        {
            return null;
        }
    }

    /// <summary>
    /// Determines whether the answer ends with a device attributes answer, the sign that no more will come.
    /// </summary>
    /// <param name="text">The characters read so far.</param>
    /// <returns>True when the answer has ended.</returns>
    public static bool EndsWithDeviceAttributesAnswer(StringBuilder text)
    {
        int i = text.Length - 1;

        // Fewer than 4 characters cannot hold ESC [ ? and the final 'c'.
        if (i < 3 || text[i] != 'c')
        {
            return false;
        }

        i--;

        // Skips the digits and semicolons of the parameters, for example "ESC[?1;2c" or the
        // parameterless "ESC[?c".
        while (i >= 0 && (Char.IsDigit(text[i]) || text[i] == ';'))
        {
            i--;
        }

        // Requires ESC [ ? right before the parameters, so a plain 'c' typed by the user does not
        // end the reading.
        return i >= 2 && text[i] == '?' && text[i - 1] == '[' && text[i - 2] == (char)27;
    }
}
