/*
 * Option enums for chart kinds and y-axis value formats, plus a relation direction with fixed
 * values 0 and 1.
 */
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Web.Models
{
    public enum ChartType
    { 
        none,
        line,
        area,
        spline,
        pie,
        bar,
        column,
        scatter
    }

    public enum YAxisFormat
    {
        euro,
        dollar,
        units,
        km,
        celsius
    }
}

namespace Draritix.Producer.Web.Models
{
    public enum RelationDirection
    {
        OneToMany = 0,
        ManyToOne = 1,
    }
}
