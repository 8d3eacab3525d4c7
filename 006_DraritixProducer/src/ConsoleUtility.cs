/*
 * Provides the producer's shared console behaviour: colour constants and OS-dependent colours,
 * detection of whether the console is interactive, line printing with optional timestamp and
 * message code, headers and titles, prompted line and masked password reading, and error reporting
 * that can end the process. The static constructor runs first; it settles interactivity from
 * Environment.UserInteractive and input redirection and swaps Console.In for a reader with an
 * 8192-byte buffer. The shared static state is _HasInteractiveConsole, which is set once and can
 * later be overridden by EnableInteraction or DisableInteraction, and _Silent, which only the
 * title and header methods consult. Printing methods change colour through SetForegroundColor and
 * undo it through RestoreForegroundColor in finally blocks. Both do nothing when
 * ConsoleColorScheme reports an unknown background.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer;

/// <summary>
/// Support methods to arrive at a consistent look in the console.
/// </summary>
public class ConsoleUtility
{
  /// <summary>
  /// Consoles colour for question.
  /// </summary>
  public const ConsoleColor CONSOLE_COLOR_QUESTION = ConsoleColor.White;

  /// <summary>
  /// Lazily computed colour, null until the first call to GetConsoleColorInformationMessage; after
  /// that it keeps the OS-dependent value.
  /// </summary>
  private static ConsoleColor? _ConsoleColorInformationMessage;

  /// <summary>
  /// Guards the one-time assignment of _ConsoleColorInformationMessage.
  /// </summary>
  private static readonly object _ConsoleColorInformationMessageLock = new object();

  /// <summary>
  /// Console colour for information message.
  /// </summary>
  public static ConsoleColor GetConsoleColorInformationMessage(
    GlobalState                owner,
    ExecutionOptions? executionOptions)
  {
    // The first null check skips the lock once the value is cached; the second check inside the
    // lock stops two racing threads from both assigning it.
    if (_ConsoleColorInformationMessage is null)
    {
      lock (_ConsoleColorInformationMessageLock)
      {
        if (_ConsoleColorInformationMessage is null)
        {
          // Windows gets DarkGray and other platforms Gray, so information text sits a step below
          // normal output on Windows.
          if (System.OperatingSystem.IsWindows())
          {
            _ConsoleColorInformationMessage = ConsoleColor.DarkGray;
          }
          else
          {
            _ConsoleColorInformationMessage = ConsoleColor.Gray;
          }
        }
      }
    }

    return _ConsoleColorInformationMessage.Value;
  }

  /// <summary>
  /// Console colour for advertorial.
  /// </summary>
  public const ConsoleColor CONSOLE_COLOR_ADVERTORIAL = ConsoleColor.Gray;

  /// <summary>
  /// Console colour for error details.
  /// </summary>
  public const ConsoleColor CONSOLE_COLOR_ERROR_DETAILS = ConsoleColor.Gray;

  /// <summary>
  /// Console colour for error message.
  /// </summary>
  public const ConsoleColor CONSOLE_COLOR_ERROR_MESSAGE = ConsoleColor.DarkRed;

  /// <summary>
  /// Console colour for warning message.
  /// </summary>
  public const ConsoleColor CONSOLE_COLOR_WARNING_MESSAGE = ConsoleColor.DarkYellow;

  /// <summary>
  /// Console colour for exclamation message.
  /// </summary>
  public const ConsoleColor CONSOLE_COLOR_EXCLAMATION_MESSAGE = ConsoleColor.White;

  /// <summary>
  /// Lazily computed prompt colour, filled on first use the same way as the information colour.
  /// </summary>
  private static ConsoleColor? _ConsoleColorPrompt;

  /// <summary>
  /// Guards the one-time assignment of _ConsoleColorPrompt.
  /// </summary>
  private static readonly object _ConsoleColorPromptLock = new object();

  /// <summary>
  /// Console colour for prompt.
  /// </summary>
  public static ConsoleColor GetConsoleColorPrompt(
    GlobalState                owner,
    ExecutionOptions? executionOptions)
  {
    if (_ConsoleColorPrompt is null)
    {
      lock (_ConsoleColorPromptLock)
      {
        if (_ConsoleColorPrompt is null)
        {
          // Same platform split as the information colour: DarkGray on Windows, Gray elsewhere.
          if (System.OperatingSystem.IsWindows())
          {
            _ConsoleColorPrompt = ConsoleColor.DarkGray;
          }
          else
          {
            _ConsoleColorPrompt = ConsoleColor.Gray;
          }
        }
      }
    }

    return _ConsoleColorPrompt.Value;
  }

  /// <summary>
  /// Console colour for output.
  /// </summary>
  public const ConsoleColor CONSOLE_COLOR_OUTPUT = ConsoleColor.Gray;

  /// <summary>
  /// Console colour for input.
  /// </summary>
  public const ConsoleColor CONSOLE_COLOR_INPUT = ConsoleColor.White;

  /// <summary>
  /// Default prompt for ReadLine; it is written without a newline, so the answer follows on the
  /// same line.
  /// </summary>
  private const string PROMPT_DEFAULT = @"? ";

  /// <summary>
  /// Used for the header and form-title frames and to mask password characters.
  /// </summary>
  private const char STAR = '*';

  /// <summary>
  /// Exclamation signal danger.
  /// </summary>
  public const string SIGNAL_DANGER = "****";

  /// <summary>
  /// True only when the environment is user-interactive and input is not redirected, unless
  /// EnableInteraction or DisableInteraction overrode it later.
  /// </summary>
  private static bool _HasInteractiveConsole;

  /// <summary>
  /// Read by GetIsSilent, PrintApplicationTitle, PrintFormTitle and PrintHeader; Print itself
  /// ignores it.
  /// </summary>
  private static bool _Silent;
   
  /// <summary>
  /// This initializer runs before the static constructor body, so it cannot undo the initialization
  /// done there.
  /// </summary>
  private static bool     _ConsoleInitialized       = false;

  /// <summary>
   /// Configure the console.
  /// 8 KByte is the observed maximum for a line.
   /// </summary>
   static ConsoleUtility()
   {
     GlobalState                owner            = GlobalState.ForAuto("ConsoleUtility", ".cctor");
     // Options are resolved here because the constructor has no caller-supplied options for
     // tracing.
     ExecutionOptions?          executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, true, ".cctor");

     // Runs before Console.In is replaced, so the redirection check sees the original standard
     // input.
     _CheckInitialization(owner, executionOptions);

     const int MAXIMUM_INPUT_LINE = 8192;

     DraritixTrace.WriteLine(
       owner,
       executionOptions,
       $@"Increase buffer size for input in console to {MAXIMUM_INPUT_LINE:N0} bytes.",
       messageId: "itgencuy505",
       bytes: MAXIMUM_INPUT_LINE);

     // Standard input is wrapped with an 8192-byte stream and reader buffer, so a single long line
     // can be read whole. Passing false turns off byte-order-mark detection, so input is always
     // decoded with Encoding.Default.
     Console.SetIn(
       new StreamReader(
         Console.OpenStandardInput(MAXIMUM_INPUT_LINE),
         Encoding.Default,
         false,
         MAXIMUM_INPUT_LINE));
   }
   
   /// <summary>
   /// Sets no interactive console.
   /// </summary>
   public static void DisableInteraction(
     GlobalState                 owner,
     ExecutionOptions?           executionOptions)
   {
     DraritixTrace.WriteLine(
       owner,
       executionOptions,
       @"Disable console interaction.",
       messageId: "itgencuy506");

     // The overload with a flag first runs the normal detection and then forces the property to
     // false.
     _CheckInitialization(owner, executionOptions, false);
   }

   /// <summary>
   /// Sets a preference for an interactive console.
   /// </summary>
   public static void EnableInteraction(
     GlobalState                 owner,
     ExecutionOptions? executionOptions)
   {
     DraritixTrace.WriteLine(
       owner,
       executionOptions,
       @"Enable console interaction.",
       messageId: "itgencuy026");

     // Forces interactivity on even when detection found none. GetCanReadKeys still checks
     // redirection separately, so key-by-key reading stays off for redirected input.
     _CheckInitialization(owner, executionOptions, true);
   }

   /// <summary>
   /// Select whether console forms being displayed at all.
   /// </summary>
   private static void _CheckInitialization(
     GlobalState                 owner,
     ExecutionOptions?           executionOptions)
   {
     // Runs its body once per process; later calls are no-ops, so the flag overrides from
     // Enable/DisableInteraction are not reset.
     if (!_ConsoleInitialized)
     {
       bool userInteractive = Environment.UserInteractive;
       // A failure to query redirection counts as redirected, which makes the console
       // non-interactive.
       bool inputRedirected = InputIsRedirected();

       // Both conditions are needed: a service without a user, or a piped input, must not block
       // waiting for answers.
       _HasInteractiveConsole = userInteractive && !inputRedirected;

       _ConsoleInitialized = true;

       DraritixTrace.WriteLine(
         owner,
         executionOptions, $@"Environment user interactive: {userInteractive}",
         messageId: "itgencuy507");
       DraritixTrace.WriteLine(
         owner,
         executionOptions,
         $@"Input redirected: {inputRedirected}",
         messageId: "itgencuy027");
       // The window-handle state is only traced for diagnosis; it does not affect
       // _HasInteractiveConsole.
       DraritixTrace.WriteLine(
         owner,
         executionOptions,
         $@"Window handle present: {BaseSystemHelper.GetCurrentProcessHasWindowHandle(owner, executionOptions)}",
         messageId: "itgencuy021");
       DraritixTrace.WriteLine(
         owner,
         executionOptions,
         $@"Initialize interactive console to '{_HasInteractiveConsole}' based upon the user environment.",
         messageId: "itgencuy022");
     }
   }

   /// <summary>
  /// Whether the supplied exception is a validation exception.
  /// </summary>
    public static bool GetIsUserValidationError(Exception? ex)
     => (ex is not null) && (ex.GetType() == typeof(ValidationException));

    /// <summary>
    /// Gets whether input from the console is redirected from a file or other input device like a pipe.
    /// </summary>
    private static bool InputIsRedirected()
  {
    try
    {
      // IOException and PlatformNotSupportedException are both answered with true, the
      // conservative choice that avoids waiting for input.
      return Console.IsInputRedirected;
    }
    catch (IOException)
    {
      return true;
    }
    catch (PlatformNotSupportedException)
    {
      return true;
    }
  }

  /// <summary>
  /// Whether or not the console is silent.
  /// </summary>
  public static bool GetIsSilent() => _Silent;

  /// <summary>
  /// Configures whether or not the console is silent.
  /// </summary>
  public static void SetIsSilent(
    GlobalState                owner,
    ExecutionOptions? executionOptions,
    bool                       silent)
  {
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $@"Console silent: {silent}.",
      messageId: "itgencuy028");

    // Only stored; printing methods read it on their next call.
    _Silent = silent;
  }

    /// <summary>
    /// Whether the console in interactive.
    /// Extracted from https://stackoverflow.com/questions/1181088/how-to-detect-when-system-console-is-being-run-interactively.
    /// </summary>
    public static bool GetHasInteractiveConsole(
    GlobalState                owner,
    ExecutionOptions? executionOptions)
  {
    // Ensures detection ran; after the static constructor this is normally a no-op.
    _CheckInitialization(owner, executionOptions);

    return _HasInteractiveConsole;
  }

  /// <summary>
    /// Width of the console.
    /// </summary>
    public static int GetConsoleWidthCharacters(
    GlobalState                owner,
    ExecutionOptions? executionOptions,
    int                        fallbackWidthCharacters = DEFAULT_CONSOLE_WIDTH_CHARACTERS)
  {
    // Redirected output has no window width, so the fallback (132 by default) is returned without
    // touching Console.WindowWidth.
    if (Console.IsOutputRedirected)
    {
      return fallbackWidthCharacters;
    }

    try
    {
      // Reading the width can still throw when no terminal is attached; those cases also return
      // the fallback.
      return Console.WindowWidth;
    }
    catch (IOException)
    {
      return fallbackWidthCharacters;
    }
    catch (PlatformNotSupportedException)
    {
      return fallbackWidthCharacters;
    }
  }

  /// <summary>
  /// Width of the console.
  /// </summary>
  public const int DEFAULT_CONSOLE_WIDTH_CHARACTERS = 132;

  /// <summary>
  /// Whether the console has a terminal to read keys from.
  /// </summary>
  public static bool GetCanReadKeys(
    GlobalState                owner,
    ExecutionOptions? executionOptions)
  {
      // Requires both the interactive flag and unredirected input, because Console.ReadKey cannot
      // read from a redirected stream.
      return GetHasInteractiveConsole(owner, executionOptions) && !Console.IsInputRedirected;
  }

  /// <summary>
  /// Sets a new interactive console property.
  /// </summary>
  private static void _CheckInitialization(
    GlobalState                owner,
    ExecutionOptions? executionOptions,
    bool                       setHasInteractiveConsole)
  {
    // Detection runs before the override, so a later first-time detection cannot overwrite the
    // forced value.
    _CheckInitialization(owner, executionOptions);

    // Only an actual change is traced and assigned.
    if (_HasInteractiveConsole != setHasInteractiveConsole)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $@"Change interactive console property from '{_HasInteractiveConsole}' to '{setHasInteractiveConsole}'.",
        messageId: "itgencuy023");

      _HasInteractiveConsole = setHasInteractiveConsole;
    }
  }

  /// <summary>
  /// Prints the danger signal to stderr.
  /// </summary>
  public static void SignalDanger(
    GlobalState                owner,
    ExecutionOptions? executionOptions)
  {
    // The background decides the danger colours: red on white for a dark background, and white on
    // dark red otherwise.
    var backGroundColor = ConsoleColorScheme.GetBackground(
      owner,
      executionOptions);
    
    if (backGroundColor == ConsoleBackground.Unknown)
    {
      // With an unknown background the signal is written without colour, so no colour state has to
      // be restored.
      Console.Error.Write(SIGNAL_DANGER);
    }
    else
    {
      // The current colours are saved so the text after the signal keeps the caller's colours.
      var oldForeground = Console.ForegroundColor;
      var oldBackground = Console.BackgroundColor;

      if (backGroundColor == ConsoleBackground.Dark)
      {
        Console.ForegroundColor = ConsoleColor.Red;
        Console.BackgroundColor = ConsoleColor.White;
      }
      else
      {
        Console.ForegroundColor = ConsoleColor.White;
        Console.BackgroundColor = ConsoleColor.DarkRed;
      }

      // The signal goes to standard error, although the colours are set through the shared Console
      // properties.
      Console.Error.Write(SIGNAL_DANGER);

      Console.ForegroundColor = oldForeground;
      Console.BackgroundColor = oldBackground;
    }

    // The trailing space separates the signal from the message that callers print next.
    Console.Error.Write(@" ");
  }

  /// <summary>
  /// Set the foreground color, adapted to the current scheme.
  /// </summary>
  public static void SetForegroundColor(
    GlobalState                owner,
    ExecutionOptions? executionOptions,
    ConsoleColor               consoleColor)
  {
    var backGroundColor = ConsoleColorScheme.GetBackground(
      owner,
      executionOptions);

    if (backGroundColor == ConsoleBackground.Unknown)
    {
      // An unknown background leaves the colour untouched, matching RestoreForegroundColor, which
      // then also does nothing.
      return;
    }

    // Adapt may map the requested colour to one readable on this background. A null result makes
    // the method reset to the terminal default instead.
    var adapted = ConsoleColorScheme.Adapt(consoleColor, backGroundColor);

    if (adapted == null)
    {
      Console.ResetColor();
    }
    else
    {
      Console.ForegroundColor = adapted.Value;
    }
  }

  /// <summary>
  /// Restores the foreground color, unless the background is unknown.
  /// </summary>
  public static void RestoreForegroundColor(
    GlobalState                owner,
    ExecutionOptions? executionOptions,
    ConsoleColor               consoleColor)
  {
    var backGroundColor = ConsoleColorScheme.GetBackground(
      owner,
      executionOptions);

    if (backGroundColor == ConsoleBackground.Unknown)
    {
      return;
    }

    // Restores the saved colour exactly, with no adaptation.
    Console.ForegroundColor = consoleColor;
  }

  /// <summary>
  /// Writes the exception text to the console.
  /// </summary>
  public static void WriteExceptionToConsole(
    GlobalState                owner,
    ExecutionOptions? executionOptions,
    Exception                  e,
    bool                       exitProgram = true,
    bool?                      isHeadlessUserInterface = null)
  {
    // The danger marker goes to standard error, while the message and stack trace below go to
    // standard output through Print.
    SignalDanger(
      owner,
      executionOptions);
    
    // The message is followed by the current UTC time, uncoloured.
    Print(
      owner,
      executionOptions,
      @"{0} at {1}".FormatSafe(e.Message, DateTime.UtcNow),
      false,
      true,
      null);
    // StackTrace may be null, for example for an exception that was never thrown; Print then
    // writes an empty line.
    Print(
      owner,
      executionOptions,
      e.StackTrace,
      consoleColor: CONSOLE_COLOR_ERROR_DETAILS);

    if (
      exitProgram
    )
    {
      // The connection manager is looked up only when a data context exists, and is passed to
      // Exit, which may be given null.
      var connectionManager =
        DataContextBase.GetCurrentNullable(owner, executionOptions)?.GetConnectionManager(
          owner,
          executionOptions);

      // Exit code 2 is used for any exception that reaches this path.
      BaseSystemHelper.Exit<Exception>(
        owner,
        executionOptions,
        2,
        e,
        isHeadlessUserInterface,
        connectionManager);
    }
  }

  /// <summary>
  /// Writes the usage text to the console, if not silent.
  /// </summary>
  public static void WriteUsageToConsole(
    GlobalState                owner,
    ExecutionOptions? executionOptions,
    string                     usage)
  {
    // Green is used for all four lines: a blank line, the translated header, the usage text and a
    // closing blank line. Print does not check _Silent.
    var color = ConsoleColor.Green;

    Print(owner, executionOptions, string.Empty, false, true, color);
    Print(
      owner,
      executionOptions,
      Helpers.Translations.GetTranslation(owner, executionOptions, @"{res:fenladex_usage_header}"),
      false,
      true,
      color);
    Print(owner, executionOptions, usage, false, true, color);
    Print(owner, executionOptions, string.Empty, false, true, color);
  }
   
  /// <summary>
  /// Sets the title of the window, if supported.
  /// </summary>
  public static void TrySetTitle(string title)
  {
    try
    {
      // Setting the title throws when output is redirected or the platform has no window title;
      // both cases are ignored.
      Console.Title = title;
    }
    catch (IOException)
    {
      // Normal for file redirection.
    }
    catch (PlatformNotSupportedException)
    {
      // e.g. galvoDor or Android.
    }
  }

  /// <summary>
  /// Prints an application title to the output.
  /// </summary>
  public static void PrintApplicationTitle(
    GlobalState                owner,
    ExecutionOptions? executionOptions,
    string?                    applicationNameVersion,
    string?                    applicationCopyright,
    ConsoleColor?              consoleColor = ConsoleColor.White)
  {
    // Silent mode suppresses the whole title block, including the window title.
    if (_Silent)
    {
      return;
    }

    Print(owner, executionOptions, string.Empty, false, true);

    // The window title is only set for an interactive console with a known name.
    if (GetHasInteractiveConsole(owner, executionOptions) && applicationNameVersion != null)
    {
      TrySetTitle(applicationNameVersion);
    }

    // ReSharper disable once ReplaceAutoPropertyWithComputedProperty
    var oldColor = Console.ForegroundColor;

    // The colour saved above is restored in finally, so an exception while building the lines
    // cannot leave the console coloured.
    try
    {
      if (consoleColor != null)
      {
        SetForegroundColor(owner, executionOptions, consoleColor.Value);
      }

      // The title line is never null: the translated format string is used even when the name
      // resolves to null.
      Print(owner, executionOptions, GetApplicationTitleLine(owner, executionOptions, applicationNameVersion)!);

      var serverDescription = ServerDescription.GetLine(owner, executionOptions);

      // The server description line is optional and only printed when one exists.
      if (serverDescription != null)
        Print(owner, executionOptions, serverDescription);

      Print(owner, executionOptions, string.Empty, false, true);
      Print(owner, executionOptions, GetApplicationCopyrightLine(owner, executionOptions, applicationCopyright));
      Print(owner, executionOptions, string.Empty, false, true);
    } finally
    {
      if (consoleColor != null)
      {
        RestoreForegroundColor(owner, executionOptions, oldColor);
      }
    }
  }

  /// <summary>
  /// Prints a form title to the output.
  /// </summary>
  public static void PrintFormTitle(
    GlobalState                owner,
    ExecutionOptions? executionOptions,
    string?                    title,
    bool                       includeNow,
    ConsoleColor?              consoleColor = ConsoleColor.Green)
  {
    if (_Silent)
    {
      return;
    }

    // A missing title is replaced by a translated placeholder, so the frame is never empty.
    if (title == null)
    {
      title = Helpers.Translations.GetTranslation(owner, executionOptions, @"{res:fenladex_no_title}");
    }

    // The blank lines before and after are printed outside the colour block and stay uncoloured.
    Print(owner, executionOptions, string.Empty, false, true);

    // ReSharper disable once ReplaceAutoPropertyWithComputedProperty
    var oldColor = Console.ForegroundColor;

    try
    {
      if (consoleColor != null)
      {
        SetForegroundColor(
          owner,
          executionOptions,
          consoleColor.Value);
      }

      // Example: title "Import" gives "*** Import ***", prefixed with the UTC time when includeNow
      // is set.
      Print(
        owner,
        executionOptions,
        $"*** {title} ***",
        includeNow);
    }
    finally
    {
      if (consoleColor != null)
      {
        RestoreForegroundColor(
          owner,
          executionOptions,
          oldColor);
      }
    }

    Print(owner, executionOptions, string.Empty, false, true);
  }

  /// <summary>
  /// Writes a line to the console.
  /// </summary>
  public static void PrintHeader(
    GlobalState                owner,
    ExecutionOptions? executionOptions,
    string?                    msg           = null,
    bool                       includeNow    = false,
    bool                       appendNewLine = true,
    ConsoleColor?              consoleColor  = null,
    string?                    msgCode       = null)
  {
    if (_Silent)
    {
      return;
    }

    // The leading newline is written without a trailing newline; if includeNow is set, this blank
    // line is also preceded by a timestamp.
    Print(owner, executionOptions, Environment.NewLine, includeNow, false);

    string line;

    // Example: msgCode "E12" and msg "Load" give "E12 *** Load ***"; without a code the result is
    // "*** Load ***".
    if (!string.IsNullOrEmpty(msgCode))
    {
      line = $"{msgCode} {STAR}{STAR}{STAR} {msg} {STAR}{STAR}{STAR}";
    }
    else
    {
      line = $"{STAR}{STAR}{STAR} {msg} {STAR}{STAR}{STAR}";
    }

    // msgCode is already part of line, so it is not passed to Print again. Yellow is used unless a
    // colour is given.
    Print(owner, executionOptions, line, includeNow, appendNewLine, consoleColor ?? ConsoleColor.Yellow);
  }

  /// <summary>
  /// Writes a line to the console.
  /// </summary>
  public static void Print(
    GlobalState                owner,
    ExecutionOptions? executionOptions,
    string?                    msg           = null,
    bool                       includeNow    = false,
    bool                       appendNewLine = true,
    ConsoleColor?              consoleColor  = null,
    string?                    msgCode       = null,
    bool                       toStandardError = false)
  {
    // The text is built as optional UTC time, optional code, then message, each prefix followed by
    // a space. Example: "14:05:09.123 E1 done".
    var sb = new StringBuilder(128);

    if (includeNow)
    {
      sb.Append($@"{DateTime.UtcNow:HH':'mm':'ss'.'fff}");
      sb.Append(@" ");
    }

    if (!string.IsNullOrEmpty(msgCode))
    {
      sb.Append(msgCode);
      sb.Append(@" ");
    }

    // Appending a null msg adds nothing, so null prints as an empty line.
    sb.Append(msg);

    string text = sb.ToString();

    // ReSharper disable once ReplaceAutoPropertyWithComputedProperty
    var oldColor = Console.ForegroundColor;

    try
    {
      // The colour is only touched when one is given, so uncoloured calls keep whatever colour is
      // current.
      if (consoleColor != null)
      {
        SetForegroundColor(
          owner,
          executionOptions,
          consoleColor.Value);
      }

      // Output goes to standard output unless toStandardError is set.
      TextWriter textWriter = toStandardError ? Console.Error : Console.Out;

      if (appendNewLine)
      {
        textWriter.WriteLine(text);
      }
      else
      {
        textWriter.Write(text);
      }
    }
    finally
    {
      if (consoleColor != null)
      {
        RestoreForegroundColor(owner, executionOptions, oldColor);
      }
    }
  }

  /// <summary>
  /// Reads a line from the console.
  /// </summary>
  public static string? ReadLine(
    GlobalState                owner,
    ExecutionOptions? executionOptions,
    bool                       addPrompt                  = false,
    string                     prompt                     = PROMPT_DEFAULT,
    string?                    defaultAnswer              = null)
  {
    // In interactive mode the optional prompt is written without a newline and the typed line is
    // returned. Console.ReadLine returns null at end of input.
    if (GetHasInteractiveConsole(owner, executionOptions))
    {
      if (addPrompt)
      {
        Print(owner, executionOptions, prompt, false, false);
      }

      return Console.ReadLine();
    }
    
    // Without an interactive console nothing is read; the translated notice shows which default
    // was used, and that default, possibly null, is returned.
    Print(
      owner,
      executionOptions,
      Helpers.Translations.GetTranslation(owner, executionOptions, @"{res:fenladex_program_runs_non_interactive_par1}").FormatSafe(defaultAnswer),
      false,
      true);

    return defaultAnswer;
  }

  /// <summary>
  /// Reads the next line of characters from the console.
  /// As password, won't return anything if the console is not in interactive mode.
  /// </summary>
  public static string ReadPassword(
    GlobalState                owner,
    ExecutionOptions? executionOptions,
    string                     defaultPassword)
  {
    // Covers both the non-interactive case and interactive but redirected input, where keys cannot
    // be read one by one.
    if (!GetCanReadKeys(owner, executionOptions))
    {
      string? line;

      if (GetHasInteractiveConsole(owner, executionOptions))
      {
        // Here input is interactive but redirected, so a whole line is read from the stream.
        line = Console.ReadLine();
      }
      else
      {
        line = null;
      }

      Console.WriteLine();

      // The line wins, then the default, then an empty string, so the result is never null.
      return line ?? defaultPassword ?? string.Empty;
    }

    // The Caps Lock warning is limited to Windows, where Console.CapsLock is supported.
    if (System.Runtime.InteropServices.RuntimeInformation
              .IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
    {
      if (Console.CapsLock)
      {
        Console.Write($@" {Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_text_mode_caps_lock_warning}")} ");
      }
    }

    StringBuilder passWord = new StringBuilder(16);
    
    // A default password is pre-filled and shown as six stars whatever its length, so its length
    // is not revealed.
    if (!string.IsNullOrEmpty(defaultPassword))
    {
      Console.Write(string.Empty.PadRight(6, STAR));
      passWord.Append(defaultPassword);
    }

    while (true)
    {
      // Intercepting the key keeps the character from being echoed.
      ConsoleKeyInfo keyInfo = Console.ReadKey(true);

      if (keyInfo.Key == ConsoleKey.Enter)
      {
        break;
      }

      if (keyInfo.Key == ConsoleKey.Backspace)
      {
        // Backspace on an empty buffer is ignored. Otherwise it erases one masked character on
        // screen by moving back, overwriting with a space and moving back again.
        if (passWord.Length > 0)
        {
          passWord.Remove(passWord.Length - 1, 1);
          Console.Write("\b \b");
        }
      }
      else
      {
        // Every other key, control characters included, is appended and shown as a single star.
        passWord.Append(keyInfo.KeyChar);
        Console.Write(STAR);
      }
    }

    // Ends the masked line, because Enter itself was intercepted and not echoed.
    Console.WriteLine();

    return passWord.ToString();
  }

  /// <summary>
  /// Line of the application to be printed.
  /// </summary>
  public static string GetApplicationTitleLine(
    GlobalState                owner,
    ExecutionOptions? executionOptions,
    string?                    applicationNameVersion)
  {
    // A missing name falls back to the top-level assembly's product, which may also be null.
    applicationNameVersion ??= AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions)?.Product;

    // The translated format receives the name and the UTC time in day-month-year
    // hour:minute:second form.
    return Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_application_title_format_utc}").FormatSafe(
      applicationNameVersion,
      $@"{DateTime.UtcNow:dd'-'MM'-'yyyy' 'HH':'mm':'ss}");
  }

  /// <summary>
  /// Line of the application to be printed.
  /// </summary>
  [return: NotNullIfNotNull("applicationCopyright")]
  public static string? GetApplicationCopyrightLine(
    GlobalState                owner,
    ExecutionOptions? executionOptions,
    string?                    applicationCopyright)
  {
    applicationCopyright ??= AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions)?.Copyright;

    return applicationCopyright;
  }
}
