/*
 * Turns a discretion classification into text and into an image file name for display. GetLabel
 * looks up the translated caption for a classification. GetIconFileName derives a file name from
 * the enum member's name, the requested size and a fixed "discretion" prefix. The two methods
 * share no state and can be called in any order.
 */
using Draritix.Data;

namespace Draritix.Producer.Data;

public static class DiscretionTypePresentation
{
    /// <summary>
    /// Maps each listed member to its own translation property, so a new enum member needs its own
    /// arm here. Any value without an arm, including an undefined number, falls back to the text
    /// from ToString, which is the member name or the plain number.
    /// </summary>
    public static string GetLabel(Translations translations, DiscretionType type) =>
        type switch
        {
            DiscretionType.Public => translations.fenladex_discretion_type_public,
            DiscretionType.Unclassified => translations.fenladex_discretion_type_unclassified,
            DiscretionType.Business => translations.fenladex_discretion_type_business,
            DiscretionType.BusinessWebAddress => translations.fenladex_discretion_type_business_web_address,
            DiscretionType.CompanyName => translations.fenladex_discretion_type_company_name,
            DiscretionType.CompanyContact => translations.fenladex_discretion_type_company_contact,
            DiscretionType.CompanyAddress => translations.fenladex_discretion_type_company_address,
            DiscretionType.CompanyNumber => translations.fenladex_discretion_type_company_number,
            DiscretionType.BusinessSecret => translations.fenladex_discretion_type_business_secret,
            DiscretionType.CompanyFinancial => translations.fenladex_discretion_type_company_financial,
            DiscretionType.CompanyIban => translations.fenladex_discretion_type_company_iban,
            DiscretionType.PartyName => translations.fenladex_discretion_type_party_name,
            DiscretionType.PartyAddress => translations.fenladex_discretion_type_party_address,
            DiscretionType.PartyStreet => translations.fenladex_discretion_type_party_street,
            DiscretionType.PartyHouseNumber => translations.fenladex_discretion_type_party_house_number,
            DiscretionType.PartyPostalCode => translations.fenladex_discretion_type_party_postal_code,
            DiscretionType.PartyCity => translations.fenladex_discretion_type_party_city,
            DiscretionType.PartyCountry => translations.fenladex_discretion_type_party_country,
            DiscretionType.PartyBankAccount => translations.fenladex_discretion_type_party_bank_account,
            DiscretionType.PartyIban => translations.fenladex_discretion_type_party_iban,
            DiscretionType.PartyTaxNumber => translations.fenladex_discretion_type_party_tax_number,
            DiscretionType.PartyVatNumber => translations.fenladex_discretion_type_party_vat_number,
            DiscretionType.PersonName => translations.fenladex_discretion_type_person_name,
            DiscretionType.PersonOrCompanyName => translations.fenladex_discretion_type_person_or_company_name,
            DiscretionType.PersonContact => translations.fenladex_discretion_type_person_contact,
            DiscretionType.PersonEmailAddress => translations.fenladex_discretion_type_person_email_address,
            DiscretionType.PersonTelephoneNumber => translations.fenladex_discretion_type_person_telephone_number,
            DiscretionType.PersonAddress => translations.fenladex_discretion_type_person_address,
            DiscretionType.PersonStreet => translations.fenladex_discretion_type_person_street,
            DiscretionType.PersonHouseNumber => translations.fenladex_discretion_type_person_house_number,
            DiscretionType.PersonPostalCode => translations.fenladex_discretion_type_person_postal_code,
            DiscretionType.PersonCity => translations.fenladex_discretion_type_person_city,
            DiscretionType.PersonCountry => translations.fenladex_discretion_type_person_country,
            DiscretionType.PersonAttribute => translations.fenladex_discretion_type_person_attribute,
            DiscretionType.PersonBirthDate => translations.fenladex_discretion_type_person_birth_date,
            DiscretionType.PersonNumber => translations.fenladex_discretion_type_person_number,
            DiscretionType.PersonOnlineIdentifier => translations.fenladex_discretion_type_person_online_identifier,
            DiscretionType.PersonSocialProfile => translations.fenladex_discretion_type_person_social_profile,
            DiscretionType.PersonIpAddress => translations.fenladex_discretion_type_person_ip_address,
            DiscretionType.PersonImage => translations.fenladex_discretion_type_person_image,
            DiscretionType.PersonFinancial => translations.fenladex_discretion_type_person_financial,
            DiscretionType.PersonBankAccount => translations.fenladex_discretion_type_person_bank_account,
            DiscretionType.PersonIban => translations.fenladex_discretion_type_person_iban,
            DiscretionType.Employment => translations.fenladex_discretion_type_employment,
            DiscretionType.FreeText => translations.fenladex_discretion_type_free_text,
            DiscretionType.NationalNumber => translations.fenladex_discretion_type_national_number,
            DiscretionType.CitizenServiceNumber => translations.fenladex_discretion_type_citizen_service_number,
            DiscretionType.Health => translations.fenladex_discretion_type_health,
            DiscretionType.SpecialCategory => translations.fenladex_discretion_type_special_category,
            DiscretionType.CriminalRecord => translations.fenladex_discretion_type_criminal_record,
            DiscretionType.PaymentCard => translations.fenladex_discretion_type_payment_card,
            DiscretionType.Secret => translations.fenladex_discretion_type_secret,
            _ => type.ToString()
        };

    /// <summary>
    /// Converts the member name to lower snake case between a prefix and a size. For example,
    /// PersonIpAddress with size 16 gives "discretion_person_ip_address_16.png", and Public with
    /// size 32 gives "discretion_public_32.png".
    /// </summary>
    public static string GetIconFileName(
        DiscretionType type,
        int size)
    {
        System.Text.StringBuilder builder = new("discretion");
        // ToString gives the member name, or plain digits for an undefined value. Digits are never
        // upper case, so 99 with size 16 would give "discretion99_16.png" with no separator after
        // the prefix.
        string value = type.ToString();

        foreach (char character in value)
        {
            // Each capital starts a new word, and the first letter of a member name is a capital.
            // That is why the prefix needs no separator of its own: it gets its underscore from
            // the first letter.
            if (char.IsUpper(character))
            {
                builder.Append('_');
            }

            // The invariant lowering keeps results such as "i" for "I" the same under every
            // culture, so file names do not change with the current locale.
            builder.Append(char.ToLowerInvariant(character));
        }

        // The size goes in as written, so 0 or a negative number still produces a name, for
        // example "_-16.png". No check is made that such a file exists.
        return builder
            .Append('_')
            .Append(size)
            .Append(".png")
            .ToString();
    }
}
