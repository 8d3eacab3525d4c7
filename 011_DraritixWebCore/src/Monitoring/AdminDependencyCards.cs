using System.Text;

using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// Optional extension that writes additional cards onto the dependencies administration page.
/// </summary>
public delegate void AdminDependencyCards (
                                        HttpContext  http       ,
                                        AdminExplanations explained,
                                        StringBuilder cards     ,
                                        IDictionary<string, object> snapshot);
