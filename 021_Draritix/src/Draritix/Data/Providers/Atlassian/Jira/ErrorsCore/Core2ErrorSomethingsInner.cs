/*
 * Has no members, so under default Newtonsoft.Json settings every key of the errors object is
 * dropped.
 */
using Draritix.Data.Core;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data.Providers.Atlassian.Jira.ErrorsCore
{
  public class Core2ErrorSomethingsInner
  {   
  }
}
