/*
 * Two outcomes: Ok is zero, the enum default, and Invalid is one.
 */
namespace Draritix.Data.Providers.Twinfield.Session.SelectCompany;

public enum SelectCompanyResult
{
    Ok = 0,

    Invalid
}
