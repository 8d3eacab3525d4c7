namespace Draritix.Data;


public enum ProviderAttributeValueDisplaySecurityLevel
{
  Show,

  Obfuscate,

  Hide,

  /// <summary>
  /// Shown masked as a password, which the user can unmask.
  /// </summary>
  BlackPasswordUnmaskable
}
