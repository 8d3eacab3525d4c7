namespace Draritix.Data;


public enum ProviderAttributeValueDisplaySecurityLevel
{
  Show,

  Obfuscate,

  Hide
}
