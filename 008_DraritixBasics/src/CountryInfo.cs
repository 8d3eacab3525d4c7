/*
 * Holds a fixed catalogue of countries as immutable value records, plus several lookup sets built
 * from it. The static constructor creates one record per country through the validating instance
 * constructor. It then collects every public static field of this type by reflection into All,
 * indexes All by ISO code, and builds hand-picked service-area, EU and SEPA arrays, each with a
 * matching dictionary. The static helpers and the two membership properties answer only through
 * those dictionaries, a scan of All or direct ISO code comparisons, so every lookup is an exact,
 * case-sensitive string match. The runtime runs the static constructor before the type is first
 * used, so callers need no set-up call.
 */
using Draritix.Basics;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Basics
{
    /// <summary>
    ///     Information about a country.
    /// </summary>
    public struct CountryInfo
    {
        /// <summary>
        ///     Creates information about a country.
        /// </summary>
        /// <param name="name">Name of the country</param>
        /// <param name="isoCode">ISO international two-letter country code.</param>
        /// <param name="ibanLength">Length of the IBAN account number.</param>
        /// <param name="countryCallingCode">Country calling code.</param>
        /// <param name="nationalDialingPlanPrefix">Area code in front of the number - comma separated.</param>
        /// <param name="topLevelDomain">Top Level Domain in Internet.</param>
        /// <param name="singleLanguageCode">Code of the most commonly spoken language.</param>
        /// <param name="nameResourceKey">Reference to the resource key with the name of the country.</param>
        /// <param name="utcOffsets">List of used UTC offsets.</param>
        /// <param name="order">Used when sorting.</param>
        public CountryInfo
        (
            string name,
            string isoCode,
            ushort? ibanLength,
            string countryCallingCode,
            string nationalDialingPlanPrefix,
            string topLevelDomain,
            string singleLanguageCode,
            string nameResourceKey,
            UtcOffset[] utcOffsets,
            int? order = null
        )
        {
            // Only the name and the ISO code are validated. Every other argument is stored as
            // given, including a null calling code, a null top-level domain or a null offsets
            // array. The name is checked first, so a call missing both values reports only the
            // missing-name error.
            if (string.IsNullOrEmpty(name))
            {
                // The constructor has no owner parameter, so an owner is built from the struct's
                // own name purely to report the failure.
                var owner = GlobalState.ForAuto(nameof(CountryInfo), nameof(CountryInfo));
                // A throw here inside the static constructor would surface as a
                // TypeInitializationException on every later use of the type, so every catalogue
                // entry below must pass a non-empty name.
                throw new DraritixSystemException(owner, ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, ".ctor"), "itgencin001", "Missing country name.");
            }

            // The ISO code must be present because it becomes the dictionary key in AllMapping and
            // in the membership mappings. A null key there would make ToDictionary throw during
            // type initialisation.
            if (string.IsNullOrEmpty(isoCode))
            {
                // This repeats the owner construction of the name check, so the owner and options
                // objects are only built on the failure path.
                var owner = GlobalState.ForAuto(nameof(CountryInfo), nameof(CountryInfo));
                // The separate error code lets a caller tell a missing ISO code apart from a
                // missing name.
                throw new DraritixSystemException(owner, ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, ".ctor"), "itgencin002", "Missing country ISO code.");
            }

            // Assignments happen only after both checks pass, so a failed construction produces no
            // value at all.
            Name = name;
            // IsoCode is the sole key used by every lookup in this struct. Comparisons against it
            // are ordinal and case-sensitive, so "NL" matches and "nl" does not.
            IsoCode = isoCode;
            // A null IBAN length means this catalogue records no length for the country, and most
            // entries are null. Callers must check HasValue before comparing lengths. Stored
            // values range from 15 (Norway) to 32 (Saint Lucia).
            IbanLength = ibanLength;
            // Calling codes are kept as text. This preserves forms such as "358 18" with a space
            // and "1 284", and it allows null for an entry without a code. Calling codes are also
            // not unique: "1", "7", "39", "44" and "61" each belong to several entries.
            CountryCallingCode = countryCallingCode;
            // The prefix is one raw string. Several prefixes stay comma separated, as in
            // Colombia's "09,07,05", and nothing here splits them. Entries use null, an empty
            // string or digits, so callers should treat null and empty alike.
            NationalDialingPlanPrefix = nationalDialingPlanPrefix;
            // The top-level domain may be null (Kosovo, Wake Island) and is not unique ("au",
            // "fr", "uk", "an" and "ma" each appear on two entries), so it cannot serve as a key.
            TopLevelDomain = topLevelDomain;
            // GetProbableLanguageCodeForCountry reads this value. A null or empty value here makes
            // that method return its fallback instead.
            SingleLanguageCode = singleLanguageCode;
            // The resource key is only stored; nothing in this struct resolves it, and ToString
            // uses Name instead.
            NameResourceKey = nameResourceKey;
            // Order stays null unless passed. Only TheNetherlands (1) and Belgium (2) set it, so
            // any sort on Order has to decide where the many null values go.
            Order = order;
            // The array reference is stored, not copied. Every copy of this struct, including the
            // copies held in All and the mappings, shares one array, so changing an element
            // through one copy is visible through all of them.
            UtcOffsets = utcOffsets;
        }

        /// <summary>
        ///     Name of the country.
        /// </summary>
        public readonly string Name { get; }

        /// <summary>
        ///     Length of the IBAN account number.
        /// </summary>
        public readonly ushort? IbanLength { get; }

        /// <summary>
        ///     Reference to the resource key with the name of the country.
        /// </summary>
        public readonly string NameResourceKey { get; }

        /// <summary>
        ///     Top Level Domain in Internet.
        /// </summary>
        public readonly string TopLevelDomain { get; }

        /// <summary>
        ///     Single language code (ISO 639).
        /// </summary>
        public readonly string SingleLanguageCode { get; }

        /// <summary>
        ///     ISO international two-letter country code.
        /// </summary>
        public readonly string IsoCode { get; }

        /// <summary>
        ///     Country calling code.
        /// </summary>
        public readonly string CountryCallingCode { get; }

        /// <summary>
        ///     Area code in front of the number - comma separated.
        /// </summary>
        public readonly string NationalDialingPlanPrefix { get; }

        /// <summary>
        ///     Used when sorting.
        /// </summary>
        public readonly int? Order { get; }

        /// <summary>
        ///     List of used UTC offsets.
        /// </summary>
        public readonly UtcOffset[] UtcOffsets { get; }


        /// <summary>
        /// Albania.
        /// </summary>
        public static CountryInfo Albania;

        /// <summary>
        /// The Netherlands.
        /// </summary>
        public static CountryInfo TheNetherlands;

        /// <summary>
        /// Belgium.
        /// </summary>
        public static CountryInfo Belgium;

        /// <summary>
        /// France.
        /// </summary>
        public static CountryInfo France;

        /// <summary>
        /// Germany.
        /// </summary>
        public static CountryInfo Germany;

        /// <summary>
        /// Spain.
        /// </summary>
        public static CountryInfo Spain;

        /// <summary>
        /// Great Britain.
        /// </summary>
        public static CountryInfo GreatBritain;

        /// <summary>
        /// United States of America.
        /// </summary>
        public static CountryInfo UnitedStatesofAmerica;

        /// <summary>
        /// Afghanistan.
        /// </summary>
        public static readonly CountryInfo Afghanistan;

        /// <summary>
        /// Aland.
        /// </summary>
        public static readonly CountryInfo Aland;

        /// <summary>
        /// Algeria.
        /// </summary>
        public static readonly CountryInfo Algeria;

        /// <summary>
        /// American Samoa.
        /// </summary>
        public static readonly CountryInfo AmericanSamoa;

        /// <summary>
        /// Andorra.
        /// </summary>
        public static readonly CountryInfo Andorra;

        /// <summary>
        /// Angola.
        /// </summary>
        public static readonly CountryInfo Angola;

        /// <summary>
        /// Anguilla.
        /// </summary>
        public static readonly CountryInfo Anguilla;

        /// <summary>
        /// Antigua and Barbuda.
        /// </summary>
        public static readonly CountryInfo AntiguaAndBarbuda;

        /// <summary>
        /// Argentina.
        /// </summary>
        public static readonly CountryInfo Argentina;

        /// <summary>
        /// Armenia.
        /// </summary>
        public static readonly CountryInfo Armenia;

        /// <summary>
        /// Aruba.
        /// </summary>
        public static readonly CountryInfo Aruba;

        /// <summary>
        /// Ascension Island.
        /// </summary>
        public static readonly CountryInfo Ascension;

        /// <summary>
        /// Australia.
        /// </summary>
        public static readonly CountryInfo Australia;

        /// <summary>
        /// Australian Antarctic Territory.
        /// </summary>
        public static readonly CountryInfo AustralianAntarcticTerritory;

        /// <summary>
        /// Austria.
        /// </summary>
        public static readonly CountryInfo Austria;

        /// <summary>
        /// Azerbaijan.
        /// </summary>
        public static readonly CountryInfo Azerbaijan;

        /// <summary>
        /// Bahamas, The.
        /// </summary>
        public static readonly CountryInfo Bahamas_The;

        /// <summary>
        /// Bahrain.
        /// </summary>
        public static readonly CountryInfo Bahrain;

        /// <summary>
        /// Bangladesh.
        /// </summary>
        public static readonly CountryInfo Bangladesh;

        /// <summary>
        /// Barbados.
        /// </summary>
        public static readonly CountryInfo Barbados;

        /// <summary>
        /// Belarus.
        /// </summary>
        public static readonly CountryInfo Belarus;

        /// <summary>
        /// Belize.
        /// </summary>
        public static readonly CountryInfo Belize;

        /// <summary>
        /// Benin.
        /// </summary>
        public static readonly CountryInfo Benin;

        /// <summary>
        /// Bermuda.
        /// </summary>
        public static readonly CountryInfo Bermuda;

        /// <summary>
        /// Bhutan.
        /// </summary>
        public static readonly CountryInfo Bhutan;

        /// <summary>
        /// Bolivia.
        /// </summary>
        public static readonly CountryInfo Bolivia;

        /// <summary>
        /// Bonaire, Saint Eustatius and Saba.
        /// </summary>
        public static readonly CountryInfo Bonaire_SaintEustatiusAndSaba;

        /// <summary>
        /// Bosnia and Herzegovina.
        /// </summary>
        public static readonly CountryInfo BosniaAndHerzegovina;

        /// <summary>
        /// Botswana.
        /// </summary>
        public static readonly CountryInfo Botswana;

        /// <summary>
        /// Bouvet Island.
        /// </summary>
        public static readonly CountryInfo BouvetIsland;

        /// <summary>
        /// Brazil.
        /// </summary>
        public static readonly CountryInfo Brazil;

        /// <summary>
        /// British Indian Ocean Territory.
        /// </summary>
        public static readonly CountryInfo BritishIndianOceanTerritory;

        /// <summary>
        /// British Virgin Islands.
        /// </summary>
        public static readonly CountryInfo BritishVirginIslands;

        /// <summary>
        /// Brunei.
        /// </summary>
        public static readonly CountryInfo Brunei;

        /// <summary>
        /// Bulgaria.
        /// </summary>
        public static readonly CountryInfo Bulgaria;

        /// <summary>
        /// Burkina Faso.
        /// </summary>
        public static readonly CountryInfo BurkinaFaso;

        /// <summary>
        /// Burundi.
        /// </summary>
        public static readonly CountryInfo Burundi;

        /// <summary>
        /// Cambodia.
        /// </summary>
        public static readonly CountryInfo Cambodia;

        /// <summary>
        /// Cameroon.
        /// </summary>
        public static readonly CountryInfo Cameroon;

        /// <summary>
        /// Canada.
        /// </summary>
        public static readonly CountryInfo Canada;

        /// <summary>
        /// Cape Verde.
        /// </summary>
        public static readonly CountryInfo CapeVerde;

        /// <summary>
        /// Cayman Islands.
        /// </summary>
        public static readonly CountryInfo CaymanIslands;

        /// <summary>
        /// Central African Republic.
        /// </summary>
        public static readonly CountryInfo CentralAfricanRepublic;

        /// <summary>
        /// Chad.
        /// </summary>
        public static readonly CountryInfo Chad;

        /// <summary>
        /// Chile.
        /// </summary>
        public static readonly CountryInfo Chile;

        /// <summary>
        /// People's Republic of China.
        /// </summary>
        public static readonly CountryInfo PeoplesRepublicOfChina;

        /// <summary>
        /// China, Republic of (Taiwan).
        /// </summary>
        public static readonly CountryInfo ChinaRepublicOfTaiwan;

        /// <summary>
        /// Christmas Island.
        /// </summary>
        public static readonly CountryInfo ChristmasIsland;

        /// <summary>
        /// Cocos (Keeling) Islands.
        /// </summary>
        public static readonly CountryInfo Cocos_Keeling_Islands;

        /// <summary>
        /// Colombia.
        /// </summary>
        public static readonly CountryInfo Colombia;

        /// <summary>
        /// Comoros.
        /// </summary>
        public static readonly CountryInfo Comoros;

        /// <summary>
        /// Congo (Congo-Brazzaville).
        /// </summary>
        public static readonly CountryInfo Congo_CongoBrazzaville;

        /// <summary>
        /// Congo (Congo-Kinshasa).
        /// </summary>
        public static readonly CountryInfo Congo_CongoKinshasa;

        /// <summary>
        /// Cook Islands.
        /// </summary>
        public static readonly CountryInfo CookIslands;

        /// <summary>
        /// Costa Rica.
        /// </summary>
        public static readonly CountryInfo CostaRica;

        /// <summary>
        /// Côte d'Ivoire (Ivory Coast).
        /// </summary>
        public static readonly CountryInfo CoteDIvoire_IvoryCoast;

        /// <summary>
        /// Croatia.
        /// </summary>
        public static readonly CountryInfo Croatia;

        /// <summary>
        /// Cuba.
        /// </summary>
        public static readonly CountryInfo Cuba;

        /// <summary>
        /// Curacao.
        /// </summary>
        public static readonly CountryInfo Curacao;

        /// <summary>
        /// Cyprus.
        /// </summary>
        public static readonly CountryInfo Cyprus;

        /// <summary>
        /// Czech Republic.
        /// </summary>
        public static readonly CountryInfo CzechRepublic;

        /// <summary>
        /// Denmark.
        /// </summary>
        public static readonly CountryInfo Denmark;

        /// <summary>
        /// Djibouti.
        /// </summary>
        public static readonly CountryInfo Djibouti;

        /// <summary>
        /// Dominica.
        /// </summary>
        public static readonly CountryInfo Dominica;

        /// <summary>
        /// Dominican Republic.
        /// </summary>
        public static readonly CountryInfo DominicanRepublic;

        /// <summary>
        /// Ecuador.
        /// </summary>
        public static readonly CountryInfo Ecuador;

        /// <summary>
        /// Egypt.
        /// </summary>
        public static readonly CountryInfo Egypt;

        /// <summary>
        /// El Salvador.
        /// </summary>
        public static readonly CountryInfo ElSalvador;

        /// <summary>
        /// Equatorial Guinea.
        /// </summary>
        public static readonly CountryInfo EquatorialGuinea;

        /// <summary>
        /// Eritrea.
        /// </summary>
        public static readonly CountryInfo Eritrea;

        /// <summary>
        /// Estonia.
        /// </summary>
        public static readonly CountryInfo Estonia;

        /// <summary>
        /// Eswatini.
        /// </summary>
        public static readonly CountryInfo Eswatini;

        /// <summary>
        /// Ethiopia.
        /// </summary>
        public static readonly CountryInfo Ethiopia;

        /// <summary>
        /// Falkland Islands (Islas Malvinas).
        /// </summary>
        public static readonly CountryInfo FalklandIslandsIslasMalvinas;

        /// <summary>
        /// Faroe Islands.
        /// </summary>
        public static readonly CountryInfo FaroeIslands;

        /// <summary>
        /// Fiji.
        /// </summary>
        public static readonly CountryInfo Fiji;

        /// <summary>
        /// Finland.
        /// </summary>
        public static readonly CountryInfo Finland;

        /// <summary>
        /// French Guiana.
        /// </summary>
        public static readonly CountryInfo FrenchGuiana;

        /// <summary>
        /// French Polynesia.
        /// </summary>
        public static readonly CountryInfo FrenchPolynesia;

        /// <summary>
        /// French Southern and Antarctic Lands.
        /// </summary>
        public static readonly CountryInfo FrenchSouthernAndAntarcticLands;

        /// <summary>
        /// Gabon.
        /// </summary>
        public static readonly CountryInfo Gabon;

        /// <summary>
        /// Gambia, The.
        /// </summary>
        public static readonly CountryInfo Gambia;

        /// <summary>
        /// Georgia.
        /// </summary>
        public static readonly CountryInfo Georgia;

        /// <summary>
        /// Ghana.
        /// </summary>
        public static readonly CountryInfo Ghana;

        /// <summary>
        /// Gibraltar.
        /// </summary>
        public static readonly CountryInfo Gibraltar;

        /// <summary>
        /// Greece.
        /// </summary>
        public static readonly CountryInfo Greece;

        /// <summary>
        /// Greenland.
        /// </summary>
        public static readonly CountryInfo Greenland;

        /// <summary>
        /// Grenada.
        /// </summary>
        public static readonly CountryInfo Grenada;

        /// <summary>
        /// Guadeloupe.
        /// </summary>
        public static readonly CountryInfo Guadeloupe;

        /// <summary>
        /// Guam.
        /// </summary>
        public static readonly CountryInfo Guam;

        /// <summary>
        /// Guatemala.
        /// </summary>
        public static readonly CountryInfo Guatemala;

        /// <summary>
        /// Guernsey.
        /// </summary>
        public static readonly CountryInfo Guernsey;

        /// <summary>
        /// Guinea.
        /// </summary>
        public static readonly CountryInfo Guinea;

        /// <summary>
        /// Guinea-Bissau.
        /// </summary>
        public static readonly CountryInfo GuineaBissau;

        /// <summary>
        /// Guyana.
        /// </summary>
        public static readonly CountryInfo Guyana;

        /// <summary>
        /// Haiti.
        /// </summary>
        public static readonly CountryInfo Haiti;

        /// <summary>
        /// Heard Islands and McDonald Islands.
        /// </summary>
        public static readonly CountryInfo HeardIslandsAndMcdonaldIslands;

        /// <summary>
        /// Honduras.
        /// </summary>
        public static readonly CountryInfo Honduras;

        /// <summary>
        /// Hong Kong.
        /// </summary>
        public static readonly CountryInfo HongKong;

        /// <summary>
        /// Hungary.
        /// </summary>
        public static readonly CountryInfo Hungary;

        /// <summary>
        /// Iceland.
        /// </summary>
        public static readonly CountryInfo Iceland;

        /// <summary>
        /// India.
        /// </summary>
        public static readonly CountryInfo India;

        /// <summary>
        /// Indonesia.
        /// </summary>
        public static readonly CountryInfo Indonesia;

        /// <summary>
        /// Iran.
        /// </summary>
        public static readonly CountryInfo Iran;

        /// <summary>
        /// Iraq.
        /// </summary>
        public static readonly CountryInfo Iraq;

        /// <summary>
        /// Ireland.
        /// </summary>
        public static readonly CountryInfo Ireland;

        /// <summary>
        /// Isle of Man.
        /// </summary>
        public static readonly CountryInfo IsleOfMan;

        /// <summary>
        /// Israel.
        /// </summary>
        public static readonly CountryInfo Israel;

        /// <summary>
        /// Italy.
        /// </summary>
        public static readonly CountryInfo Italy;

        /// <summary>
        /// Jamaica.
        /// </summary>
        public static readonly CountryInfo Jamaica;

        /// <summary>
        /// Japan.
        /// </summary>
        public static readonly CountryInfo Japan;

        /// <summary>
        /// Jersey.
        /// </summary>
        public static readonly CountryInfo Jersey;

        /// <summary>
        /// Jordan.
        /// </summary>
        public static readonly CountryInfo Jordan;

        /// <summary>
        /// Kazakhstan.
        /// </summary>
        public static readonly CountryInfo Kazakhstan;

        /// <summary>
        /// Kenya.
        /// </summary>
        public static readonly CountryInfo Kenya;

        /// <summary>
        /// Kiribati.
        /// </summary>
        public static readonly CountryInfo Kiribati;

        /// <summary>
        /// Kosovo.
        /// </summary>
        public static readonly CountryInfo Kosovo;

        /// <summary>
        /// Korea, North.
        /// </summary>
        public static readonly CountryInfo NorthKorea;

        /// <summary>
        /// Korea, South.
        /// </summary>
        public static readonly CountryInfo SouthKorea;

        /// <summary>
        /// Kuwait.
        /// </summary>
        public static readonly CountryInfo Kuwait;

        /// <summary>
        /// Kyrgyzstan.
        /// </summary>
        public static readonly CountryInfo Kyrgyzstan;

        /// <summary>
        /// Laos.
        /// </summary>
        public static readonly CountryInfo Laos;

        /// <summary>
        /// Latvia.
        /// </summary>
        public static readonly CountryInfo Latvia;

        /// <summary>
        /// Lebanon.
        /// </summary>
        public static readonly CountryInfo Lebanon;

        /// <summary>
        /// Lesotho.
        /// </summary>
        public static readonly CountryInfo Lesotho;

        /// <summary>
        /// Liberia.
        /// </summary>
        public static readonly CountryInfo Liberia;

        /// <summary>
        /// Libya.
        /// </summary>
        public static readonly CountryInfo Libya;

        /// <summary>
        /// Liechtenstein.
        /// </summary>
        public static readonly CountryInfo Liechtenstein;

        /// <summary>
        /// Lithuania.
        /// </summary>
        public static readonly CountryInfo Lithuania;

        /// <summary>
        /// Luxembourg.
        /// </summary>
        public static readonly CountryInfo Luxembourg;

        /// <summary>
        /// Macau.
        /// </summary>
        public static readonly CountryInfo Macau;

        /// <summary>
        /// Macedonia.
        /// </summary>
        public static readonly CountryInfo Macedonia;

        /// <summary>
        /// Madagascar.
        /// </summary>
        public static readonly CountryInfo Madagascar;

        /// <summary>
        /// Malawi.
        /// </summary>
        public static readonly CountryInfo Malawi;

        /// <summary>
        /// Malaysia.
        /// </summary>
        public static readonly CountryInfo Malaysia;

        /// <summary>
        /// Maldives.
        /// </summary>
        public static readonly CountryInfo Maldives;

        /// <summary>
        /// Mali.
        /// </summary>
        public static readonly CountryInfo Mali;

        /// <summary>
        /// Malta.
        /// </summary>
        public static readonly CountryInfo Malta;

        /// <summary>
        /// Marshall Islands.
        /// </summary>
        public static readonly CountryInfo MarshallIslands;

        /// <summary>
        /// Martinique.
        /// </summary>
        public static readonly CountryInfo Martinique;

        /// <summary>
        /// Mauritania.
        /// </summary>
        public static readonly CountryInfo Mauritania;

        /// <summary>
        /// Mauritius.
        /// </summary>
        public static readonly CountryInfo Mauritius;

        /// <summary>
        /// Mayotte.
        /// </summary>
        public static readonly CountryInfo Mayotte;

        /// <summary>
        /// Mexico.
        /// </summary>
        public static readonly CountryInfo Mexico;

        /// <summary>
        /// Micronesia.
        /// </summary>
        public static readonly CountryInfo Micronesia;

        /// <summary>
        /// Moldova.
        /// </summary>
        public static readonly CountryInfo Moldova;

        /// <summary>
        /// Monaco.
        /// </summary>
        public static readonly CountryInfo Monaco;

        /// <summary>
        /// Mongolia.
        /// </summary>
        public static readonly CountryInfo Mongolia;

        /// <summary>
        /// Montenegro.
        /// </summary>
        public static readonly CountryInfo Montenegro;

        /// <summary>
        /// Montserrat.
        /// </summary>
        public static readonly CountryInfo Montserrat;

        /// <summary>
        /// Morocco.
        /// </summary>
        public static readonly CountryInfo Morocco;

        /// <summary>
        /// Mozambique.
        /// </summary>
        public static readonly CountryInfo Mozambique;

        /// <summary>
        /// Myanmar (Burma).
        /// </summary>
        public static readonly CountryInfo Myanmar_Burma;

        /// <summary>
        /// Namibia.
        /// </summary>
        public static readonly CountryInfo Namibia;

        /// <summary>
        /// Nauru.
        /// </summary>
        public static readonly CountryInfo Nauru;

        /// <summary>
        /// Nepal.
        /// </summary>
        public static readonly CountryInfo Nepal;

        /// <summary>
        /// Netherlands Antilles.
        /// </summary>
        public static readonly CountryInfo NetherlandsAntilles;

        /// <summary>
        /// New Caledonia.
        /// </summary>
        public static readonly CountryInfo NewCaledonia;

        /// <summary>
        /// New Zealand.
        /// </summary>
        public static readonly CountryInfo NewZealand;

        /// <summary>
        /// Nicaragua.
        /// </summary>
        public static readonly CountryInfo Nicaragua;

        /// <summary>
        /// Niger.
        /// </summary>
        public static readonly CountryInfo Niger;

        /// <summary>
        /// Nigeria.
        /// </summary>
        public static readonly CountryInfo Nigeria;

        /// <summary>
        /// Niue.
        /// </summary>
        public static readonly CountryInfo Niue;

        /// <summary>
        /// Norfolk Island.
        /// </summary>
        public static readonly CountryInfo NorfolkIsland;

        /// <summary>
        /// Northern Mariana Islands.
        /// </summary>
        public static readonly CountryInfo NorthernMarianaIslands;

        /// <summary>
        /// Norway.
        /// </summary>
        public static readonly CountryInfo Norway;

        /// <summary>
        /// Oman.
        /// </summary>
        public static readonly CountryInfo Oman;

        /// <summary>
        /// Pakistan.
        /// </summary>
        public static readonly CountryInfo Pakistan;

        /// <summary>
        /// Palau.
        /// </summary>
        public static readonly CountryInfo Palau;

        /// <summary>
        /// Palestine.
        /// </summary>
        public static readonly CountryInfo Palestine;

        /// <summary>
        /// Panama.
        /// </summary>
        public static readonly CountryInfo Panama;

        /// <summary>
        /// Papua New Guinea.
        /// </summary>
        public static readonly CountryInfo PapuaNewGuinea;

        /// <summary>
        /// Paraguay.
        /// </summary>
        public static readonly CountryInfo Paraguay;

        /// <summary>
        /// Peru.
        /// </summary>
        public static readonly CountryInfo Peru;

        /// <summary>
        /// Philippines.
        /// </summary>
        public static readonly CountryInfo Philippines;

        /// <summary>
        /// Pitcairn Islands.
        /// </summary>
        public static readonly CountryInfo PitcairnIslands;

        /// <summary>
        /// Poland.
        /// </summary>
        public static readonly CountryInfo Poland;

        /// <summary>
        /// Portugal.
        /// </summary>
        public static readonly CountryInfo Portugal;

        /// <summary>
        /// Puerto Rico.
        /// </summary>
        public static readonly CountryInfo PuertoRico;

        /// <summary>
        /// Qatar.
        /// </summary>
        public static readonly CountryInfo Qatar;

        /// <summary>
        /// Reunion.
        /// </summary>
        public static readonly CountryInfo Reunion;

        /// <summary>
        /// Romania.
        /// </summary>
        public static readonly CountryInfo Romania;

        /// <summary>
        /// Russia.
        /// </summary>
        public static readonly CountryInfo Russia;

        /// <summary>
        /// Rwanda.
        /// </summary>
        public static readonly CountryInfo Rwanda;

        /// <summary>
        /// Saint Barthélemy.
        /// </summary>
        public static readonly CountryInfo SaintBarthelemy;

        /// <summary>
        /// Saint Helena.
        /// </summary>
        public static readonly CountryInfo SaintHelena;

        /// <summary>
        /// Saint Kitts and Nevis.
        /// </summary>
        public static readonly CountryInfo SaintKittsAndNevis;

        /// <summary>
        /// Saint Lucia.
        /// </summary>
        public static readonly CountryInfo SaintLucia;

        /// <summary>
        /// Saint Martin.
        /// </summary>
        public static readonly CountryInfo SaintMartin;

        /// <summary>
        /// Saint Pierre and Miquelon.
        /// </summary>
        public static readonly CountryInfo SaintPierreAndMiquelon;

        /// <summary>
        /// Saint Vincent and the Grenadines.
        /// </summary>
        public static readonly CountryInfo SaintVincentAndTheGrenadines;

        /// <summary>
        /// Samoa.
        /// </summary>
        public static readonly CountryInfo Samoa;

        /// <summary>
        /// San Marino.
        /// </summary>
        public static readonly CountryInfo SanMarino;

        /// <summary>
        /// Sao Tome and Principe.
        /// </summary>
        public static readonly CountryInfo SaoTomeAndPrincipe;

        /// <summary>
        /// Saudi Arabia.
        /// </summary>
        public static readonly CountryInfo SaudiArabia;

        /// <summary>
        /// Senegal.
        /// </summary>
        public static readonly CountryInfo Senegal;

        /// <summary>
        /// Serbia.
        /// </summary>
        public static readonly CountryInfo Serbia;

        /// <summary>
        /// Seychelles.
        /// </summary>
        public static readonly CountryInfo Seychelles;

        /// <summary>
        /// Sierra Leone.
        /// </summary>
        public static readonly CountryInfo SierraLeone;

        /// <summary>
        /// Singapore.
        /// </summary>
        public static readonly CountryInfo Singapore;

        /// <summary>
        /// Sint Maarten.
        /// </summary>
        public static readonly CountryInfo SintMaarten;

        /// <summary>
        /// Slovakia.
        /// </summary>
        public static readonly CountryInfo Slovakia;

        /// <summary>
        /// Slovenia.
        /// </summary>
        public static readonly CountryInfo Slovenia;

        /// <summary>
        /// Solomon Islands.
        /// </summary>
        public static readonly CountryInfo SolomonIslands;

        /// <summary>
        /// Somalia.
        /// </summary>
        public static readonly CountryInfo Somalia;

        /// <summary>
        /// South Africa.
        /// </summary>
        public static readonly CountryInfo SouthAfrica;

        /// <summary>
        /// South Georgia and South Sandwich Islands.
        /// </summary>
        public static readonly CountryInfo SouthGeorgiaAndSouthSandwichIslands;

        /// <summary>
        /// South Sudan.
        /// </summary>
        public static readonly CountryInfo SouthSudan;

        /// <summary>
        /// Sri Lanka.
        /// </summary>
        public static readonly CountryInfo SriLanka;

        /// <summary>
        /// Sudan.
        /// </summary>
        public static readonly CountryInfo Sudan;

        /// <summary>
        /// Suriname.
        /// </summary>
        public static readonly CountryInfo Suriname;

        /// <summary>
        /// Svalbard.
        /// </summary>
        public static readonly CountryInfo Svalbard;

        /// <summary>
        /// Sweden.
        /// </summary>
        public static readonly CountryInfo Sweden;

        /// <summary>
        /// Switzerland.
        /// </summary>
        public static readonly CountryInfo Switzerland;

        /// <summary>
        /// Syria.
        /// </summary>
        public static readonly CountryInfo Syria;

        /// <summary>
        /// Tajikistan.
        /// </summary>
        public static readonly CountryInfo Tajikistan;

        /// <summary>
        /// Tanzania.
        /// </summary>
        public static readonly CountryInfo Tanzania;

        /// <summary>
        /// Thailand.
        /// </summary>
        public static readonly CountryInfo Thailand;

        /// <summary>
        /// Timor-Lesta (East Timor).
        /// </summary>
        public static readonly CountryInfo TimorLesta_EastTimor;

        /// <summary>
        /// Togo.
        /// </summary>
        public static readonly CountryInfo Togo;

        /// <summary>
        /// Tokelau.
        /// </summary>
        public static readonly CountryInfo Tokelau;

        /// <summary>
        /// Tonga.
        /// </summary>
        public static readonly CountryInfo Tonga;

        /// <summary>
        /// Trinidad and Tobago.
        /// </summary>
        public static readonly CountryInfo TrinidadAndTobago;

        /// <summary>
        /// Tristan da Cunha.
        /// </summary>
        public static readonly CountryInfo TristanDaCunha;

        /// <summary>
        /// Tunisia.
        /// </summary>
        public static readonly CountryInfo Tunisia;

        /// <summary>
        /// Turkey.
        /// </summary>
        public static readonly CountryInfo Turkey;

        /// <summary>
        /// Turkmenistan.
        /// </summary>
        public static readonly CountryInfo Turkmenistan;

        /// <summary>
        /// Turks and Caicos Islands.
        /// </summary>
        public static readonly CountryInfo TurksAndCaicosIslands;

        /// <summary>
        /// Tuvalu.
        /// </summary>
        public static readonly CountryInfo Tuvalu;

        /// <summary>
        /// US Virgin Islands.
        /// </summary>
        public static readonly CountryInfo UsVirginIslands;

        /// <summary>
        /// Uganda.
        /// </summary>
        public static readonly CountryInfo Uganda;

        /// <summary>
        /// Ukraine.
        /// </summary>
        public static readonly CountryInfo Ukraine;

        /// <summary>
        /// United Arab Emirates.
        /// </summary>
        public static readonly CountryInfo UnitedArabEmirates;

        /// <summary>
        /// Uruguay.
        /// </summary>
        public static readonly CountryInfo Uruguay;

        /// <summary>
        /// Uzbekistan.
        /// </summary>
        public static readonly CountryInfo Uzbekistan;

        /// <summary>
        /// Vanuatu.
        /// </summary>
        public static readonly CountryInfo Vanuatu;

        /// <summary>
        /// Vatican City.
        /// </summary>
        public static readonly CountryInfo VaticanCity;

        /// <summary>
        /// Venezuela.
        /// </summary>
        public static readonly CountryInfo Venezuela;

        /// <summary>
        /// Vietnam.
        /// </summary>
        public static readonly CountryInfo Vietnam;

        /// <summary>
        /// Wake Island.
        /// </summary>
        public static readonly CountryInfo WakeIsland;

        /// <summary>
        /// Wallis and Futuna.
        /// </summary>
        public static readonly CountryInfo WallisAndFutuna;

        /// <summary>
        /// Western Sahara.
        /// </summary>
        public static readonly CountryInfo WesternSahara;

        /// <summary>
        /// Yemen.
        /// </summary>
        public static readonly CountryInfo Yemen;

        /// <summary>
        /// Zambia.
        /// </summary>
        public static readonly CountryInfo Zambia;

        /// <summary>
        /// Zimbabwe.
        /// </summary>
        public static readonly CountryInfo Zimbabwe;

        /// <summary>
        /// All possible countries.
        /// </summary>
        public static CountryInfo[] All { get; }

        /// <summary>
        /// All possible countries.
        /// </summary>
        public static Dictionary<string, CountryInfo> AllMapping { get; }

        /// <summary>
        /// Countries with service is provided.
        /// </summary>
        public static Dictionary<string, CountryInfo> ServiceAreaCountriesMapping { get; }

        /// <summary>
        /// EU member countries.
        /// </summary>
        public static Dictionary<string, CountryInfo> EuMemberCountriesMapping { get; }

        /// <summary>
        /// SEPA member countries.
        /// </summary>
        public static Dictionary<string, CountryInfo> SepaCountriesMapping { get; }

        /// <summary>
        /// Countries with service is provided.
        /// </summary>
        public static CountryInfo[] ServiceAreaCountries { get; }

        /// <summary>
        /// EU member countries.
        /// </summary>
        public static CountryInfo[] EuCountries { get; }

        /// <summary>
        /// SEPA member countries.
        /// </summary>
        public static CountryInfo[] SepaCountries { get; }

        /// <summary>
        /// Runs once, before the first use of the type. The order inside matters. Every country
        /// field must be assigned before the reflection call fills All, and All must exist before
        /// the mappings. A field left unassigned would be a default value with a null IsoCode, and
        /// the ToDictionary calls would then fail.
        /// </summary>
        static CountryInfo()
        {
            // This is the first of eight entries held in non-readonly static fields. They may be
            // reassigned later, but the struct values already copied into All and the mappings
            // would keep the old data.
            Albania = new CountryInfo("Albania", "AL", 28,  "355", "0", "al", "sq", "fenladex_country_albania", new[] { UtcOffset.UtcPlus0100 } );
            // Belgium is one of only two entries with an explicit Order. Its value 2 sorts it
            // after TheNetherlands (1) in an ascending sort on Order.
            Belgium = new CountryInfo("Belgium", "BE", 16,  "32", "0", "be", "nl", "fenladex_country_belgium", new[] { UtcOffset.UtcPlus0100 }, 2 );
            // France is in all three hand-picked lists (service area, EU and SEPA). Its top-level
            // domain "fr" is also used by Reunion.
            France = new CountryInfo("France", "FR", 27,  "33", "0", "fr", "fr", "fenladex_country_france", new[] { UtcOffset.UtcPlus0100 } );
            // IsCountryEuMember with "DE" finds this entry through EuMemberCountriesMapping, and
            // so does IsEuMember on any value whose IsoCode is "DE".
            Germany = new CountryInfo("Germany", "DE", 22,  "49", "0", "de", "de", "fenladex_country_germany", new[] { UtcOffset.UtcPlus0100 } );
            // The ISO code GB and the domain "uk" differ, so neither can be derived from the
            // other. This entry is in the service-area and SEPA lists but not in EuCountries, so
            // IsSepaMember is true and IsEuMember is false.
            GreatBritain = new CountryInfo("Great Britain", "GB", 22, "44", "0", "uk", "en", "fenladex_country_great_britain", new[] { UtcOffset.Utc } );
            // The national prefix here is "9", not "0", so no code should assume a fixed prefix
            // digit.
            Spain = new CountryInfo("Spain", "ES", 24, "34", "9", "es", "es", "fenladex_country_spain", new[] { UtcOffset.UtcPlus0100 } );
            // Order 1 puts this entry first in an ascending sort on Order. The display name is
            // "Netherlands" while the field is TheNetherlands, so lookups by display name must use
            // Name.
            TheNetherlands = new CountryInfo("Netherlands", "NL", 18, "31", "0", "nl", "nl", "fenladex_country_the_netherlands", new[] { UtcOffset.UtcPlus0100 }, 1 );
            // IbanLength is null, and the dialing prefix is an empty string rather than null, so a
            // null-only test would treat this entry as having a prefix. Six offsets run from
            // UtcMin1000 to UtcMin0500, and none is marked as primary.
            UnitedStatesofAmerica = new CountryInfo("United States of America", "US", null, "1", "", "us", "en", "fenladex_country_united_states_of_america", new[] { UtcOffset.UtcMin1000, UtcOffset.UtcMin0900, UtcOffset.UtcMin0800, UtcOffset.UtcMin0700, UtcOffset.UtcMin0600, UtcOffset.UtcMin0500 } );
            // AF is one of the four codes for which HasIccWarrant returns true.
            Afghanistan = new CountryInfo("Afghanistan", "AF", null, "93", "0", "af", "af", "fenladex_country_afghanistan", new[] { UtcOffset.UtcPlus0430 } );
            // The calling code "358 18" contains a space and starts with Finland's "358". Code
            // that matches numbers by calling-code prefix must strip the space and prefer the
            // longer match.
            Aland = new CountryInfo("Aland", "AX", null, "358 18", null, "ax", "sv", "fenladex_country_aland", new[] { UtcOffset.UtcPlus0200 } );
            Algeria = new CountryInfo("Algeria", "DZ", null, "213", "0", "dz", "ar", "fenladex_country_algeria", new[] { UtcOffset.UtcPlus0100 } );
            // Like the US and Canada, this entry's calling code starts with 1, so calling code
            // alone does not identify one country.
            AmericanSamoa = new CountryInfo("American Samoa", "AS", null, "1684", "1", "as", "en", "fenladex_country_american_samoa", new[] { UtcOffset.UtcMin1100 } );
            // Andorra has an IBAN length of 24 but is only in ServiceAreaCountries, not in the EU
            // or SEPA lists. A non-null IbanLength therefore does not imply SEPA membership.
            Andorra = new CountryInfo("Andorra", "AD", 24, "376", null, "ad", "ca", "fenladex_country_andorra", new[] { UtcOffset.UtcPlus0100 } );
            Angola = new CountryInfo("Angola", "AO", null, "244", "0", "ao", "pt", "fenladex_country_angola", new[] { UtcOffset.UtcPlus0100 } );
            Anguilla = new CountryInfo("Anguilla", "AI", null, "1264", "1", "ai", "es", "fenladex_country_anguilla", new[] { UtcOffset.UtcMin0400 } );
            AntiguaAndBarbuda = new CountryInfo("Antigua and Barbuda", "AG", null, "1268", "1", "ag", "es", "fenladex_country_antigua", new[] { UtcOffset.UtcMin0400 } );
            Argentina = new CountryInfo("Argentina", "AR", null, "54", "0", "ar", "es", "fenladex_country_argentina", new[] { UtcOffset.UtcMin0300 } );
            Armenia = new CountryInfo("Armenia", "AM", null, "374", "0", "am", "hy", "fenladex_country_armenia", new[] { UtcOffset.UtcPlus0400 } );
            Aruba = new CountryInfo("Aruba", "AW", null, "297", null, "aw", "nl", "fenladex_country_aruba", new[] { UtcOffset.UtcMin0400 } );
            // Ascension uses ISO code AC and the Utc offset. It appears in none of the derived
            // lists, so only All and AllMapping contain it.
            Ascension = new CountryInfo("Ascension Island", "AC", null, "247", null, "ac", "en", "fenladex_country_ascension_island", new[] { UtcOffset.Utc } );
            // Four offsets, including the quarter-hour UtcPlus0845, show that offsets are not
            // whole hours. Nothing in this struct selects one of them as the default.
            Australia = new CountryInfo("Australia", "AU", null, "61", "0", "au", "en", "fenladex_country_australia", new[] { UtcOffset.UtcPlus0800, UtcOffset.UtcPlus0845, UtcOffset.UtcPlus0930, UtcOffset.UtcPlus1000 } );
            // This entry shares the domain "au" with Australia and the calling code "672" with
            // NorfolkIsland, which is why only IsoCode is indexed.
            AustralianAntarcticTerritory = new CountryInfo("Australian Antarctic Territory", "AQ", null, "672", "0", "au", "en", "fenladex_country_au_ant", new[] { UtcOffset.UtcPlus0500, UtcOffset.UtcPlus0700, UtcOffset.UtcPlus0800 } );
            // Austria is in all three hand-picked lists.
            Austria = new CountryInfo("Austria", "AT", 20, "43", "0", "at", "de", "fenladex_country_austria", new[] { UtcOffset.UtcPlus0100 } );
            // Azerbaijan has an IBAN length of 20 but is in none of the derived lists, so both
            // membership properties return false for it.
            Azerbaijan = new CountryInfo("Azerbaijan", "AZ", 20, "994", "0", "az", "az", "fenladex_country_azerbaijan", new[] { UtcOffset.UtcPlus0430 } );
            Bahamas_The = new CountryInfo("Bahamas, The", "BS", null, "1242", "1", "bs", "en", "fenladex_country_bahamas", new[] { UtcOffset.UtcMin0500 } );
            Bahrain = new CountryInfo("Bahrain", "BH", 22, "973", null, "bh", "ar", "fenladex_country_bahrain", new[] { UtcOffset.UtcPlus0300 } );
            Bangladesh = new CountryInfo("Bangladesh", "BD", null, "880", "0", "bd", "bn", "fenladex_country_bangladesh", new[] { UtcOffset.UtcPlus0600 } );
            Barbados = new CountryInfo("Barbados", "BB", null, "1246", "1", "bb", "en", "fenladex_country_barbados", new[] { UtcOffset.UtcMin0400 } );
            // The prefix "8" shows that the dialing prefix varies by country and is not always
            // "0".
            Belarus = new CountryInfo("Belarus", "BY", 28, "375", "8", "by", "be", "fenladex_country_belarus", new[] { UtcOffset.UtcPlus0300 } );
            Belize = new CountryInfo("Belize", "BZ", null, "501", null, "bz", "en", "fenladex_country_belize", new[] { UtcOffset.UtcMin0600 } );
            Benin = new CountryInfo("Benin", "BJ", null, "229", null, "bj", "fr", "fenladex_country_benin", new[] { UtcOffset.UtcPlus0100 } );
            Bermuda = new CountryInfo("Bermuda", "BM", null, "1441", "1", "bm", "en", "fenladex_country_bermuda", new[] { UtcOffset.UtcMin0400 } );
            Bhutan = new CountryInfo("Bhutan", "BT", null, "975", null, "bt", "dz", "fenladex_country_bhutan", new[] { UtcOffset.UtcPlus0600 } );
            Bolivia = new CountryInfo("Bolivia", "BO", null, "591", "0", "bo", "es", "fenladex_country_bolivia", new[] { UtcOffset.UtcMin0400 } );
            Bonaire_SaintEustatiusAndSaba = new CountryInfo("Bonaire, Saint Eustatius and Saba", "BQ", null, "5997", "0", "bq", "nl", "fenladex_country_bonaire", new[] { UtcOffset.UtcMin0400 } );
            // This entry is in the service area with IBAN length 20, but in neither the EU nor the
            // SEPA list.
            BosniaAndHerzegovina = new CountryInfo("Bosnia and Herzegovina", "BA", 20, "387", "0", "ba", "bs", "fenladex_country_bosnia", new[] { UtcOffset.UtcPlus0100 } );
            Botswana = new CountryInfo("Botswana", "BW", null, "267", null, "bw", "en", "fenladex_country_botswana", new[] { UtcOffset.UtcPlus0200 } );
            BouvetIsland = new CountryInfo("Bouvet Island", "BV", null, "47", null, "bv", "no", "fenladex_country_bouvet_island", new[] { UtcOffset.UtcPlus0200 } );
            // The offsets mix whole and half hours (UtcMin0330). IBAN length 29 is stored although
            // the country is in no membership list.
            Brazil = new CountryInfo("Brazil", "BR", 29, "55", "0", "br", "pt", "fenladex_country_brazil", new[] { UtcOffset.UtcMin0500, UtcOffset.UtcMin0400, UtcOffset.UtcMin0330, UtcOffset.UtcMin0200 } );
            BritishIndianOceanTerritory = new CountryInfo("British Indian Ocean Territory", "IO", null, "2", null, "io", "en", "fenladex_country_biot", new[] { UtcOffset.UtcPlus0600 } );
            // This entry writes its calling code as "1 284" with a space, while neighbouring
            // entries such as Anguilla write "1264" as one run of digits. Comparisons on calling
            // code need whitespace removed first.
            BritishVirginIslands = new CountryInfo("British Virgin Islands", "VG", 24, "1 284", "1", "vg", "en", "fenladex_country_br_virgin_isl", new[] { UtcOffset.UtcMin0400 } );
            Brunei = new CountryInfo("Brunei", "BN", null, "673", null, "bn", "ms", "fenladex_country_brunei", new[] { UtcOffset.UtcPlus0800 } );
            // Bulgaria is in all three lists, so both IsEuMember and IsSepaMember are true for it.
            Bulgaria = new CountryInfo("Bulgaria", "BG", 22, "359", "0", "bg", "bg", "fenladex_country_bulgaria", new[] { UtcOffset.UtcPlus0200 } );
            BurkinaFaso = new CountryInfo("Burkina Faso", "BF", null, "226", null, "bf", "fr", "fenladex_country_burkina_faso", new[] { UtcOffset.Utc } );
            Burundi = new CountryInfo("Burundi", "BI", null, "257", null, "bi", "fr", "fenladex_country_burundi", new[] { UtcOffset.UtcPlus0200 } );
            Cambodia = new CountryInfo("Cambodia", "KH", null, "855", "0", "kh", "km", "fenladex_country_cambodia", new[] { UtcOffset.UtcPlus0700 } );
            Cameroon = new CountryInfo("Cameroon", "CM", null, "237", null, "cm", "fr", "fenladex_country_cameroon", new[] { UtcOffset.UtcPlus0100 } );
            // Canada shares calling code "1" with the US. It sets prefix "1" where the US uses an
            // empty string.
            Canada = new CountryInfo("Canada", "CA", null, "1", "1", "ca", "en", "fenladex_country_canada", new[] { UtcOffset.UtcMin0800, UtcOffset.UtcMin0700, UtcOffset.UtcMin0600, UtcOffset.UtcMin0500, UtcOffset.UtcMin0400, UtcOffset.UtcMin0330 } );
            CapeVerde = new CountryInfo("Cape Verde", "CV", null, "238", null, "cv", "pt", "fenladex_country_cape_verde", new[] { UtcOffset.UtcMin0100 } );
            CaymanIslands = new CountryInfo("Cayman Islands", "KY", null, "1345", "1", "ky", "en", "fenladex_country_cayman_islands", new[] { UtcOffset.UtcMin0500 } );
            CentralAfricanRepublic = new CountryInfo("Central African Republic", "CF", null, "236", null, "cf", "sg", "fenladex_country_central_african_republic", new[] { UtcOffset.UtcPlus0100 } );
            Chad = new CountryInfo("Chad", "TD", null, "235", null, "td", "fr", "fenladex_country_chad", new[] { UtcOffset.UtcPlus0100 } );
            Chile = new CountryInfo("Chile", "CL", null, "56", "1", "cl", "es", "fenladex_country_chile", new[] { UtcOffset.UtcMin0600, UtcOffset.UtcMin0400, UtcOffset.UtcMin0300 } );
            ChinaRepublicOfTaiwan = new CountryInfo("China, Republic of (Taiwan)", "TW", null, "886", "0", "tw", "zh", "fenladex_country_china_republic_of_taiwan", new[] { UtcOffset.UtcPlus0800 } );
            ChristmasIsland = new CountryInfo("Christmas Island", "CX", null, "61", null, "cx", "en", "fenladex_country_christmas_island", new[] { UtcOffset.UtcPlus0700 } );
            // Cocos shares calling code "61" with Australia and ChristmasIsland.
            Cocos_Keeling_Islands = new CountryInfo("Cocos (Keeling) Islands", "CC", null, "61", "0", "cc", "en", "fenladex_country_cocos_keeling_islands", new[] { UtcOffset.UtcPlus0630 } );
            // This is the only prefix value holding several entries. Splitting on commas yields
            // 09, 07 and 05, matching the comma-separated form described for the parameter.
            Colombia = new CountryInfo("Colombia", "CO", null, "57", "09,07,05", "co", "es", "fenladex_country_colombia", new[] { UtcOffset.UtcMin0500 } );
            Comoros = new CountryInfo("Comoros", "KM", null, "269", null, "km", "co", "fenladex_country_comoros", new[] { UtcOffset.UtcPlus0300 } );
            Congo_CongoBrazzaville = new CountryInfo("Congo (Congo-Brazzaville)", "CG", null, "242", null, "cg", "fr", "fenladex_country_congo_congo_brazzaville", new[] { UtcOffset.UtcPlus0100 } );
            Congo_CongoKinshasa = new CountryInfo("Congo (Congo-Kinshasa)", "CD", null, "243", null, "cd", "fr", "fenladex_country_congo_congo_kinshasa", new[] { UtcOffset.UtcPlus0100 } );
            CookIslands = new CountryInfo("Cook Islands", "CK", null, "682", null, "ck", "en", "fenladex_country_cook_islands", new[] { UtcOffset.UtcMin1000 } );
            CostaRica = new CountryInfo("Costa Rica", "CR", 21, "506", null, "cr", "es", "fenladex_country_costa_rica", new[] { UtcOffset.UtcMin0600 } );
            Croatia = new CountryInfo("Croatia", "HR", 21, "385", "0", "hr", "hr", "fenladex_country_croatia", new[] { UtcOffset.UtcPlus0100 } );
            Cuba = new CountryInfo("Cuba", "CU", null, "53", "0", "cu", "es", "fenladex_country_cuba", new[] { UtcOffset.UtcMin0500 } );
            Curacao = new CountryInfo("Curacao", "CW", null, "5999", "0", "cw", "nl", "fenladex_country_curacao", new[] { UtcOffset.UtcMin0400 } );
            Cyprus = new CountryInfo("Cyprus", "CY", 28, "357", null, "cy", "el", "fenladex_country_cyprus", new[] { UtcOffset.UtcPlus0200 } );
            CzechRepublic = new CountryInfo("Czech Republic", "CZ", 24, "420", null, "cz", "cs", "fenladex_country_czech_republic", new[] { UtcOffset.UtcPlus0100 } );
            // The assignment order in this block has no effect on All, which is filled from
            // reflection afterwards. Listing this entry after CzechRepublic changes nothing there.
            CoteDIvoire_IvoryCoast = new CountryInfo("Côte d'Ivoire (Ivory Coast)", "CI", null, "225", null, "ci", "fr", "fenladex_country_c_te_d_ivoire_ivory_coast", new[] { UtcOffset.Utc } );
            // A null dialing prefix is stored as given. Denmark is still in all three lists,
            // because membership comes only from the arrays below.
            Denmark = new CountryInfo("Denmark", "DK", 18, "45", null, "dk", "da", "fenladex_country_denmark", new[] { UtcOffset.UtcPlus0100 } );
            Djibouti = new CountryInfo("Djibouti", "DJ", null, "253", null, "dj", "fr", "fenladex_country_djibouti", new[] { UtcOffset.UtcPlus0300 } );
            Dominica = new CountryInfo("Dominica", "DM", null, "1767", "1", "dm", "en", "fenladex_country_dominica", new[] { UtcOffset.UtcMin0400 } );
            DominicanRepublic = new CountryInfo("Dominican Republic", "DO", 28, "1809", "1", "do", "es", "fenladex_country_dominican_republic", new[] { UtcOffset.UtcMin0400 } );
            Ecuador = new CountryInfo("Ecuador", "EC", null, "593", "0", "ec", "es", "fenladex_country_ecuador", new[] { UtcOffset.UtcMin0600, UtcOffset.UtcMin0500 } );
            Egypt = new CountryInfo("Egypt", "EG", 29, "20", "0", "eg", "ar", "fenladex_country_egypt", new[] { UtcOffset.UtcPlus0200 } );
            ElSalvador = new CountryInfo("El Salvador", "SV", 28, "503", null, "sv", "es", "fenladex_country_el_salvador", new[] { UtcOffset.UtcMin0600 } );
            EquatorialGuinea = new CountryInfo("Equatorial Guinea", "GQ", null, "240", null, "gq", "es", "fenladex_country_equatorial_guinea", new[] { UtcOffset.UtcPlus0100 } );
            Eritrea = new CountryInfo("Eritrea", "ER", null, "291", "0", "er", "ti", "fenladex_country_eritrea", new[] { UtcOffset.UtcPlus0300 } );
            Estonia = new CountryInfo("Estonia", "EE", 20, "372", null, "ee", "et", "fenladex_country_estonia", new[] { UtcOffset.UtcPlus0200 } );
            Eswatini = new CountryInfo("Eswatini", "SZ", null, "268", null, "sz", "en", "fenladex_country_eswatini", new[] { UtcOffset.UtcPlus0200 } );
            Ethiopia = new CountryInfo("Ethiopia", "ET", null, "251", "0", "et", "am", "fenladex_country_ethiopia", new[] { UtcOffset.UtcPlus0300 } );
            FalklandIslandsIslasMalvinas = new CountryInfo("Falkland Islands (Islas Malvinas)", "FK", null, "500", null, "fk", "en", "fenladex_country_falkland_islands_islas_malvinas", new[] { UtcOffset.UtcMin0300 } );
            FaroeIslands = new CountryInfo("Faroe Islands", "FO", 18, "298", null, "fo", "fo", "fenladex_country_faroe_islands", new[] { UtcOffset.Utc } );
            Fiji = new CountryInfo("Fiji", "FJ", null, "679", null, "fj", "en", "fenladex_country_fiji", new[] { UtcOffset.UtcPlus1200 } );
            // Finland's calling code "358" is a prefix of Aland's "358 18", so matching dialled
            // numbers by prefix alone would pick the shorter code.
            Finland = new CountryInfo("Finland", "FI", 18, "358", "0", "fi", "fi", "fenladex_country_finland", new[] { UtcOffset.UtcPlus0200 } );
            FrenchGuiana = new CountryInfo("French Guiana", "GF", null, "594", null, "gf", "fr", "fenladex_country_french_guiana", new[] { UtcOffset.UtcMin0300 } );
            FrenchPolynesia = new CountryInfo("French Polynesia", "PF", null, "689", null, "pf", "fr", "fenladex_country_french_polynesia", new[] { UtcOffset.UtcMin1000, UtcOffset.UtcMin0930, UtcOffset.UtcMin0900 } );
            // The calling code "590" is shared with Guadeloupe and SaintBarthelemy.
            FrenchSouthernAndAntarcticLands = new CountryInfo("French Southern and Antarctic Lands", "TF", null, "590", null, "tf", "fr", "fenladex_country_french_southern_and_antarctic_lands", new[] { UtcOffset.UtcPlus0500 } );
            Gabon = new CountryInfo("Gabon", "GA", null, "241", null, "ga", "fr", "fenladex_country_gabon", new[] { UtcOffset.UtcPlus0100 } );
            Gambia = new CountryInfo("Gambia, The", "GM", null, "220", null, "gm", "en", "fenladex_country_gambia_the", new[] { UtcOffset.Utc } );
            Georgia = new CountryInfo("Georgia", "GE", 22, "995", "0", "ge", "ka", "fenladex_country_georgia", new[] { UtcOffset.UtcPlus0400 } );
            Ghana = new CountryInfo("Ghana", "GH", null, "233", "0", "gh", "en", "fenladex_country_ghana", new[] { UtcOffset.Utc } );
            // Gibraltar has IBAN length 23 and is in the service area, but not in the EU or SEPA
            // lists.
            Gibraltar = new CountryInfo("Gibraltar", "GI", 23, "350", null, "gi", "en", "fenladex_country_gibraltar", new[] { UtcOffset.UtcPlus0100 } );
            Greece = new CountryInfo("Greece", "GR", 27, "30", "0", "gr", "el", "fenladex_country_greece", new[] { UtcOffset.UtcPlus0200 } );
            // Greenland has four offsets ending with Utc. The array order here runs from the most
            // negative offset upward.
            Greenland = new CountryInfo("Greenland", "GL", 18, "299", null, "gl", "kl", "fenladex_country_greenland", new[] { UtcOffset.UtcMin0400, UtcOffset.UtcMin0300, UtcOffset.UtcMin0100, UtcOffset.Utc } );
            Grenada = new CountryInfo("Grenada", "GD", null, "1473", "1", "gd", "en", "fenladex_country_grenada", new[] { UtcOffset.UtcMin0400 } );
            Guadeloupe = new CountryInfo("Guadeloupe", "GP", null, "590", null, "gp", "fr", "fenladex_country_guadeloupe", new[] { UtcOffset.UtcMin0400 } );
            Guam = new CountryInfo("Guam", "GU", null, "1671", "1", "gu", "en", "fenladex_country_guam", new[] { UtcOffset.UtcPlus1000 } );
            Guatemala = new CountryInfo("Guatemala", "GT", 28, "502", null, "gt", "es", "fenladex_country_guatemala", new[] { UtcOffset.UtcMin0600 } );
            // The six-digit calling code "441481" begins with Great Britain's "44", so a prefix
            // match on "44" would also select GreatBritain, IsleOfMan and Jersey.
            Guernsey = new CountryInfo("Guernsey", "GG", null, "441481", null, "gg", "en", "fenladex_country_guernsey", new[] { UtcOffset.Utc } );
            Guinea = new CountryInfo("Guinea", "GN", null, "224", null, "gn", "fr", "fenladex_country_guinea", new[] { UtcOffset.Utc } );
            GuineaBissau = new CountryInfo("Guinea-Bissau", "GW", null, "245", null, "gw", "pt", "fenladex_country_guinea_bissau", new[] { UtcOffset.Utc } );
            Guyana = new CountryInfo("Guyana", "GY", null, "592", null, "gy", "en", "fenladex_country_guyana", new[] { UtcOffset.UtcMin0400 } );
            Haiti = new CountryInfo("Haiti", "HT", null, "509", null, "ht", "fr", "fenladex_country_haiti", new[] { UtcOffset.UtcMin0500 } );
            // The calling code and the dialing prefix are both null. The constructor accepts this
            // because it checks only name and ISO code, and the entry is still listed in
            // ServiceAreaCountries.
            HeardIslandsAndMcdonaldIslands = new CountryInfo("Heard Islands and McDonald Islands", "HM", null, null, null, "hm", "en", "fenladex_country_heard_islands_and_mcdonald_islands", new[] { UtcOffset.UtcPlus0500 } );
            Honduras = new CountryInfo("Honduras", "HN", null, "504", null, "hn", "es", "fenladex_country_honduras", new[] { UtcOffset.UtcMin0600 } );
            HongKong = new CountryInfo("Hong Kong", "HK", null, "852", null, "hk", "zh", "fenladex_country_hong_kong", new[] { UtcOffset.UtcPlus0800 } );
            // The prefix "06" is two digits. Hungary is in the EU and SEPA lists but not in
            // ServiceAreaCountries.
            Hungary = new CountryInfo("Hungary", "HU", 28, "36", "06", "hu", "hu", "fenladex_country_hungary", new[] { UtcOffset.UtcPlus0100 } );
            // Iceland is in SEPA and the service area but not the EU list, so IsSepaMember is true
            // and IsEuMember is false.
            Iceland = new CountryInfo("Iceland", "IS", 26, "354", null, "is", "is", "fenladex_country_iceland", new[] { UtcOffset.Utc } );
            India = new CountryInfo("India", "IN", null, "91", "0", "in", "en", "fenladex_country_india", new[] { UtcOffset.UtcPlus0530 } );
            Indonesia = new CountryInfo("Indonesia", "ID", null, "62", "0", "id", "id", "fenladex_country_indonesia", new[] { UtcOffset.UtcPlus0700, UtcOffset.UtcPlus0800, UtcOffset.UtcPlus0900 } );
            Iran = new CountryInfo("Iran", "IR", null, "98", "0", "ir", "fa", "fenladex_country_iran", new[] { UtcOffset.UtcPlus0330 } );
            Iraq = new CountryInfo("Iraq", "IQ", 23, "964", "0", "iq", "ar", "fenladex_country_iraq", new[] { UtcOffset.UtcPlus0300 } );
            Ireland = new CountryInfo("Ireland", "IE", 22, "353", "0", "ie", "en", "fenladex_country_ireland", new[] { UtcOffset.Utc } );
            // The Isle of Man shares calling code "44" with Great Britain. It is listed in
            // EuCountries, so IsCountryEuMember with "IM" returns true, while IsCountrySepaMember
            // with "IM" returns false.
            IsleOfMan = new CountryInfo("Isle of Man", "IM", null, "44", null, "im", "en", "fenladex_country_isle_of_man", new[] { UtcOffset.Utc } );
            // IL is one of the four codes matched by HasIccWarrant.
            Israel = new CountryInfo("Israel", "IL", 23, "972", "0", "il", "he", "fenladex_country_israel", new[] { UtcOffset.UtcPlus0200 } );
            Italy = new CountryInfo("Italy", "IT", 27, "39", null, "it", "it", "fenladex_country_italy", new[] { UtcOffset.UtcPlus0100 } );
            Jamaica = new CountryInfo("Jamaica", "JM", null, "1876", "1", "jm", "en", "fenladex_country_jamaica", new[] { UtcOffset.UtcMin0500 } );
            Japan = new CountryInfo("Japan", "JP", null, "81", "0", "jp", "ja", "fenladex_country_japan", new[] { UtcOffset.UtcPlus0900 } );
            Jersey = new CountryInfo("Jersey", "JE", null, "44", null, "je", "en", "fenladex_country_jersey", new[] { UtcOffset.Utc } );
            Jordan = new CountryInfo("Jordan", "JO", 30, "962", "0", "jo", "ar", "fenladex_country_jordan", new[] { UtcOffset.UtcPlus0300 } );
            // Kazakhstan shares calling code "7" with Russia, so calling code cannot tell the two
            // apart.
            Kazakhstan = new CountryInfo("Kazakhstan", "KZ", 20, "7", "8", "kz", "kk", "fenladex_country_kazakhstan", new[] { UtcOffset.UtcPlus0500, UtcOffset.UtcPlus0600 } );
            Kenya = new CountryInfo("Kenya", "KE", null, "254", "0", "ke", "sw", "fenladex_country_kenya", new[] { UtcOffset.UtcPlus0300 } );
            Kiribati = new CountryInfo("Kiribati", "KI", null, "686", null, "ki", "en", "fenladex_country_kiribati", new[] { UtcOffset.UtcPlus1200, UtcOffset.UtcPlus1300, UtcOffset.UtcPlus1400 } );
            // ISO code XK is accepted like any other non-empty code. The top-level domain is null.
            Kosovo = new CountryInfo("Kosovo", "XK", 20, "383", "0", null, "sq", "fenladex_country_kosovo", new[] { UtcOffset.UtcPlus0100 } );
            NorthKorea = new CountryInfo("Korea, North", "KP", null, "850", "0", "kp", "ko", "fenladex_country_korea_north", new[] { UtcOffset.UtcPlus0900 } );
            SouthKorea = new CountryInfo("Korea, South", "KR", null, "82", "0", "kr", "ko", "fenladex_country_korea_south", new[] { UtcOffset.UtcPlus0900 } );
            Kuwait = new CountryInfo("Kuwait", "KW", 30, "965", null, "kw", "ar", "fenladex_country_kuwait", new[] { UtcOffset.UtcPlus0300 } );
            Kyrgyzstan = new CountryInfo("Kyrgyzstan", "KG", null, "996", "0", "kg", "ky", "fenladex_country_kyrgyzstan", new[] { UtcOffset.UtcPlus0600 } );
            Laos = new CountryInfo("Laos", "LA", null, "856", null, "la", "lo", "fenladex_country_laos", new[] { UtcOffset.UtcPlus0700 } );
            Latvia = new CountryInfo("Latvia", "LV", 21, "371", null, "lv", "lv", "fenladex_country_latvia", new[] { UtcOffset.UtcPlus0200 } );
            Lebanon = new CountryInfo("Lebanon", "LB", 28, "961", "0", "lb", "ar", "fenladex_country_lebanon", new[] { UtcOffset.UtcPlus0200 } );
            Lesotho = new CountryInfo("Lesotho", "LS", null, "266", null, "ls", "en", "fenladex_country_lesotho", new[] { UtcOffset.UtcPlus0200 } );
            Liberia = new CountryInfo("Liberia", "LR", null, "231", null, "lr", "en", "fenladex_country_liberia", new[] { UtcOffset.Utc } );
            Libya = new CountryInfo("Libya", "LY", 25, "218", "0", "ly", "ar", "fenladex_country_libya", new[] { UtcOffset.UtcPlus0200 } );
            // Liechtenstein is in SEPA and the service area but not the EU list.
            Liechtenstein = new CountryInfo("Liechtenstein", "LI", 21, "423", null, "li", "de", "fenladex_country_liechtenstein", new[] { UtcOffset.UtcPlus0100 } );
            Lithuania = new CountryInfo("Lithuania", "LT", 20, "370", "0", "lt", "lt", "fenladex_country_lithuania", new[] { UtcOffset.UtcPlus0200 } );
            Luxembourg = new CountryInfo("Luxembourg", "LU", 20, "352", null, "lu", "lb", "fenladex_country_luxembourg", new[] { UtcOffset.UtcPlus0100 } );
            Macau = new CountryInfo("Macau", "MO", null, "853", null, "mo", "zh", "fenladex_country_macau", new[] { UtcOffset.UtcPlus0800 } );
            Macedonia = new CountryInfo("Macedonia", "MK", 19, "389", null, "mk", "mk", "fenladex_country_macedonia", new[] { UtcOffset.UtcPlus0100 } );
            Madagascar = new CountryInfo("Madagascar", "MG", null, "261", null, "mg", "mg", "fenladex_country_madagascar", new[] { UtcOffset.UtcPlus0300 } );
            Malawi = new CountryInfo("Malawi", "MW", null, "265", null, "mw", "en", "fenladex_country_malawi", new[] { UtcOffset.UtcPlus0200 } );
            Malaysia = new CountryInfo("Malaysia", "MY", null, "60", "0", "my", "ms", "fenladex_country_malaysia", new[] { UtcOffset.UtcPlus0800 } );
            Maldives = new CountryInfo("Maldives", "MV", null, "960", null, "mv", "en", "fenladex_country_maldives", new[] { UtcOffset.UtcPlus0500 } );
            Mali = new CountryInfo("Mali", "ML", null, "223", null, "ml", "fr", "fenladex_country_mali", new[] { UtcOffset.Utc } );
            // Malta's IBAN length of 31 is one below the largest value stored, 32 for Saint Lucia.
            Malta = new CountryInfo("Malta", "MT", 31, "356", null, "mt", "mt", "fenladex_country_malta", new[] { UtcOffset.UtcPlus0100 } );
            MarshallIslands = new CountryInfo("Marshall Islands", "MH", null, "692", "1", "mh", "mh", "fenladex_country_marshall_islands", new[] { UtcOffset.UtcPlus1200 } );
            Martinique = new CountryInfo("Martinique", "MQ", null, "596", null, "mq", "fr", "fenladex_country_martinique", new[] { UtcOffset.UtcMin0400 } );
            Mauritania = new CountryInfo("Mauritania", "MR", 27, "222", null, "mr", "ar", "fenladex_country_mauritania", new[] { UtcOffset.Utc } );
            Mauritius = new CountryInfo("Mauritius", "MU", 30, "230", null, "mu", "fr", "fenladex_country_mauritius", new[] { UtcOffset.UtcPlus0400 } );
            Mayotte = new CountryInfo("Mayotte", "YT", null, "262", null, "yt", "fr", "fenladex_country_mayotte", new[] { UtcOffset.UtcPlus0300 } );
            // The prefix "01" is two digits, so prefixes must be compared as strings, not numbers.
            Mexico = new CountryInfo("Mexico", "MX", null, "52", "01", "mx", "es", "fenladex_country_mexico", new[] { UtcOffset.UtcMin0800, UtcOffset.UtcMin0700, UtcOffset.UtcMin0600, UtcOffset.UtcMin0500 } );
            Micronesia = new CountryInfo("Micronesia", "FM", null, "691", "1", "fm", "en", "fenladex_country_micronesia", new[] { UtcOffset.UtcPlus1000, UtcOffset.UtcPlus1100 } );
            Moldova = new CountryInfo("Moldova", "MD", 24, "373", "0", "md", "ro", "fenladex_country_moldova", new[] { UtcOffset.UtcPlus0200 } );
            // Monaco is in all three hand-picked lists.
            Monaco = new CountryInfo("Monaco", "MC", 27, "377", null, "mc", "fr", "fenladex_country_monaco", new[] { UtcOffset.UtcPlus0100 } );
            Mongolia = new CountryInfo("Mongolia", "MN", null, "976", "0", "mn", "mn", "fenladex_country_mongolia", new[] { UtcOffset.UtcPlus0700, UtcOffset.UtcPlus0800 } );
            Montenegro = new CountryInfo("Montenegro", "ME", 22, "382", "0", "me", "sr", "fenladex_country_montenegro", new[] { UtcOffset.UtcPlus0100 } );
            Montserrat = new CountryInfo("Montserrat", "MS", null, "1664", "1", "ms", "en", "fenladex_country_montserrat", new[] { UtcOffset.UtcMin0400 } );
            Morocco = new CountryInfo("Morocco", "MA", null, "212", "0", "ma", "ar", "fenladex_country_morocco", new[] { UtcOffset.UtcPlus0100 } );
            Mozambique = new CountryInfo("Mozambique", "MZ", null, "258", null, "mz", "pt", "fenladex_country_mozambique", new[] { UtcOffset.UtcPlus0200 } );
            Myanmar_Burma = new CountryInfo("Myanmar (Burma)", "MM", null, "95", "0", "mm", "my", "fenladex_country_myanmar_burma", new[] { UtcOffset.UtcPlus0630 } );
            Namibia = new CountryInfo("Namibia", "NA", null, "264", "0", "na", "en", "fenladex_country_namibia", new[] { UtcOffset.UtcPlus0200 } );
            Nauru = new CountryInfo("Nauru", "NR", null, "674", null, "nr", "na", "fenladex_country_nauru", new[] { UtcOffset.UtcPlus1200 } );
            // The offset UtcPlus0545 shows that some offsets are not whole or half hours.
            Nepal = new CountryInfo("Nepal", "NP", null, "977", "0", "np", "ne", "fenladex_country_nepal", new[] { UtcOffset.UtcPlus0545 } );
            // This entry shares domain "an" with SintMaarten, and its calling code "599" is a
            // prefix of Bonaire's "5997" and Curacao's "5999".
            NetherlandsAntilles = new CountryInfo("Netherlands Antilles", "AN", null, "599", "0", "an", "nl", "fenladex_country_netherlands_antilles", new[] { UtcOffset.UtcMin0400 } );
            NewCaledonia = new CountryInfo("New Caledonia", "NC", null, "687", null, "nc", "fr", "fenladex_country_new_caledonia", new[] { UtcOffset.UtcPlus1100 } );
            // This is the only entry whose offsets cross zero, running from UtcMin1100 to
            // UtcPlus1300.
            NewZealand = new CountryInfo("New Zealand", "NZ", null, "64", "0", "nz", "en", "fenladex_country_new_zealand", new[] { UtcOffset.UtcMin1100, UtcOffset.UtcMin1000, UtcOffset.UtcPlus1200, UtcOffset.UtcPlus1245, UtcOffset.UtcPlus1300 } );
            Nicaragua = new CountryInfo("Nicaragua", "NI", null, "505", null, "ni", "es", "fenladex_country_nicaragua", new[] { UtcOffset.UtcMin0600 } );
            Niger = new CountryInfo("Niger", "NE", null, "227", null, "ne", "fr", "fenladex_country_niger", new[] { UtcOffset.UtcPlus0100 } );
            Nigeria = new CountryInfo("Nigeria", "NG", null, "234", "0", "ng", "en", "fenladex_country_nigeria", new[] { UtcOffset.UtcPlus0100 } );
            Niue = new CountryInfo("Niue", "NU", null, "683", null, "nu", "en", "fenladex_country_niue", new[] { UtcOffset.UtcMin1100 } );
            NorfolkIsland = new CountryInfo("Norfolk Island", "NF", null, "672", "0", "nf", "en", "fenladex_country_norfolk_island", new[] { UtcOffset.UtcPlus1100 } );
            NorthernMarianaIslands = new CountryInfo("Northern Mariana Islands", "MP", null, "1670", "1", "mp", "en", "fenladex_country_northern_mariana_islands", new[] { UtcOffset.UtcPlus1000 } );
            // Norway's IBAN length of 15 is the smallest stored. It is in SEPA and the service
            // area but not the EU list.
            Norway = new CountryInfo("Norway", "NO", 15, "47", null, "no", "nb", "fenladex_country_norway", new[] { UtcOffset.UtcPlus0100 } );
            Oman = new CountryInfo("Oman", "OM", null, "968", null, "om", "ar", "fenladex_country_oman", new[] { UtcOffset.UtcPlus0400 } );
            Pakistan = new CountryInfo("Pakistan", "PK", 24, "92", "0", "pk", "ur", "fenladex_country_pakistan", new[] { UtcOffset.UtcPlus0500 } );
            Palau = new CountryInfo("Palau", "PW", null, "680", null, "pw", "en", "fenladex_country_palau", new[] { UtcOffset.UtcPlus0900 } );
            Palestine = new CountryInfo("Palestine", "PS", 29, "970", "0", "ps", "ar", "fenladex_country_palestine", new[] { UtcOffset.UtcPlus0200 } );
            Panama = new CountryInfo("Panama", "PA", null, "507", null, "pa", "es", "fenladex_country_panama", new[] { UtcOffset.UtcMin0500 } );
            PapuaNewGuinea = new CountryInfo("Papua New Guinea", "PG", null, "675", null, "pg", "fr", "fenladex_country_papua_new_guinea", new[] { UtcOffset.UtcPlus1000, UtcOffset.UtcPlus1100 } );
            Paraguay = new CountryInfo("Paraguay", "PY", null, "595", "0", "py", "es", "fenladex_country_paraguay", new[] { UtcOffset.UtcMin0400 } );
            PeoplesRepublicOfChina = new CountryInfo("People's Republic of China", "CN", null, "86", "0", "cn", "zh", "fenladex_country_people_s_republic_of_china", new[] { UtcOffset.UtcPlus0800 } );
            Peru = new CountryInfo("Peru", "PE", null, "51", "0", "pe", "es", "fenladex_country_peru", new[] { UtcOffset.UtcMin0500 } );
            Philippines = new CountryInfo("Philippines", "PH", null, "63", "0", "ph", "pl", "fenladex_country_philippines", new[] { UtcOffset.UtcPlus0800 } );
            PitcairnIslands = new CountryInfo("Pitcairn Islands", "PN", null, "870", null, "pn", "pi", "fenladex_country_pitcairn_islands", new[] { UtcOffset.UtcMin0800 } );
            Poland = new CountryInfo("Poland", "PL", 28, "48", "0", "pl", "pl", "fenladex_country_poland", new[] { UtcOffset.UtcPlus0100 } );
            // Portugal uses Utc as its only offset while most other EU entries use UtcPlus0100 or
            // UtcPlus0200.
            Portugal = new CountryInfo("Portugal", "PT", 25, "351", null, "pt", "pt", "fenladex_country_portugal", new[] { UtcOffset.Utc } );
            PuertoRico = new CountryInfo("Puerto Rico", "PR", null, "1787", "1", "pr", "es", "fenladex_country_puerto_rico", new[] { UtcOffset.UtcMin0400 } );
            Qatar = new CountryInfo("Qatar", "QA", 29, "974", null, "qa", "ar", "fenladex_country_qatar", new[] { UtcOffset.UtcPlus0300 } );
            // The domain stored here is "fr", the same as France, so matching on domain would
            // return two entries.
            Reunion = new CountryInfo("Reunion", "RE", null, "262", "0", "fr", "fr", "fenladex_country_reunion", new[] { UtcOffset.UtcPlus0400 } );
            // Romania is in the EU and SEPA lists but not in ServiceAreaCountries.
            Romania = new CountryInfo("Romania", "RO", 24, "40", "0", "ro", "ro", "fenladex_country_romania", new[] { UtcOffset.UtcPlus0200 } );
            // Russia lists eleven offsets, UtcPlus0200 to UtcPlus1200. RU is one of the codes
            // matched by HasIccWarrant.
            Russia = new CountryInfo("Russia", "RU", null, "7", "8", "ru", "ru", "fenladex_country_russia", new[] { UtcOffset.UtcPlus0200, UtcOffset.UtcPlus0300, UtcOffset.UtcPlus0400, UtcOffset.UtcPlus0500, UtcOffset.UtcPlus0600, UtcOffset.UtcPlus0700, UtcOffset.UtcPlus0800, UtcOffset.UtcPlus0900, UtcOffset.UtcPlus1000, UtcOffset.UtcPlus1100, UtcOffset.UtcPlus1200 } );
            Rwanda = new CountryInfo("Rwanda", "RW", null, "250", null, "rw", "rw", "fenladex_country_rwanda", new[] { UtcOffset.UtcPlus0200 } );
            SaintBarthelemy = new CountryInfo("Saint Barthélemy", "BL", null, "590", null, "bl", "en", "fenladex_country_saint_barth_lemy", new[] { UtcOffset.UtcMin0400 } );
            SaintHelena = new CountryInfo("Saint Helena", "SH", null, "290", null, "sh", "en", "fenladex_country_saint_helena", new[] { UtcOffset.Utc } );
            SaintKittsAndNevis = new CountryInfo("Saint Kitts and Nevis", "KN", null, "1869", "1", "kn", "en", "fenladex_country_saint_kitts_and_nevis", new[] { UtcOffset.UtcMin0400 } );
            // IBAN length 32 is the largest value stored and fits easily in the ushort field.
            SaintLucia = new CountryInfo("Saint Lucia", "LC", 32, "1758", "1", "lc", "en", "fenladex_country_saint_lucia", new[] { UtcOffset.UtcMin0400 } );
            SaintMartin = new CountryInfo("Saint Martin", "MF", null, "1599", null, "mf", "fr", "fenladex_country_saint_martin", new[] { UtcOffset.UtcMin0400 } );
            SaintPierreAndMiquelon = new CountryInfo("Saint Pierre and Miquelon", "PM", null, "508", null, "pm", "fr", "fenladex_country_saint_pierre_and_miquelon", new[] { UtcOffset.UtcMin0300 } );
            SaintVincentAndTheGrenadines = new CountryInfo("Saint Vincent and the Grenadines", "VC", null, "1784", "1", "vc", "en", "fenladex_country_saint_vincent_and_the_grenadines", new[] { UtcOffset.UtcMin0400 } );
            Samoa = new CountryInfo("Samoa", "WS", null, "685", null, "ws", "sm", "fenladex_country_samoa", new[] { UtcOffset.UtcPlus1300 } );
            // San Marino has IBAN length 27 but is in none of the derived lists.
            SanMarino = new CountryInfo("San Marino", "SM", 27, "378", null, "sm", "it", "fenladex_country_san_marino", new[] { UtcOffset.UtcPlus0100 } );
            SaoTomeAndPrincipe = new CountryInfo("Sao Tome and Principe", "ST", 25, "239", null, "st", "pt", "fenladex_country_sao_tome_and_principe", new[] { UtcOffset.Utc } );
            SaudiArabia = new CountryInfo("Saudi Arabia", "SA", 24, "966", "0", "sa", "ar", "fenladex_country_saudi_arabia", new[] { UtcOffset.UtcPlus0300 } );
            Senegal = new CountryInfo("Senegal", "SN", null, "221", null, "sn", "fr", "fenladex_country_senegal", new[] { UtcOffset.Utc } );
            Serbia = new CountryInfo("Serbia", "RS", 22, "381", "0", "rs", "sr", "fenladex_country_serbia", new[] { UtcOffset.UtcPlus0100 } );
            Seychelles = new CountryInfo("Seychelles", "SC", null, "248", null, "sc", "fr", "fenladex_country_seychelles", new[] { UtcOffset.UtcPlus0400 } );
            SierraLeone = new CountryInfo("Sierra Leone", "SL", null, "232", "0", "sl", "en", "fenladex_country_sierra_leone", new[] { UtcOffset.Utc } );
            Singapore = new CountryInfo("Singapore", "SG", null, "65", null, "sg", "en", "fenladex_country_singapore", new[] { UtcOffset.UtcPlus0800 } );
            SintMaarten = new CountryInfo("Sint Maarten", "SX", null, "1721", "1", "an", "nl", "fenladex_country_sint_maarten", new[] { UtcOffset.UtcMin0400 } );
            Slovakia = new CountryInfo("Slovakia", "SK", 24, "421", "0", "sk", "sk", "fenladex_country_slovakia", new[] { UtcOffset.UtcPlus0100 } );
            Slovenia = new CountryInfo("Slovenia", "SI", 19, "386", "0", "si", "sl", "fenladex_country_slovenia", new[] { UtcOffset.UtcPlus0100 } );
            SolomonIslands = new CountryInfo("Solomon Islands", "SB", null, "677", null, "sb", "en", "fenladex_country_solomon_islands", new[] { UtcOffset.UtcPlus1100 } );
            Somalia = new CountryInfo("Somalia", "SO", null, "252", null, "so", "so", "fenladex_country_somalia", new[] { UtcOffset.UtcPlus0300 } );
            SouthAfrica = new CountryInfo("South Africa", "ZA", null, "27", "0", "za", "af", "fenladex_country_south_africa", new[] { UtcOffset.UtcPlus0200 } );
            // South Georgia shares calling code "500" with FalklandIslandsIslasMalvinas.
            SouthGeorgiaAndSouthSandwichIslands = new CountryInfo("South Georgia and South Sandwich Islands", "GS", null, "500", "0", "gs", "en", "fenladex_country_south_georgia_and_south_sandwich_islands", new[] { UtcOffset.UtcMin0200 } );
            SouthSudan = new CountryInfo("South Sudan", "SS", null, "211", "0", "ss", "en", "fenladex_country_south_sudan", new[] { UtcOffset.UtcPlus0200 } );
            SriLanka = new CountryInfo("Sri Lanka", "LK", null, "94", "0", "lk", "si", "fenladex_country_sri_lanka", new[] { UtcOffset.UtcPlus0530 } );
            // SD is one of the four codes matched by HasIccWarrant.
            Sudan = new CountryInfo("Sudan", "SD", 18, "249", "0", "sd", "ar", "fenladex_country_sudan", new[] { UtcOffset.UtcPlus0200 } );
            Suriname = new CountryInfo("Suriname", "SR", null, "597", "0", "sr", "nl", "fenladex_country_suriname", new[] { UtcOffset.UtcMin0300 } );
            // The calling code "4779" begins with Norway's "47".
            Svalbard = new CountryInfo("Svalbard", "SJ", null, "4779", "0", "sj", "no", "fenladex_country_svalbard", new[] { UtcOffset.UtcPlus0200 } );
            Sweden = new CountryInfo("Sweden", "SE", 24, "46", "0", "se", "sv", "fenladex_country_sweden", new[] { UtcOffset.UtcPlus0100 } );
            // Switzerland is in SEPA and the service area but not the EU list.
            Switzerland = new CountryInfo("Switzerland", "CH", 21, "41", "0", "ch", "de", "fenladex_country_switzerland", new[] { UtcOffset.UtcPlus0100 } );
            Syria = new CountryInfo("Syria", "SY", null, "963", "0", "sy", "ar", "fenladex_country_syria", new[] { UtcOffset.UtcPlus0300 } );
            Tajikistan = new CountryInfo("Tajikistan", "TJ", null, "992", "8", "tj", "tg", "fenladex_country_tajikistan", new[] { UtcOffset.UtcPlus0500 } );
            Tanzania = new CountryInfo("Tanzania", "TZ", null, "255", "0", "tz", "sw", "fenladex_country_tanzania", new[] { UtcOffset.UtcPlus0300 } );
            Thailand = new CountryInfo("Thailand", "TH", null, "66", "0", "th", "th", "fenladex_country_thailand", new[] { UtcOffset.UtcPlus0700 } );
            TimorLesta_EastTimor = new CountryInfo("Timor-Lesta (East Timor)", "TL", null, "670", null, "tl", "pt", "fenladex_country_timor_lesta_east_timor", new[] { UtcOffset.UtcPlus0900 } );
            Togo = new CountryInfo("Togo", "TG", null, "228", null, "tg", "fr", "fenladex_country_togo", new[] { UtcOffset.Utc } );
            Tokelau = new CountryInfo("Tokelau", "TK", null, "690", null, "tk", "sm", "fenladex_country_tokelau", new[] { UtcOffset.UtcPlus1300 } );
            Tonga = new CountryInfo("Tonga", "TO", null, "676", null, "to", "en", "fenladex_country_tonga", new[] { UtcOffset.UtcPlus1300 } );
            TrinidadAndTobago = new CountryInfo("Trinidad and Tobago", "TT", null, "1868", "1", "tt", "en", "fenladex_country_trinidad_and_tobago", new[] { UtcOffset.UtcMin0400 } );
            // The ISO code TA and the domain "uk" differ. The domain matches GreatBritain's, so
            // the domain again fails to identify one entry.
            TristanDaCunha = new CountryInfo("Tristan da Cunha", "TA", null, "2908", null, "uk", "en", "fenladex_country_tristan_da_cunha", new[] { UtcOffset.Utc } );
            Tunisia = new CountryInfo("Tunisia", "TN", 24, "216", null, "tn", "ar", "fenladex_country_tunisia", new[] { UtcOffset.UtcPlus0100 } );
            Turkey = new CountryInfo("Turkey", "TR", 26, "90", "0", "tr", "tr", "fenladex_country_turkey", new[] { UtcOffset.UtcPlus0300 } );
            Turkmenistan = new CountryInfo("Turkmenistan", "TM", null, "993", "8", "tm", "tk", "fenladex_country_turkmenistan", new[] { UtcOffset.UtcPlus0500 } );
            TurksAndCaicosIslands = new CountryInfo("Turks and Caicos Islands", "TC", null, "1649", "1", "tc", "en", "fenladex_country_turks_and_caicos_islands", new[] { UtcOffset.UtcMin0500 } );
            Tuvalu = new CountryInfo("Tuvalu", "TV", null, "688", null, "tv", "en", "fenladex_country_tuvalu", new[] { UtcOffset.UtcPlus1200 } );
            Uganda = new CountryInfo("Uganda", "UG", null, "256", "0", "ug", "sw", "fenladex_country_uganda", new[] { UtcOffset.UtcPlus0300 } );
            Ukraine = new CountryInfo("Ukraine", "UA", 29, "380", "0", "ua", "uk", "fenladex_country_ukraine", new[] { UtcOffset.UtcPlus0200 } );
            UnitedArabEmirates = new CountryInfo("United Arab Emirates", "AE", 23, "971", "0", "ae", "ar", "fenladex_country_united_arab_emirates", new[] { UtcOffset.UtcPlus0400 } );
            Uruguay = new CountryInfo("Uruguay", "UY", null, "598", "0", "uy", "es", "fenladex_country_uruguay", new[] { UtcOffset.UtcMin0300 } );
            // The calling code starts with 1 but the prefix is null, unlike the other entries
            // whose calling code starts with 1 and whose prefix is "1".
            UsVirginIslands = new CountryInfo("US Virgin Islands", "VI", null, "1340", null, "vi", "en", "fenladex_country_us_virgin_islands", new[] { UtcOffset.UtcMin0400 } );
            Uzbekistan = new CountryInfo("Uzbekistan", "UZ", null, "998", "8", "uz", "uz", "fenladex_country_uzbekistan", new[] { UtcOffset.UtcPlus0500 } );
            Vanuatu = new CountryInfo("Vanuatu", "VU", null, "678", null, "vu", "bi", "fenladex_country_vanuatu", new[] { UtcOffset.UtcPlus1100 } );
            // Vatican City shares calling code "39" with Italy.
            VaticanCity = new CountryInfo("Vatican City", "VA", 22, "39", null, "va", "it", "fenladex_country_vatican_city", new[] { UtcOffset.UtcPlus0100 } );
            Venezuela = new CountryInfo("Venezuela", "VE", null, "58", "0", "ve", "es", "fenladex_country_venezuela", new[] { UtcOffset.UtcMin0400 } );
            Vietnam = new CountryInfo("Vietnam", "VN", null, "84", "0", "vn", "vi", "fenladex_country_vietnam", new[] { UtcOffset.UtcPlus0700 } );
            // The ISO code UM and a null top-level domain are both accepted, since only the ISO
            // code must be non-empty.
            WakeIsland = new CountryInfo("Wake Island", "UM", null, "1808", null, null, "en", "fenladex_country_wake_island", new[] { UtcOffset.UtcPlus1200 } );
            WallisAndFutuna = new CountryInfo("Wallis and Futuna", "WF", null, "681", null, "wf", "fr", "fenladex_country_wallis_and_futuna", new[] { UtcOffset.UtcPlus1200 } );
            // The calling code "2125288" is seven digits and begins with Morocco's "212". The
            // domain "ma" is also Morocco's.
            WesternSahara = new CountryInfo("Western Sahara", "EH", null, "2125288", null, "ma", "ar", "fenladex_country_western_sahara", new[] { UtcOffset.UtcPlus0100 } );
            Yemen = new CountryInfo("Yemen", "YE", null, "967", "0", "ye", "ar", "fenladex_country_yemen", new[] { UtcOffset.UtcPlus0300 } );
            Zambia = new CountryInfo("Zambia", "ZM", null, "260", "0", "zm", "en", "fenladex_country_zambia", new[] { UtcOffset.UtcPlus0200 } );
            // This is the last assignment, and it must stay before the reflection call below so
            // that this field holds a constructed value when All is filled.
            Zimbabwe = new CountryInfo("Zimbabwe", "ZW", null, "263", "0", "zw", "sn", "fenladex_country_zimbabwe", new[] { UtcOffset.UtcPlus0200 } );

            // Every public static field whose type is CountryInfo is gathered, including the eight
            // non-readonly fields. The All property and the mappings are properties, not public
            // fields, so they are excluded. GetValue boxes each struct and OfType unboxes it.
            // Reflection does not guarantee declaration order, so All's order must not be relied
            // on.
            All = typeof(CountryInfo).GetFields(BindingFlags.Public | BindingFlags.Static).Where(d => d.FieldType == typeof(CountryInfo)).Select(d => d.GetValue(null)).OfType<CountryInfo>().ToArray();

            // Keys are IsoCode values under the default ordinal, case-sensitive comparer.
            // ToDictionary throws on a duplicate key, so two fields with the same ISO code would
            // make type initialisation fail. For example, AllMapping["NL"] returns the Netherlands
            // entry, while AllMapping["nl"] throws KeyNotFoundException.
            AllMapping = All.ToDictionary(d => d.IsoCode, d => d);

            // The service area is this hand-written list alone, in the order written, and it is
            // unrelated to All's order. Each entry listed must already be assigned above, or its
            // default value's null IsoCode would break the mapping built next.
            ServiceAreaCountries = new[]
            {
                Andorra,
                Aland,
                Anguilla,
                Aruba,
                Australia,
                AustralianAntarcticTerritory,
                Austria,
                Belgium,
                Bonaire_SaintEustatiusAndSaba,
                BosniaAndHerzegovina,
                BouvetIsland,
                BritishIndianOceanTerritory,
                BritishVirginIslands,
                Bulgaria,
                Canada,
                CapeVerde,
                CaymanIslands,
                ChinaRepublicOfTaiwan,
                Cocos_Keeling_Islands,
                CookIslands,
                Croatia,
                Curacao,
                Cyprus,
                CzechRepublic,
                Denmark,
                Estonia,
                FalklandIslandsIslasMalvinas,
                FaroeIslands,
                Finland,
                France,
                Germany,
                Gibraltar,
                GreatBritain,
                Greece,
                Greenland,
                Guernsey,
                HeardIslandsAndMcdonaldIslands,
                Iceland,
                Ireland,
                IsleOfMan,
                Italy,
                Japan,
                Jersey,
                Latvia,
                Liechtenstein,
                Lithuania,
                Luxembourg,
                Malta,
                Martinique,
                Monaco,
                NewZealand,
                Niue,
                NorfolkIsland,
                NorthernMarianaIslands,
                Norway,
                Oman,
                Poland,
                Portugal,
                PuertoRico,
                Reunion,
                SaintBarthelemy,
                SaintHelena,
                SaintMartin,
                SaintPierreAndMiquelon,
                Singapore,
                SintMaarten,
                SouthGeorgiaAndSouthSandwichIslands,
                SouthKorea,
                Spain,
                Suriname,
                Svalbard,
                Sweden,
                Switzerland,
                TheNetherlands,
                Tokelau,
                TurksAndCaicosIslands,
                VaticanCity,
                Vietnam,
                WallisAndFutuna
            };

            // Listing a country twice in the array above would make ToDictionary throw, because
            // the key would repeat.
            ServiceAreaCountriesMapping = ServiceAreaCountries.ToDictionary(d => d.IsoCode, d => d);

            // EU membership as answered by IsEuMember and IsCountryEuMember is exactly these 29
            // entries, including IsleOfMan and Monaco. Adding or removing a country here is the
            // only way to change that answer.
            EuCountries = new[]
            {
                Austria,
                Belgium,
                Bulgaria,
                Cyprus,
                CzechRepublic,
                Germany,
                Denmark,
                Estonia,
                Spain,
                Finland,
                France,
                Greece,
                Croatia,
                Hungary,
                Ireland,
                IsleOfMan,
                Italy,
                Lithuania,
                Luxembourg,
                Latvia,
                Monaco,
                Malta,
                TheNetherlands,
                Poland,
                Portugal,
                Romania,
                Sweden,
                Slovenia,
                Slovakia
            };

            // Same ordinal ISO-code keying as AllMapping. A duplicate entry in EuCountries would
            // fail type initialisation here.
            EuMemberCountriesMapping = EuCountries.ToDictionary(d => d.IsoCode, d => d);

            // A.t. July 2019 UK still a member.
            SepaCountries = new[]
            {
                Belgium,
                Bulgaria,
                Croatia,
                Cyprus,
                Denmark,
                Germany,
                Estonia,
                Finland,
                France,
                Greece,
                Hungary,
                Ireland,
                Italy,
                Latvia,
                Lithuania,
                Luxembourg,
                Malta,
                TheNetherlands,
                Austria,
                Poland,
                Portugal,
                Romania,
                Slovenia,
                Slovakia,
                Spain,
                CzechRepublic,
                Sweden,
                Norway,
                Liechtenstein,
                Iceland,
                Switzerland,
                Monaco,
                GreatBritain
            };

            // SEPA membership is exactly the 33 entries above. GreatBritain is included, so
            // IsCountrySepaMember with "GB" returns true while IsCountryEuMember with "GB" returns
            // false.
            SepaCountriesMapping = SepaCountries.ToDictionary(d => d.IsoCode, d => d);
        }

        /// <summary>
        ///     The probably language code of the provided country if available.
        /// </summary>
        /// <param name="owner">     Owner of the execution. </param>
        /// <param name="executionOptions">     Object with all information about execution of the main process including event log.</param>
        /// <param name="isoCode">                      ISO code of the country to search for.</param>
        /// <param name="fallbackLanguageCode">         Fallback in case no language code is found.</param>
        public static string GetProbableLanguageCodeForCountry(GlobalState owner, ExecutionOptions executionOptions, string isoCode, string fallbackLanguageCode)
        {
            // An empty or null ISO code short-circuits to null and skips the scan. Otherwise All
            // is scanned linearly with ordinal equality rather than through AllMapping.
            // FirstOrDefault over strings yields null when nothing matches. For example, "BE"
            // yields "nl", while "be" matches nothing.
            var result = string.IsNullOrEmpty(isoCode)
                ? null
                : All
                    .Where(d => d.IsoCode == isoCode)
                    .Select(d => d.SingleLanguageCode)
                    .FirstOrDefault();

            // This fallback covers three cases: no ISO code, no matching country, and a matching
            // country whose language code is empty. For example, "XX" with fallback "en" gives
            // "en".
            if (string.IsNullOrEmpty(result))
                result = fallbackLanguageCode;

            // The result is null or empty only when no language code was found and the fallback
            // itself was null or empty.
            return result;
        }

        /// <summary>
        /// Returns Name, which the constructor guarantees is non-empty. A default(CountryInfo)
        /// bypasses the constructor, so its ToString returns null.
        /// </summary>
        public override string ToString()
        {
            // Display code that shows a CountryInfo directly gets the English Name, not the text
            // behind NameResourceKey.
            return Name;
        }

        /// <summary>
        ///     The country is EU member where VAT is applicable.
        /// </summary>
        /// <param name="owner">     Owner of the execution. </param>
        /// <param name="executionOptions">     Object with all information about execution of the main process including event log.</param>
        /// <param name="countryCode">               Country code to test.</param>
        public static bool IsCountryEuMember(GlobalState owner, ExecutionOptions executionOptions, [NotNullWhen(true)] string countryCode)
        {
            // Dictionary.ContainsKey throws on a null key, so this guard is needed. It also makes
            // an empty string false. NotNullWhen(true) tells the compiler that a true result means
            // countryCode was not null.
            if (string.IsNullOrEmpty(countryCode))
                return false;

            // This is a single hash lookup with case-sensitive keys. "DE" returns true, "de"
            // returns false and "CH" returns false.
            return EuMemberCountriesMapping.ContainsKey(countryCode);
        }

        /// <summary>
        ///     The country is EU member.
        /// </summary>
        public bool IsEuMember
        {
            // A default-constructed value has a null IsoCode, so this getter must guard before the
            // dictionary lookup.
            get
            {
                // Without this check, a default(CountryInfo) would make ContainsKey throw
                // ArgumentNullException instead of answering false.
                if (string.IsNullOrEmpty(IsoCode))
                    return false;

                // Only the ISO code is consulted, not the other fields. A separately constructed
                // value with IsoCode "FR" counts as an EU member even if every other field differs
                // from France's.
                return EuMemberCountriesMapping.ContainsKey(IsoCode);
            }
        }

        /// <summary>
        ///     The country is SEPA member where VAT is applicable.
        /// </summary>
        /// <param name="owner">     Owner of the execution. </param>
        /// <param name="executionOptions">     Object with all information about execution of the main process including event log.</param>
        /// <param name="countryCode">               Country code to test.</param>
        public static bool IsCountrySepaMember(GlobalState owner, ExecutionOptions executionOptions, [NotNullWhen(true)] string countryCode)
        {
            // This guard has the same purpose as in IsCountryEuMember: a null key would make
            // ContainsKey throw, and empty input simply answers false.
            if (string.IsNullOrEmpty(countryCode))
                return false;

            // Case-sensitive hash lookup. "CH" and "GB" return true because both are in
            // SepaCountries; "US" returns false.
            return SepaCountriesMapping.ContainsKey(countryCode);
        }

        /// <summary>
        ///     Is an ICC warrant applicable to the country.
        ///
        ///     Cf. https://vlex.nl/vakdocument/NL-KST-170316-14677-013931016-311220163E2513314 .
        /// </summary>
        /// <param name="owner">     Owner of the execution. </param>
        /// <param name="executionOptions">     Object with all information about execution of the main process including event log.</param>
        /// <param name="countryCode">               Country code to test.</param>
        public static bool HasIccWarrant(GlobalState owner, ExecutionOptions executionOptions, [NotNullWhen(true)] string countryCode)
        {
            // Null or empty input answers false before any comparison is made.
            if (string.IsNullOrEmpty(countryCode))
                return false;

            // The input is compared by ordinal string equality with the ISO codes of four
            // catalogue fields: AF, IL, SD and RU. "RU" returns true and "ru" returns false. The
            // codes are read from the fields at call time rather than written as literals.
            if (countryCode == Afghanistan.IsoCode ||
                countryCode == Israel.IsoCode ||
                countryCode == Sudan.IsoCode ||
                countryCode == Russia.IsoCode)
                return true;

            // Every other code, including every EU or SEPA code, answers false.
            return false;
        }

        /// <summary>
        ///     The country is SEPA member.
        /// </summary>
        public bool IsSepaMember
        {
            // The SEPA counterpart of IsEuMember, with the same null-IsoCode guard for default
            // values.
            get
            {
                // A default(CountryInfo) reaches this guard with a null IsoCode and gets false
                // instead of an exception.
                if (string.IsNullOrEmpty(IsoCode))
                    return false;

                // Membership comes from SepaCountriesMapping keys only. For example, Norway and
                // Switzerland answer true here while their IsEuMember answers false.
                return SepaCountriesMapping.ContainsKey(IsoCode);
            }
        }

    }
}
