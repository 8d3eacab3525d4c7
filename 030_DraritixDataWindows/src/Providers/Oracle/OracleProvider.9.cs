namespace Draritix.Data.Windows.Providers.Oracle
{
  public partial class OracleProvider
  {
  }
}
