/*
 * Builds the connection's partition list from the Exact Online system divisions held by the
 * wrapped provider, and only does so once that provider is both opened and past its after-open
 * stage. When a main division can be picked, its company data is copied into the user information,
 * onto the customer fields of the non-main divisions, and into blank subscription customer fields
 * on the wrapped provider. The divisions are then sorted by HID and turned into partitions, and
 * each one is tagged with its non-empty division classes. Only licensed partitions enter the list.
 * Initial partitions that are not licensed are pruned from UserInitialPartitions and
 * SelectedPartitionCodes, and the first licensed partition takes their place when those lists end
 * up empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline
{
  public partial class ExactOnlineRestProvider: ODataV2WithOAuthProviderBase, IDocumentManagement
  {
    /// <summary>
    /// The failWhenPartitionListNotAvailable flag is only consulted when the division list is null.
    /// The changes to UserInitialPartitions, SelectedPartitionCodes and the subscription fields
    /// outlive the call, so a later call starts from the already pruned or filled values.
    /// </summary>
    public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
    {
      // Both flags must be true. Any other combination goes to the final branch, which traces and
      // returns Continue without throwing, whatever the fail flag says.
      if (exactOnlineProvider.IsOpened && exactOnlineProvider.IsAfterOpened)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Get partitions uncached with fail when not available: {failWhenPartitionListNotAvailable}.", "itgeneor866");

        List<Exact.Web.Api.Models.SystemDivision.Row> bslSystemDivisions = exactOnlineProvider.SystemDivisions;

        // Null means the divisions have not been determined yet, which is different from an empty
        // list. An empty list gets past this check and produces an empty collection with
        // Successful.
        if (bslSystemDivisions == null)
        {
          if (failWhenPartitionListNotAvailable)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgeneor018",
              "Exact Online system divisions have not yet been determined."
            );
          }

          return (ActionResultStatus.Incapable, null);
        }

        // The capacity is one more than the division count, so three divisions give an initial
        // capacity of four.
        PartitionCollection partitions = new PartitionCollection(bslSystemDivisions == null ? 0 : bslSystemDivisions.Count + 1); 

        if (bslSystemDivisions != null)
        {
          // These record whether any initial partition was dropped for lack of a licence, and the
          // label of the last one dropped, which is used in the licence exception below.
          bool initialPartitionNotLicensed = false;
          string notLicensedInitialPartitionLabel = null; 

          Exact.Web.Api.Models.SystemDivision.Row[] mainDivisions = bslSystemDivisions.Where(IsMainDivisionRow).ToArray();
          
          Exact.Web.Api.Models.SystemDivision.Row mainDivision;

          // A single candidate is used directly. With several candidates, the first whose
          // IsMainDivision is set wins, and that can yield null if none is set. With no
          // candidates, mainDivision stays null and all the copying below is skipped. For example,
          // candidates A (IsMainDivision false) and B (true) select B.
          if (mainDivisions.Length == 1)
          {
            mainDivision = mainDivisions[0];
          }
          else if (mainDivisions.Length > 1)
          {
            mainDivision = mainDivisions.FirstOrDefault(ba => ba.IsMainDivision);
          }
          else
          {
            mainDivision = null;
          }

          if (mainDivision != null)
          {
            // When no user information is returned, only the division and subscription copying
            // below still happens.
            var userInformation = GetUserInformation(owner, executionOptions);

            if (userInformation != null)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Get partitions uncached copies owner information such as '{mainDivision.Email}' to user information.", "itgeneor868");

              // These company fields are overwritten unconditionally, even with null values from
              // the main division. Fields that have no counterpart on the division row are cleared
              // to null.
              userInformation.CompanyAddressLine1 = mainDivision.AddressLine1;
              userInformation.CompanyAddressLine2 = mainDivision.AddressLine2;
              userInformation.CompanyAddressLine3 = mainDivision.AddressLine3;
              userInformation.CompanyBic = null;
              userInformation.CompanyCity = mainDivision.City;
              userInformation.CompanyCoCNumber = mainDivision.ChamberOfCommerceNumber;
              userInformation.CompanyCountry = mainDivision.Country;
              userInformation.CompanyCurrencyCode = mainDivision.Currency;
              userInformation.CompanyDateEstablished = null;
              userInformation.CompanyEmailAddress = mainDivision.Email;
              userInformation.CompanyFullTimeEmployees = null;
              userInformation.CompanyGlnNumber = null;
              userInformation.CompanyIban = null;
              userInformation.CompanyLegalForm = null;
              userInformation.CompanyPaypalIdentifier = null;
              userInformation.CompanyPhone = mainDivision.Phone;
              userInformation.CompanyPostalCode = mainDivision.Postcode;
              userInformation.CompanyRsinNumber = mainDivision.RsinNumber;
              userInformation.CompanySiretNumber = mainDivision.SiretNumber;
              userInformation.CompanyState = mainDivision.State;
              userInformation.CompanyTradenames = null;
              userInformation.CompanyWageTaxNumber = null;
              userInformation.CompanyWebSite = mainDivision.Website;

              // Id, name and VAT number are only filled when blank, so values already present in
              // the user information take precedence. A null CustomerId interpolates to an empty
              // string.
              if (string.IsNullOrEmpty(userInformation.CompanyId))
              {
                userInformation.CompanyId = $"{mainDivision.CustomerId}";
              }

              if (string.IsNullOrEmpty(userInformation.CompanyName))
              {
                userInformation.CompanyName = mainDivision.CustomerName;
              }

              if (string.IsNullOrEmpty(userInformation.CompanyVatNumber))
              {
                userInformation.CompanyVatNumber = mainDivision.VatNumber;
              }
            }

            // Every row matched by IsNonMainDivisionRow has its customer fields overwritten with
            // the main division's company data. This modifies the row objects in place, so the
            // partitions built from them below carry these values.
            foreach (
              Exact.Web.Api.Models.SystemDivision.Row division in bslSystemDivisions.Where(
                IsNonMainDivisionRow
              )
            )
            {
              division.CustomerAddressLine1 = mainDivision.AddressLine1;
              division.CustomerAddressLine2 = mainDivision.AddressLine2;
              division.CustomerAddressLine3 = mainDivision.AddressLine3;
              division.CustomerBusinessTypeCode = mainDivision.BusinessTypeCode;
              division.CustomerBusinessTypeDescription = mainDivision.BusinessTypeDescription;
              division.CustomerChamberOfCommerceNumber = mainDivision.ChamberOfCommerceNumber;
              division.CustomerCity = mainDivision.City;
              division.CustomerCountry = mainDivision.Country;
              division.CustomerCurrency = mainDivision.Currency;
              division.CustomerEmail = mainDivision.Email;
              division.CustomerPhone = mainDivision.Phone;
              division.CustomerPostcode = mainDivision.Postcode;
              division.CustomerRsinNumber = mainDivision.RsinNumber;
              division.CustomerSbiCode = mainDivision.SbiCode;
              division.CustomerSbiDescription = mainDivision.SbiDescription;
              division.CustomerSiretNumber = mainDivision.SiretNumber;
              division.CustomerState = mainDivision.State;
              division.CustomerVatNumber = mainDivision.VatNumber;
              division.CustomerWebsite = mainDivision.Website;

              // Unlike the fields above, the name and id of a division are kept when already
              // present.
              if (string.IsNullOrEmpty(division.CustomerName))
              {
                division.CustomerName = mainDivision.CustomerName;
              }

              if (division.CustomerId == null)
              {
                division.CustomerId = mainDivision.CustomerId;
              }
            }

            // Each subscription field is filled only while blank, so the first value found
            // persists across later calls. Note that the address lines, and further down the
            // postal code, come from the main division's Customer fields, while the remaining
            // fields come from its own fields.
            if (string.IsNullOrEmpty(exactOnlineProvider.SubscriptionCustomerAddressLine1))
            {
              exactOnlineProvider.SubscriptionCustomerAddressLine1 = mainDivision.CustomerAddressLine1;
            }

            if (string.IsNullOrEmpty(exactOnlineProvider.SubscriptionCustomerAddressLine2))
            {
              exactOnlineProvider.SubscriptionCustomerAddressLine2 = mainDivision.CustomerAddressLine2;
            }

            if (string.IsNullOrEmpty(exactOnlineProvider.SubscriptionCustomerAddressLine3))
            {
              exactOnlineProvider.SubscriptionCustomerAddressLine3 = mainDivision.CustomerAddressLine3;
            }

            if (string.IsNullOrEmpty(exactOnlineProvider.SubscriptionCustomerChamberOfCommerceNumber))
            {
              exactOnlineProvider.SubscriptionCustomerChamberOfCommerceNumber = mainDivision.ChamberOfCommerceNumber;
            }

            if (string.IsNullOrEmpty(exactOnlineProvider.SubscriptionCustomerCity))
            {
              exactOnlineProvider.SubscriptionCustomerCity = mainDivision.City;
            }

            if (string.IsNullOrEmpty(exactOnlineProvider.SubscriptionCustomerCode))
            {
              exactOnlineProvider.SubscriptionCustomerCode = mainDivision.CustomerCode;
            }

            if (string.IsNullOrEmpty(exactOnlineProvider.SubscriptionCustomerEmail))
            {
              exactOnlineProvider.SubscriptionCustomerEmail = mainDivision.Email;
            }

            if (exactOnlineProvider.SubscriptionCustomerId == null)
            {
              exactOnlineProvider.SubscriptionCustomerId = mainDivision.CustomerId;
            }

            if (string.IsNullOrEmpty(exactOnlineProvider.SubscriptionCustomerName))
            {
              exactOnlineProvider.SubscriptionCustomerName = mainDivision.CustomerName;
            }

            if (string.IsNullOrEmpty(exactOnlineProvider.SubscriptionCustomerPhone))
            {
              exactOnlineProvider.SubscriptionCustomerPhone = mainDivision.Phone;
            }

            if (string.IsNullOrEmpty(exactOnlineProvider.SubscriptionCustomerWebsite))
            {
              exactOnlineProvider.SubscriptionCustomerWebsite = mainDivision.Website;
            }

            if (string.IsNullOrEmpty(exactOnlineProvider.SubscriptionCustomerCountry))
            {
              exactOnlineProvider.SubscriptionCustomerCountry = mainDivision.Country;
            }

            if (string.IsNullOrEmpty(exactOnlineProvider.SubscriptionCustomerCurrencyCode))
            {
              exactOnlineProvider.SubscriptionCustomerCurrencyCode = mainDivision.Currency;
            }

            if (string.IsNullOrEmpty(exactOnlineProvider.SubscriptionCustomerPostalCode))
            {
              exactOnlineProvider.SubscriptionCustomerPostalCode = mainDivision.CustomerPostcode;
            }

            if (string.IsNullOrEmpty(exactOnlineProvider.SubscriptionCustomerRsinNumber))
            {
              exactOnlineProvider.SubscriptionCustomerRsinNumber = mainDivision.RsinNumber;
            }

            if (string.IsNullOrEmpty(exactOnlineProvider.SubscriptionCustomerSiretNumber))
            {
              exactOnlineProvider.SubscriptionCustomerSiretNumber = mainDivision.SiretNumber;
            }

            if (string.IsNullOrEmpty(exactOnlineProvider.SubscriptionCustomerState))
            {
              exactOnlineProvider.SubscriptionCustomerState = mainDivision.State;
            }

            if (string.IsNullOrEmpty(exactOnlineProvider.SubscriptionCustomerVatNumber))
            {
              exactOnlineProvider.SubscriptionCustomerVatNumber = mainDivision.VatNumber;
            }
          }

          // The rows are copied before sorting so that the provider's own list keeps its order.
          // Partitions are then built in ascending HID order, which also decides which partition
          // counts as first further down.
          List<Exact.Web.Api.Models.SystemDivision.Row> orderedbslSystemDivision = new List<Exact.Web.Api.Models.SystemDivision.Row>(bslSystemDivisions);

          orderedbslSystemDivision.Sort((ba, bb) => Comparer<long>.Default.Compare(ba.HID, bb.HID));

          foreach (var systemDivision in orderedbslSystemDivision)
          {
            // A null list means every division is selected, or initial by default. Membership is
            // tested on CodeAsString.
            var isSelected = SelectedPartitionCodes == null || SelectedPartitionCodes.Contains(systemDivision.CodeAsString);
            var isSelectedByDefault = UserInitialPartitions == null || UserInitialPartitions.Contains(systemDivision.CodeAsString);
            
            // The tags are only filled after the licence check succeeds, so unlicensed partitions
            // end up with none.
            List<PartitionTag> tags = new List<PartitionTag>();

            Partition partition = DivisionToPartition(owner, executionOptions, systemDivision, isSelected, isSelectedByDefault, tags);

            bool isWriteOk;

            // This call decides whether the partition is listed at all, and through isWriteOk
            // whether writing to it is allowed.
            if (IsPartitionUseLicensed(owner, executionOptions, Application.GetMyApp(owner, executionOptions), DataContainerId, partition, out isWriteOk))
            {
              // All five class slots are checked and the null ones are skipped. A class becomes a
              // tag only when both its description and its code are non-empty.
              foreach (Exact.Web.Api.Models.SystemDivision.DivisionClass divisionClass in new []
                                                                            {
                                                                              systemDivision.Class_01,
                                                                              systemDivision.Class_02, 
                                                                              systemDivision.Class_03, 
                                                                              systemDivision.Class_04, 
                                                                              systemDivision.Class_05
                                                                            }.
                                                                            WhereNotNull()
              )
              {
                if (!string.IsNullOrEmpty(divisionClass.ClassNameDescription) &&
                    !string.IsNullOrEmpty(divisionClass.Code)
                   )
                {
                  PartitionTag tag = new PartitionTag(
                    owner,
                    executionOptions,
                    divisionClass.ClassNameDescription,
                    divisionClass.Code,
                    divisionClass.Description,
                    divisionClass.Created,
                    divisionClass.CreatorFullName,
                    divisionClass.Modified,
                    divisionClass.ModifierFullName,
                    divisionClass.SequenceNr,
                    true
                  );

                  tags.Add(tag);
                }
              }

              partitions.Add(owner, executionOptions, partition);
            }
            else
            {
              // Removing an unlicensed initial partition also turns a null list, which meant
              // "all", into an empty array. For example, if both lists are null and division 100
              // is unlicensed, both become empty. Every division after it in the loop then
              // computes isSelected and isSelectedByDefault as false.
              if (isSelectedByDefault)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Initial partition '{partition.Label}' excluded from list since not licensed.", "itgeneor584", partitionCode: partition.Code);

                if (UserInitialPartitions != null)
                {
                  UserInitialPartitions = UserInitialPartitions.Where(ba => ba != partition.Code).ToArray();
                }
                else
                {
                  UserInitialPartitions = Array.Empty<string>();
                }

                if (SelectedPartitionCodes != null)
                {
                  SelectedPartitionCodes = SelectedPartitionCodes.Where(ba => ba != partition.Code).ToArray();
                }
                else
                {
                  SelectedPartitionCodes = Array.Empty<string>();
                }

                initialPartitionNotLicensed = true;
                notLicensedInitialPartitionLabel = partition.Label;
              }
              else
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Partition '{partition.Label}' excluded from list since not licensed.", "itgeneor585", partitionCode: partition.Code);
              }
            }

            // AllowWrite is set even on a partition that was left out of the collection.
            partition.AllowWrite = isWriteOk;
          }

          // To recover, the first licensed partition in HID order is used, but only to fill lists
          // that became empty. A list that still holds other codes is kept as it is. When no
          // partition was licensed at all, nothing is reset here.
          if (initialPartitionNotLicensed)
          {
            if (partitions.Any())
            {
              Partition firstPartition = partitions.FirstOrDefault();

              if (firstPartition != null)
              {
                // This marks the partition object itself as initial as well, so that the returned
                // collection agrees with UserInitialPartitions.
                if (UserInitialPartitions == null || !UserInitialPartitions.Any())
                {
                  UserInitialPartitions = new[] { firstPartition.Code };
                  firstPartition.IsSelectedByDefault = true;
                }

                if (SelectedPartitionCodes == null || !SelectedPartitionCodes.Any())
                {
                  // The selection is applied through SetIsSelected, which receives its own
                  // activity code, rather than through a plain field assignment.
                  DraritixTrace.WriteLine(owner, executionOptions, $"Get partitions uncached resets selected partitions to '{firstPartition.Code}'.", "itgeneor869", partitionCode: firstPartition.Code);

                  SelectedPartitionCodes = new[] { firstPartition.Code };
                  firstPartition.SetIsSelected(owner, executionOptions, true, "itgeneor870");
                }
              }
              else
              {
                // The user message is the translated text with the label of the last dropped
                // initial partition inserted into it.
                throw new DraritixLicenceException(
                  owner,
                  executionOptions,
                  "itgenlic718",
                  StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic718_user_message_par1"), notLicensedInitialPartitionLabel),
                  ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic718_hint")
                );
              }
            }
          }
        }
        else
        {
          // This warning is traced when no division rows were available to build partitions from.
          DraritixTrace.WriteLine(owner, executionOptions, "Get partitions uncached has no system partitions.", "itgeneor867", LoggingLevel.Warning);
        }

        // The info receives the UserInitialPartitions as they stand after any pruning or reset
        // above, not the values at entry.
        PartitionInfo partitionInfo = new PartitionInfo(
          owner,
          executionOptions,
          Manager,
          this,
          partitions,
          UserInitialPartitions
        );

        return (ActionResultStatus.Successful, partitionInfo);
      }
      else
      {
        string activityAction = null;

        // Each combination of open flags gets its own activity code, so the trace shows whether
        // the provider was not opened at all, had passed after-open without being opened, or was
        // opened but not yet past after-open.
        if (!exactOnlineProvider.IsOpened && !exactOnlineProvider.IsAfterOpened)
        {
          activityAction = "itgeneor666";
        }
        else if (!exactOnlineProvider.IsOpened && exactOnlineProvider.IsAfterOpened)
        {
          activityAction = "itgeneor786";
        }
        else
        {
          activityAction = "itgeneor787";
        }

        DraritixTrace.WriteLine(owner, executionOptions, "Get partitions uncached not possible since provider not open.", activityAction);

        // Continue is returned here even when failWhenPartitionListNotAvailable is true, which
        // leaves the caller to try again later.
        return (ActionResultStatus.Continue, null);
      }
    }
  }
}
