using System.Net;
using System.Windows;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
///   View model for error and warning tips.
/// </summary>
public class ErrorTipsViewModel : ViewModelBase
{
  /// <summary>
  /// Constructor to create a new <see cref="ErrorTipsViewModel"/>.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="errorCode">Error code received.</param>
  /// <param name="text">(Non trusted) error text received.</param>
  /// <param name="uri">(Generic) Uniform resource identificator to additional information.</param>
  /// <param name="isQuestion">True when the content is a question.</param>
  /// <param name="hasAnswer">True when answers are provided to the question. The UI could normally handle buttons then too.</param>
  public ErrorTipsViewModel(
    GlobalState owner, ExecutionOptions executionOptions,
    string errorCode, string text, string uri, bool isQuestion,
    bool hasAnswer)
    : base(owner, executionOptions)
  {
    // The text is written to the trace unchanged, so logs hold whatever message text was received.
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Instantiate tip '{text}' with URL '{uri}'.",
      "itgenetl001",
      logLevel: LoggingLevel.Info
    );

    ErrorCode = errorCode;
    Text = text;
    // A nullable boolean stored through a string round trip, so a true input gives true and a
    // false input gives false.
    IsQuestion = DataUtility.ConvertToBoolean(owner, executionOptions, isQuestion.ToString());
    HasAnswer = DataUtility.ConvertToBoolean(owner, executionOptions, hasAnswer.ToString());

    var application =
      Draritix.Basics.Application.GetApplicationName(owner, executionOptions);

    // Campaign parameters are appended with "?", so a uri that already has a query string would
    // gain a second "?".
    var campaignElements =
      $"?utm_source={WebUtility.UrlEncode(application)}" +
      $"&utm_campaign=tip" +
      $"&utm_medium=interactive" +
      $"&utm_term={WebUtility.UrlEncode(errorCode)}";

    // A null uri gives a link made only of campaign parameters, for example
    // "?utm_source=App&utm_campaign=tip&utm_medium=interactive&utm_term=E1".
    Uri = uri + campaignElements;
  }

  /// <summary>
  /// Dependency property for <see cref="Text"/>.
  /// </summary>
  public static readonly DependencyProperty TextProperty =
    DependencyProperty.Register(
      nameof(Text), typeof(string), typeof(ErrorTipsViewModel)
    );

  /// <summary>
  /// Text to display for the error message view model.
  /// </summary>
  public string Text
  {
    get => GetValue<string>(TextProperty);
    private set => SetValue(TextProperty, value);
  }

  /// <summary>
  /// Dependency property for <see cref="Uri"/>.
  /// </summary>
  public static readonly DependencyProperty UriProperty =
    DependencyProperty.Register(
      nameof(Uri), typeof(string), typeof(ErrorTipsViewModel)
    );

  /// <summary>
  /// URI to display for the error message view model.
  /// </summary>
  public string Uri
  {
    get => GetValue<string>(UriProperty);
    private set => SetValue(UriProperty, value);
  }

  /// <summary>
  /// Dependency property for <see cref="ErrorCode"/>.
  /// </summary>
  public static readonly DependencyProperty ErrorCodeProperty =
    DependencyProperty.Register(
      nameof(ErrorCode), typeof(string), typeof(ErrorTipsViewModel)
    );

  /// <summary>
  /// Error code.
  /// </summary>
  public string ErrorCode
  {
    get => GetValue<string>(ErrorCodeProperty);
    private set => SetValue(ErrorCodeProperty, value);
  }

  /// <summary>
  /// Dependency property for <see cref="IsQuestion"/>.
  /// </summary>
  public static readonly DependencyProperty IsQuestionProperty =
    DependencyProperty.Register(
      nameof(IsQuestion), typeof(bool?), typeof(ErrorTipsViewModel)
    );

  /// <summary>
  /// True when the content is a question.
  /// </summary>
  public bool? IsQuestion
  {
    get => GetValue<bool?>(IsQuestionProperty);
    private set => SetValue(IsQuestionProperty, value);
  }

  /// <summary>
  /// Dependency property for <see cref="HasAnswer"/>.
  /// </summary>
  public static readonly DependencyProperty HasAnswerProperty =
    DependencyProperty.Register(
      nameof(HasAnswer), typeof(bool?), typeof(ErrorTipsViewModel)
    );

  /// <summary>
  /// True when answers are provided to the question. The UI could normally handle buttons then too.
  /// </summary>
  public bool? HasAnswer
  {
    get => GetValue<bool?>(HasAnswerProperty);
    private set => SetValue(HasAnswerProperty, value);
  }
}
