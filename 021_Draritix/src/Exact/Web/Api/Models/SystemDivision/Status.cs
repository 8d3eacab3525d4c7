/*
 * Division status codes 0 to 2; inactive is the default.
 */
namespace Exact.Web.Api.Models.SystemDivision
{
    public enum Status
    {
        STATUS_INACTIVE = 0,
        STATUS_ACTIVE = 1,
        STATUS_ARCHIVED = 2,
    }
}
