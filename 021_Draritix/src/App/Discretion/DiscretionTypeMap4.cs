using Draritix.Data;
using System.Collections.Generic;


namespace App.Discretion
{
    /// <summary>
    /// Discretion types of the columns of the Acme Edi data source.
    /// </summary>
    internal static class DiscretionTypeMap4
    {
        /// <summary>
        /// Discretion type per column name or table-qualified column name.
        /// </summary>
        internal static readonly IReadOnlyDictionary<string, Draritix.Data.DiscretionType> ColumnDiscretionTypes = new Dictionary<string, Draritix.Data.DiscretionType>
            (System.StringComparer.OrdinalIgnoreCase)
        {
            {"acme_delivery_address_locality", DiscretionType.City},
            {"Activities.location_locality", DiscretionType.City},
            {"amount", DiscretionType.Money},
            {"content", DiscretionType.FreeTextWithNoLexicalDiversity},
            {"data_body", DiscretionType.FreeTextWithNoLexicalDiversity},
            {"discount", DiscretionType.Money},
            {"item_price", DiscretionType.Money},
            {"Organizations.address_locality", DiscretionType.CityKnown},
            {"Organizations.annual_revenue", DiscretionType.Money},
            {"Persons.postal_address_locality", DiscretionType.City},
            {"tax", DiscretionType.Money},
            {"value_amount", DiscretionType.Money},
        };
    }
}
