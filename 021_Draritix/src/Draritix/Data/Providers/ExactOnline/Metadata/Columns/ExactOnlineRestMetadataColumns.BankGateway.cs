/*
 * Registers one OData entity, BankSubscriptions under the BankGateway container, on an Exact
 * Online REST provider, and then declares its seventeen columns. The single method first calls
 * AddODataEntity, which returns the entity object. Every later AddField call receives that object,
 * so the entity must be added before any of its fields. Each column gets a name, a type given as
 * text such as "guid" or "datetime", and a description, with most of the remaining positional
 * arguments left null.
 */
using System;
using System.Reflection;

using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data.Providers.ExactOnline;
using Draritix.Data.Providers.OData;



namespace Draritix.Data.Providers.ExactOnline.Metadata.Columns
{
    internal static partial class ExactOnlineRestMetadataColumns
    {
        #region Data container 'bankgateway'.

        /// <summary>
        /// Adds the container 'bankgateway' with data container 'BankSubscriptions'.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public static void RegisterDataContainerMetadataColumnsGeneratedBankGateway(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExactOnlineRestProvider provider,
            DataContainerMetadata dataContainerMetadata,
            string catalogName)
        {
            // Both names are used only in the AddODataEntity call below, as separate arguments for
            // the container and the entity within it.
            string containerName = "BankGateway";
            string dataContainerName = "BankSubscriptions";

            // The "ID" passed here names the only field below with false as its third argument,
            // which its description marks as the primary key. Both paths hold a {division}
            // placeholder, and the second points at the OData $metadata document of the same
            // bankgateway service. The expression 60 * 60 evaluates to 3600 and each 5 * 60 to
            // 300.
            var bankSubscriptions = provider.AddODataEntity
                (owner,
                 executionOptions, sqlExecutionStep,
                 dataContainerMetadata, catalogName,
                 containerName,
                 dataContainerName,
                "table"
                , "{res:fenladex_eol_bank_subscriptions}"
                , "/api/v1/{division}/bankgateway/BankSubscriptions"
                , "/api/v1/{division}/bankgateway/$metadata"
                , null
                , true
                , "ID"
                , OData.ODataFieldSelectionMethod.Required
                , null
                , 10
                , 60 * 60
                , 5 * 60
                , 5 * 60
                ,null,null,null,null,null, true
                , false,false,false
                ,null,null, null, null
                , true, true,true
                ,null
                );

// ActiveStatus is typed int32 rather than boolean, and its description gives the codes 0 for
// inactive and 1 for active. The flag after the description is true here and for the bank and
// permission columns, and false for the consent, audit and ID columns.
provider.AddField
(owner,
 executionOptions,
 sqlExecutionStep,
 bankSubscriptions,
"ActiveStatus","int32",true,
        (string)null,null,null,
        (string)null,null,null,null,null, true, null,
        @"By default status is set to inactive. 0 = Inactive, 1 = Active.",
        null,null,null,null,
        null,null,null,null,
        true,null,null,
        null,null,null,null,
        false);
            
// BankAccountCurrency, like the account number and bank columns, is documented as needing a
// journal with a matching value.
provider.AddField
(owner,
    executionOptions,
    sqlExecutionStep,
    bankSubscriptions,
"BankAccountCurrency","string",true,
        (string)null,null,null,
        (string)null,null,null,null,null, true, null,
        @"Currency code of bank account number. A journal must exist with the same currency code.",
        null,null,null,null,
        null,null,null,null,
        true,null,null,
        null,null,null,null,
        false);
            
// BankAccountId is a guid, and its description requires the referenced account to be of type Bank
// or Payment Service.
provider.AddField
(owner,
    executionOptions,
    sqlExecutionStep,
    bankSubscriptions,
"BankAccountId","guid",true,
        (string)null,null,null,
        (string)null,null,null,null,null, true, null,
        @"Bank account id to which the bank connection applies to. Type of this bank account must be Bank or Payment Service.",
        null,null,null,null,
        null,null,null,null,
        true,null,null,
        null,null,null,null,
        false);
            
// The account number is a string column, paired with BankAccountId above, which identifies the
// same account by guid.
provider.AddField
(owner,
    executionOptions,
    sqlExecutionStep,
    bankSubscriptions,
"BankAccountNumber","string",true,
        (string)null,null,null,
        (string)null,null,null,null,null, true, null,
        @"Bank account number to which the bank connection applies to. A journal must exist with the same bank account number.",
        null,null,null,null,
        null,null,null,null,
        true,null,null,
        null,null,null,null,
        false);
            
// BankId is a guid naming the bank that holds the account number, and its description requires a
// journal with the same bank.
provider.AddField
(owner,
    executionOptions,
    sqlExecutionStep,
    bankSubscriptions,
"BankId","guid",true,
        (string)null,null,null,
        (string)null,null,null,null,null, true, null,
        @"Bank id to identify to which bank the bank account number belongs. A journal must exist with the same bank.",
        null,null,null,null,
        null,null,null,null,
        true,null,null,
        null,null,null,null,
        false);
            
// CollectionsPermission is the first of three boolean permission columns. PaymentsPermission and
// TransactionsPermission follow later with the same argument pattern.
provider.AddField
(owner,
    executionOptions,
    sqlExecutionStep,
    bankSubscriptions,
"CollectionsPermission","boolean",true,
        (string)null,null,null,
        (string)null,null,null,null,null, true, null,
        @"Is exchange of collection files with the bank allowed.",
        null,null,null,null,
        null,null,null,null,
        true,null,null,
        null,null,null,null,
        false);
            
// From ConsentExpirationDate onward, the flag after the description is false and stays false
// through ModifierId.
provider.AddField
(owner,
    executionOptions,
    sqlExecutionStep,
    bankSubscriptions,
"ConsentExpirationDate","datetime",true,
        (string)null,null,null,
        (string)null,null,null,null,null, true, null,
        @"Consent expiration date.",
        null,null,null,null,
        null,null,null,null,
        false,null,null,
        null,null,null,null,
        false);
            
// ConsentUri is a plain string column, described as the address used for consent renewal.
provider.AddField
(owner,
    executionOptions,
    sqlExecutionStep,
    bankSubscriptions,
"ConsentUri","string",true,
        (string)null,null,null,
        (string)null,null,null,null,null, true, null,
        @"Uri for consent renewal.",
        null,null,null,null,
        null,null,null,null,
        false,null,null,
        null,null,null,null,
        false);
            
// Created is a datetime column, and Modified below uses the same argument pattern.
provider.AddField
(owner,
    executionOptions,
    sqlExecutionStep,
    bankSubscriptions,
"Created","datetime",true,
        (string)null,null,null,
        (string)null,null,null,null,null, true, null,
        @"Creation date.",
        null,null,null,null,
        null,null,null,null,
        false,null,null,
        null,null,null,null,
        false);
            
// The creator is represented by two columns, a string full name followed by a guid id, both with
// true as their third argument.
provider.AddField
(owner,
    executionOptions,
    sqlExecutionStep,
    bankSubscriptions,
"CreatorFullName","string",true,
        (string)null,null,null,
        (string)null,null,null,null,null, true, null,
        @"User ID of creator.",
        null,null,null,null,
        null,null,null,null,
        false,null,null,
        null,null,null,null,
        false);
            
// CreatorId is typed guid, like the other id columns in this entity.
provider.AddField
(owner,
    executionOptions,
    sqlExecutionStep,
    bankSubscriptions,
"CreatorId","guid",true,
        (string)null,null,null,
        (string)null,null,null,null,null, true, null,
        @"Name of creator.",
        null,null,null,null,
        null,null,null,null,
        false,null,null,
        null,null,null,null,
        false);
            
// ID is the only field here with false as its third argument, and its name matches the "ID" passed
// to AddODataEntity above.
provider.AddField
(owner,
    executionOptions,
    sqlExecutionStep,
    bankSubscriptions,
"ID","guid",false,
        (string)null,null,null,
        (string)null,null,null,null,null, true, null,
        @"Primary key.",
        null,null,null,null,
        null,null,null,null,
        false,null,null,
        null,null,null,null,
        false);
            
// Modified mirrors Created in type and in every other argument except the name and the
// description.
provider.AddField
(owner,
    executionOptions,
    sqlExecutionStep,
    bankSubscriptions,
"Modified","datetime",true,
        (string)null,null,null,
        (string)null,null,null,null,null, true, null,
        @"Last modified date.",
        null,null,null,null,
        null,null,null,null,
        false,null,null,
        null,null,null,null,
        false);
            
// The modifier columns repeat the creator pair: a string full name followed by a guid id.
provider.AddField
(owner,
    executionOptions,
    sqlExecutionStep,
    bankSubscriptions,
"ModifierFullName","string",true,
        (string)null,null,null,
        (string)null,null,null,null,null, true, null,
        @"User ID of modifier.",
        null,null,null,null,
        null,null,null,null,
        false,null,null,
        null,null,null,null,
        false);
            
// ModifierId is the last column whose flag after the description is false.
provider.AddField
(owner,
    executionOptions,
    sqlExecutionStep,
    bankSubscriptions,
"ModifierId","guid",true,
        (string)null,null,null,
        (string)null,null,null,null,null, true, null,
        @"Name of modifier.",
        null,null,null,null,
        null,null,null,null,
        false,null,null,
        null,null,null,null,
        false);
            
// PaymentsPermission sets the flag after the description back to true, matching
// CollectionsPermission.
provider.AddField
(owner,
    executionOptions,
    sqlExecutionStep,
    bankSubscriptions,
"PaymentsPermission","boolean",true,
        (string)null,null,null,
        (string)null,null,null,null,null, true, null,
        @"Is exchange of payment files with the bank allowed.",
        null,null,null,null,
        null,null,null,null,
        true,null,null,
        null,null,null,null,
        false);
            
// TransactionsPermission is the final column declared, and its description refers to the exchange
// of statement files.
provider.AddField
(owner,
    executionOptions,
    sqlExecutionStep,
    bankSubscriptions,
"TransactionsPermission","boolean",true,
        (string)null,null,null,
        (string)null,null,null,null,null, true, null,
        @"Is exchange of statement files with the bank allowed.",
        null,null,null,null,
        null,null,null,null,
        true,null,null,
        null,null,null,null,
        false);
        }

        #endregion
    }
}
