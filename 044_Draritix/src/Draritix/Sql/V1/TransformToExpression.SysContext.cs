/*
 * Turns a namespace and a parameter name into one string value, or null, for the SQL expression
 * transformer. The steps run in a fixed order. Both names are checked, and an empty alias falls
 * back to the calling provider's alias. A provider is then chosen from that alias or from the
 * active connection. The active connection's database and the licence flag are read, and only then
 * does the namespace switch pick a value. DATACONTAINERATTR reads a named attribute of the chosen
 * provider, while USERENV maps a fixed list of names to application, user, company, database,
 * provider, billing, tracing, engine, runtime and folder values. The method is static and keeps no
 * state of its own between calls.
 */
using System;
using System.IO;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1
{
    internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
    {
        /// <summary>
        /// Resolves one system-context value, named by a namespace and a parameter name, for the
        /// SQL engine. It returns the value as a string, or null when the value is unavailable or
        /// hidden. It throws a validation error for an empty namespace, an empty parameter, an
        /// unknown namespace, or a parameter name that the USERENV namespace does not list. The
        /// provider is resolved before the switch, so every lookup, even one that never uses the
        /// provider, pays for resolving the alias.
        /// </summary>
        private static string SysContext(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, QueryState queryState, string namespaceName, string parameterName, string dataContainerAlias)
        {
            // IsNullOrEmpty treats null and "" alike. A namespace of only spaces passes this
            // check, matches no case, and later ends in the unknown-namespace error of the default
            // branch.
            if (String.IsNullOrEmpty(namespaceName))
            {
                // No name is available to put into this error, so neither the message nor the hint
                // is formatted; both are plain translations looked up for the current execution
                // options.
                throw new ValidationException(owner, executionOptions, "itgenttn144", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn144_user_message"), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn144_hint"));
            }

            // The parameter is checked only after the namespace, so a call with both names empty
            // reports the namespace error. A parameter of only spaces passes here; under USERENV
            // it then matches no case and ends in the unknown-parameter error.
            if (String.IsNullOrEmpty(parameterName))
            {
                // The hint key ends in par1 and is formatted with the namespace, so the user
                // learns which namespace was given without a parameter, while the message itself
                // takes no value.
                throw new ValidationException(owner, executionOptions, "itgenttn145", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn145_user_message"), StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn145_hint_par1"), namespaceName));
            }

            // An empty alias falls back to the alias of the calling provider. Only when that is
            // also empty does the code below use the active connection provider directly.
            if (String.IsNullOrEmpty(dataContainerAlias))
            {
                // The parameter variable itself is overwritten, so every later step sees the
                // fallback. For example, a call with no alias from a provider whose alias is
                // "sales" resolves the provider for "sales", just as if that alias had been
                // written in the query.
                dataContainerAlias = executionOptions.CallingProviderAlias;
            }

            // Both branches below assign this variable, and it may end up null, because
            // ActiveConnectionProvider can itself be null, as the null-conditional read of db
            // shows.
            IDataProvider? localConnectionProvider;

            // The database comes from the active connection provider, not from the alias-resolved
            // provider below. So the DATABASE_* cases and AUTHENTICATION_METHOD describe the
            // active connection even when a different data container alias was given.
            var db = queryState.Manager.ActiveConnectionProvider?.Database;

            // This checks the alias again after the fallback, because CallingProviderAlias may
            // itself be null or empty.
            if (String.IsNullOrEmpty(dataContainerAlias))
            {
                // In this branch db and the provider come from the same active connection, so
                // database values and provider values describe one connection; only when an alias
                // is in play can they describe two different ones.
                localConnectionProvider = queryState.Manager.ActiveConnectionProvider;
            }
            else
            {
                // This passes true to the alias lookup, so a named container is looked up as an
                // active provider. Every case that uses the result still checks it for null before
                // use.
                localConnectionProvider = queryState.Manager.GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, dataContainerAlias, true);
            }

            // The licence check is evaluated once, up front. Every case that exposes
            // operating-system, folder, licence or machine details returns null when it is false,
            // rather than throwing. This way a query behaves the same under every licence and only
            // loses those values.
            var allowAccessToOsProperties = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

            // A C# switch on a string compares ordinally and is case-sensitive, so namespace and
            // parameter names must arrive in upper case exactly as written here.
            switch (namespaceName)
            {
                // The parameter name is used as an attribute code of the provider chosen by the
                // alias rules above, so the same call with a different alias can read another
                // container's attributes.
                case "DATACONTAINERATTR":
                    // An unknown attribute code or a missing provider yields null here and not a
                    // validation error. This differs from USERENV, where an unknown parameter name
                    // throws.
                    if (localConnectionProvider != null && localConnectionProvider.ProviderAttributes.TryGetAttributeByCode(parameterName, out var attribute))
                    {
                        // The attribute value is read for this execution step and converted to a
                        // string, so non-text attribute values come back in their string form.
                        return DataBasicUtility.ConvertToString(owner, executionOptions, attribute.GetValue(owner, executionOptions, sqlExecutionStep));
                    }

                    // This namespace always returns from within its case, either the attribute
                    // text or null, so it never reaches the break or the unknown-parameter error
                    // at the end of the method.
                    return null;

                // The names below fall into groups by their source: the application, the
                // user-information record, the database of the active connection, the resolved
                // provider, the provider manager, the execution options, the SQL engine, the
                // runtime and operating system, and the application folders.
                case "USERENV":
                    // Each case returns directly. Any name that matches no case reaches the break
                    // after this inner switch and then throws the unknown-parameter error at the
                    // end of the method.
                    switch (parameterName)
                    {
                        // This label only breaks, so the name it matches ends in the same
                        // unknown-parameter error as an unlisted name.
                        case "ACTIVE_SESSION_COUNT_PLACEHOLDER_NEVER_MATCHED":
                            break;

                        // MODULE is an alias of APPLICATION_NAME and returns the same value.
                        case "APPLICATION_NAME":
                        case "MODULE":
                            // The name comes from the application itself and needs neither a
                            // provider nor the licence flag, so it is available even when no
                            // connection is active.
                            return Application.GetApplicationName(owner, executionOptions);

                        case "APPLICATION_VERSION":
                            // The full version text is returned as the application reports it; the
                            // numbered variants below instead build their text from the
                            // four-number form.
                            return Application.GetApplicationVersion(owner, executionOptions);

                        case "APPLICATION_VERSION1":
                            return Application.GetCurrentVersionFourNumbers(owner, executionOptions).ToString(1);

                        case "APPLICATION_VERSION2":
                            return Application.GetCurrentVersionFourNumbers(owner, executionOptions).ToString(2);

                        case "APPLICATION_VERSION3":
                            return Application.GetCurrentVersionFourNumbers(owner, executionOptions).ToString(3);

                        case "APPLICATION_VERSION4":
                            return Application.GetCurrentVersionFourNumbers(owner, executionOptions).ToString();

                        case "APPLICATION_BUILD_EXPIRATION_DATE":
                            {
                                // The expiry date counts as an operating-system detail, so it is
                                // hidden when the licence denies that access.
                                if (!allowAccessToOsProperties)
                                {
                                    // Returning here also skips the assembly-info lookup below, so
                                    // a denied licence never touches the assembly data.
                                    return null;
                                }

                                var applicationAssemblyInfo = AssemblyInfo.GetApplicationAssemblyInfo(owner, executionOptions);

                                if (applicationAssemblyInfo == null)
                                {
                                    // An application without assembly information has no expiry to
                                    // report, so the result is null rather than an error.
                                    return null;
                                }

                                // ExpirationDateUtc is nullable, which is why the return below
                                // uses the null-conditional call instead of a separate check.
                                var expirationDateUtc = applicationAssemblyInfo.ExpirationDateUtc;

                                // The format yields eight digits: year, month, day. The result is
                                // null when the assembly carries no expiry date.
                                return expirationDateUtc?.ToString("yyyyMMdd");
                            }

                        case "APPLICATION_FULL":
                            // The name and the version are joined by one space. String
                            // concatenation turns a null part into an empty string, so this case
                            // never returns null.
                            return Application.GetApplicationName(owner, executionOptions) + " " + Application.GetApplicationVersion(owner, executionOptions);

                        case "USER_LANGUAGE_CODE":
                        // LANG and USER_LANGUAGE_CODE both read the language stored in the user
                        // information. UI_LANGUAGE_CODE instead asks the provider directly and can
                        // differ from it.
                        case "LANG":
                            {
                                // Without a resolved provider there is no user to ask, so this
                                // case and each user or company case below return null instead of
                                // throwing.
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                // User information is fetched anew on every lookup. A query that
                                // reads several user fields calls the provider once per field.
                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    // A provider may answer with no user record at all. That is
                                    // treated the same as having no provider and also yields null.
                                    return null;
                                }

                                // The language text is passed on as the record holds it, with no
                                // conversion into another code format.
                                return userInformation.Language;
                            }

                        case "SESSION_USER":
                        case "CURRENT_USER":
                        // Three parameter names map to the logon code of the user, not to a
                        // display name.
                        case "USER":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                // The same two-step lookup as for LANG applies here: a missing
                                // provider or a missing user record each stops the lookup with
                                // null.
                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // The logon code is returned unchanged, so a record without a
                                // logon code also gives null.
                                return userInformation.LogOnCode;
                            }

                        case "USER_ID":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // The id comes from the user record of the resolved provider. When
                                // an alias is in play, it is the user known to that container
                                // rather than to the active connection.
                                return userInformation.Id;
                            }

                        case "UI_LANGUAGE_CODE":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                // The user-information record is not consulted here, so this value
                                // is available even when GetUserInformation would return null.
                                return localConnectionProvider.GetUserLanguageCode(owner, executionOptions);
                            }
                        case "SESSION_TIME_OFFSET_SEC":
                            {
                                // This value needs a provider but no user record, so it can be
                                // present even when every user field returns null.
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                // The offset is read straight from the provider, with no
                                // user-information lookup. A negative offset keeps its sign, so
                                // minus five hours gives "-18000".
                                var timeOffsetSeconds = localConnectionProvider.GetSessionTimeUtcOffsetSeconds(owner, executionOptions);
                                // The offset is whole seconds as a decimal string. For example, an
                                // offset of two hours east gives "7200".
                                return timeOffsetSeconds.ToString();
                            }

                        case "COMPANY_ID":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // Company values live in the same user-information record as the
                                // user fields, so they describe the company of the user known to
                                // the resolved provider.
                                return userInformation.CompanyId;
                            }

                        case "COMPANY_NAME":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // The company name is not combined with any other field; each
                                // address part, the city and the country have their own parameter
                                // below.
                                return userInformation.CompanyName;
                            }

                        case "COMPANY_EMAIL":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // This is the company address from the user record. It is separate
                                // from USER_EMAIL_ADDRESS further down, which returns the user's
                                // own address.
                                return userInformation.CompanyEmailAddress;
                            }

                        case "COMPANY_COC_NUMBER":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // The number is returned as the string the record holds, so
                                // leading zeros are kept and no format check is made here.
                                return userInformation.CompanyCoCNumber;
                            }

                        case "COMPANY_ADDRESS_LINE_1":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                return userInformation.CompanyAddressLine1;
                            }

                        case "COMPANY_ADDRESS_LINE_2":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                return userInformation.CompanyAddressLine2;
                            }

                        case "COMPANY_ADDRESS_LINE_3":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // This is the last address line, so a name such as
                                // COMPANY_ADDRESS_LINE_4 matches no case and ends in the
                                // unknown-parameter error.
                                return userInformation.CompanyAddressLine3;
                            }

                        case "COMPANY_VAT_NUMBER":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // The VAT number comes from the user record as stored and is not
                                // validated or reformatted here.
                                return userInformation.CompanyVatNumber;
                            }

                        case "COMPANY_WAGE_TAX_NUMBER":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // The wage tax number is a field of its own, separate from the VAT
                                // number and the RSIN number, and each is read by its own call.
                                return userInformation.CompanyWageTaxNumber;
                            }

                        case "COMPANY_GLN_NUMBER":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // The GLN number needs the same provider and user record as every
                                // company field, and it is not gated by the licence flag.
                                return userInformation.CompanyGlnNumber;
                            }

                        case "COMPANY_CURRENCY_CODE":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // The currency code is the company's as stored; it is not derived
                                // from the user language or the machine culture.
                                return userInformation.CompanyCurrencyCode;
                            }

                        case "COMPANY_RSIN_NUMBER":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // RSIN and SIRET are read from two separate fields. A record may
                                // fill one, both or neither, and an unfilled one is passed on as
                                // stored.
                                return userInformation.CompanyRsinNumber;
                            }

                        case "COMPANY_SIRET_NUMBER":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                return userInformation.CompanySiretNumber;
                            }

                        case "COMPANY_CITY":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // City, state, postal code and country are separate parameters in
                                // this list, each mapped to its own field of the record.
                                return userInformation.CompanyCity;
                            }

                        case "COMPANY_PHONE":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // The company phone is distinct from USER_PHONE_NUMBER and
                                // USER_MOBILE_NUMBER, which come from the user's own fields.
                                return userInformation.CompanyPhone;
                            }

                        case "COMPANY_IBAN":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // The IBAN is passed through unchanged, so any grouping spaces
                                // stored in the record remain in the result.
                                return userInformation.CompanyIban;
                            }

                        case "COMPANY_BIC":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // Like the IBAN, the BIC is not gated by the licence flag; only
                                // the provider and the user record must be present.
                                return userInformation.CompanyBic;
                            }

                        case "COMPANY_WEB_SITE":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // This is the company web site, separate from USER_WEB_SITE at the
                                // end of the user fields.
                                return userInformation.CompanyWebSite;
                            }

                        case "COMPANY_STATE":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // The state is returned as stored, and an empty field gives
                                // whatever empty value the record holds, not an error.
                                return userInformation.CompanyState;
                            }

                        case "COMPANY_POSTAL_CODE":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // The postal code is returned as text, so codes with letters or
                                // leading zeros are kept as stored.
                                return userInformation.CompanyPostalCode;
                            }

                        case "COMPANY_COUNTRY":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // The country is returned as stored, with no translation into the
                                // user's language.
                                return userInformation.CompanyCountry;
                            }

                        case "USER_EMAIL_ADDRESS":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // This is the user's own address, as opposed to COMPANY_EMAIL
                                // above.
                                return userInformation.EmailAddress;
                            }

                        case "USER_FIRST_NAME":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // Name parts come as separate parameters, first, middle and last,
                                // alongside the ready-made full name.
                                return userInformation.FirstName;
                            }

                        case "USER_FULL_NAME":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }
                                
                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // FullName is read as stored and not built here from the first,
                                // middle and last names, so it need not equal their join.
                                return userInformation.FullName;
                            }

                        case "USER_GENDER":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // The gender value is returned in the form the record uses,
                                // without translation.
                                return userInformation.Gender;
                            }

                        case "USER_LAST_LOG_ON":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // Unlike the other user fields, this one is a nullable time, which
                                // is why the return below uses the null-conditional call.
                                var lastLogonUtc = userInformation.LastLogonUtc;

                                // The format yields fourteen digits: year, month, day, hours in
                                // the 24-hour clock, minutes and seconds. The value is the stored
                                // UTC time and is not converted to local time. The result is null
                                // when the user has never logged on.
                                return lastLogonUtc?.ToString("yyyyMMddHHmmss");
                            }

                        case "USER_LAST_AUTHENTICATED":
                            {
                                // This value belongs to the provider manager, not to the resolved
                                // provider, so it needs no provider null check. It has the same
                                // fourteen-digit UTC format as USER_LAST_LOG_ON.
                                var lastLogonUtc = queryState.Manager.LastAuthenticatedTimeUtc;

                                // For example, a time of five past two in the afternoon and nine
                                // seconds UTC ends the result in "140509", after the eight date
                                // digits.
                                return lastLogonUtc?.ToString("yyyyMMddHHmmss"); 
                            }

                        case "USER_LAST_NAME":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // The last name is separate from FullName, so a query can combine
                                // the name parts in its own order.
                                return userInformation.LastName;
                            }

                        case "USER_LINKED_IN":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // Social profile fields such as LinkedIn, Skype and Twitter are
                                // plain text fields of the user record and are returned unchanged.
                                return userInformation.LinkedIn;
                            }

                        case "USER_MIDDLE_NAME":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                return userInformation.MiddleName;
                            }

                        case "USER_MOBILE_NUMBER":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // The mobile number and USER_PHONE_NUMBER below read two different
                                // fields, so a user can have one without the other.
                                return userInformation.MobileNumber;
                            }

                        case "USER_NATIONALITY":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // Nationality comes from the user record, not from the machine
                                // culture or the user language.
                                return userInformation.Nationality;
                            }

                        case "USER_PHONE_NUMBER":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                return userInformation.PhoneNumber;
                            }

                        case "USER_PICTURE_URL":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                // Only the URL string is returned; the picture itself is not
                                // fetched.
                                return userInformation.PictureUrl;
                            }

                        case "USER_SKYPE":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                return userInformation.Skype;
                            }

                        case "USER_TITLE":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                return userInformation.Title;
                            }

                        case "USER_TWITTER":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                return userInformation.Twitter;
                            }

                        case "USER_WEB_SITE":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                var userInformation = localConnectionProvider.GetUserInformation(owner, executionOptions);

                                if (userInformation == null)
                                {
                                    return null;
                                }

                                return userInformation.WebSite;
                            }

                        // The home and profile directories are computed through calls that take
                        // the execution context. The pictures, favourites, desktop and documents
                        // directories are plain properties.
                        case "USER_HOME_DIRECTORY":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    // Each of the six user directory cases returns null before any
                                    // path is computed when the licence denies access.
                                    return null;
                                }

                                return FileBasicUtility.GetUserHomeDirectory(owner, executionOptions);
                            }

                        case "USER_PICTURES_DIRECTORY":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                return FileBasicUtility.UserPicturesDirectory;
                            }

                        case "USER_FAVORITES_DIRECTORY":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                return FileBasicUtility.UserFavoritesDirectory;
                            }

                        case "USER_DESKTOP_DIRECTORY":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }
                                
                                return FileBasicUtility.UserDesktopDirectory;
                            }

                        case "USER_DOCUMENTS_DIRECTORY":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }
                                
                                return FileBasicUtility.UserDocumentsDirectory;
                            }

                        case "USER_PROFILE_DIRECTORY":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                return FileBasicUtility.GetUserProfileDirectory(owner, executionOptions);
                            }

                        case "USER_DOMAIN_NAME":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // Environment.UserDomainName gives the domain of the account
                                // running this process, not of the SQL user known to the provider.
                                // Outside a domain, .NET returns the machine name.
                                return Environment.UserDomainName;
                            }

                        case "USER_INTERACTIVE":
                            // This case is not gated by the licence check. Boolean ToString yields
                            // "True" or "False".
                            return Environment.UserInteractive.ToString();

                        case "DATABASE_FULL_NAME":
                            {
                                // The database may be null when no active connection provider
                                // exists.
                                if (db == null)
                                {
                                    return null;
                                }

                                // Database fields read from db ignore the alias. So within one
                                // call, DATABASE_FULL_NAME and DATA_CONTAINER_ALIAS can name
                                // different containers when an alias was given.
                                return db.FullName;
                            }

                        case "DATABASE_VERSION":
                            return null;

                        case "DATABASE_DESCRIPTION":
                            {
                                if (db == null)
                                {
                                    return null;
                                }

                                // Description, ShortDescription and Comment are three separate
                                // fields of the database, and none of them is cut from or derived
                                // from another here.
                                return db.Description;
                            }

                        case "DATABASE_COMMENT":
                            {
                                if (db == null)
                                {
                                    return null;
                                }

                                return db.Comment;
                            }

                        case "DATABASE_SHORT_DESCRIPTION":
                            {
                                if (db == null)
                                {
                                    return null;
                                }

                                return db.ShortDescription;
                            }

                        case "DATA_CONTAINER_ALIAS":
                            {
                                // Provider-level values come from the alias-resolved provider, so
                                // with an alias they describe that container rather than the
                                // active one.
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                // When no alias was passed, this reports the alias of the calling
                                // provider or of the active connection, so a query can learn which
                                // container it was resolved against.
                                return localConnectionProvider.DataContainerAlias;
                            }

                        case "DATA_CONTAINER_ID":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                // The id is returned as the provider holds it and gives a second
                                // way, next to the alias, to name the container.
                                return localConnectionProvider.DataContainerId;
                            }

                        case "PROVIDER_INSTANCE_UID":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                // The object id identifies this provider instance, so two
                                // providers for the same data container give different values.
                                var oid = localConnectionProvider.ObjectId;
                                return oid.ToString();
                            }

                        case "BILLING_ID":
                            // The billing and pool identity values come from the provider manager
                            // and do not depend on the resolved provider. They are not gated by
                            // the licence check.
                            return queryState.Manager.GetBillingId(owner, executionOptions);

                        case "BILLING_POOL_IDENTITY_ID":
                            // The pool identity appears under two names that use different manager
                            // calls, BILLING_POOL_IDENTITY_ID and POOL_IDENTITY_ID, so the two
                            // results are not assumed to match.
                            return queryState.Manager.GetBillingPoolIdentityId(owner, executionOptions);

                        case "POOL_IDENTITY_ID":
                            return queryState.Manager.GetPoolIdentity(owner, executionOptions);

                        case "BILLING_REFERENCE":
                            // The billing reference needs no provider, so it works without an
                            // alias or an active connection.
                            return queryState.Manager.GetBillingReference(owner, executionOptions);

                        case "LICENSE_CONTRACT_CODE":
                            {
                                // The licence information is read before the permission check. A
                                // denied check still returns null, even when licence information
                                // exists.
                                var licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // Missing licence information gives null, the same result as a
                                // denied check, so the caller cannot tell the two apart.
                                if (licenseInfo == null)
                                {
                                    return null;
                                }

                                return licenseInfo.LicenseContractCode;
                            }

                        case "LICENSE_KEY_ID":
                            {
                                // The order matches LICENSE_CONTRACT_CODE: the licence is read
                                // first, then the flag is checked, then the null check runs.
                                var licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                if (licenseInfo == null)
                                {
                                    return null;
                                }

                                // The key id is read directly, unlike the status text, which needs
                                // a call with the execution context.
                                return licenseInfo.Id;
                            }

                        case "LICENSE_KEY_STATUS":
                            {
                                var licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                if (licenseInfo == null)
                                {
                                    return null;
                                }

                                // The status text is produced through a call that takes the
                                // execution context, not through a stored field.
                                return licenseInfo.GetStatusText(owner, executionOptions);
                            }

                        case "PROVIDER_DESCRIPTION":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                // Provider values are not gated by the licence flag and come from
                                // the alias-resolved provider.
                                return localConnectionProvider.Description;
                            }

                        case "PROVIDER_DOCUMENTATION_URL":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                // The link is returned as text only; it is not opened or checked
                                // here.
                                return localConnectionProvider.DocumentationURL;
                            }

                        case "PROVIDER_DOWNLOAD_IMPLEMENTATION_URL":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                return localConnectionProvider.DownloadImplementationURL;
                            }

                        case "PROVIDER_NAME":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                // PROVIDER_NAME and PROVIDER_SHORT_NAME read two separate
                                // properties, and neither is cut from the other here.
                                return localConnectionProvider.Name;
                            }

                        case "PROVIDER_SHORT_NAME":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                return localConnectionProvider.ShortName;
                            }

                        case "PROVIDER_TECHNICAL_DOCUMENTATION_URL":
                            {
                                if (localConnectionProvider == null)
                                {
                                    return null;
                                }

                                // This reads PlatformTechnicalDocumentationURL, a different
                                // property from the DocumentationURL used for
                                // PROVIDER_DOCUMENTATION_URL.
                                return localConnectionProvider.PlatformTechnicalDocumentationURL;
                            }

                        case "AUTHENTICATION_METHOD":
                            {
                                if (db == null)
                                {
                                    // With no active connection there is no database and so no
                                    // authentication mode to report, and an alias does not change
                                    // this.
                                    return null;
                                }

                                // Enum ToString yields the member name of the authentication mode,
                                // not its number.
                                return db.AuthenticationMode.ToString();
                            }

                        case "TRACE_ID":
                            // The trace id does not depend on the provider or on the licence.
                            return TraceActivity.GetTraceId();

                        case "ELASTIC_APM_TRANSACTION_ID":
                            {
                                // The activity transaction may be absent, and the three id cases
                                // then return null through the null-conditional operator.
                                var activityTransaction = executionOptions.GetActivityTransactionUnlocked(owner);

                                return activityTransaction?.Id;
                            }

                        case "ELASTIC_APM_TRANSACTION_TRACE_ID":
                            {
                                var activityTransaction = executionOptions.GetActivityTransactionUnlocked(owner);

                                // This is the transaction's own trace id, taken from a different
                                // source than TRACE_ID, which asks TraceActivity.
                                return activityTransaction?.TraceId;
                            }

                        case "ELASTIC_APM_TRANSACTION_PARENT_ID":
                            {
                                var activityTransaction = executionOptions.GetActivityTransactionUnlocked(owner);

                                return activityTransaction?.ParentId;
                            }

                        case "ELASTIC_APM_TRANSACTION_SAMPLED":
                            {
                                var activityTransaction = executionOptions.GetActivityTransactionUnlocked(owner);

                                if (activityTransaction == null)
                                {
                                    return null;
                                }

                                // A sampled flag is reported as "True" or "False". When there is
                                // no transaction, the result is null rather than "False".
                                return activityTransaction.IsSampled.ToString();
                            }

                        case "SESSIONID":
                            // The session id comes from the provider manager, so it is shared by
                            // every container the manager holds.
                            return queryState.Manager.SessionId;

                        case "DRARETRO":
                            {
                                // The DRARETRO is treated as a machine detail and is hidden without
                                // operating-system access.
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // The DRARETRO is produced from owner and options alone, so it
                                // depends neither on the resolved provider nor on the alias.
                                return Draritix.Basics.DraretroUtility.GetDraretro(owner, executionOptions);
                            }

                        case "IUID":
                            {
                                // The IUID is derived from the DRARETRO, so the DRARETRO must be computed
                                // first and passed in.
                                string draretro = Draritix.Basics.DraretroUtility.GetDraretro(owner, executionOptions);

                                // The IUID lookup also receives the execution step and the
                                // provider manager. This case has no licence check, so it computes
                                // the DRARETRO even when the DRARETRO case itself would return
                                // null.
                                return IuidUtility.GetIuid(owner, executionOptions, sqlExecutionStep, queryState.Manager, draretro);
                            }

                        case "IWID":
                            // The IWID comes from the provider manager with no provider or licence
                            // check, like the billing values.
                            return queryState.Manager.GetIwid(owner, executionOptions);

                        case "SQL_LAST_STATEMENT":
                            // The last statement is kept in global statement state and may belong
                            // to an earlier statement in the same engine.
                            return queryState.SqlEngine.LastSqlStatement;

                        case "SQL_START":
                            // The engine start time is UTC, formatted as fourteen digits of year
                            // through seconds.
                            return queryState.SqlEngine.EngineStartUtc.ToString("yyyyMMddHHmmss");

                        case "SQL_DURATION_SEC":
                            // The elapsed time is measured against UtcNow, which matches the UTC
                            // start time. The cast to long truncates toward zero, so 90.9 seconds
                            // gives "90".
                            return ((long) (DateTime.UtcNow - queryState.SqlEngine.EngineStartUtc).TotalSeconds).ToString();

                        // For example, a runtime version 8.0.4 gives "8" for CLR_VERSION_MAJOR,
                        // "0" for CLR_VERSION_MINOR and "4" for this case.
                        case "CLR_VERSION_BUILD":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // The version fields are those of the running runtime, not of this
                                // application.
                                return  Environment.Version.Build.ToString();
                            }

                        case "CLR_VERSION_MAJOR":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                return Environment.Version.Major.ToString();
                            }

                        case "CLR_VERSION_MAJOR_REVISION":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // MajorRevision is the high 16 bits of the revision number, and
                                // MinorRevision is the low 16 bits.
                                return Environment.Version.MajorRevision.ToString();
                            }

                        case "CLR_VERSION_MINOR":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                return  Environment.Version.Minor.ToString();
                            }

                        case "CLR_VERSION_MINOR_REVISION":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                return Environment.Version.MinorRevision.ToString();
                            }

                        case "REQUEST_ID":
                            // The request id is taken from the execution options as it stands and
                            // may be null.
                            return executionOptions.RequestId;

                        case "CLIENT_IP_ADDRESS_INTERNAL":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // The internal device address is converted with its own database
                                // string form, not with ToString.
                                var s = BaseSystemHelper.GetIpV6AddressDeviceInternal(owner, executionOptions, queryState.Manager);

                                if (s == null)
                                {
                                    // When no internal address is found, the result is null rather
                                    // than an empty string.
                                    return null;
                                }

                                return s.GetDatabaseString();
                            }

                        // The external address of the GUI comes from the execution options. It is
                        // not gated by the licence check, and it uses ToString rather than the
                        // database string form.
                        case "GUI_IP_ADDRESS_EXTERNAL":
                        {
                            var s = executionOptions.GuiExternalIpV6Address;

                            if (s == null)
                            {
                                // When the options hold no GUI address, the result is null.
                                return null;
                            }

                            return s.ToString();
                        }

                        case "CLIENT_IP_ADDRESS_EXTERNAL":
                            {
                                // The external client address needs both the DRARETRO and the IUID,
                                // which are derived in that order.
                                string draretro = Draritix.Basics.DraretroUtility.GetDraretro(owner, executionOptions);

                                // The same DRARETRO is passed to both the IUID lookup and the
                                // address lookup, so both derive from one reading. Like IUID, this
                                // case has no licence check.
                                string iuid = IuidUtility.GetIuid(owner, executionOptions, sqlExecutionStep, queryState.Manager, draretro);

                                var s = BaseSystemHelper.GetIpV6AddressDeviceExternal(owner, executionOptions, queryState.Manager, draretro, iuid, false);

                                if (s == null)
                                {
                                    return null;
                                }

                                // As for the internal address, a missing result gives null and a
                                // found one uses the database string form.
                                return s.GetDatabaseString();
                            }

                        case "CLIENT_VIRTUAL_MACHINE":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // Boolean ToString turns the detection result into "True" or
                                // "False".
                                return BaseSystemHelper.IsVirtualMachine(owner, executionOptions).ToString();
                            }

                        case "CLIENT_LOGICAL_CORE_COUNT":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // This is the logical processor count seen by this process, which
                                // can be lower than the machine total when the process is
                                // restricted.
                                return Environment.ProcessorCount.ToString();
                            }

                        case "CLIENT_SYSTEM_DIRECTORY":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // On Unix-like systems .NET returns an empty string for
                                // SystemDirectory, so this can be empty rather than null.
                                return Environment.SystemDirectory;
                            }

                        case "CLIENT_SYSTEM_PAGE_SIZE":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // The page size is in bytes, for example 4096 on common x64
                                // systems.
                                return Environment.SystemPageSize.ToString();
                            }

                        case "CLIENT_MACHINE_NAME":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // This is the local computer name as the runtime reports it, not a
                                // fully qualified host name.
                                return Environment.MachineName;
                            }

                        case "CLIENT_SYSTEM_64_BIT":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // This describes the operating system, not the process, so a
                                // 32-bit process on a 64-bit system gives "True" here.
                                return Environment.Is64BitOperatingSystem.ToString();
                            }

                        case "CLIENT_SYSTEM_NAME":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // VersionString includes the platform name as well as the version
                                // numbers, so it is more than a bare version.
                                return Environment.OSVersion.VersionString;
                            }

                        case "PROCESS_WORKING_SET":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // The working set is the physical memory mapped to this process,
                                // in bytes.
                                return Environment.WorkingSet.ToString();
                            }

                        case "PROCESS_64_BIT":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // In the 32-bit-on-64-bit case this gives "False", so comparing it
                                // with CLIENT_SYSTEM_64_BIT shows whether the process width
                                // matches the system's.
                                return Environment.Is64BitProcess.ToString();
                            }

                        case "PROCESS_COMMAND_LINE":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // The command line includes the executable path and every argument
                                // the process was started with.
                                return Environment.CommandLine;
                            }

                        case "PROCESS_STACK_TRACE":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // The stack trace is taken at the point of this call, so it shows
                                // the engine's own call chain.
                                return ErrorConstants.GetEnvironmentStackTrace();
                            }

                        case "PROCESS_CURRENT_DIRECTORY":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // The current directory belongs to the process and can change
                                // while the process runs.
                                return Environment.CurrentDirectory;
                            }

                        case "BACKUP_DIRECTORY":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }
                                
                                // The Helpers qualifier picks the application's own folder helper.
                                // An unqualified Environment in this file means
                                // System.Environment, as used by the runtime cases above.
                                return Helpers.Environment.GetBackupFolder(owner, executionOptions);
                            }

                        case "PUBLIC_CACHE_DIRECTORY":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                return Helpers.Environment.GetPublicCacheFolder(owner, executionOptions);
                            }

                        case "CACHE_DIRECTORY":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // CACHE_DIRECTORY asks for the root cache folder, which is a
                                // different call from the public cache folder above.
                                return Helpers.Environment.GetRootCacheFolder(owner, executionOptions);
                            }

                        case "PLUGINS_DIRECTORY":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                return Helpers.Environment.GetPluginsFolder(owner, executionOptions);
                            }

                        case "CONFIGURATION_DIRECTORY":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                return Helpers.Environment.GetConfigurationFolder(owner, executionOptions);
                            }

                        case "LOG_DIRECTORY":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                return Helpers.Environment.GetLogFolder(owner, executionOptions);
                            }

                        case "PROVIDERS_DIRECTORY":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // PLUGINS_DIRECTORY and PROVIDERS_DIRECTORY come from two separate
                                // folder calls.
                                return Helpers.Environment.GetProvidersFolder(owner, executionOptions);
                            }

                        case "TRACE_DIRECTORY":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // TRACE_DIRECTORY uses the trace-log folder call, which is
                                // separate from the log folder returned for LOG_DIRECTORY.
                                return Helpers.Environment.GetTraceLogFolder(owner, executionOptions);
                            }

                        case "TEMPLATES_DIRECTORY":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                return Helpers.Environment.GetTemplatesFolder(owner, executionOptions);
                            }

                        case "PATH_SEPARATOR":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // The path list separator is ';' on Windows and ':' on Unix-like
                                // systems.
                                return Path.PathSeparator.ToString();
                            }

                        case "DIRECTORY_SEPARATOR":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // The directory separator is '\' on Windows and '/' on Unix-like
                                // systems. The alternate separator is '/' on both.
                                return Path.DirectorySeparatorChar.ToString();
                            }

                        case "DIRECTORY_SEPARATOR_ALT":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                return Path.AltDirectorySeparatorChar.ToString();
                            }

                        case "VOLUME_SEPARATOR":
                            {
                                if (!allowAccessToOsProperties)
                                {
                                    return null;
                                }

                                // The volume separator is ':' on Windows and '/' on Unix-like
                                // systems.
                                return Path.VolumeSeparatorChar.ToString();
                            }
                    }

                    // A USERENV name with no matching case reaches this break and then the
                    // unknown-parameter error below.
                    break;

                default:
                    // An unknown namespace is reported with the namespace in the message and the
                    // parameter name in the hint.
                    throw new ValidationException(owner, executionOptions, "itgenttn188", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn188_user_message_par1"), namespaceName), StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn188_hint_par1"), parameterName));
            }

            // Only USERENV reaches this point, for a parameter name that it does not list. The
            // message carries both the parameter and the namespace, and the hint carries the
            // namespace.
            throw new ValidationException(owner, executionOptions, "itgenttn143", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn143_user_message_par2"), parameterName, namespaceName), StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn143_hint_par1"), namespaceName));
        }
    }
}
