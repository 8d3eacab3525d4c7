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
            {"acme_delivery_address_locality", DiscretionType.PartyCity},
            {"Activities.location_locality", DiscretionType.PartyCity},
            {"amount", DiscretionType.CompanyFinancial},
            {"content", DiscretionType.FreeText},
            {"data_body", DiscretionType.FreeText},
            {"discount", DiscretionType.CompanyFinancial},
            {"item_price", DiscretionType.CompanyFinancial},
            {"Organizations.address_locality", DiscretionType.PartyCity},
            {"Organizations.annual_revenue", DiscretionType.CompanyFinancial},
            {"Persons.postal_address_locality", DiscretionType.PartyCity},
            {"tax", DiscretionType.CompanyFinancial},
            {"value_amount", DiscretionType.CompanyFinancial},
        };
    }
}
