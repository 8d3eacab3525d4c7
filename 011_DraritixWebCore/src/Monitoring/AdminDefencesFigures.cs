using System.Text;

using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// Optional extension that writes additional figures onto the defences administration page.
/// </summary>
public delegate void AdminDefencesFigures (
                                        HttpContext                 http    ,
                                        DateTime                    nowUtc  ,
                                        AdminExplanations           explained,
                                        StringBuilder               figures ,
                                        IDictionary<string, object> snapshot);
