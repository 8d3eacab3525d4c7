/*
 * Holds the field list for Gripp CRM financial-year records as a public static array of eight
 * FieldItem entries, one per returned field from id through updatedon. The entries are plain data
 * with no logic, and because the field is neither readonly nor private, any code can read, alter
 * or replace them.
 */
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.GrippCrm;

public partial class GrippCrmProvider
  : JsonProviderFromHttpBase
{
  #region Grip CRM returned field items

  /// <summary>
  /// Grip CRM returned field items.
  /// </summary>
  public static FieldItem[] GrippCrmFiscalYearFieldItems = new[]
    {
      new FieldItem
      {
          // Every entry sets S to 0 and both A and D to true, so only the C, N and Y strings tell
          // the entries apart. Y takes the values int32, string, date and dateTime.
          C = "Id",
          N = "id",
          S = 0,
          A = true,
          D = true,
          Y = "int32"
      },
      new FieldItem
      {
          C = "Searchname",
          N = "searchname",
          S = 0,
          A = true,
          D = true,
          Y = "string"
      }
      ,
      new FieldItem
      {
          C = "Name of financial year",
          N = "name",
          S = 0,
          A = true,
          D = true,
          Y = "string"
      }
      ,
      new FieldItem
      {
          C = "First day of the financial year",
          N = "first_day",
          S = 0,
          A = true,
          D = true,
          Y = "date"
      },
      new FieldItem
      {
          C = "Last day of the financial year",
          N = "last_day",
          S = 0,
          A = true,
          D = true,
          Y = "date"
      }
      ,
      new FieldItem
      {
          C = "Hexadecimal color code, excluding #, that represents the status on the",
          N = "status_color",
          S = 0,
          A = true,
          D = true,
          Y = "string"
      }
      ,
      new FieldItem
      {
          C = "Date and time when this financial year was created",
          N = "createdon",
          S = 0,
          A = true,
          D = true,
          Y = "dateTime"
      },
      new FieldItem
      {
          C = "Date and time when this financial year was last updated",
          N = "updatedon",
          S = 0,
          A = true,
          D = true,
          Y = "dateTime"
      }
  };
  #endregion Grip CRM returned field items
}
