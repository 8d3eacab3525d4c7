
/*
 * Declares, for the ExactOnline XML provider, which element paths of an eExact response are not
 * descended into, by overriding XmlPathsNotToBeDescended with a fixed list of IgnoreRuleForType
 * entries. Each entry pairs a path rooted at /eExact with either null or a dotted name such as
 * "ExactOnlineXML.XML.ItemPrices". Most entries pass null. A smaller set is tied to one named
 * result, mainly the WBS level tables, ItemWarehousesEx and ItemPrices. Only the property is
 * declared here, so changing what is skipped means editing this list.
 */
namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Provider for XML data to SQL for https://start.exactonline.nl/docs/HlpRestAPIResources.aspx?SourceAction=10#XML.
/// </summary>
public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
{
    /// <summary>
    /// Being expression-bodied, the getter builds a new array on each read. For the WBS rules, the
    /// number in a name matches the count of nested Deliverable steps in its paths.
    /// WBSActivitiesLevel2 stops at Deliverable and Expense under two Deliverable steps.
    /// WBSDeliverablesLevel2 also stops at Activity there. WBSExpensesLevel2 stops at Activity and
    /// Deliverable under one Deliverable step. Some paths end with a slash and some do not, so copy
    /// the form of the neighbouring entries when adding one.
    /// </summary>
    protected override IgnoreRuleForType[] XmlPathsNotToBeDescended =>
        [
            new IgnoreRuleForType(null,
                                  "/eExact/GLTransactions/GLTransaction/Journal/GLAccount/"),
            new IgnoreRuleForType("ExactOnlineXML.XML.WBSActivitiesLevel1"
                                  , "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSActivitiesLevel1",
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Expense")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSActivitiesLevel2"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSActivitiesLevel2"
                                    , "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Expense")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSActivitiesLevel3"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSActivitiesLevel3"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Expense")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSActivitiesLevel4"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Deliverable/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSActivitiesLevel4"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Deliverable/Expense")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSActivitiesLevel5"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSActivitiesLevel5"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Deliverable/Deliverable/Expense")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSActivitiesLevel6"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSActivitiesLevel6"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable/Expense")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSActivitiesLevel7"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSActivitiesLevel7"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable/Expense")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSActivitiesLevel8"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSActivitiesLevel8"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable/Expense")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel1"
                                    , "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Activity")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel1"
                                    , "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel1"
                                    , "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Expense")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel2"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Activity")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel2"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel2"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Expense")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel3"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Deliverable/Activity")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel3"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Deliverable/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel3"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Deliverable/Expense")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel4", "/eExact/WorkBreakdownStructures"
                                                                                + "/WorkBreakdownStructure"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Activity")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel4",
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable"
                                    + "/Deliverable/Deliverable/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel4", "/eExact/WorkBreakdownStructures"
                                                                                + "/WorkBreakdownStructure"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Expense")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel5", "/eExact/WorkBreakdownStructures"
                                                                                + "/WorkBreakdownStructure"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Activity")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel5",
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable"
                                    + "/Deliverable/Deliverable/Deliverable/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel5", "/eExact/WorkBreakdownStructures"
                                                                                + "/WorkBreakdownStructure"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Expense")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel6", "/eExact/WorkBreakdownStructures"
                                                                                + "/WorkBreakdownStructure"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Activity")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel6", "/eExact/WorkBreakdownStructures"
                                                                                + "/WorkBreakdownStructure"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel6", "/eExact/WorkBreakdownStructures"
                                                                                + "/WorkBreakdownStructure"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Expense")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel7", "/eExact/WorkBreakdownStructures"
                                                                                + "/WorkBreakdownStructure"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Activity")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel7", "/eExact/WorkBreakdownStructures"
                                                                                + "/WorkBreakdownStructure"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel7", "/eExact/WorkBreakdownStructures"
                                                                                + "/WorkBreakdownStructure"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Expense")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel8", "/eExact/WorkBreakdownStructures"
                                                                                + "/WorkBreakdownStructure"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Activity")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel8", "/eExact/WorkBreakdownStructures"
                                                                                + "/WorkBreakdownStructure"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSDeliverablesLevel8", "/eExact/WorkBreakdownStructures"
                                                                                + "/WorkBreakdownStructure"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Deliverable"
                                                                                + "/Expense")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSExpensesLevel1",
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Activity")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSExpensesLevel1",
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSExpensesLevel2"
                                    , "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Activity")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSExpensesLevel2"
                                    ,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSExpensesLevel3",
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable"
                                    + "/Activity")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSExpensesLevel3",
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable"
                                    + "/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSExpensesLevel4",
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable"
                                    + "/Deliverable/Activity")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSExpensesLevel4",
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable"
                                    + "/Deliverable/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSExpensesLevel5",
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable"
                                    + "/Deliverable/Deliverable/Activity")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSExpensesLevel5",
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable"
                                    + "/Deliverable/Deliverable/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSExpensesLevel6",
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable"
                                    + "/Deliverable/Deliverable/Deliverable/Activity")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSExpensesLevel6",
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable"
                                    + "/Deliverable/Deliverable/Deliverable/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSExpensesLevel7",
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable"
                                    + "/Deliverable/Deliverable/Deliverable/Deliverable/Activity")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSExpensesLevel7",
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable"
                                    + "/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSExpensesLevel8",
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable"
                                    + "/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable/Activity")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WBSExpensesLevel8",
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable"
                                    + "/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.WorkBreakdownStructures"
                                    , "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemWarehousesEx", "/eExact/Items/Item/GLAsset/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemWarehousesEx", "/eExact/Items/Item/GLCosts/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemWarehousesEx", "/eExact/Items/Item/GLPurchase/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemWarehousesEx", "/eExact/Items/Item/GLRevenue/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemWarehousesEx"
                                    , "/eExact/Items/Item/ItemWarehouses/ItemWarehouse/Warehouse/Manager/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemWarehousesEx",
                                    "/eExact/Items/Item/Assortment/GLCosts/Costcenter/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemWarehousesEx",
                                    "/eExact/Items/Item/Assortment/GLCosts/Costunit/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemWarehousesEx",
                                    "/eExact/Items/Item/Assortment/GLPurchase/Costcenter/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemWarehousesEx",
                                    "/eExact/Items/Item/Assortment/GLPurchase/Costunit/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemWarehousesEx",
                                    "/eExact/Items/Item/Assortment/GLRevenue/Costcenter/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemWarehousesEx",
                                    "/eExact/Items/Item/Assortment/GLRevenue/Costunit/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemWarehousesEx"
                                    , "/eExact/Items/Item/ItemWarehouses/ItemWarehouse/Warehouse/Country/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemWarehousesEx"
                                    , "/eExact/Items/Item/ItemWarehouses/ItemWarehouse/Warehouse/State/")
            , new IgnoreRuleForType(null, "/eExact/Accounts/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Accounts/Account/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/Accounts/Account/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/Accounts/Account/Classification/")
            , new IgnoreRuleForType(null, "/eExact/Accounts/Account/Sector/")
            , new IgnoreRuleForType(null, "/eExact/Accounts/Account/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/Accounts/Account/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/Accounts/Account/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/Accounts/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/Accounts/Account/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Accounts/Account/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/Accounts/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/Accounts/Account/InvoiceAccount/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/Accounts/Account/InvoiceAccount/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Accounts/Account/InvoiceAccount/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/Agencies/Agency/Account/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/Agencies/Agency/Account/Classification/")
            , new IgnoreRuleForType(null, "/eExact/Agencies/Agency/Account/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/Agencies/Agency/Account/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/Agencies/Agency/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/Agencies/Agency/Account/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Agencies/Agency/Account/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/Agencies/Agency/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/Agencies/Agency/Account/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Agencies/Agency/Account/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Agencies/Agency/Account/Sector/")
            , new IgnoreRuleForType(null, "/eExact/Agencies/Agency/Account/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/Agencies/Agency/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Agencies/Agency/Account/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/APs/AP/Account/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/APs/AP/Account/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/APs/AP/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/APs/AP/Account/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/APs/AP/Account/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/APs/AP/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/APs/AP/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/APs/AP/Account/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/ARs/AR/Account/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/ARs/AR/Account/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/ARs/AR/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/ARs/AR/Account/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/ARs/AR/Account/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/ARs/AR/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/ARs/AR/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/ARs/AR/Account/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/Assets/Asset/AssetGroup/GLAssets/PrivateGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Assets/Asset/AssetGroup/GLAssets/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Assets/Asset/AssetGroup/GLDepreciationBS/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Assets/Asset/AssetGroup/GLDepreciationBS/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Assets/Asset/AssetGroup/GLDepreciationPL/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Assets/Asset/AssetGroup/GLDepreciationPL/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Assets/Asset/AssetGroup/GLRevaluationBS/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Assets/Asset/AssetGroup/GLRevaluationBS/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Assets/Asset/ParentAsset/")
            , new IgnoreRuleForType(null, "/eExact/Assets/Asset/AssetGroup/DepreciationMethod/Country/")
            , new IgnoreRuleForType(null, "/eExact/Assets/Asset/AssetGroup/GLAssets/Costcenter/")
            , new IgnoreRuleForType(null, "/eExact/Assets/Asset/AssetGroup/GLAssets/Costunit/")
            , new IgnoreRuleForType(null, "/eExact/Assets/Asset/AssetGroup/GLDepreciationBS/Costcenter/")
            , new IgnoreRuleForType(null, "/eExact/Assets/Asset/AssetGroup/GLDepreciationBS/Costunit/")
            , new IgnoreRuleForType(null, "/eExact/Assets/Asset/AssetGroup/GLDepreciationPL/Costcenter/")
            , new IgnoreRuleForType(null, "/eExact/Assets/Asset/AssetGroup/GLDepreciationPL/Costunit/")
            , new IgnoreRuleForType(null, "/eExact/Assets/Asset/AssetGroup/GLRevaluationBS/Costcenter/")
            , new IgnoreRuleForType(null, "/eExact/Assets/Asset/AssetGroup/GLRevaluationBS/Costunit/")
            , new IgnoreRuleForType(null, "/eExact/Assets/Asset/DepreciationMethod/Country/")
            , new IgnoreRuleForType(null, "/eExact/Assets/Asset/EngineType/")
            , new IgnoreRuleForType(null,
                                    "/eExact/BillOfMaterials/BillOfMaterial/BillOfMaterialItemDetails/BillOfMaterialItemDetail/Item/Assortment/")
            , new IgnoreRuleForType(null,
                                    "/eExact/BillOfMaterials/BillOfMaterial/BillOfMaterialItemDetails/BillOfMaterialItemDetail/Item/GLAsset/")
            , new IgnoreRuleForType(null,
                                    "/eExact/BillOfMaterials/BillOfMaterial/BillOfMaterialItemDetails/BillOfMaterialItemDetail/Item/GLCosts/")
            , new IgnoreRuleForType(null,
                                    "/eExact/BillOfMaterials/BillOfMaterial/BillOfMaterialItemDetails/BillOfMaterialItemDetail/Item/GLPurchase/")
            , new IgnoreRuleForType(null,
                                    "/eExact/BillOfMaterials/BillOfMaterial/BillOfMaterialItemDetails/BillOfMaterialItemDetail/Item/GLRevenue/")
            , new IgnoreRuleForType(null, "/eExact/BillOfMaterials/BillOfMaterial/Item/Assortment/")
            , new IgnoreRuleForType(null, "/eExact/BillOfMaterials/BillOfMaterial/Item/GLAsset/")
            , new IgnoreRuleForType(null, "/eExact/BillOfMaterials/BillOfMaterial/Item/GLCosts/")
            , new IgnoreRuleForType(null, "/eExact/BillOfMaterials/BillOfMaterial/Item/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/BillOfMaterials/BillOfMaterial/Item/GLRevenue/")
            , new IgnoreRuleForType(null, "/eExact/Budgets/Budget/BudgetLines/BudgetLine/GLAccount/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Budgets/Budget/BudgetLines/BudgetLine/GLAccount/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Budgets/Budget/BudgetLines/BudgetLine/Item/Assortment/")
            , new IgnoreRuleForType(null, "/eExact/Budgets/Budget/BudgetLines/BudgetLine/Item/Costs/Price/")
            , new IgnoreRuleForType(null, "/eExact/Budgets/Budget/BudgetLines/BudgetLine/Item/GLAsset/")
            , new IgnoreRuleForType(null, "/eExact/Budgets/Budget/BudgetLines/BudgetLine/Item/GLCosts/")
            , new IgnoreRuleForType(null, "/eExact/Budgets/Budget/BudgetLines/BudgetLine/Item/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Budgets/Budget/BudgetLines/BudgetLine/Item/GLRevenue/")
            , new IgnoreRuleForType(null, "/eExact/Budgets/Budget/BudgetLines/BudgetLine/Item/Sales/Price/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Account/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Account/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Account/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Account/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Item/Assortment/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Item/GLAsset/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Item/GLCosts/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Item/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Item/GLRevenue/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Project/Account/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Project/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Project/Account/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Project/Account/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Project/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Project/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Project/Account/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Project/FixedPriceItem/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Project/PrepaidItem/Assortment/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Project/PrepaidItem/GLAsset/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Project/PrepaidItem/GLCosts/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Project/PrepaidItem/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Project/PrepaidItem/GLRevenue/")
            , new IgnoreRuleForType(null, "/eExact/CostTransactions/CostTransaction/Subscription/")
            , new IgnoreRuleForType(null, "/eExact/DDMandates/DDMandate/Account/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/DDMandates/DDMandate/Account/Classification/")
            , new IgnoreRuleForType(null, "/eExact/DDMandates/DDMandate/Account/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/DDMandates/DDMandate/Account/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/DDMandates/DDMandate/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/DDMandates/DDMandate/Account/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/DDMandates/DDMandate/Account/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/DDMandates/DDMandate/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/DDMandates/DDMandate/Account/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/DDMandates/DDMandate/Account/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/DDMandates/DDMandate/Account/Sector/")
            , new IgnoreRuleForType(null, "/eExact/DDMandates/DDMandate/Account/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/DDMandates/DDMandate/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/DDMandates/DDMandate/Account/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/Account/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/Account/Classification/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/Account/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/Account/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/Account/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/Account/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/Account/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/Account/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/Account/Sector/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/Account/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/Account/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/DeliveryAddress/Contact/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Deliveries/Delivery/DeliveryLine/Item/Assortment/GLCosts/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Deliveries/Delivery/DeliveryLine/Item/Assortment/GLCosts/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Deliveries/Delivery/DeliveryLine/Item/Assortment/GLPurchase/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Deliveries/Delivery/DeliveryLine/Item/Assortment/GLPurchase/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Deliveries/Delivery/DeliveryLine/Item/Assortment/GLPurchaseAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Deliveries/Delivery/DeliveryLine/Item/Assortment/GLPurchasePriceDifference/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Deliveries/Delivery/DeliveryLine/Item/Assortment/GLPurchasePriceDifference/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Deliveries/Delivery/DeliveryLine/Item/Assortment/GLRevenue/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Deliveries/Delivery/DeliveryLine/Item/Assortment/GLRevenue/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/DeliveryLine/Item/Assortment/GLStockVariance/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/DeliveryLine/Item/Costs/Price/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/DeliveryLine/Item/GLAsset/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/DeliveryLine/Item/GLCosts/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/DeliveryLine/Item/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/DeliveryLine/Item/GLRevenue/")
            , new IgnoreRuleForType(null, "/eExact/Deliveries/Delivery/DeliveryLine/Item/Sales/Price/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/BusinessType/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/Classification/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/CompanySize/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/CreditManagementStatus/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/Currency/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/Language/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/LeadPurpose/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/LeadSource/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/PurchaseCurrency/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/SBICode/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/SalesCurrency/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/Sector/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Account/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Amount/TaxSchedule/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Asset/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Assortment/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Item/Assortment/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Item/Costs/Price/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Item/GLAsset/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Item/GLCosts/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Item/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Item/GLRevenue/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Item/Sales/Price/")
            , new IgnoreRuleForType(null, "/eExact/Documents/Document/Item/Sales/Unit/")
            , new IgnoreRuleForType(null, "/eExact/Employments/Employment/EmploymentContracts/EmploymentContract/Document/")
            , new IgnoreRuleForType(null,
                                    "/eExact/FinishedAssemblies/FinishedAssembly/SerialNumbers/SerialNumber/Parts/Part/Item/Assortment/")
            , new IgnoreRuleForType(null,
                                    "/eExact/FinishedAssemblies/FinishedAssembly/SerialNumbers/SerialNumber/Parts/Part/Item/Costs/Price/")
            , new IgnoreRuleForType(null,
                                    "/eExact/FinishedAssemblies/FinishedAssembly/SerialNumbers/SerialNumber/Parts/Part/Item/GLAsset/")
            , new IgnoreRuleForType(null,
                                    "/eExact/FinishedAssemblies/FinishedAssembly/SerialNumbers/SerialNumber/Parts/Part/Item/GLCosts/")
            , new IgnoreRuleForType(null,
                                    "/eExact/FinishedAssemblies/FinishedAssembly/SerialNumbers/SerialNumber/Parts/Part/Item/GLPurchase/")
            , new IgnoreRuleForType(null,
                                    "/eExact/FinishedAssemblies/FinishedAssembly/SerialNumbers/SerialNumber/Parts/Part/Item/GLRevenue/")
            , new IgnoreRuleForType(null,
                                    "/eExact/FinishedAssemblies/FinishedAssembly/SerialNumbers/SerialNumber/Parts/Part/Item/Sales/Price/")
            , new IgnoreRuleForType(null,
                                    "/eExact/FinishedAssemblies/FinishedAssembly/SerialNumbers/SerialNumber/Parts/Part/Item/Sales/Unit/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/Account/GLAP")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/Account/GLAR")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/Account/GLPurchase")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/Account/GLSales")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/Account/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/WithholdingTax/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/Document")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Account/AccountManager")
            , new IgnoreRuleForType(null,
                                    "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Account/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Account/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Account/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Account/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/GLOffset/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/GLAccount/PrivateGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/GLAccount/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/GLTransactions/GLTransaction/PaymentCondition/CreditManagementScenario/")
            , new IgnoreRuleForType(null,
                                    "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Account/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Account/VATSales/")
            , new IgnoreRuleForType(null,
                                    "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Account/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null,
                                    "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Account/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Account/Sector/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Account/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Document/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Item/Assortment")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Item/GLAsset")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Item/GLCosts")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Item/GLPurchase")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Item/GLRevenue")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Item/ShapeCharacteristics")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/OwnBankAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/Account/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/Account/Classification/")
            , new IgnoreRuleForType(null,
                                    "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/Account/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/Account/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/Account/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/Account/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/Account/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null,
                                    "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/Account/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/Account/Sector/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/Account/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/Account/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/FixedPriceItem")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/GLAP")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/GLAR")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/GLPurchase")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/GLSales")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/InvoiceAccount")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/PrepaidItem")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/VATPurchase")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Project/VATSales")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/GLTransactionLine/Subscription")
            , new IgnoreRuleForType(null, "/eExact/GLTransactions/GLTransaction/Journal/OwnBankAccount/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/DDMandate/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/DeliverTo/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/DeliverTo/Classification/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/DeliverTo/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/DeliverTo/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/DeliverTo/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/DeliverTo/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/DeliverTo/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/DeliverTo/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/DeliverTo/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/DeliverTo/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/DeliverTo/Sector/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/DeliverTo/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/DeliverTo/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/DeliverTo/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/DeliveryAddress/Contact/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/Document/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/Document/Account/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/Document/Asset/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/Document/Assortment/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/Document/Item/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceLine/Employee/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceLine/GLAccount/PrivateGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceLine/GLAccount/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Invoices/Invoice/InvoiceLine/Item/Assortment/GLCosts/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Invoices/Invoice/InvoiceLine/Item/Assortment/GLCosts/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Invoices/Invoice/InvoiceLine/Item/Assortment/GLPurchase/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Invoices/Invoice/InvoiceLine/Item/Assortment/GLPurchase/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Invoices/Invoice/InvoiceLine/Item/Assortment/GLPurchaseAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Invoices/Invoice/InvoiceLine/Item/Assortment/GLPurchasePriceDifference/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Invoices/Invoice/InvoiceLine/Item/Assortment/GLPurchasePriceDifference/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Invoices/Invoice/InvoiceLine/Item/Assortment/GLRevenue/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Invoices/Invoice/InvoiceLine/Item/Assortment/GLRevenue/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceLine/Item/Assortment/GLStockVariance/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceLine/Item/Costs/Price/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceLine/Item/GLAsset/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceLine/Item/GLCosts/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceLine/Item/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceLine/Item/GLRevenue/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceLine/Item/Sales/Price/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceLine/Project/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceTo/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceTo/Classification/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceTo/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceTo/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceTo/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceTo/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceTo/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceTo/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceTo/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceTo/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceTo/Sector/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceTo/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceTo/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/InvoiceTo/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/Journal/GLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/Journal/OwnBankAccount/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/OrderedBy/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/OrderedBy/Classification/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/OrderedBy/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/OrderedBy/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/OrderedBy/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/OrderedBy/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/OrderedBy/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/OrderedBy/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/OrderedBy/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/OrderedBy/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/OrderedBy/Sector/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/OrderedBy/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/OrderedBy/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/OrderedBy/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/PaymentCondition/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/Invoices/Invoice/Warehouse/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/Assortment/GLCosts/PrivateGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/Assortment/GLCosts/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/Assortment/GLPurchase/PrivateGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/Assortment/GLPurchase/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/Assortment/GLPurchaseAccount/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/Assortment/GLPurchasePriceDifference/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/Assortment/GLRevenue/PrivateGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/Assortment/GLRevenue/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/Assortment/GLStockVariance/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/Assortment/GLCosts/PrivateGLAccount/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/Assortment/GLCosts/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/Assortment/GLPurchase/PrivateGLAccount/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/Assortment/GLPurchase/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/Assortment/GLPurchaseAccount/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/Assortment/GLStockVariance/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices", "/eExact/Items/Item/GLAsset/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices", "/eExact/Items/Item/GLCosts/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices", "/eExact/Items/Item/GLPurchase/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices", "/eExact/Items/Item/GLRevenue/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/ItemPrice/Project/Account/InvoiceAccount/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/ItemPrice/Project/Account/VATPurchase/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/ItemPrice/Project/Account/VATSales/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/ItemPrice/Project/FixedPriceItem/Assortment/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/ItemPrice/Project/PrepaidItem/Assortment/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices", "/eExact/Items/Item/ItemPrice/Project/Account/GLAP/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices", "/eExact/Items/Item/ItemPrice/Project/Account/GLAR/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/ItemPrice/Project/Account/GLPurchase/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/ItemPrice/Project/Account/GLSales/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/ItemPrice/Project/FixedPriceItem/GLAsset/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/ItemPrice/Project/FixedPriceItem/GLCosts/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/ItemPrice/Project/FixedPriceItem/GLPurchase/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/ItemPrice/Project/FixedPriceItem/GLRevenue/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/ItemPrice/Project/PrepaidItem/GLAsset/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/ItemPrice/Project/PrepaidItem/GLCosts/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/ItemPrice/Project/PrepaidItem/GLPurchase/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    , "/eExact/Items/Item/ItemPrice/Project/PrepaidItem/GLRevenue/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    ,
                                    "/eExact/Items/Item/ItemPrice/Project/Account/AccountManager/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    ,
                                    "/eExact/Items/Item/ItemPrice/Project/Account/Classification/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    ,
                                    "/eExact/Items/Item/ItemPrice/Project/Account/PurchasePaymentCondition/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices",
                                    "/eExact/Items/Item/ItemPrice/Project/Account/SalesPaymentCondition/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices",
                                    "/eExact/Items/Item/ItemPrice/Project/Account/CreditManagementScenario/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices", "/eExact/Items/Item/ItemPrice/Project/Account/Sector/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices",
                                    "/eExact/Items/Item/ItemPrice/Project/Account/SubSector/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    ,
                                    "/eExact/Items/Item/ItemPrice/Project/FixedPriceItem/Costs/Price/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    ,
                                    "/eExact/Items/Item/ItemPrice/Project/FixedPriceItem/Sales/Price/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    ,
                                    "/eExact/Items/Item/ItemPrice/Project/PrepaidItem/Costs/Price/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    ,
                                    "/eExact/Items/Item/ItemPrice/Project/PrepaidItem/Sales/Price/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices",
                                    "/eExact/Items/Item/ItemPrice/Project/Account/BusinessType/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices",
                                    "/eExact/Items/Item/ItemPrice/Project/Account/CompanySize/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices",
                                    "/eExact/Items/Item/ItemPrice/Project/Account/CreditManagementStatus/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices",
                                    "/eExact/Items/Item/ItemPrice/Project/Account/Currency/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices",
                                    "/eExact/Items/Item/ItemPrice/Project/Account/Language/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices",
                                    "/eExact/Items/Item/ItemPrice/Project/Account/LeadPurpose/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices",
                                    "/eExact/Items/Item/ItemPrice/Project/Account/LeadSource/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices",
                                    "/eExact/Items/Item/ItemPrice/Project/Account/PurchaseCurrency/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices",
                                    "/eExact/Items/Item/ItemPrice/Project/Account/SalesCurrency/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices",
                                    "/eExact/Items/Item/ItemPrice/Project/Account/SBICode/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices",
                                    "/eExact/Items/Item/ItemPrice/Project/FixedPriceItem/Sales/Unit/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices",
                                    "/eExact/Items/Item/ItemPrice/Project/PrepaidItem/Sales/Unit/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    ,
                                    "/eExact/Items/Item/ItemPrice/Project/ProjectManager/Language/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    ,
                                    "/eExact/Items/Item/ItemPrice/Project/ProjectManager/Nationality/")
            , new IgnoreRuleForType("ExactOnlineXML.XML.ItemPrices"
                                    ,
                                    "/eExact/Items/Item/ItemPrice/Project/ProjectManager/Title/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Items/Item/ItemAccounts/ItemAccount/Account/AccountManager/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Items/Item/ItemAccounts/ItemAccount/Account/Classification/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Items/Item/ItemAccounts/ItemAccount/Account/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemAccounts/ItemAccount/Account/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemAccounts/ItemAccount/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemAccounts/ItemAccount/Account/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemAccounts/ItemAccount/Account/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemAccounts/ItemAccount/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Items/Item/ItemAccounts/ItemAccount/Account/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Items/Item/ItemAccounts/ItemAccount/Account/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemAccounts/ItemAccount/Account/Sector/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemAccounts/ItemAccount/Account/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemAccounts/ItemAccount/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemAccounts/ItemAccount/Account/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemPrice/Account/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemPrice/Account/Classification/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemPrice/Account/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemPrice/Account/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemPrice/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemPrice/Account/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemPrice/Account/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemPrice/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemPrice/Account/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemPrice/Account/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemPrice/Account/Sector/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemPrice/Account/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemPrice/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Items/Item/ItemPrice/Account/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/Journals/Journal/GLAccount/PrivateGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Journals/Journal/GLAccount/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Journals/Journal/OwnBankAccount/CreditCardSupplier/")
            , new IgnoreRuleForType(null, "/eExact/Journals/Journal/OwnBankAccount/GLAccount/PrivateGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Journals/Journal/OwnBankAccount/GLAccount/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Journals/Journal/OwnBankAccount/GLPaymentInTransit/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Journals/Journal/OwnBankAccount/GLPaymentInTransit/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/ManufacturedBillofMaterials/ManufacturedBillofMaterial/Item/Assortment/")
            , new IgnoreRuleForType(null,
                                    "/eExact/ManufacturedBillofMaterials/ManufacturedBillofMaterial/Item/Costs/Price/")
            , new IgnoreRuleForType(null, "/eExact/ManufacturedBillofMaterials/ManufacturedBillofMaterial/Item/GLAsset/")
            , new IgnoreRuleForType(null, "/eExact/ManufacturedBillofMaterials/ManufacturedBillofMaterial/Item/GLCosts/")
            , new IgnoreRuleForType(null, "/eExact/ManufacturedBillofMaterials/ManufacturedBillofMaterial/Item/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/ManufacturedBillofMaterials/ManufacturedBillofMaterial/Item/GLRevenue/")
            , new IgnoreRuleForType(null, "/eExact/ManufacturedBillofMaterials/ManufacturedBillofMaterial/Item/Sales/")
            , new IgnoreRuleForType(null, "/eExact/ManufacturedBillofMaterials/ManufacturedBillofMaterial/Item/Sales/")
            , new IgnoreRuleForType(null,
                                    "/eExact/ManufacturedBillofMaterials/ManufacturedBillofMaterial/Item/Sales/Price/")
            , new IgnoreRuleForType(null,
                                    "/eExact/ManufacturedBillofMaterials/ManufacturedBillofMaterial/ManufacturedBillofMaterialItemDetails/ManufacturedBillofMaterialItemDetail/")
            , new IgnoreRuleForType(null,
                                    "/eExact/ManufacturedBillofMaterials/ManufacturedBillofMaterial/ManufacturedBillofMaterialRoutingDetails/ManufacturedBillofMaterialRoutingDetail/")
            , new IgnoreRuleForType(null,
                                    "/eExact/ManufacturedBillofMaterials/ManufacturedBillofMaterial/ManufacturedBillofMaterialRoutingDetails/ManufacturedBillofMaterialRoutingDetail/")
            , new IgnoreRuleForType(null, "/eExact/MatchSets/MatchSet/Account/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/MatchSets/MatchSet/Account/Classification/")
            , new IgnoreRuleForType(null, "/eExact/MatchSets/MatchSet/Account/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/MatchSets/MatchSet/Account/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/MatchSets/MatchSet/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/MatchSets/MatchSet/Account/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/MatchSets/MatchSet/Account/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/MatchSets/MatchSet/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/MatchSets/MatchSet/Account/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/MatchSets/MatchSet/Account/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/MatchSets/MatchSet/Account/Sector/")
            , new IgnoreRuleForType(null, "/eExact/MatchSets/MatchSet/Account/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/MatchSets/MatchSet/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/MatchSets/MatchSet/Account/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/MatchSets/MatchSet/GLAccount/PrivateGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/MatchSets/MatchSet/GLAccount/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/MatchSets/MatchSet/WriteOff/")
            , new IgnoreRuleForType(null, "/eExact/Opportunities/Opportunity/Account/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/Opportunities/Opportunity/Account/Classification/")
            , new IgnoreRuleForType(null, "/eExact/Opportunities/Opportunity/Account/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/Opportunities/Opportunity/Account/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/Opportunities/Opportunity/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/Opportunities/Opportunity/Account/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Opportunities/Opportunity/Account/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/Opportunities/Opportunity/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Opportunities/Opportunity/Account/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Opportunities/Opportunity/Account/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Opportunities/Opportunity/Account/Sector/")
            , new IgnoreRuleForType(null, "/eExact/Opportunities/Opportunity/Account/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/Opportunities/Opportunity/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Opportunities/Opportunity/Account/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/Opportunities/Opportunity/Project/")
            , new IgnoreRuleForType(null, "/eExact/ProductionAreas/ProductionArea/GLGeneralBurdenApplied/")
            , new IgnoreRuleForType(null, "/eExact/ProductionAreas/ProductionArea/GLGeneralBurdenCovered/")
            , new IgnoreRuleForType(null, "/eExact/ProductionAreas/ProductionArea/GLLaborApplied/")
            , new IgnoreRuleForType(null, "/eExact/ProductionAreas/ProductionArea/GLLaborBurdenApplied/")
            , new IgnoreRuleForType(null, "/eExact/ProductionAreas/ProductionArea/GLLaborBurdenCovered/")
            , new IgnoreRuleForType(null, "/eExact/ProductionAreas/ProductionArea/GLLaborCovered/")
            , new IgnoreRuleForType(null, "/eExact/ProductionAreas/ProductionArea/GLMachineBurdenApplied/")
            , new IgnoreRuleForType(null, "/eExact/ProductionAreas/ProductionArea/GLMachineBurdenCovered/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Account/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Account/Classification/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Account/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Account/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Account/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Account/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Account/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Account/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Account/Sector/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Account/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Account/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Employee/Address/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Item/Assortment/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Item/Costs/Price/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Item/GLAsset/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Item/GLCosts/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Item/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Item/GLRevenue/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Item/Sales/Price/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Project/Account/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Project/FixedPriceItem/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Project/PrepaidItem/")
            , new IgnoreRuleForType(null, "/eExact/ProjectPlanning/ProjectPlanningLine/Project/ProjectManager/")
            , new IgnoreRuleForType(null, "/eExact/Projects/Project/Account/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/Projects/Project/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/Projects/Project/Account/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Projects/Project/Account/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/Projects/Project/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/Projects/Project/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Projects/Project/Account/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/Projects/Project/FixedPriceItem/Assortment/")
            , new IgnoreRuleForType(null, "/eExact/Projects/Project/FixedPriceItem/GLAsset/")
            , new IgnoreRuleForType(null, "/eExact/Projects/Project/FixedPriceItem/GLCosts/")
            , new IgnoreRuleForType(null, "/eExact/Projects/Project/FixedPriceItem/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Projects/Project/FixedPriceItem/GLRevenue/")
            , new IgnoreRuleForType(null, "/eExact/Projects/Project/PrepaidItem/Assortment/")
            , new IgnoreRuleForType(null, "/eExact/Projects/Project/PrepaidItem/GLAsset/")
            , new IgnoreRuleForType(null, "/eExact/Projects/Project/PrepaidItem/GLCosts/")
            , new IgnoreRuleForType(null, "/eExact/Projects/Project/PrepaidItem/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Projects/Project/PrepaidItem/GLRevenue/")
            , new IgnoreRuleForType(null, "/eExact/PurchaseOrders/PurchaseOrder/Document/")
            , new IgnoreRuleForType(null,
                                    "/eExact/PurchaseOrders/PurchaseOrder/PurchaseOrderLine/Item/Assortment/GLCosts/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/PurchaseOrders/PurchaseOrder/PurchaseOrderLine/Item/Assortment/GLCosts/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/PurchaseOrders/PurchaseOrder/PurchaseOrderLine/Item/Assortment/GLPurchase/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/PurchaseOrders/PurchaseOrder/PurchaseOrderLine/Item/Assortment/GLPurchase/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/PurchaseOrders/PurchaseOrder/PurchaseOrderLine/Item/Assortment/GLPurchaseAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/PurchaseOrders/PurchaseOrder/PurchaseOrderLine/Item/Assortment/GLStockVariance/")
            , new IgnoreRuleForType(null, "/eExact/PurchaseOrders/PurchaseOrder/PurchaseOrderLine/Item/GLAsset/")
            , new IgnoreRuleForType(null, "/eExact/PurchaseOrders/PurchaseOrder/PurchaseOrderLine/Item/GLCosts/")
            , new IgnoreRuleForType(null, "/eExact/PurchaseOrders/PurchaseOrder/PurchaseOrderLine/Item/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/PurchaseOrders/PurchaseOrder/PurchaseOrderLine/Item/GLRevenue/")
            , new IgnoreRuleForType(null, "/eExact/PurchaseOrders/PurchaseOrder/Supplier/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/PurchaseOrders/PurchaseOrder/Supplier/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/PurchaseOrders/PurchaseOrder/Supplier/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/PurchaseOrders/PurchaseOrder/Supplier/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/PurchaseOrders/PurchaseOrder/Supplier/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/PurchaseOrders/PurchaseOrder/Supplier/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/PurchaseOrders/PurchaseOrder/Supplier/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/InvoiceTo/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/InvoiceTo/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/InvoiceTo/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/InvoiceTo/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/InvoiceTo/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/InvoiceTo/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/InvoiceTo/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/Opportunity/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/OrderedBy/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/OrderedBy/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/OrderedBy/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/OrderedBy/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/OrderedBy/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/OrderedBy/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/OrderedBy/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/Project/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/QuotationLine/Item/Assortment/GLPurchaseAccount/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/QuotationLine/Item/Assortment/GLStockVariance/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/QuotationLine/Item/GLAsset/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/QuotationLine/Item/GLCosts/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/QuotationLine/Item/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/QuotationLine/Item/GLRevenue/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Quotations/Quotation/QuotationLine/Item/Assortment/GLCosts/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Quotations/Quotation/QuotationLine/Item/Assortment/GLCosts/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Quotations/Quotation/QuotationLine/Item/Assortment/GLPurchase/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Quotations/Quotation/QuotationLine/Item/Assortment/GLPurchase/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Quotations/Quotation/QuotationLine/Item/Assortment/GLPurchasePriceDifference/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Quotations/Quotation/QuotationLine/Item/Assortment/GLPurchasePriceDifference/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Quotations/Quotation/QuotationLine/Item/Assortment/GLRevenue/PrivateGLAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/Quotations/Quotation/QuotationLine/Item/Assortment/GLRevenue/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/InvoiceTo/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/OrderedBy/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/InvoiceTo/Classification/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/InvoiceTo/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/InvoiceTo/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/OrderedBy/Classification/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/OrderedBy/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/OrderedBy/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/InvoiceTo/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/InvoiceTo/Sector/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/InvoiceTo/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/OrderedBy/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/OrderedBy/Sector/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/OrderedBy/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/PaymentCondition/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/QuotationLine/Item/Costs/Price/")
            , new IgnoreRuleForType(null, "/eExact/Quotations/Quotation/QuotationLine/Item/Sales/Price/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/DeliverTo/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/DeliverTo/Classification/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/DeliverTo/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/DeliverTo/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/DeliverTo/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/DeliverTo/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/DeliverTo/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/DeliverTo/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/DeliverTo/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/DeliverTo/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/DeliverTo/Sector/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/DeliverTo/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/DeliverTo/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/DeliverTo/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/DeliveryAddress/Contact/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/Document/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/InvoiceTo/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/InvoiceTo/Classification/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/InvoiceTo/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/InvoiceTo/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/InvoiceTo/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/InvoiceTo/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/InvoiceTo/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/InvoiceTo/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/InvoiceTo/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/InvoiceTo/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/InvoiceTo/Sector/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/InvoiceTo/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/InvoiceTo/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/InvoiceTo/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/OrderedBy/AccountManager/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/OrderedBy/Classification/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/OrderedBy/CreditManagementScenario/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/OrderedBy/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/OrderedBy/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/OrderedBy/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/OrderedBy/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/OrderedBy/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/OrderedBy/PurchasePaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/OrderedBy/SalesPaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/OrderedBy/Sector/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/OrderedBy/SubSector/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/OrderedBy/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/OrderedBy/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/PaymentCondition/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/SalesOrderLine/Item/Assortment/GLCosts/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/SalesOrderLine/Item/Assortment/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/SalesOrderLine/Item/Assortment/GLPurchaseAccount/")
            , new IgnoreRuleForType(null,
                                    "/eExact/SalesOrders/SalesOrder/SalesOrderLine/Item/Assortment/GLPurchasePriceDifference/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/SalesOrderLine/Item/Assortment/GLRevenue/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/SalesOrderLine/Item/Assortment/GLStockVariance/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/SalesOrderLine/Item/Costs/Price/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/SalesOrderLine/Item/GLAsset/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/SalesOrderLine/Item/GLCosts/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/SalesOrderLine/Item/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/SalesOrderLine/Item/GLRevenue/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/SalesOrderLine/Item/Sales/Price/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/SalesOrderLine/Item/ShapeCharacteristics/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/SalesOrderLine/NetPrice/VAT/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/SalesOrderLine/UnitPrice/VAT/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/SalesPerson/")
            , new IgnoreRuleForType(null, "/eExact/SalesOrders/SalesOrder/Warehouse/")
            , new IgnoreRuleForType(null, "/eExact/StockPositions/StockPosition/Item/Assortment/")
            , new IgnoreRuleForType(null, "/eExact/StockPositions/StockPosition/Item/GLAsset/")
            , new IgnoreRuleForType(null, "/eExact/StockPositions/StockPosition/Item/GLCosts/")
            , new IgnoreRuleForType(null, "/eExact/StockPositions/StockPosition/Item/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/StockPositions/StockPosition/Item/GLRevenue/")
            , new IgnoreRuleForType(null, "/eExact/Subscriptions/Subscription/InvoicedTo/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/Subscriptions/Subscription/InvoicedTo/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/Subscriptions/Subscription/InvoicedTo/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Subscriptions/Subscription/InvoicedTo/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/Subscriptions/Subscription/InvoicedTo/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/Subscriptions/Subscription/InvoicedTo/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Subscriptions/Subscription/InvoicedTo/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/Subscriptions/Subscription/OrderedBy/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/Subscriptions/Subscription/OrderedBy/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/Subscriptions/Subscription/OrderedBy/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Subscriptions/Subscription/OrderedBy/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/Subscriptions/Subscription/OrderedBy/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/Subscriptions/Subscription/OrderedBy/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/Subscriptions/Subscription/OrderedBy/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/Subscriptions/Subscription/SubscriptionType/CoveringLetterLayout/Document/")
            , new IgnoreRuleForType(null, "/eExact/Subscriptions/Subscription/SubscriptionType/SubscriptionLayout/Document/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Account/VATPurchase/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Account/VATSales/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Document/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Item/Assortment/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Item/GLAsset/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Item/GLCosts/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Item/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Item/GLRevenue/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Item/Costs/Price/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Item/Sales/Price/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Item/Sales/Unit/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Item/ShapeCharacteristics/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Item/Statistical/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Item/TransportData/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Project/Account/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Project/FixedPriceItem/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Project/PrepaidItem/")
            , new IgnoreRuleForType(null, "/eExact/TimeTransactions/TimeTransaction/Subscription/")
            , new IgnoreRuleForType(null, "/eExact/VATs/VAT/Account/GLAP/")
            , new IgnoreRuleForType(null, "/eExact/VATs/VAT/Account/GLAR/")
            , new IgnoreRuleForType(null, "/eExact/VATs/VAT/Account/GLPurchase/")
            , new IgnoreRuleForType(null, "/eExact/VATs/VAT/Account/GLSales/")
            , new IgnoreRuleForType(null, "/eExact/VATs/VAT/Account/InvoiceAccount/")
            , new IgnoreRuleForType(null, "/eExact/VATs/VAT/GLDiscountPurchase/")
            , new IgnoreRuleForType(null, "/eExact/VATs/VAT/GLDiscountSales/")
            , new IgnoreRuleForType(null, "/eExact/VATs/VAT/GLToClaim/PrivateGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/VATs/VAT/GLToClaim/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/VATs/VAT/GLToClaimProvision/")
            , new IgnoreRuleForType(null, "/eExact/VATs/VAT/GLToPay/PrivateGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/VATs/VAT/GLToPay/VATNonDeductibleGLAccount/")
            , new IgnoreRuleForType(null, "/eExact/VATs/VAT/GLToPayProvision/")
            , new IgnoreRuleForType(null, "/eExact/WBSTemplates/WBSTemplate/Activity/")
            , new IgnoreRuleForType(null, "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Activity/DefaultHourType/")
            , new IgnoreRuleForType(null,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Activity/DefaultHourType/Assortment/")
            , new IgnoreRuleForType(null,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Activity/DefaultHourType/Costs/Price/")
            , new IgnoreRuleForType(null,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Activity/DefaultHourType/GLAsset/")
            , new IgnoreRuleForType(null,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Activity/DefaultHourType/GLCosts/")
            , new IgnoreRuleForType(null,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Activity/DefaultHourType/GLPurchase/")
            , new IgnoreRuleForType(null,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Activity/DefaultHourType/GLRevenue/")
            , new IgnoreRuleForType(null,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Activity/DefaultHourType/Sales/Price/")
            , new IgnoreRuleForType(null,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Activity/DefaultHourType/")
            , new IgnoreRuleForType(null,
                                    "/eExact/WorkBreakdownStructures/WorkBreakdownStructure/Deliverable/Deliverable/Deliverable/")
            , new IgnoreRuleForType(null,
                                    "/eExact/SalesForecasts/SalesForecast/SalesForecastItems/SalesForecastItem/Item/Assortment/")
            , new IgnoreRuleForType(null,
                                    "/eExact/SalesForecasts/SalesForecast/SalesForecastItems/SalesForecastItem/Item/GLAsset/")
            , new IgnoreRuleForType(null,
                                    "/eExact/SalesForecasts/SalesForecast/SalesForecastItems/SalesForecastItem/Item/GLCosts/")
            , new IgnoreRuleForType(null,
                                    "/eExact/SalesForecasts/SalesForecast/SalesForecastItems/SalesForecastItem/Item/GLPurchase/")
            , new IgnoreRuleForType(null,
                                    "/eExact/SalesForecasts/SalesForecast/SalesForecastItems/SalesForecastItem/Item/GLRevenue/")
            , new IgnoreRuleForType(null,
                                    "/eExact/SalesForecasts/SalesForecast/SalesForecastItems/SalesForecastItem/Item/Costs/Price/")
            , new IgnoreRuleForType(null,
                                    "/eExact/SalesForecasts/SalesForecast/SalesForecastItems/SalesForecastItem/Item/Sales/Price/")
            , new IgnoreRuleForType(null,
                                    "/eExact/SalesForecasts/SalesForecast/SalesForecastItems/SalesForecastItem/Item/Sales/Unit/")
            , new IgnoreRuleForType(null,
                                    "/eExact/SalesForecasts/SalesForecast/SalesForecastItems/SalesForecastItem/Item/ShapeCharacteristics/")
            , new IgnoreRuleForType(null,
                                    "/eExact/SalesForecasts/SalesForecast/SalesForecastItems/SalesForecastItem/Item/Statistical/"),
            new IgnoreRuleForType(null,
                                  "/eExact/SalesForecasts/SalesForecast/SalesForecastItems/SalesForecastItem/Item/TransportData/")
        ];
}
