using Microsoft.AspNetCore.Mvc;
namespace Draritix.UniversalSQL.Server.Controllers;
/// <summary>
/// Base class for API controllers.
/// </summary>
public class ApiControllerBase : Controller
{
    /// <summary>
    /// Default constructor.
    /// </summary>
    public ApiControllerBase()
    {
    }
}
