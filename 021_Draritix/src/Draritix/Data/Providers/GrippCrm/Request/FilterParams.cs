/*
 * A list of FilterParam that can be passed wherever an IParam is expected.
 */
using System.Collections.Generic;

namespace Draritix.Data.Providers.GrippCrm.Request;

public class FilterParams : List<FilterParam>, IParam
{
}
