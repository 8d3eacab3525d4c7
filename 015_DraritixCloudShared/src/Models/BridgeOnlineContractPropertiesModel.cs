/*
 * Carries one row of Bridge Online contract data, with each settable property bound to a result
 * column by ObtaRelbaseColumnName; it has no logic of its own.
 */
using System;
using Draritix.Data;

namespace Draritix.Cloud.Shared.Models
  {
    public class BridgeOnlineContractPropertiesModel
    {
      [ObtaRelbaseColumnName("pdt_code")]
      public string ProductCode
        { get; set; }

      [ObtaRelbaseColumnName("pct_license_contract_code")]
      public string LicenseContractCode
        { get; set; }

      /// <summary>
      /// The dates are nullable, so a row with no value stays null instead of DateTime.MinValue.
      /// </summary>
      [ObtaRelbaseColumnName("pct_date_start_right_of_use")]
      public DateTime? LicenseStartRightOfUse
        { get; set; }

      [ObtaRelbaseColumnName("pct_date_end_right_of_use")]
      public DateTime? LicenseEndRightOfUseUtc
        { get; set; }

      [ObtaRelbaseColumnName("pct_date_registration")]
      public DateTime? LicenseRegistrationDateUtc
        { get; set; }

      /// <summary>
      /// Null means the column had no value, which is kept apart from a quantity of zero.
      /// </summary>
      [ObtaRelbaseColumnName("cpt_quantity")]
      public decimal? Quantity
        { get; set; }

      [ObtaRelbaseColumnName("cpt_group_code")]
      public string ComponentGroupCode
        { get; set; }

      [ObtaRelbaseColumnName("cpt_code")]
      public string ComponentCode
        { get; set; }

      [ObtaRelbaseColumnName("cpt_description")]
      public string ComponentDescription
        { get; set; }
      }
  }
