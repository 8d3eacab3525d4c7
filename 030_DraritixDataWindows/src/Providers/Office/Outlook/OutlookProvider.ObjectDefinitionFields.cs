/*
 * Supplies the column schema for each virtual table that an Outlook-backed data provider exposes,
 * as the override of the base class hook that asks for an object's field definitions. A single
 * switch on the requested table name picks one fixed, hand-written column list. Three item tables
 * (contacts, appointments, mails) share a common opening block of columns and a common closing
 * block, while the folder, store and session tables each have their own columns. Every column
 * takes its number from the caller's counter, which is passed by reference so that numbering
 * continues across successive calls and tables. The method returns true with a fresh collection
 * for a known table, returns false with a null collection for any other name, and throws when no
 * object definition is given.
 */
using Draritix.Basics;

namespace Draritix.Data.Windows.Providers.Office.Outlook
{
    public partial class OutlookProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Get the column definitions of the Outlook tables.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution Options.</param>
        /// <param name="sqlExecutionStep">Step containing this provider.</param>
        /// <param name="objectDefinition">Object to fetch fields for.</param>
        /// <param name="idCounter">Mutable counter for unique identifieres during generation of system metadata.</param>
        protected override bool GetObjectDefinitionFields(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition objectDefinition,
            ref int idCounter,
            out DatabaseColumnDefinitionCollection result)
        {
            // The null check has to come before the switch, because reading TableName through a
            // null reference would throw a plain NullReferenceException with no provider context.
            // Raising the provider's own exception instead carries the global state, the execution
            // options and a message code. On this path no counter value is consumed and result is
            // never assigned, which C# permits because the method leaves by throwing.
            if (objectDefinition == null)
            {
                // The first text argument is a message code and the second is the English message
                // text. Both are handed to the exception together with owner and executionOptions,
                // the same pair every column constructor below also receives.
                throw new DraritixSystemException(owner, executionOptions, "itgenour015",
                    "The object definition is missing for the system table metadata retrieval.");
            }

            // C# matches a string switch by ordinal, case-sensitive equality against the constant
            // table names, so a name that differs from a constant only in letter case matches no
            // case and falls through to default. Each case builds its list from scratch in a fixed
            // order. Ids are handed out with idCounter++ as each column is constructed, so the
            // order of the Add calls is also the order of the ids, and inserting, removing or
            // moving a column shifts the id of every later column in that table.
            switch (objectDefinition.TableName)
            {
                // The contacts table has the widest layout. It starts with the 14 columns that
                // every item table opens with, from BillingInformation through UnRead. Then come
                // 112 contact-specific columns, and it ends with the three closing columns shared
                // by the item tables: Body, the store id column and the folder id column. That
                // makes 129 columns in all.
                case ContactsTableName:
                    // A new collection is created on every call. Two requests for the same table
                    // therefore get separate collections whose columns carry different ids, not
                    // one shared instance.
                    result = new DatabaseColumnDefinitionCollection();
                    // Unlike every other column in this method, BillingInformation here is built
                    // by the NewStandardDatabaseColumn helper and added through the Add overload
                    // that takes only the column. The helper receives idCounter by reference, so
                    // the helper alone decides how far it advances the counter. Categories and
                    // every later contacts column number on from whatever value the helper leaves
                    // behind.
                    result.Add(
                        NewStandardDatabaseColumn(owner, executionOptions, ref idCounter, "BillingInformation", "string", "varchar2"));
                    // Categories is the only column in the shared opening block that is written
                    // out with the full constructor. Its eighth argument after the type pair holds
                    // a "{res:...}" placeholder string, where every other column in this method
                    // passes null. The same string appears in the appointments and mails copies of
                    // this column, so a change here has to be repeated there to keep the three
                    // item tables alike. If the counter holds n after the helper call, this column
                    // gets id n and leaves n+1.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Categories", "string", "varchar2",
                            null, false, null, null, null, null, null, "{res:fenladex_outlook_categories}", null, null, null,
                            null, null, null, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // ConversationIndex uses the short constructor, which takes only the id, the
                    // column name and the two type names. All other column settings are left to
                    // that overload, so columns built this way cannot carry the extra values, such
                    // as 1024, that the long form sets.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ConversationIndex", "string", "varchar2"));
                    // ConversationTopic keeps its place between ConversationIndex and CreationTime
                    // in all three item tables. Moving it in one table only would give it a
                    // different position, and so a different relative id, there than in the other
                    // two.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ConversationTopic", "string", "varchar2"));
                    // The item tables use four type pairs throughout: string with varchar2, int32
                    // with numeric, datetime with datetime, and boolean with boolean. CreationTime
                    // is the first datetime column of the opening block.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "CreationTime", "datetime", "datetime"));
                    // EntryID needs the long constructor only to set its first argument after the
                    // type pair to 1024, because the short form has no parameter for that value.
                    // All other arguments match the pattern of the other long-form item columns.
                    // The store and folder id columns at the end of each item table repeat exactly
                    // the same argument list.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "EntryID", "string", "varchar2",
                            1024, false, null, null, null, null, null, null, null, null, null,
                            null, null, null, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // Importance, Sensitivity and Size are the int32 columns of the opening block.
                    // Like every int32 column in the three item tables, they pair int32 with
                    // numeric as the second type name.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Importance", "int32", "numeric"));
                    // LastModificationTime is the second of the two datetime columns in the
                    // opening block. Its short-form call is only wrapped onto two lines and passes
                    // the same six arguments as the others.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "LastModificationTime", "datetime",
                            "datetime"));
                    // Mileage is a string column with the short form. It sits between
                    // LastModificationTime and NoAging in every item table, and the shared order
                    // keeps the opening block identical across the three cases.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Mileage", "string", "varchar2"));
                    // NoAging and UnRead are the two boolean columns of the opening block. Both
                    // pair boolean with boolean and take their ids from the running counter like
                    // their neighbours.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "NoAging", "boolean", "boolean"));
                    // Sensitivity is the second int32 column of the block and is mapped to numeric
                    // like Importance.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Sensitivity", "int32", "numeric"));
                    // Size also pairs int32 with numeric. With the counter at n after the helper
                    // call, Categories is n and Size ends up at n+10, because the columns from
                    // Categories through Size are eleven consecutive post-increments.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Size", "int32", "numeric"));
                    // Subject is the 13th column of the opening block in every item table. In the
                    // appointments and mails tables, where no helper is involved, that puts it
                    // exactly 12 above the table's starting counter value.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Subject", "string", "varchar2"));
                    // UnRead closes the opening block shared by all three item tables. Every
                    // column added after it in this case belongs to the contacts table only.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "UnRead", "boolean", "boolean"));
                    // Account starts the 112 contact-specific columns. They use the same four type
                    // pairs as the opening block, and most of them are plain string/varchar2
                    // columns built with the short constructor.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Account", "string", "varchar2"));
                    // Anniversary and Birthday are the datetime columns among the personal contact
                    // fields. They are mapped datetime to datetime like every other datetime
                    // column in this method.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Anniversary", "datetime", "datetime"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "AssistantName", "string", "varchar2"));
                    // AssistantTelephoneNumber is the first of the many telephone and fax number
                    // columns. All of them are stored as string/varchar2 rather than as a numeric
                    // type, so formatting characters in the values need no conversion to fit the
                    // column type.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "AssistantTelephoneNumber", "string",
                            "varchar2"));
                    // Birthday comes after the assistant columns and before the business columns.
                    // The list keeps its own grouping order, which also fixes the ids.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Birthday", "datetime", "datetime"));
                    // Business2TelephoneNumber is placed before the BusinessAddress group, not
                    // next to BusinessTelephoneNumber. Changing that order would renumber every
                    // contacts column after it.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Business2TelephoneNumber", "string",
                            "varchar2"));
                    // BusinessAddress opens the first of four address groups: Business, Home,
                    // Mailing and Other. Each group holds the same seven string columns in the
                    // same order: the combined address, City, Country, PostalCode, PostOfficeBox,
                    // State and Street. A new address part should be added to all four groups at
                    // the same position to keep them parallel.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "BusinessAddress", "string", "varchar2"));
                    // BusinessAddressCity is the second column of the business address group,
                    // matching HomeAddressCity, MailingAddressCity and OtherAddressCity in the
                    // other groups.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "BusinessAddressCity", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "BusinessAddressCountry", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "BusinessAddressPostalCode", "string",
                            "varchar2"));
                    // BusinessAddressPostOfficeBox sits between PostalCode and State. The same
                    // position is kept in the home, mailing and other address groups.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "BusinessAddressPostOfficeBox", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "BusinessAddressState", "string",
                            "varchar2"));
                    // BusinessAddressStreet closes the business address group. The next columns
                    // return to business contact numbers and pages.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "BusinessAddressStreet", "string",
                            "varchar2"));
                    // BusinessFaxNumber, BusinessHomePage and BusinessTelephoneNumber follow the
                    // address group in that order. They are all short-form string columns.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "BusinessFaxNumber", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "BusinessHomePage", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "BusinessTelephoneNumber", "string",
                            "varchar2"));
                    // CallbackTelephoneNumber and CarTelephoneNumber are two more string-typed
                    // telephone columns. No column in this table restricts the form of a telephone
                    // number.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "CallbackTelephoneNumber", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "CarTelephoneNumber", "string",
                            "varchar2"));
                    // CompanyAndFullName and FullNameAndCompany are separate columns with separate
                    // ids. FullNameAndCompany sits further down, after FullName.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "CompanyAndFullName", "string",
                            "varchar2"));
                    // CompanyMainTelephoneNumber and CompanyName keep the company fields together,
                    // ahead of ComputerNetworkName and CustomerID.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "CompanyMainTelephoneNumber", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "CompanyName", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ComputerNetworkName", "string",
                            "varchar2"));
                    // CustomerID and Department are plain string columns that take consecutive ids
                    // from the counter.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "CustomerID", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Department", "string", "varchar2"));
                    // Email1Address opens three parallel e-mail groups, numbered 1 to 3. Each
                    // group holds Address, AddressType and DisplayName in that order, which gives
                    // nine consecutive string columns.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Email1Address", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Email1AddressType", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Email1DisplayName", "string",
                            "varchar2"));
                    // Email2Address starts the second e-mail group, three ids after Email1Address.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Email2Address", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Email2AddressType", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Email2DisplayName", "string",
                            "varchar2"));
                    // Email3Address starts the last e-mail group, six ids after Email1Address.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Email3Address", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Email3AddressType", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Email3DisplayName", "string",
                            "varchar2"));
                    // FileAs, FirstName, FTPSite and FullName follow the e-mail groups. Here the
                    // list runs roughly alphabetically rather than by topic, so a new column's
                    // place in the order decides its id.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "FileAs", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "FirstName", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "FTPSite", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "FullName", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "FullNameAndCompany", "string",
                            "varchar2"));
                    // Gender is one of only two contact-specific int32 columns and pairs int32
                    // with numeric. The other is SelectedMailingAddress.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Gender", "int32", "numeric"));
                    // GovernmentIDNumber is kept as a string/varchar2 column, like the other
                    // ID-number columns in this table.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "GovernmentIDNumber", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Hobby", "string", "varchar2"));
                    // Home2TelephoneNumber comes before the home address group, just as
                    // Business2TelephoneNumber comes before the business group.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Home2TelephoneNumber", "string",
                            "varchar2"));
                    // HomeAddress opens the second seven-column address group, laid out exactly
                    // like the business group.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "HomeAddress", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "HomeAddressCity", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "HomeAddressCountry", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "HomeAddressPostalCode", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "HomeAddressPostOfficeBox", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "HomeAddressState", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "HomeAddressStreet", "string", "varchar2"));
                    // HomeFaxNumber and HomeTelephoneNumber follow the home address group, in the
                    // same way the business fax and telephone columns follow theirs.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "HomeFaxNumber", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "HomeTelephoneNumber", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Initials", "string", "varchar2"));
                    // InternetFreeBusyAddress is a string column. Its neighbours ISDNNumber and
                    // JobTitle keep to the same short form.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "InternetFreeBusyAddress", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ISDNNumber", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "JobTitle", "string", "varchar2"));
                    // Journal is the only boolean column among the contact-specific fields before
                    // the reminder columns near the end of the table.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Journal", "boolean", "boolean"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Language", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "LastName", "string", "varchar2"));
                    // LastNameAndFirstName is separate from LastName and FirstName and gets its
                    // own id. It does not replace those columns.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "LastNameAndFirstName", "string",
                            "varchar2"));
                    // MailingAddress opens the third seven-column address group.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "MailingAddress", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "MailingAddressCity", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "MailingAddressCountry", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "MailingAddressPostalCode", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "MailingAddressPostOfficeBox", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "MailingAddressState", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "MailingAddressStreet", "string",
                            "varchar2"));
                    // ManagerName, MiddleName, MobileTelephoneNumber, NickName and OfficeLocation
                    // continue the roughly alphabetical run of single string columns.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ManagerName", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "MiddleName", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "MobileTelephoneNumber", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "NickName", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "OfficeLocation", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "OrganizationalIDNumber", "string",
                            "varchar2"));
                    // OtherAddress opens the fourth and last seven-column address group. It is
                    // followed by the matching fax and telephone columns, as the business and home
                    // groups are.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "OtherAddress", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "OtherAddressCity", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "OtherAddressCountry", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "OtherAddressPostalCode", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "OtherAddressPostOfficeBox", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "OtherAddressState", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "OtherAddressStreet", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "OtherFaxNumber", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "OtherTelephoneNumber", "string", "varchar2"));
                    // PagerNumber, PersonalHomePage and PrimaryTelephoneNumber are string columns
                    // that take consecutive ids.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "PagerNumber", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "PersonalHomePage", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "PrimaryTelephoneNumber", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Profession", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "RadioTelephoneNumber", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReferredBy", "string", "varchar2"));
                    // SelectedMailingAddress is the second contact-specific int32 column and is
                    // mapped to numeric.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "SelectedMailingAddress", "int32",
                            "numeric"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Spouse", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Suffix", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "TelexNumber", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Title", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "TTYTDDTelephoneNumber", "string",
                            "varchar2"));
                    // User1 to User4 are four consecutive string columns. Adding a fifth would
                    // belong right after User4 to keep the numbered run together.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "User1", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "User2", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "User3", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "User4", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "UserCertificate", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "WebPage", "string", "varchar2"));
                    // YomiCompanyName, YomiFirstName and YomiLastName are three consecutive string
                    // columns that follow WebPage.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "YomiCompanyName", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "YomiFirstName", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "YomiLastName", "string", "varchar2"));
                    // IMAddress is the last contact-specific string column before the task and
                    // reminder columns.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "IMAddress", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "TaskDueDate", "datetime", "datetime"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "TaskStartDate", "datetime",
                            "datetime"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "TaskCompletedDate", "datetime",
                            "datetime"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ToDoTaskOrdinal", "datetime",
                            "datetime"));
                    // ReminderOverrideDefault, ReminderPlaySound, ReminderSet, ReminderSoundFile
                    // and ReminderTime form a reminder group that the mails table repeats in the
                    // same order. The appointments table has the first four of them but no
                    // ReminderTime.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReminderOverrideDefault", "boolean", "boolean"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReminderPlaySound", "boolean", "boolean"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReminderSet", "boolean", "boolean"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReminderSoundFile", "string", "varchar2"));
                    // ReminderTime is the last contact-specific column. After it come the three
                    // closing columns that every item table ends with.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReminderTime", "datetime", "datetime"));
                    // Body uses the long form only to set the string argument that follows
                    // TextPadding.Right. That argument is null on every other column, and the
                    // identical string is repeated on Body in the appointments and mails tables.
                    // Unlike EntryID, Body passes null as its first argument after the type pair.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Body", "string", "varchar2",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, null, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, "http://schemas.microsoft.com/mapi/proptag/0x10000102",
                            null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));

                    // The store id column takes its name from the StoreIdColumnName constant, so
                    // renaming that constant renames the column in the item, folder and stores
                    // tables together. It repeats EntryID's long-form arguments, including 1024.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, StoreIdColumnName, "string", "varchar2",
                            1024, false, null, null, null, null, null, null, null, null, null,
                            null, null, null, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // The folder id column takes its name from FolderIdColumnName and closes every
                    // item table. Its arguments are the same as the store id column's, so the two
                    // columns differ only in name and id.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, FolderIdColumnName, "string", "varchar2",
                            1024, false, null, null, null, null, null, null, null, null, null,
                            null, null, null, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // Returning true tells the caller that result holds this table's columns. The
                    // counter has advanced once for each of the 128 columns built with idCounter++
                    // in this case, plus whatever the helper call consumed for BillingInformation.
                    return true;
                // The appointments table repeats the 14-column opening block and the three closing
                // columns of the contacts table, with 28 appointment-specific columns between
                // them, 45 in all. Worked example: with idCounter at 100 on entry,
                // BillingInformation gets 100, UnRead 113, AllDayEvent 114, Body 142, the store id
                // column 143 and the folder id column 144, and the caller sees 145 afterwards.
                case AppointmentsTableName:
                    result = new DatabaseColumnDefinitionCollection();
                    // Here BillingInformation uses the short constructor and the Add overload that
                    // also takes owner and executionOptions. Its id comes directly from
                    // idCounter++, so in this table the opening block is numbered from the
                    // counter's value on entry.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "BillingInformation", "string", "varchar2"));
                    // This Categories column is an exact copy of the contacts one, including the
                    // "{res:...}" placeholder argument. With the counter at 100 on entry it gets
                    // 101.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Categories", "string", "varchar2",
                            null, false, null, null, null, null, null, "{res:fenladex_outlook_categories}", null, null, null,
                            null, null, null, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ConversationIndex", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ConversationTopic", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "CreationTime", "datetime", "datetime"));
                    // EntryID again sets 1024 as its first argument after the type pair. With the
                    // counter at 100 on entry, it is the sixth column and gets id 105.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "EntryID", "string", "varchar2",
                            1024, false, null, null, null, null, null, null, null, null, null,
                            null, null, null, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Importance", "int32", "numeric"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "LastModificationTime", "datetime",
                            "datetime"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Mileage", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "NoAging", "boolean", "boolean"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Sensitivity", "int32", "numeric"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Size", "int32", "numeric"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Subject", "string", "varchar2"));
                    // UnRead closes the shared opening block. With a starting value of 100, the
                    // appointment-specific columns begin at 114.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "UnRead", "boolean", "boolean"));
                    // AllDayEvent opens the appointment-specific columns. They are listed roughly
                    // alphabetically up to Start, and a few newer-style URL and path columns
                    // follow after Start.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "AllDayEvent", "boolean", "boolean"));
                    // BusyStatus and Duration are int32 columns mapped to numeric, like the int32
                    // columns of the shared block.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "BusyStatus", "int32", "numeric"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Duration", "int32", "numeric"));
                    // End is a datetime column, but Start sits much further down, after
                    // ResponseStatus. The two time boundaries are therefore not adjacent ids, and
                    // code that looks columns up by id cannot assume they are.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "End", "datetime", "datetime"));
                    // IsOnlineMeeting and IsRecurring are boolean/boolean columns built with the
                    // short form.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "IsOnlineMeeting", "boolean", "boolean"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "IsRecurring", "boolean", "boolean"));
                    // Location is a plain string column between IsRecurring and MeetingStatus.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Location", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "MeetingStatus", "int32", "numeric"));
                    // NetMeetingAutoStart, NetMeetingOrganizerAlias, NetMeetingServer and
                    // NetMeetingType form a run of four consecutive columns. They mix boolean,
                    // string and int32 types in one group.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "NetMeetingAutoStart", "boolean", "boolean"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "NetMeetingOrganizerAlias", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "NetMeetingServer", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "NetMeetingType", "int32", "numeric"));
                    // OptionalAttendees and Organizer are string columns. RequiredAttendees and
                    // Resources appear later, after ReplyTime, because of the alphabetical
                    // ordering.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "OptionalAttendees", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Organizer", "string", "varchar2"));
                    // ReminderMinutesBeforeStart is an int32 column mapped to numeric. It comes
                    // just before the four reminder columns that the appointments table shares
                    // with contacts and mails.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReminderMinutesBeforeStart", "int32",
                            "numeric"));
                    // Only four reminder columns are listed here: override default, play sound,
                    // set and sound file. There is no ReminderTime, unlike the contacts and mails
                    // tables.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReminderOverrideDefault", "boolean", "boolean"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReminderPlaySound", "boolean", "boolean"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReminderSet", "boolean", "boolean"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReminderSoundFile", "string", "varchar2"));
                    // ReplyTime is a datetime column. With a starting counter of 100 it gets id
                    // 133.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReplyTime", "datetime", "datetime"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "RequiredAttendees", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Resources", "string", "varchar2"));
                    // ResponseRequested is boolean and ResponseStatus is int32/numeric. Both come
                    // before Start.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ResponseRequested", "boolean", "boolean"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ResponseStatus", "int32", "numeric"));
                    // Start is the 40th column of this table, so with the counter at 100 on entry
                    // it gets 139.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Start", "datetime", "datetime"));
                    // NetMeetingDocPathName, NetShowURL and MeetingWorkspaceURL come after Start,
                    // outside the alphabetical run. They take ids 140 to 142 minus one each from
                    // the worked example, that is 140, 141 and then Body at 142 follows
                    // MeetingWorkspaceURL at 141.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "NetMeetingDocPathName", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "NetShowURL", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "MeetingWorkspaceURL", "string", "varchar2"));
                    // Body repeats the contacts Body arguments exactly, including the string set
                    // after TextPadding.Right. With the counter at 100 on entry it gets 142.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Body", "string", "varchar2",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, null, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, "http://schemas.microsoft.com/mapi/proptag/0x10000102",
                            null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));

                    // The store id column is the 44th column of the appointments table, which
                    // gives id 143 in the worked example.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, StoreIdColumnName, "string", "varchar2",
                            1024, false, null, null, null, null, null, null, null, null, null,
                            null, null, null, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // The folder id column is the last appointments column, id 144 in the worked
                    // example.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, FolderIdColumnName, "string", "varchar2",
                            1024, false, null, null, null, null, null, null, null, null, null,
                            null, null, null, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // At this return the counter has moved forward by exactly 45, one for each
                    // idCounter++ in this case.
                    return true;
                // The mails table has the 14 shared opening columns, 36 mail-specific columns and
                // the three closing columns, 53 in all. With idCounter at 200 on entry:
                // AlternateRecipientAllowed gets 214, HTMLBody 249, Body 250, the store id column
                // 251 and the folder id column 252, and the counter ends at 253.
                case MailsTableName:
                    result = new DatabaseColumnDefinitionCollection();
                    // As in the appointments case, BillingInformation here uses the short
                    // constructor and draws its id directly from the counter. With a starting
                    // value of 200 it gets 200.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "BillingInformation", "string", "varchar2"));
                    // This Categories column is the third identical copy, with the same
                    // "{res:...}" placeholder as the contacts and appointments tables.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Categories", "string", "varchar2",
                            null, false, null, null, null, null, null, "{res:fenladex_outlook_categories}", null, null, null,
                            null, null, null, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ConversationIndex", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ConversationTopic", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "CreationTime", "datetime", "datetime"));
                    // EntryID keeps its 1024 argument in this table too. With the counter at 200
                    // on entry it is id 205.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "EntryID", "string", "varchar2",
                            1024, false, null, null, null, null, null, null, null, null, null,
                            null, null, null, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Importance", "int32", "numeric"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "LastModificationTime", "datetime",
                            "datetime"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Mileage", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "NoAging", "boolean", "boolean"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Sensitivity", "int32", "numeric"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Size", "int32", "numeric"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Subject", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "UnRead", "boolean", "boolean"));
                    // AlternateRecipientAllowed is the first mail-specific column. The mail
                    // columns follow an alphabetical run up to VotingResponse, and a few further
                    // columns are added after it.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "AlternateRecipientAllowed", "boolean",
                            "boolean"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "AutoForwarded", "boolean", "boolean"));
                    // BCC and CC, like To further down, are plain string columns. A single column
                    // holds each recipient field.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "BCC", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "CC", "string", "varchar2"));
                    // DeferredDeliveryTime and ExpiryTime are datetime columns, separated by the
                    // boolean DeleteAfterSubmit.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "DeferredDeliveryTime", "datetime",
                            "datetime"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "DeleteAfterSubmit", "boolean", "boolean"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ExpiryTime", "datetime", "datetime"));
                    // FlagDueBy, FlagRequest and FlagStatus form a three-column flag group of
                    // datetime, string and int32/numeric columns in that order.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "FlagDueBy", "datetime", "datetime"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "FlagRequest", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "FlagStatus", "int32", "numeric"));
                    // OriginatorDeliveryReportRequested and ReadReceiptRequested are boolean
                    // columns that sit next to each other.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "OriginatorDeliveryReportRequested",
                            "boolean", "boolean"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReadReceiptRequested", "boolean",
                            "boolean"));
                    // ReceivedByName, ReceivedOnBehalfOfName and ReceivedTime describe receipt.
                    // RecipientReassignmentProhibited follows them before the reminder group.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReceivedByName", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReceivedOnBehalfOfName", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReceivedTime", "datetime", "datetime"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "RecipientReassignmentProhibited",
                            "boolean", "boolean"));
                    // The five reminder columns repeat the contacts table's order exactly,
                    // ReminderTime included. Keeping them the same makes the reminder columns have
                    // the same types and relative order in both tables.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReminderOverrideDefault", "boolean", "boolean"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReminderPlaySound", "boolean", "boolean"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReminderSet", "boolean", "boolean"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReminderSoundFile", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReminderTime", "datetime", "datetime"));
                    // RemoteStatus and ReplyRecipientNames are string columns placed between the
                    // reminder group and the sender columns.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "RemoteStatus", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ReplyRecipientNames", "string",
                            "varchar2"));
                    // SenderName, SentOn and SentOnBehalfOfName are followed by To and
                    // VotingResponse, which end the alphabetical run of mail columns.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "SenderName", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "SentOn", "datetime", "datetime"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "SentOnBehalfOfName", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "To", "string", "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "VotingResponse", "string", "varchar2"));
                    // MarkForDownload is the second int32 column among the mail-specific columns,
                    // after FlagStatus, and it is mapped to numeric.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "MarkForDownload", "int32", "numeric"));
                    // SenderEmailAddress and SenderEmailType are listed after MarkForDownload,
                    // away from SenderName. The order is fixed by the list, not by the names.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "SenderEmailAddress", "string",
                            "varchar2"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "SenderEmailType", "string", "varchar2"));
                    // The four task date columns repeat the contacts table's order and datetime
                    // mapping exactly.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "TaskDueDate", "datetime", "datetime"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "TaskStartDate", "datetime",
                            "datetime"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "TaskCompletedDate", "datetime",
                            "datetime"));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ToDoTaskOrdinal", "datetime",
                            "datetime"));
                    // HTMLBody exists only in the mails table and uses the short form. It
                    // therefore does not carry the string argument that the Body column right
                    // after it sets after TextPadding.Right.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "HTMLBody", "string", "varchar2"));
                    // Body is again the third-to-last column. With the counter at 200 on entry it
                    // gets 250.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Body", "string", "varchar2",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, null, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, "http://schemas.microsoft.com/mapi/proptag/0x10000102",
                            null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));

                    // The store id column gets 251 in the mails worked example, with the same 1024
                    // argument as in the other item tables.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, StoreIdColumnName, "string", "varchar2",
                            1024, false, null, null, null, null, null, null, null, null, null,
                            null, null, null, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // The folder id column ends the mails table with id 252 in the worked example.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, FolderIdColumnName, "string", "varchar2",
                            1024, false, null, null, null, null, null, null, null, null, null,
                            null, null, null, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // The counter has moved forward by exactly 53 for this table.
                    return true;
                // The folder table has 18 columns and none of the item-table blocks. Every column
                // except Description uses the long constructor. In the fourteenth argument after
                // the type pair, which the item tables leave null, the folder columns pass false
                // or true. With the counter at 300 on entry, SourceType gets 300, Label 317, and
                // the counter ends at 318.
                case FolderTableName:
                    result = new DatabaseColumnDefinitionCollection();
                    // SourceType is the only column in this method whose first argument after the
                    // type pair is 30. Other string columns use 1024, 240 or null there.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "SourceType", "string", "varchar2",
                            30, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // SourceName passes null as its first argument after the type pair, like Name,
                    // Class and DefaultMessageClass below it.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "SourceName", "string", "varchar2",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));

                    // EntryID keeps the 1024 value used in the item tables. It differs from them
                    // only in passing false rather than null in the fourteenth argument.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "EntryID", "string", "varchar2",
                            1024, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // Name, Class and DefaultMessageClass all pass false in the fourteenth
                    // argument. With the counter at 300 on entry they take ids 303, 304 and 305.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Name", "string", "varchar2",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Class", "string", "varchar2",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "DefaultMessageClass", "string", "varchar2",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // Description is the only short-form column in the folder table. Its
                    // fourteenth-argument setting is left to the short constructor instead of
                    // being written out as false or true.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Description", "string", "varchar2"));
                    // FolderPath sets 240 as its first argument after the type pair, the value
                    // used for most path and name columns in the folder, stores and session
                    // tables.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "FolderPath", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // The folder table carries the store id column but no folder id column. The
                    // store id column here has the same 1024 setting as in the item tables, but
                    // false in the fourteenth argument.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, StoreIdColumnName, "string", "varchar2",
                            1024, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // UnReadItemCount is the tenth folder column, so with the counter at 300 on
                    // entry it gets 309.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "UnReadItemCount", "int32", "number",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // IsSharepointFolder is the last column before the run that passes true in the
                    // fourteenth argument. Like every boolean column in the folder, stores and
                    // session tables, it has null as its first argument after the type pair.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "IsSharepointFolder", "boolean", "boolean",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // AddressBookName opens six consecutive columns, up to GroupPosition, that
                    // pass true in the fourteenth argument. Label, after them, goes back to false.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "AddressBookName", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "DisplayName", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // Position is int32 and, with the counter at 300 on entry, gets id 313.
                    // GroupPosition, five columns later, gets 317 minus one, that is 316.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Position", "int32", "int32",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "WebViewURL", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // GroupName and GroupPosition are the last two columns that pass true in the
                    // fourteenth argument.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "GroupName", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "GroupPosition", "int32", "int32",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // Label is the 18th and last folder column and passes false in the fourteenth
                    // argument, like the columns before AddressBookName.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "Label", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // The counter has moved forward by exactly 18. For example, a counter that
                    // starts at 0 for the folder table and is then passed on to the stores table
                    // gives folder ids 0 to 17 and store ids 18 to 32.
                    return true;
                // The stores table has 15 columns and starts with the store id column. With the
                // counter at 400 on entry, the store id column gets 400, DisplayName 401, IsOpen
                // 412 and DefaultMapiFolderCalendarFullPath 414, and the counter ends at 415.
                case StoresTableName:
                    result = new DatabaseColumnDefinitionCollection();
                    // The store id column passes 1024 and false here, the same settings as in the
                    // folder table.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, StoreIdColumnName, "string", "varchar2",
                            1024, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // DisplayName, ClassName and TypeCode pass 240 as the first argument after the
                    // type pair and false in the fourteenth argument.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "DisplayName", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "ClassName", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "TypeCode", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // FilePath, RootMapiFolderEntryId and RootMapiFolderFullFolderPath pass true
                    // in the fourteenth argument. The entry-id column uses 1024 and the path
                    // columns use 240, as in the folder table.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "FilePath", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "RootMapiFolderEntryId", "string", "varchar2",
                            1024, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "RootMapiFolderFullFolderPath", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // The six boolean columns from IsCachedExchange to IsOpen all pass null first
                    // and false in the fourteenth argument. With the counter at 400 on entry they
                    // take ids 407 to 412.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "IsCachedExchange", "boolean", "boolean",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "IsDefaultStore", "boolean", "boolean",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "IsConversationEnabled", "boolean", "boolean",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "IsDataFileStore", "boolean", "boolean",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "IsInstantSearchEnabled", "boolean", "boolean",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "IsOpen", "boolean", "boolean",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // DefaultMapiFolderCalendarEntryId and DefaultMapiFolderCalendarFullPath go
                    // back to true in the fourteenth argument. They follow the same
                    // 1024-for-entry-id and 240-for-path pattern as the root folder columns.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "DefaultMapiFolderCalendarEntryId", "string", "varchar2",
                            1024, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "DefaultMapiFolderCalendarFullPath", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // The counter has moved forward by exactly 15 for this table.
                    return true;
                // The session table has 12 columns. Their names start with "session" except
                // className, and they are written in lower camel case, unlike the other tables.
                // With the counter at 500 on entry, sessionCurrentProfileName gets 500,
                // sessionType gets 511, and the counter ends at 512.
                case SessionTableName:
                    result = new DatabaseColumnDefinitionCollection();
                    // sessionCurrentProfileName and className are the only string columns in this
                    // table that pass false in the fourteenth argument. Every other string column
                    // here passes true.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "sessionCurrentProfileName", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "className", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // sessionAutoDiscoverConnectionMode begins the run of string columns that pass
                    // true in the fourteenth argument.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "sessionAutoDiscoverConnectionMode", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // sessionAutoDiscoverXml is the only session string column with null instead
                    // of 240 as its first argument after the type pair.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "sessionAutoDiscoverXml", "string", "varchar2",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "sessionCurrentUserName", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "sessionCurrentUserAddress", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // sessionDefaultStoreId uses 1024, the same value as the store id columns in
                    // the other tables. With the counter at 500 on entry it gets id 506.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "sessionDefaultStoreId", "string", "varchar2",
                            1024, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "sessionExchangeConnectionMode", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "sessionExchangeMailboxServerName", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // sessionExchangeMailboxServerVersion is a string column with 240, like the
                    // other connection-mode and server columns.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "sessionExchangeMailboxServerVersion", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // sessionOffline is the only boolean column in the session table. It passes
                    // null first and false in the fourteenth argument, the same pattern as the
                    // boolean columns in the stores table.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "sessionOffline", "boolean", "boolean",
                            null, false, null, null, null, null, null, null, null, null, null,
                            null, null, false, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // sessionType is the last session column, id 511 in the worked example, and
                    // passes true in the fourteenth argument.
                    result.Add(owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions, idCounter++, "sessionType", "string", "varchar2",
                            240, false, null, null, null, null, null, null, null, null, null,
                            null, null, true, false, false, false, null, null, null, null, false, false, false, false,
                            false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null));
                    // The counter has moved forward by exactly 12 for this table.
                    return true;
                // Any other table name, including one that differs from a known name only in case,
                // is reported with false. Because result is an out parameter it still has to be
                // assigned, so it is set to null. idCounter is left unchanged because no column is
                // built on this path.
                default:
                    result = null;
                    return false;
            }
        }
    }
}
