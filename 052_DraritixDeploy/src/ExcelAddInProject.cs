/*
 * An Office add-in project that inherits everything from OfficeAddInProject and only sets the
 * product's OfficeProduct to Excel.
 */
using WixSharp;

namespace Draritix.Deploy
{
    /// <summary>
    /// Project for an Excel application.
    /// </summary>
    public class ExcelAddInProject : OfficeAddInProject
    {
        public ExcelAddInProject(Runtime.SessionState sessionState, Specification.Product productSpecification)

            : base(sessionState, productSpecification)
        {
            Product.OfficeProduct = "Excel";
        }
    }
}
