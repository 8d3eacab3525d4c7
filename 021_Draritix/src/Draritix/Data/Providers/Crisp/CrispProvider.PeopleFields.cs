using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Crisp;

/// <summary>
/// An <see cref="IProvider"/> for CRISP REST API.
/// Documentation: https://docs.crisp.chat/.
/// </summary>
public partial class CrispProvider
    : JsonProviderFromHttpBase
{
    /// <summary>
    /// Registers every column of the contact-profile table on objectDefinition, one AddField call
    /// per column, all with the same positional argument layout. Each call maps a SQL column name
    /// and type to a place in the service's JSON. Dotted jsonName values such as
    /// "person.employment.name" point into nested objects. Every column passes true for
    /// canBeUsedAsInputUnknownOutput. Only people_id, the email column, created_at and the
    /// updated-at column are declared non-nullable; every other column may be missing from a
    /// profile and is nullable.
    /// </summary>
    private void AddPeopleAndCompanyFields(GlobalState globalState,
        ExecutionOptions options,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition
    )
    {
        // Non-nullable identifier of the profile. No jsonName is given here, unlike the person.*
        // columns below, so this column is read at the top level of the profile object rather than
        // from a nested path.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            "people_id", // columnName
            "string", // columnDataType
            false, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            null, // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "People identifier.");

        // Email is declared non-nullable, together with people_id, created_at and the updated-at
        // column. It has no jsonName, like people_id, rather than a person.* path.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            EmailColumnName, // columnName
            "string", // columnDataType
            false, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            null, // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Email for people profile.");

        // This column and the following ones up to the geolocation block read from the nested
        // "person" object. A profile without that object leaves them null, which is why they are
        // nullable.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            NicknameColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "person.nickname", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Nickname for user (includes first name and last name).");

        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            AvatarColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "person.avatar", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Avatar for user.");

        // Stored as a plain string. The listed values (male, female) come from the description
        // only; the code does not enforce them.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            GenderColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "person.gender", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Gender for user; one of male and female.");

        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            PhoneColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "person.phone", // jsonName
            null, // dataFormat,
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Phone number for user.");

        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            AddressColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "person.address", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Address for user.");

        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            DescriptionColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "person.description", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Description for user.");

        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            WebsiteColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "person.website", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Website of user.");

        // Held as int32 minutes with the sign inverted relative to the usual UTC offset. For
        // example, UTC+02:00 is stored as -120 and UTC-05:00 as 300. Converting to a conventional
        // offset means negating the value, so -120 becomes +120 minutes, which is +2 hours.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            TimezoneColumnName, // columnName
            "int32", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "person.timezone", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Time zone offset of user in minutes relative to UTC, negated (-120 stands for UTC+02:00).");

        // Employment columns read from "person.employment". They sit beside the separate company.*
        // columns further down, which describe the company record rather than the person's job.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            EmploymentNameColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "person.employment.name", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Company name.");

        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            EmploymentDomainColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "person.employment.domain", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Company domain name.");

        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            EmploymentTitleColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "person.employment.title", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "User title in company.");

        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            EmploymentRoleColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "person.employment.role", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "User role in company.");

        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            EmploymentSeniorityColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "person.employment.seniority", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "User seniority in company.");

        // Person location. The same country, region and city trio is declared again further down
        // under "company.geolocation" with company_ prefixes, so the column names must stay
        // distinct.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            CountryColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "person.geolocation.country", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Country code.");

        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            RegionColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "person.geolocation.region", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Region code.");

        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            CityColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "person.geolocation.city", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "City name.");

        // The column name spells out the full nested path because no shorter constant exists for
        // it. Decimal is used so coordinates such as 48.8566 are not subject to binary
        // floating-point rounding. Valid latitude lies between -90 and 90.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            "person_geolocation_coordinates_latitude", // columnName
            "decimal", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "person.geolocation.coordinates.latitude", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Latitude coordinate.");

        // Longitude pairs with the latitude column above. Valid values lie between -180 and 180.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            "person_geolocation_coordinates_longitude", // columnName
            "decimal", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "person.geolocation.coordinates.longitude", // jsonName
            null, // dataFormat,
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Longitude coordinate.");

        // Company columns read from the nested "company" object rather than from
        // "person.employment". As a result, this column and the employment name column carry the
        // same description but may hold different values.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            CompanyNameColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "company.name", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Company name.");

        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            LegalNameColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "company.legal_name", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Company legal name.");

        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            DomainColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "company.domain", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Company domain name.");

        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            UrlColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "company.url", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Company website URL.");

        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            CompanyDescriptionColumnName, // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "company.description", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Company description.");

        // Uses the same negated-minutes convention as the person time zone: -120 means UTC+02:00
        // and 60 means UTC-01:00.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            CompanyTimezoneColumnName, // columnName
            "int32", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "company.timezone", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Company time zone offset in minutes relative to UTC, negated (-120 stands for UTC+02:00).");

        // The column name is prefixed with "company_" to keep it apart from the person country
        // column, which shares the description "Country code."
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            "company_geolocation_country", // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "company.geolocation.country", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Country code.");

        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            "company_geolocation_region", // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "company.geolocation.region", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Region code.");

        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            "company_geolocation_city", // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "company.geolocation.city", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "City name.");

        // Same decimal choice and range as the person latitude column: -90 to 90.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            "company_geolocation_coordinates_latitude", // columnName
            "decimal", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "company.geolocation.coordinates.latitude", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Latitude coordinate.");

        // Same range as the person longitude column: -180 to 180.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            "company_geolocation_coordinates_longitude", // columnName
            "decimal", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "company.geolocation.coordinates.longitude", // jsonName
            null, // dataFormat,
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Longitude coordinate.");

        // Headcount is held as int32, whose maximum of 2,147,483,647 is far above any realistic
        // employee count.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            "company_metrics_employees", // columnName
            "int32", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "company.metrics.employees", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Number of employees.");

        // Decimal rather than int32, because int32 cannot go beyond 2,147,483,647 and a market
        // capitalization of, say, 3,000,000,000 would overflow it.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            "company_metrics_market_cap", // columnName
            "decimal", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "company.metrics.market_cap", // jsonName
            null, // dataFormat,
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Market capitalization.");

        // Decimal for the same reason as market capitalization: amounts raised can exceed the
        // int32 range.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            "company_metrics_raised", // columnName
            "decimal", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "company.metrics.raised", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Money raised.");

        // Decimal, so revenue figures both above the int32 range and with fractional parts fit
        // without loss.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            "company_metrics_arr", // columnName
            "decimal", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "company.metrics.arr", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Annual recurring revenue.");

        // Like people_id and the timestamp columns, this passes no jsonName. The description marks
        // it as a private note on the profile.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            "notepad", // columnName
            "string", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            null, // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Private notepad on people profile.");

        // Read from the nested "active" object. Nullable, so a profile without activity data
        // yields null rather than false.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            "active_now", // columnName
            "boolean", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "active.now", // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Whether user is considered active right now or not.");

        // The JSON value is in epoch milliseconds, so 86,400,000 converts to one day after
        // 1970-01-01T00:00:00Z. Without DataFormat.DateTimeAsUnixMilliEpoch the number would not be read
        // as a datetime.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            "active_last", // columnName
            "datetime", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            "active.last", // jsonName
            DataFormat.DateTimeAsUnixMilliEpoch, // dataFormat
            null, // nested,
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Timestamp at which the user was last active.");

        // int16 is ample for the documented range of 1 to 5. The column is nullable, so a profile
        // with no ratings can stay null instead of 0, which would fall outside that range.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            "score", // columnName
            "int16", // columnDataType
            true, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            null, // jsonName
            null, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Score associated to this profile, from 1 to 5 (based on ratings from user).");

        // Non-nullable and in epoch milliseconds. A value of 1,000 means one second after the Unix
        // epoch, not 1,000 seconds.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            "created_at", // columnName
            "datetime", // columnDataType
            false, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            null, // jsonName
            DataFormat.DateTimeAsUnixMilliEpoch, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Profile creation timestamp.");

        // Uses the same epoch-millisecond format and non-null rule as created_at.
        AddField(globalState, options, sqlExecutionStep, objectDefinition,
            UpdatedAtColumnName, // columnName
            "datetime", // columnDataType
            false, //isNullable,
            null, //parentSelectName,
            null, // precision
            null, // horizontalPadding
            null, // jsonName
            DataFormat.DateTimeAsUnixMilliEpoch, // dataFormat
            null, // nested
            null, // preferredJsonPath
            null, // jsonGetValueDelegate
            true, // canBeUsedAsInputUnknownOutput
            null, //technicalViewMaxLength
            documentation: "Profile update timestamp.");
    }
}
