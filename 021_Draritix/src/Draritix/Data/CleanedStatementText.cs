namespace Draritix.Data
{
  /// <summary>
  /// Cleans text by removing constants.
  /// </summary>
  /// <param name="Text">Text to clean.</param>
  /// <param name="LengthBytes">Length of text.</param>
  /// <param name="Unclassified">Is the text unclassified?</param>
  /// <param name="WithheldBecauseOfCredentials">Has the text been withheld because of key words which may contain usernames/passwords?</param>
  public readonly record struct CleanedStatementText(string Text, int LengthBytes, bool Unclassified, bool WithheldBecauseOfCredentials);
}
