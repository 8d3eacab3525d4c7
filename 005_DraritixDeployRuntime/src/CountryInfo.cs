/*
 * Builds a fixed, in-memory table of countries and territories, each with a display name, ISO
 * code, optional IBAN length, calling code, national prefix, top-level domain, one language code,
 * a resource key and an optional sort order. The static constructor creates every entry, gathers
 * all public static CountryInfo fields by reflection into All and an ISO-keyed dictionary, then
 * builds three hand-listed subsets (service area, EU, SEPA), each with its own ISO-keyed
 * dictionary. The lookup helpers answer language and membership questions against those shared
 * collections by exact, case-sensitive ISO code. Because the type is a struct, every collection
 * holds copies taken while the static constructor runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Host;
using Draritix.Producer.Sql.Oda;

namespace Draritix.Deploy.Runtime
{
    /// <summary>
    /// Value type carrying one country's reference data. Assignment copies it, so the entries in
    /// All, in the subset arrays and in the dictionaries are independent copies of the static
    /// fields. A default(CountryInfo) bypasses the constructor checks and has a null Name and
    /// IsoCode, which the membership properties below treat as not a member.
    /// </summary>
    public struct CountryInfo
    {
        /// <summary>
        /// Every public static field whose type is exactly CountryInfo, collected by reflection in
        /// the static constructor. Reflection does not promise declaration order, so the element
        /// order should not be relied on; code that needs a stable order has to sort, for example
        /// by Order or Name.
        /// </summary>
        public static CountryInfo[]                      All { get; }
        /// <summary>
        /// Same entries as All, keyed by IsoCode with the default string comparer, so the lookup is
        /// ordinal and case-sensitive: "DE" finds Germany while "de" finds nothing. Use TryGetValue
        /// or ContainsKey for codes that may be absent, since the indexer throws
        /// KeyNotFoundException on a missing key.
        /// </summary>
        public static Dictionary<string,  CountryInfo>   AllMapping { get; }
        /// <summary>
        /// ISO-keyed view of ServiceAreaCountries. Membership here is independent of the EU and
        /// SEPA sets: Hungary is in both of those but not in this one, and Japan is in this one but
        /// in neither of those.
        /// </summary>
        public static Dictionary<string, CountryInfo> ServiceAreaCountriesMapping { get; }
        /// <summary>
        /// Backs both IsCountryEuMember and the IsEuMember property, so the EuCountries list built
        /// in the static constructor decides both answers.
        /// </summary>
        public static Dictionary<string, CountryInfo> EuMemberCountriesMapping { get; }
        /// <summary>
        /// Backs both IsCountrySepaMember and the IsSepaMember property; it is built from
        /// SepaCountries in the static constructor.
        /// </summary>
        public static Dictionary<string, CountryInfo> SepaCountriesMapping { get; }
        /// <summary>
        /// Hand-listed subset, kept in the order written in the static constructor; that order only
        /// matters to code that iterates the array, not to lookups through the matching dictionary.
        /// </summary>
        public static CountryInfo[] ServiceAreaCountries { get; }
        /// <summary>
        /// The 27 entries listed in the static constructor; each of them is also listed in
        /// SepaCountries, so every EU member here is a SEPA member too.
        /// </summary>
        public static CountryInfo[] EuCountries { get; }
        /// <summary>
        /// The 27 EU entries plus Norway, Liechtenstein, Iceland, Switzerland, Monaco and
        /// GreatBritain, 33 in all.
        /// </summary>
        public static CountryInfo[] SepaCountries { get; }

        /// <summary>
        /// Display name; the constructor rejects null or empty values. ToString returns it, so
        /// string formatting and interpolation of a CountryInfo show this text.
        /// </summary>
        public string Name                        { get; }
        /// <summary>
        /// Expected IBAN length, or null where the table gives none (for example the United States
        /// or Canada). This type only carries the number; nothing here checks an IBAN against it.
        /// </summary>
        public ushort? IbanLength                 { get; }
        /// <summary>
        /// Key for a localized name, taken from the eighth constructor argument. The parameter is
        /// marked NotNull, but the constructor does not check it.
        /// </summary>
        public string NameResourceKey             { get; }


        /// <summary>
        /// Lower-case domain label as written in the table, or null (Wake Island). Values need not
        /// be unique: Australia and Australian Antarctic Territory both use "au". It also is not
        /// derived from IsoCode, since Great Britain has "GB" but "uk". So it cannot serve as a
        /// lookup key.
        /// </summary>
        [CanBeNull]
        public string TopLevelDomain { get; }

        /// <summary>
        /// One language code per entry, read by GetProbableLanguageCodeForCountry. When it is null
        /// or empty, that method returns the caller's fallback instead.
        /// </summary>
        [CanBeNull]
        public string SingleLanguageCode { get; }

        /// <summary>
        /// Key of every dictionary in this type. The constructor only checks that it is not null or
        /// empty. Every code in the table is two upper-case letters, and lookups compare it
        /// case-sensitively, so callers must pass the same form.
        /// </summary>
        public string IsoCode { get; }

        /// <summary>
        /// Free text with no format check. Most entries are plain digits such as "49", but the
        /// table also has embedded spaces ("358 18", "1 284") and null (Bouvet Island, Heard
        /// Islands). Several entries share a code, such as "1" for the United States and Canada.
        /// Code that builds phone numbers from it must handle spaces, null and sharing.
        /// </summary>
        [CanBeNull]
        public string CountryCallingCode { get; }

        /// <summary>
        /// Free text as well: null where the table gives none, empty for the United States, two
        /// digits such as "06" (Hungary) or "01" (Mexico), and a comma-separated list for Colombia
        /// ("09,07,05"). Code that strips it from a dialled number has to treat null and empty
        /// alike and may need to split on commas.
        /// </summary>
        [CanBeNull]
        public string NationalDialingPlanPrefix { get; }


        /// <summary>
        /// Optional sort position. In this table only TheNetherlands (1) and Belgium (2) set it,
        /// and every other entry leaves it null, so any sort by Order must decide where the nulls
        /// go.
        /// </summary>
        public int? Order { get; }

        /// <summary>
        /// These eight fields are assigned first and, unlike the fields below, are not readonly, so
        /// any code can reassign them. Because CountryInfo is a struct, such a reassignment changes
        /// only the field itself. All, AllMapping and the subset arrays and dictionaries keep the
        /// copies taken in the static constructor.
        /// </summary>
        public static CountryInfo Albania;
        public static CountryInfo TheNetherlands;
        public static CountryInfo Belgium;
        public static CountryInfo France;
        public static CountryInfo Germany;
        public static CountryInfo Spain;
        public static CountryInfo GreatBritain;
        public static CountryInfo UnitedStatesofAmerica;
        /// <summary>
        /// The remaining entries are readonly, so only the static constructor can assign them. Each
        /// must be assigned there before the collections are built. Otherwise it stays
        /// default(CountryInfo) with a null IsoCode, reflection still picks it up into All, and the
        /// ToDictionary call for AllMapping throws ArgumentNullException on its null key.
        /// </summary>
        public static readonly CountryInfo Afghanistan;
        public static readonly CountryInfo Aland;
        public static readonly CountryInfo Algeria;
        public static readonly CountryInfo AmericanSamoa;
        public static readonly CountryInfo Andorra;
        public static readonly CountryInfo Angola;
        public static readonly CountryInfo Anguilla;
        public static readonly CountryInfo AntiguaAndBarbuda;
        public static readonly CountryInfo Argentina;
        public static readonly CountryInfo Armenia;
        public static readonly CountryInfo Aruba;
        public static readonly CountryInfo Ascension;
        public static readonly CountryInfo Australia;
        public static readonly CountryInfo AustralianAntarcticTerritory;
        public static readonly CountryInfo Austria;
        public static readonly CountryInfo Azerbaijan;
        public static readonly CountryInfo Bahamas_The;
        public static readonly CountryInfo Bahrain;
        public static readonly CountryInfo Bangladesh;
        public static readonly CountryInfo Barbados;
        public static readonly CountryInfo Belarus;
        public static readonly CountryInfo Belize;
        public static readonly CountryInfo Benin;
        public static readonly CountryInfo Bermuda;
        public static readonly CountryInfo Bhutan;
        public static readonly CountryInfo Bolivia;
        public static readonly CountryInfo Bonaire_SaintEustatiusAndSaba;
        public static readonly CountryInfo BosniaAndHerzegovina;
        public static readonly CountryInfo Botswana;
        public static readonly CountryInfo BouvetIsland;
        public static readonly CountryInfo Brazil;
        public static readonly CountryInfo BritishIndianOceanTerritory;
        public static readonly CountryInfo BritishVirginIslands;
        public static readonly CountryInfo Brunei;
        public static readonly CountryInfo Bulgaria;
        public static readonly CountryInfo BurkinaFaso;
        public static readonly CountryInfo Burundi;
        public static readonly CountryInfo Cambodia;
        public static readonly CountryInfo Cameroon;
        public static readonly CountryInfo Canada;
        public static readonly CountryInfo CapeVerde;
        public static readonly CountryInfo CaymanIslands;
        public static readonly CountryInfo CentralAfricanRepublic;
        public static readonly CountryInfo Chad;
        public static readonly CountryInfo Chile;
        public static readonly CountryInfo PeoplesRepublicOfChina;
        public static readonly CountryInfo ChinaRepublicOfTaiwan;
        public static readonly CountryInfo ChristmasIsland;
        public static readonly CountryInfo Cocos_Keeling_Islands;
        public static readonly CountryInfo Colombia;
        public static readonly CountryInfo Comoros;
        public static readonly CountryInfo Congo_CongoBrazzaville;
        public static readonly CountryInfo Congo_CongoKinshasa;
        public static readonly CountryInfo CookIslands;
        public static readonly CountryInfo CostaRica;
        public static readonly CountryInfo CôteDIvoire_IvoryCoast;
        public static readonly CountryInfo Croatia;
        public static readonly CountryInfo Cuba;
        public static readonly CountryInfo Curacao;
        public static readonly CountryInfo Cyprus;
        public static readonly CountryInfo CzechRepublic;
        public static readonly CountryInfo Denmark;
        public static readonly CountryInfo Djibouti;
        public static readonly CountryInfo Dominica;
        public static readonly CountryInfo DominicanRepublic;
        public static readonly CountryInfo Ecuador;
        public static readonly CountryInfo Egypt;
        public static readonly CountryInfo ElSalvador;
        public static readonly CountryInfo EquatorialGuinea;
        public static readonly CountryInfo Eritrea;
        public static readonly CountryInfo Estonia;
        public static readonly CountryInfo Eswatini;
        public static readonly CountryInfo Ethiopia;
        public static readonly CountryInfo FalklandIslandsIslasMalvinas;
        public static readonly CountryInfo FaroeIslands;
        public static readonly CountryInfo Fiji;
        public static readonly CountryInfo Finland;
        public static readonly CountryInfo FrenchGuiana;
        public static readonly CountryInfo FrenchSouthernAndAntarcticLands;
        public static readonly CountryInfo Gabon;
        public static readonly CountryInfo Gambia;
        public static readonly CountryInfo Georgia;
        public static readonly CountryInfo Ghana;
        public static readonly CountryInfo Gibraltar;
        public static readonly CountryInfo Greece;
        public static readonly CountryInfo Greenland;
        public static readonly CountryInfo Grenada;
        public static readonly CountryInfo Guadeloupe;
        public static readonly CountryInfo Guam;
        public static readonly CountryInfo Guatemala;
        public static readonly CountryInfo Guernsey;
        public static readonly CountryInfo Guinea;
        public static readonly CountryInfo GuineaBissau;
        public static readonly CountryInfo Guyana;
        public static readonly CountryInfo Haiti;
        public static readonly CountryInfo HeardIslandsAndMcdonaldIslands;
        public static readonly CountryInfo Honduras;
        public static readonly CountryInfo HongKong;
        public static readonly CountryInfo Hungary;
        public static readonly CountryInfo Iceland;
        public static readonly CountryInfo India;
        public static readonly CountryInfo Indonesia;
        public static readonly CountryInfo Iran;
        public static readonly CountryInfo Iraq;
        public static readonly CountryInfo Ireland;
        public static readonly CountryInfo IsleOfMan;
        public static readonly CountryInfo Israel;
        public static readonly CountryInfo Italy;
        public static readonly CountryInfo Jamaica;
        public static readonly CountryInfo Japan;
        public static readonly CountryInfo Jersey;
        public static readonly CountryInfo Jordan;
        public static readonly CountryInfo Kazakhstan;
        public static readonly CountryInfo Kenya;
        public static readonly CountryInfo Kiribati;
        public static readonly CountryInfo NorthKorea;
        public static readonly CountryInfo SouthKorea;
        public static readonly CountryInfo Kuwait;
        public static readonly CountryInfo Kyrgyzstan;
        public static readonly CountryInfo Laos;
        public static readonly CountryInfo Latvia;
        public static readonly CountryInfo Lebanon;
        public static readonly CountryInfo Lesotho;
        public static readonly CountryInfo Liberia;
        public static readonly CountryInfo Libya;
        public static readonly CountryInfo Liechtenstein;
        public static readonly CountryInfo Lithuania;
        public static readonly CountryInfo Luxembourg;
        public static readonly CountryInfo Macau;
        public static readonly CountryInfo Macedonia;
        public static readonly CountryInfo Madagascar;
        public static readonly CountryInfo Malawi;
        public static readonly CountryInfo Malaysia;
        public static readonly CountryInfo Maldives;
        public static readonly CountryInfo Mali;
        public static readonly CountryInfo Malta;
        public static readonly CountryInfo MarshallIslands;
        public static readonly CountryInfo Martinique;
        public static readonly CountryInfo Mauritania;
        public static readonly CountryInfo Mauritius;
        public static readonly CountryInfo Mayotte;
        public static readonly CountryInfo Mexico;
        public static readonly CountryInfo Micronesia;
        public static readonly CountryInfo Moldova;
        public static readonly CountryInfo Monaco;
        public static readonly CountryInfo Mongolia;
        public static readonly CountryInfo Montenegro;
        public static readonly CountryInfo Montserrat;
        public static readonly CountryInfo Morocco;
        public static readonly CountryInfo Mozambique;
        public static readonly CountryInfo Myanmar_Burma;
        public static readonly CountryInfo Namibia;
        public static readonly CountryInfo Nauru;
        public static readonly CountryInfo Nepal;
        public static readonly CountryInfo NetherlandsAntilles;
        public static readonly CountryInfo NewCaledonia;
        public static readonly CountryInfo NewZealand;
        public static readonly CountryInfo Nicaragua;
        public static readonly CountryInfo Niger;
        public static readonly CountryInfo Nigeria;
        public static readonly CountryInfo Niue;
        public static readonly CountryInfo NorfolkIsland;
        public static readonly CountryInfo NorthernMarianaIslands;
        public static readonly CountryInfo Norway;
        public static readonly CountryInfo Oman;
        public static readonly CountryInfo Pakistan;
        public static readonly CountryInfo Palau;
        public static readonly CountryInfo Panama;
        public static readonly CountryInfo PapuaNewGuinea;
        public static readonly CountryInfo Paraguay;
        public static readonly CountryInfo Peru;
        public static readonly CountryInfo Philippines;
        public static readonly CountryInfo PitcairnIslands;
        public static readonly CountryInfo Poland;
        public static readonly CountryInfo Portugal;
        public static readonly CountryInfo PuertoRico;
        public static readonly CountryInfo Qatar;
        public static readonly CountryInfo Reunion;
        public static readonly CountryInfo Romania;
        public static readonly CountryInfo Russia;
        public static readonly CountryInfo Rwanda;
        public static readonly CountryInfo SaintBarthelemy;
        public static readonly CountryInfo SaintHelena;
        public static readonly CountryInfo SaintKittsAndNevis;
        public static readonly CountryInfo SaintLucia;
        public static readonly CountryInfo SaintMartin;
        public static readonly CountryInfo SaintPierreAndMiquelon;
        public static readonly CountryInfo SaintVincentAndTheGrenadines;
        public static readonly CountryInfo Samoa;
        public static readonly CountryInfo SanMarino;
        public static readonly CountryInfo SaoTomeAndPrincipe;
        public static readonly CountryInfo SaudiArabia;
        public static readonly CountryInfo Senegal;
        public static readonly CountryInfo Serbia;
        public static readonly CountryInfo Seychelles;
        public static readonly CountryInfo SierraLeone;
        public static readonly CountryInfo Singapore;
        public static readonly CountryInfo SintMaarten;
        public static readonly CountryInfo Slovakia;
        public static readonly CountryInfo Slovenia;
        public static readonly CountryInfo SolomonIslands;
        public static readonly CountryInfo Somalia;
        public static readonly CountryInfo SouthAfrica;
        public static readonly CountryInfo SouthGeorgiaAndSouthSandwichIslands;
        public static readonly CountryInfo SouthSudan;
        public static readonly CountryInfo SriLanka;
        public static readonly CountryInfo Sudan;
        public static readonly CountryInfo Suriname;
        public static readonly CountryInfo Svalbard;
        public static readonly CountryInfo Sweden;
        public static readonly CountryInfo Switzerland;
        public static readonly CountryInfo Syria;
        public static readonly CountryInfo Tajikistan;
        public static readonly CountryInfo Tanzania;
        public static readonly CountryInfo Thailand;
        public static readonly CountryInfo TimorLesta_EastTimor;
        public static readonly CountryInfo Togo;
        public static readonly CountryInfo Tokelau;
        public static readonly CountryInfo Tonga;
        public static readonly CountryInfo TrinidadAndTobago;
        public static readonly CountryInfo TristanDaCunha;
        public static readonly CountryInfo Tunisia;
        public static readonly CountryInfo Turkey;
        public static readonly CountryInfo Turkmenistan;
        public static readonly CountryInfo TurksAndCaicosIslands;
        public static readonly CountryInfo Tuvalu;
        public static readonly CountryInfo UsVirginIslands;
        public static readonly CountryInfo Uganda;
        public static readonly CountryInfo Ukraine;
        public static readonly CountryInfo UnitedArabEmirates;
        public static readonly CountryInfo Uruguay;
        public static readonly CountryInfo Uzbekistan;
        public static readonly CountryInfo Vanuatu;
        public static readonly CountryInfo VaticanCity;
        public static readonly CountryInfo Venezuela;
        public static readonly CountryInfo Vietnam;
        public static readonly CountryInfo WakeIsland;
        public static readonly CountryInfo WallisAndFutuna;
        public static readonly CountryInfo WesternSahara;
        public static readonly CountryInfo Yemen;
        public static readonly CountryInfo Zambia;
        public static readonly CountryInfo Zimbabwe;

        /// <summary>
        /// Runs once, before the first use of any static member or constructor of this type. It
        /// fills the table in three steps that must keep their order: construct every entry, gather
        /// All and AllMapping by reflection, then build the hand-listed subsets from the fields. An
        /// exception here, such as a DeployException for an empty name or a duplicate key in
        /// ToDictionary, surfaces as a TypeInitializationException and leaves the type unusable for
        /// the rest of the run.
        /// </summary>
        static CountryInfo()
        {
            // The leading arguments are named but stay in parameter order, followed by a
            // positional resource key. C# accepts positional arguments after named ones only while
            // every named argument sits in its own position, so reordering the named arguments in
            // this call would stop it from compiling.
            Albania = new CountryInfo(name : "Albania", isoCode : "AL", ibanLength : 28, countryCallingCode : "355", nationalDialingPlanPrefix : "0", topLevelDomain : "al", singleLanguageCode : "sq", "fenladex_msi_country_albania");
            // The trailing order: 2 sets Belgium's Order. It ranks directly after TheNetherlands'
            // 1, and these two are the only non-null Order values in the table.
            Belgium = new CountryInfo("Belgium", "BE", ibanLength: 16, countryCallingCode: "32" , nationalDialingPlanPrefix : "0", topLevelDomain : "be", singleLanguageCode : "nl", "fenladex_msi_country_belgium"                           , order:2);
            France = new CountryInfo("France", "FR", ibanLength: 27, countryCallingCode: "33", nationalDialingPlanPrefix : "0", topLevelDomain : "fr", singleLanguageCode : "fr", "fenladex_msi_country_france");
            Germany = new CountryInfo("Germany", "DE", ibanLength: 22, countryCallingCode: "49", nationalDialingPlanPrefix : "0", topLevelDomain : "de", singleLanguageCode : "de", "fenladex_msi_country_germany");
            // ISO code "GB" paired with domain "uk" shows that TopLevelDomain and IsoCode are set
            // independently in each call; neither is computed from the other.
            GreatBritain = new CountryInfo(name : "Great Britain", isoCode : "GB", ibanLength : 22, countryCallingCode : "44", nationalDialingPlanPrefix : "0", topLevelDomain : "uk", singleLanguageCode : "en", "fenladex_msi_country_great_britain");
            Spain = new CountryInfo(name : "Spain", isoCode : "ES", ibanLength : 24, countryCallingCode : "34", nationalDialingPlanPrefix : "9", topLevelDomain : "es", singleLanguageCode : "es", "fenladex_msi_country_spain");
            

            // The ninth argument, given positionally here, is order, so TheNetherlands gets Order
            // 1, the lowest value in the table.
            TheNetherlands = new CountryInfo(name : "Netherlands", isoCode : "NL", ibanLength : 18, countryCallingCode : "31", nationalDialingPlanPrefix : "0", topLevelDomain : "nl", singleLanguageCode : "nl", "fenladex_msi_country_the_netherlands", 1);
            // ibanLength is null and the national prefix is an empty string rather than null.
            // String.IsNullOrEmpty checks treat it like the entries with a null prefix, but a
            // plain == null check would not.
            UnitedStatesofAmerica = new CountryInfo(name : "United States of America", isoCode : "US", ibanLength : null, countryCallingCode : "1", nationalDialingPlanPrefix : "", topLevelDomain : "us", singleLanguageCode : "en", "fenladex_msi_country_united_states_of_america");

            // From here most calls pass the arguments by position. The order is name, ISO code,
            // IBAN length, calling code, national prefix, top-level domain, language code,
            // resource key. Swapping two adjacent strings, such as domain and language, still
            // compiles and stores the values in the wrong properties.
            Afghanistan = new CountryInfo("Afghanistan", "AF", null, "93", "0", "af", "af", "fenladex_msi_country_afghanistan");
            // The calling code contains a space ("358 18") and the national prefix is null, so
            // consumers cannot assume a digits-only calling code or a present prefix.
            Aland = new CountryInfo(name : "Aland", isoCode : "AX", null,"358 18", null, "ax", "sv", "fenladex_msi_country_aland");
            Algeria = new CountryInfo("Algeria", "DZ", null, "213", "0", "dz", "ar", "fenladex_msi_country_algeria");
            AmericanSamoa = new CountryInfo(name : "American Samoa", isoCode : "AS", null,"1684", "1", "as", "en", "fenladex_msi_country_american_samoa");
            Andorra = new CountryInfo(name : "Andorra", isoCode : "AD", ibanLength : 24,"376", null, "ad", "ca", "fenladex_msi_country_andorra");
            Angola = new CountryInfo(name : "Angola", isoCode : "AO", null,"244", "0", "ao", "pt", "fenladex_msi_country_angola");
            Anguilla = new CountryInfo(name : "Anguilla", isoCode : "AI", null,"1264", "1", "ai", "es", "fenladex_msi_country_anguilla");
            AntiguaAndBarbuda = new CountryInfo(name : "Antigua and Barbuda", isoCode : "AG", null,"1268", "1", "ag", "es", "fenladex_msi_country_antigua");
            Argentina = new CountryInfo(name : "Argentina", isoCode : "AR", null,"54", "0", "ar", "es", "fenladex_msi_country_argentina");
            Armenia = new CountryInfo(name : "Armenia", isoCode : "AM", null,"374", "0", "am", "hy", "fenladex_msi_country_armenia");
            Aruba = new CountryInfo(name : "Aruba", isoCode : "AW", null,"297", null, "aw", "nl", "fenladex_msi_country_aruba");
            Ascension = new CountryInfo(name : "Ascension Island", isoCode : "AC", null,"247", null, "ac", "en", "fenladex_msi_country_ascension_island");
            Australia = new CountryInfo(name : "Australia", isoCode : "AU", null,"61", "0", "au", "en", "fenladex_msi_country_australia");
            // Shares the domain "au" with Australia and the calling code "672" with NorfolkIsland.
            // Neither field is unique, so neither can stand in for IsoCode as a key.
            AustralianAntarcticTerritory = new CountryInfo(name : "Australian Antarctic Territory", isoCode : "AQ", null,"672", "0", "au", "en", "fenladex_msi_country_au_ant");
            Austria = new CountryInfo(name : "Austria", isoCode : "AT", ibanLength : 20,"43", "0", "at", "de", "fenladex_msi_country_austria");
            Azerbaijan = new CountryInfo(name : "Azerbaijan", isoCode : "AZ", ibanLength : 28,"994", "0", "az", "az", "fenladex_msi_country_azerbaijan");
            Bahamas_The = new CountryInfo(name : "Bahamas, The", isoCode : "BS", null,"1242", "1", "bs", "en", "fenladex_msi_country_bahamas");
            Bahrain = new CountryInfo(name : "Bahrain", isoCode : "BH", ibanLength : 22,"973", null, "bh", "ar", "fenladex_msi_country_bahrain");
            Bangladesh = new CountryInfo(name : "Bangladesh", isoCode : "BD", null,"880", "0", "bd", "bn", "fenladex_msi_country_bangladesh");
            Barbados = new CountryInfo(name : "Barbados", isoCode : "BB", null,"1246", "1", "bb", "en", "fenladex_msi_country_barbados");
            Belarus = new CountryInfo(name : "Belarus", isoCode : "BY", ibanLength : 28,"375", "8", "by", "be", "fenladex_msi_country_belarus");
            Belize = new CountryInfo(name : "Belize", isoCode : "BZ", null,"501", null, "bz", "en", "fenladex_msi_country_belize");
            Benin = new CountryInfo(name : "Benin", isoCode : "BJ", null,"229", null, "bj", "fr", "fenladex_msi_country_benin");
            Bermuda = new CountryInfo(name : "Bermuda", isoCode : "BM", null,"1441", "1", "bm", "en", "fenladex_msi_country_bermuda");
            Bhutan = new CountryInfo(name : "Bhutan", isoCode : "BT", null,"975", null, "bt", "dz", "fenladex_msi_country_bhutan");
            Bolivia = new CountryInfo(name : "Bolivia", isoCode : "BO", null,"591", "0", "bo", "es", "fenladex_msi_country_bolivia");
            Bonaire_SaintEustatiusAndSaba = new CountryInfo(name : "Bonaire, Saint Eustatius and Saba", isoCode : "BQ", null,"5997", "0", "bq", "nl", "fenladex_msi_country_bonaire");
            BosniaAndHerzegovina = new CountryInfo(name : "Bosnia and Herzegovina", isoCode : "BA", ibanLength : 20,"387", "0", "ba", "bs", "fenladex_msi_country_bosnia");
            Botswana = new CountryInfo(name : "Botswana", isoCode : "BW", null,"267", null, "bw", "en", "fenladex_msi_country_botswana");
            // Calling code, national prefix and IBAN length are all null. Apart from name and ISO
            // code, only the domain, language and resource key are filled.
            BouvetIsland = new CountryInfo(name : "Bouvet Island", isoCode : "BV", null,null, null, "bv", "no", "fenladex_msi_country_bouvet_island");
            Brazil = new CountryInfo(name : "Brazil", isoCode : "BR", ibanLength : 29,"55", "0", "br", "pt", "fenladex_msi_country_brazil");
            BritishIndianOceanTerritory = new CountryInfo(name : "British Indian Ocean Territory", isoCode : "IO", null,"2", null, "io", "en", "fenladex_msi_country_biot");
            BritishVirginIslands = new CountryInfo(name : "British Virgin Islands", isoCode : "VG", ibanLength : 24,"1 284", "1", "vg", "en", "fenladex_msi_country_br_virgin_isl");
            Brunei = new CountryInfo(name : "Brunei", isoCode : "BN", null,"673", null, "bn", "ms", "fenladex_msi_country_brunei");
            Bulgaria = new CountryInfo(name : "Bulgaria", isoCode : "BG", ibanLength : 22,"359", "0", "bg", "bg", "fenladex_msi_country_bulgaria");
            BurkinaFaso = new CountryInfo(name : "Burkina Faso", isoCode : "BF", null,"226", null, "bf", "fr", "fenladex_msi_country_burkina_faso");
            Burundi = new CountryInfo(name : "Burundi", isoCode : "BI", null,"257", null, "bi", "fr", "fenladex_msi_country_burundi");
            Cambodia = new CountryInfo(name : "Cambodia", isoCode : "KH", null,"855", "0", "kh", "km", "fenladex_msi_country_cambodia");
            Cameroon = new CountryInfo(name : "Cameroon", isoCode : "CM", null,"237", null, "cm", "fr", "fenladex_msi_country_cameroon");
            // Shares calling code "1" with UnitedStatesofAmerica, so reverse-mapping a calling
            // code to one country is ambiguous; only IsoCode is unique across the table.
            Canada = new CountryInfo(name : "Canada", isoCode : "CA", null,"1", "1", "ca", "en", "fenladex_msi_country_canada");
            CapeVerde = new CountryInfo(name : "Cape Verde", isoCode : "CV", null,"238", null, "cv", "pt", "fenladex_msi_country_cape_verde");
            CaymanIslands = new CountryInfo(name : "Cayman Islands", isoCode : "KY", null,"1345", "1", "ky", "en", "fenladex_msi_country_cayman_islands");
            CentralAfricanRepublic = new CountryInfo(name : "Central African Republic", isoCode : "CF", null,"236", null, "cf", "sa", "fenladex_msi_country_central_african_republic");
            Chad = new CountryInfo(name : "Chad", isoCode : "TD", null,"235", null, "td", "fr", "fenladex_msi_country_chad");
            Chile = new CountryInfo(name : "Chile", isoCode : "CL", null,"56", "1", "cl", "es", "fenladex_msi_country_chile");
            PeoplesRepublicOfChina = new CountryInfo(name : "People's Republic of China", isoCode : "CN", null,"86", "0", "cn", "zh", "fenladex_msi_country_people_s_republic_of_china");
            ChinaRepublicOfTaiwan = new CountryInfo(name : "China, Republic of (Taiwan)", isoCode : "TW", null,"886", "0", "tw", "zh", "fenladex_msi_country_china_republic_of_taiwan");
            // Uses "61" like Australia and Cocos_Keeling_Islands, but its national prefix is null
            // while theirs is "0". Entries that share a calling code do not necessarily share a
            // prefix.
            ChristmasIsland = new CountryInfo(name : "Christmas Island", isoCode : "CX", null,"61", null, "cx", "en", "fenladex_msi_country_christmas_island");
            Cocos_Keeling_Islands = new CountryInfo(name : "Cocos (Keeling) Islands", isoCode : "CC", null,"61", "0", "cc", "en", "fenladex_msi_country_cocos_keeling_islands");
            // The national prefix holds three alternatives separated by commas. It is stored
            // unparsed like every other value, so any splitting is left to the code that reads it.
            Colombia = new CountryInfo(name : "Colombia", isoCode : "CO", null,"57", "09,07,05", "co", "es", "fenladex_msi_country_colombia");
            Comoros = new CountryInfo(name : "Comoros", isoCode : "KM", null,"269", null, "km", "co", "fenladex_msi_country_comoros");
            Congo_CongoBrazzaville = new CountryInfo(name : "Congo (Congo-Brazzaville)", isoCode : "CG", null,"242", null, "cg", "fr", "fenladex_msi_country_congo_congo_brazzaville");
            Congo_CongoKinshasa = new CountryInfo(name : "Congo (Congo-Kinshasa)", isoCode : "CD", null,"243", null, "cd", "fr", "fenladex_msi_country_congo_congo_kinshasa");
            CookIslands = new CountryInfo(name : "Cook Islands", isoCode : "CK", null,"682", null, "ck", "en", "fenladex_msi_country_cook_islands");
            CostaRica = new CountryInfo(name : "Costa Rica", isoCode : "CR", ibanLength : 21,"506", null, "cr", "es", "fenladex_msi_country_costa_rica");
            Croatia = new CountryInfo(name : "Croatia", isoCode : "HR", ibanLength : 21,"385", "0", "hr", "hr", "fenladex_msi_country_croatia");
            Cuba = new CountryInfo(name : "Cuba", isoCode : "CU", null,"53", "0", "cu", "es", "fenladex_msi_country_cuba");
            Curacao = new CountryInfo(name : "Curacao", isoCode : "CW", null,"5999", "0", "cw", "nl", "fenladex_msi_country_curacao");
            Cyprus = new CountryInfo(name : "Cyprus", isoCode : "CY", ibanLength : 28,"357", null, "cy", "el", "fenladex_msi_country_cyprus");
            CzechRepublic = new CountryInfo(name : "Czech Republic", isoCode : "CZ", ibanLength : 24,"420", null, "cz", "cs", "fenladex_msi_country_czech_republic");
            CôteDIvoire_IvoryCoast = new CountryInfo(name : "Côte d'Ivoire (Ivory Coast)", isoCode : "CI", null,"225", null, "ci", "fr", "fenladex_msi_country_c_te_d_ivoire_ivory_coast");
            Denmark = new CountryInfo(name : "Denmark", isoCode : "DK", ibanLength : 18,"45", null, "dk", "da", "fenladex_msi_country_denmark");
            Djibouti = new CountryInfo(name : "Djibouti", isoCode : "DJ", null,"253", null, "dj", "fr", "fenladex_msi_country_djibouti");
            Dominica = new CountryInfo(name : "Dominica", isoCode : "DM", null,"1767", "1", "dm", "en", "fenladex_msi_country_dominica");
            DominicanRepublic = new CountryInfo(name : "Dominican Republic", isoCode : "DO", ibanLength : 28,"1809", "1", "do", "es", "fenladex_msi_country_dominican_republic");
            Ecuador = new CountryInfo(name : "Ecuador", isoCode : "EC", null,"593", "0", "ec", "es", "fenladex_msi_country_ecuador");
            Egypt = new CountryInfo(name : "Egypt", isoCode : "EG", ibanLength : 29,"20", "0", "eg", "ar", "fenladex_msi_country_egypt");
            ElSalvador = new CountryInfo(name : "El Salvador", isoCode : "SV", ibanLength : 28,"503", null, "sv", "es", "fenladex_msi_country_el_salvador");
            EquatorialGuinea = new CountryInfo(name : "Equatorial Guinea", isoCode : "GQ", null,"240", null, "gq", "es", "fenladex_msi_country_equatorial_guinea");
            Eritrea = new CountryInfo(name : "Eritrea", isoCode : "ER", null,"291", "0", "er", "ti", "fenladex_msi_country_eritrea");
            Estonia = new CountryInfo(name : "Estonia", isoCode : "EE", ibanLength : 20,"372", null, "es", "et", "fenladex_msi_country_estonia");
            Eswatini = new CountryInfo(name : "Eswatini", isoCode : "SZ", null,"268", null, "sz", "en", "fenladex_msi_country_eswatini");
            Ethiopia = new CountryInfo(name : "Ethiopia", isoCode : "ET", null,"251", "0", "et", "am", "fenladex_msi_country_ethiopia");
            FalklandIslandsIslasMalvinas = new CountryInfo(name : "Falkland Islands (Islas Malvinas)", isoCode : "FK", null,"500", null, "fk", "en", "fenladex_msi_country_falkland_islands_islas_malvinas");
            FaroeIslands = new CountryInfo(name : "Faroe Islands", isoCode : "FO", ibanLength : 18,"298", null, "fo", "fo", "fenladex_msi_country_faroe_islands");
            Fiji = new CountryInfo(name : "Fiji", isoCode : "FJ", null,"679", null, "fj", "en", "fenladex_msi_country_fiji");
            Finland = new CountryInfo(name : "Finland", isoCode : "FI", ibanLength : 18,"358", "0", "fi", "fi", "fenladex_msi_country_finland");
            FrenchGuiana = new CountryInfo(name : "French Guiana", isoCode : "GF", null,"594", null, "gf", "fr", "fenladex_msi_country_french_guiana");
            FrenchSouthernAndAntarcticLands = new CountryInfo(name : "French Southern and Antarctic Lands", isoCode : "TF", null,"590", null, "tf", "fr", "fenladex_msi_country_french_southern_and_antarctic_lands");
            Gabon = new CountryInfo(name : "Gabon", isoCode : "GA", null,"241", null, "ga", "fr", "fenladex_msi_country_gabon");
            Gambia = new CountryInfo(name : "Gambia, The", isoCode : "GM", null, "220", null, "gm", "en", "fenladex_msi_country_gambia_the");
            Georgia = new CountryInfo(name : "Georgia", isoCode : "GE", ibanLength : 22,"995", "0", "ge", "ka", "fenladex_msi_country_georgia");
            Ghana = new CountryInfo(name : "Ghana", isoCode : "GH", null,"233", "0", "gh", "en", "fenladex_msi_country_ghana");
            Gibraltar = new CountryInfo(name : "Gibraltar", isoCode : "GI", ibanLength : 23,"350", null, "gi", "en", "fenladex_msi_country_gibraltar");
            Greece = new CountryInfo(name : "Greece", isoCode : "GR", ibanLength : 27,"30", "0", "gr", "el", "fenladex_msi_country_greece");
            Greenland = new CountryInfo(name : "Greenland", isoCode : "GL", ibanLength : 18,"299", null, "gl", "kl", "fenladex_msi_country_greenland");
            Grenada = new CountryInfo(name : "Grenada", isoCode : "GD", null,"1473", "1", "gd", "en", "fenladex_msi_country_grenada");
            Guadeloupe = new CountryInfo(name : "Guadeloupe", isoCode : "GP", null,"590", null, "gp", "fr", "fenladex_msi_country_guadeloupe");
            Guam = new CountryInfo(name : "Guam", isoCode : "GU", null,"1671", "1", "gu", "en", "fenladex_msi_country_guam");
            Guatemala = new CountryInfo(name : "Guatemala", isoCode : "GT", ibanLength : 28,"502", null, "gt", "es", "fenladex_msi_country_guatemala");
            // The calling code is six digits ("441481") and starts with Great Britain's "44". A
            // consumer matching numbers by calling-code prefix could hit either entry unless it
            // prefers the longest match.
            Guernsey = new CountryInfo(name : "Guernsey", isoCode : "GG", null, "441481", null, "gg", "en", "fenladex_msi_country_guernsey");
            Guinea = new CountryInfo(name : "Guinea", isoCode : "GN", null,"224", null, "gn", "fr", "fenladex_msi_country_guinea");
            GuineaBissau = new CountryInfo(name : "Guinea-Bissau", isoCode : "GW", null,"245", null, "gw", "pt", "fenladex_msi_country_guinea_bissau");
            Guyana = new CountryInfo(name : "Guyana", isoCode : "GY", null,"592", null, "gy", "en", "fenladex_msi_country_guyana");
            Haiti = new CountryInfo(name : "Haiti", isoCode : "HT", null,"509", null, "ht", "fr", "fenladex_msi_country_haiti");
            // Calling code and national prefix are null. Code that formats phone numbers must
            // handle entries with no calling code at all.
            HeardIslandsAndMcdonaldIslands = new CountryInfo(name : "Heard Islands and McDonald Islands", isoCode : "HM", null,null, null, "hm", "en", "fenladex_msi_country_heard_islands_and_mcdonald_islands");
            Honduras = new CountryInfo(name : "Honduras", isoCode : "HN", null,"504", null, "hn", "es", "fenladex_msi_country_honduras");
            HongKong = new CountryInfo(name : "Hong Kong", isoCode : "HK", null,"852", null, "hk", "zh", "fenladex_msi_country_hong_kong");
            // The national prefix is the two-digit "06". Hungary is in the EU and SEPA lists but
            // not in ServiceAreaCountries, a concrete case of the three subsets being independent.
            Hungary = new CountryInfo(name : "Hungary", isoCode : "HU", ibanLength : 28,"36", "06", "hu", "hu", "fenladex_msi_country_hungary");
            Iceland = new CountryInfo(name : "Iceland", isoCode : "IS", ibanLength : 26,"354", null, "is", "is", "fenladex_msi_country_iceland");
            India = new CountryInfo(name : "India", isoCode : "IN", null,"91", "0", "in", "en", "fenladex_msi_country_india");
            Indonesia = new CountryInfo(name : "Indonesia", isoCode : "ID", null,"62", "0", "id", "id", "fenladex_msi_country_indonesia");
            Iran = new CountryInfo(name : "Iran", isoCode : "IR", null,"98", "0", "ir", "fa", "fenladex_msi_country_iran");
            Iraq = new CountryInfo(name : "Iraq", isoCode : "IQ", ibanLength : 23,"964", "0", "iq", "ar", "fenladex_msi_country_iraq");
            Ireland = new CountryInfo(name : "Ireland", isoCode : "IE", ibanLength : 22,"353", "0", "ie", "en", "fenladex_msi_country_ireland");
            // Shares "44" with GreatBritain and Jersey but has a null national prefix where
            // GreatBritain has "0".
            IsleOfMan = new CountryInfo(name : "Isle of Man", isoCode : "IM", null,"44", null, "im", "en", "fenladex_msi_country_isle_of_man");
            Israel = new CountryInfo(name : "Israel", isoCode : "IL", ibanLength : 23,"972", "0", "il", "he", "fenladex_msi_country_israel");
            Italy = new CountryInfo(name : "Italy", isoCode : "IT", ibanLength : 27,"39", null, "it", "it", "fenladex_msi_country_italy");
            Jamaica = new CountryInfo(name : "Jamaica", isoCode : "JM", null,"1876", "1", "jm", "en", "fenladex_msi_country_jamaica");
            Japan = new CountryInfo(name : "Japan", isoCode : "JP", null,"81", "0", "jp", "ja", "fenladex_msi_country_japan");
            Jersey = new CountryInfo(name : "Jersey", isoCode : "JE", null,"44", null, "je", "en", "fenladex_msi_country_jersey");
            Jordan = new CountryInfo(name : "Jordan", isoCode : "JO", ibanLength : 30,"962", "0", "jo", "ar", "fenladex_msi_country_jordan");
            // Shares calling code "7" and national prefix "8" with Russia, but only Kazakhstan has
            // an IBAN length (20).
            Kazakhstan = new CountryInfo(name : "Kazakhstan", isoCode : "KZ", ibanLength : 20,"7", "8", "kz", "kk", "fenladex_msi_country_kazakhstan");
            Kenya = new CountryInfo(name : "Kenya", isoCode : "KE", null,"254", "0", "ke", "sw", "fenladex_msi_country_kenya");
            Kiribati = new CountryInfo(name : "Kiribati", isoCode : "KI", null,"686", null, "ki", "en", "fenladex_msi_country_kiribati");
            NorthKorea = new CountryInfo(name : "Korea, North", isoCode : "KP", null,"850", "0", "kp", "ko", "fenladex_msi_country_korea_north");
            SouthKorea = new CountryInfo(name : "Korea, South", isoCode : "KR", null,"82", "0", "kp", "ko", "fenladex_msi_country_korea_south");
            Kuwait = new CountryInfo(name : "Kuwait", isoCode : "KW", ibanLength : 30,"965", null, "kw", "ar", "fenladex_msi_country_kuwait");
            Kyrgyzstan = new CountryInfo(name : "Kyrgyzstan", isoCode : "KG", null,"996", "0", "kg", "ky", "fenladex_msi_country_kyrgyzstan");
            Laos = new CountryInfo(name : "Laos", isoCode : "LA", null,"856", null, "la", "lo", "fenladex_msi_country_laos");
            Latvia = new CountryInfo(name : "Latvia", isoCode : "LV", ibanLength : 21,"371", null, "lv", "lv", "fenladex_msi_country_latvia");
            Lebanon = new CountryInfo(name : "Lebanon", isoCode : "LB", ibanLength : 28,"961", "0", "lb", "ar", "fenladex_msi_country_lebanon");
            Lesotho = new CountryInfo(name : "Lesotho", isoCode : "LS", null,"266", null, "ls", "en", "fenladex_msi_country_lesotho");
            Liberia = new CountryInfo(name : "Liberia", isoCode : "LR", null,"231", null, "lr", "en", "fenladex_msi_country_liberia");
            Libya = new CountryInfo(name : "Libya", isoCode : "LY", ibanLength : 25,"218", "0", "ly", "ar", "fenladex_msi_country_libya");
            Liechtenstein = new CountryInfo(name : "Liechtenstein", isoCode : "LI", ibanLength : 21,"423", null, "li", "de", "fenladex_msi_country_liechtenstein");
            Lithuania = new CountryInfo(name : "Lithuania", isoCode : "LT", ibanLength : 20,"370", "0", "lt", "lt", "fenladex_msi_country_lithuania");
            Luxembourg = new CountryInfo(name : "Luxembourg", isoCode : "LU", ibanLength : 20,"352", null, "lu", "lb", "fenladex_msi_country_luxembourg");
            Macau = new CountryInfo(name : "Macau", isoCode : "MO", null,"853", null, "mo", "zh", "fenladex_msi_country_macau");
            Macedonia = new CountryInfo(name : "Macedonia", isoCode : "MK", ibanLength : 19,"389", null, "mk", "mk", "fenladex_msi_country_macedonia");
            Madagascar = new CountryInfo(name : "Madagascar", isoCode : "MG", null,"261", null, "mg", "mg", "fenladex_msi_country_madagascar");
            Malawi = new CountryInfo(name : "Malawi", isoCode : "MW", null,"265", null, "mw", "en", "fenladex_msi_country_malawi");
            Malaysia = new CountryInfo(name : "Malaysia", isoCode : "MY", null,"60", "0", "my", "ms", "fenladex_msi_country_malaysia");
            Maldives = new CountryInfo(name : "Maldives", isoCode : "MV", null,"960", null, "mv", "en", "fenladex_msi_country_maldives");
            Mali = new CountryInfo(name : "Mali", isoCode : "ML", null,"223", null, "ml", "fr", "fenladex_msi_country_mali");
            Malta = new CountryInfo(name : "Malta", isoCode : "MT", ibanLength : 31,"356", null, "mt", "mt", "fenladex_msi_country_malta");
            MarshallIslands = new CountryInfo(name : "Marshall Islands", isoCode : "MH", null,"692", "1", "mh", "mh", "fenladex_msi_country_marshall_islands");
            Martinique = new CountryInfo(name : "Martinique", isoCode : "MQ", null,"596", null, "mq", "fr", "fenladex_msi_country_martinique");
            Mauritania = new CountryInfo(name : "Mauritania", isoCode : "MR", ibanLength : 27,"222", null, "mr", "ar", "fenladex_msi_country_mauritania");
            Mauritius = new CountryInfo(name : "Mauritius", isoCode : "MU", ibanLength : 30,"230", null, "mu", "fr", "fenladex_msi_country_mauritius");
            Mayotte = new CountryInfo(name : "Mayotte", isoCode : "YT", null,"262", null, "yt", "fr", "fenladex_msi_country_mayotte");
            // National prefix "01" is two digits, so code that removes the prefix must use its
            // full length, not assume one character.
            Mexico = new CountryInfo(name : "Mexico", isoCode : "MX", null,"52", "01", "mx", "es", "fenladex_msi_country_mexico");
            Micronesia = new CountryInfo(name : "Micronesia", isoCode : "FM", null,"691", "1", "fm", "en", "fenladex_msi_country_micronesia");
            Moldova = new CountryInfo(name : "Moldova", isoCode : "MD", ibanLength : 24,"373", "0", "md", "ro", "fenladex_msi_country_moldova");
            Monaco = new CountryInfo(name : "Monaco", isoCode : "MC", ibanLength : 27,"377", null, "mc", "fr", "fenladex_msi_country_monaco");
            Mongolia = new CountryInfo(name : "Mongolia", isoCode : "MN", null,"976", "0", "mn", "mn", "fenladex_msi_country_mongolia");
            Montenegro = new CountryInfo(name : "Montenegro", isoCode : "ME", ibanLength : 22,"382", "0", "me", "sr", "fenladex_msi_country_montenegro");
            Montserrat = new CountryInfo(name : "Montserrat", isoCode : "MS", null,"1664", "1", "ms", "en", "fenladex_msi_country_montserrat");
            Morocco = new CountryInfo(name : "Morocco", isoCode : "MA", null,"212", "0", "ma", "ar", "fenladex_msi_country_morocco");
            Mozambique = new CountryInfo(name : "Mozambique", isoCode : "MZ", null,"258", null, "mz", "pt", "fenladex_msi_country_mozambique");
            Myanmar_Burma = new CountryInfo(name : "Myanmar (Burma)", isoCode : "MM", null,"95", "0", "mm", "my", "fenladex_msi_country_myanmar_burma");
            Namibia = new CountryInfo(name : "Namibia", isoCode : "NA", null,"264", "0", "na", "en", "fenladex_msi_country_namibia");
            Nauru = new CountryInfo(name : "Nauru", isoCode : "NR", null,"674", null, "nr", "na", "fenladex_msi_country_nauru");
            Nepal = new CountryInfo(name : "Nepal", isoCode : "NP", null,"977", "0", "np", "ne", "fenladex_msi_country_nepal");
            NetherlandsAntilles = new CountryInfo(name : "Netherlands Antilles", isoCode : "AN", null,"599", "0", "an", "nl", "fenladex_msi_country_netherlands_antilles");
            NewCaledonia = new CountryInfo(name : "New Caledonia", isoCode : "NC", null,"687", null, "nc", "fr", "fenladex_msi_country_new_caledonia");
            NewZealand = new CountryInfo(name : "New Zealand", isoCode : "NZ", null,"64", "0", "nz", "en", "fenladex_msi_country_new_zealand");
            Nicaragua = new CountryInfo(name : "Nicaragua", isoCode : "NI", null,"505", null, "ni", "es", "fenladex_msi_country_nicaragua");
            Niger = new CountryInfo(name : "Niger", isoCode : "NE", null,"227", null, "ne", "fr", "fenladex_msi_country_niger");
            Nigeria = new CountryInfo(name : "Nigeria", isoCode : "NG", null,"234", "0", "ng", "en", "fenladex_msi_country_nigeria");
            Niue = new CountryInfo(name : "Niue", isoCode : "NU", null,"683", null, "nu", "en", "fenladex_msi_country_niue");
            NorfolkIsland = new CountryInfo(name : "Norfolk Island", isoCode : "NF", null,"672", "0", "nf", "en", "fenladex_msi_country_norfolk_island");
            NorthernMarianaIslands = new CountryInfo(name : "Northern Mariana Islands", isoCode : "MP", null,"1670", "1", "mp", "en", "fenladex_msi_country_northern_mariana_islands");
            // Norway is listed in SepaCountries and ServiceAreaCountries but not in EuCountries.
            // It therefore reports IsSepaMember true and IsEuMember false.
            Norway = new CountryInfo(name : "Norway", isoCode : "NO", ibanLength : 15,"47", null, "no", "nb", "fenladex_msi_country_norway");
            Oman = new CountryInfo(name : "Oman", isoCode : "OM", null,"968", null, "om", "ar", "fenladex_msi_country_oman");
            Pakistan = new CountryInfo(name : "Pakistan", isoCode : "PK", ibanLength : 24,"92", "0", "pk", "ur", "fenladex_msi_country_pakistan");
            Palau = new CountryInfo(name : "Palau", isoCode : "PW", null,"680", null, "pw", "en", "fenladex_msi_country_palau");
            Panama = new CountryInfo(name : "Panama", isoCode : "PA", null,"507", null, "pa", "es", "fenladex_msi_country_panama");
            PapuaNewGuinea = new CountryInfo(name : "Papua New Guinea", isoCode : "PG", null,"675", null, "gn", "fr", "fenladex_msi_country_papua_new_guinea");
            Paraguay = new CountryInfo(name : "Paraguay", isoCode : "PY", null,"595", "0", "py", "es", "fenladex_msi_country_paraguay");
            Peru = new CountryInfo(name : "Peru", isoCode : "PE", null,"51", "0", "pe", "es", "fenladex_msi_country_peru");
            Philippines = new CountryInfo(name : "Philippines", isoCode : "PH", null,"63", "0", "ph", "pl", "fenladex_msi_country_philippines");
            PitcairnIslands = new CountryInfo(name : "Pitcairn Islands", isoCode : "PN", null,"870", null, "pn", "pi", "fenladex_msi_country_pitcairn_islands");
            Poland = new CountryInfo(name : "Poland", isoCode : "PL", ibanLength : 28,"48", "0", "pl", "pl", "fenladex_msi_country_poland");
            Portugal = new CountryInfo(name : "Portugal", isoCode : "PT", ibanLength : 25,"351", null, "pt", "pt", "fenladex_msi_country_portugal");
            PuertoRico = new CountryInfo(name : "Puerto Rico", isoCode : "PR", null,"1787", "1", "pr", "es", "fenladex_msi_country_puerto_rico");
            Qatar = new CountryInfo(name : "Qatar", isoCode : "QA", ibanLength : 29,"974", null, "qa", "ar", "fenladex_msi_country_qatar");
            Reunion = new CountryInfo(name : "Reunion", isoCode : "RE", null,"262", "0", "fr", "fr", "fenladex_msi_country_reunion");
            Romania = new CountryInfo(name : "Romania", isoCode : "RO", ibanLength : 24,"40", "0", "ro", "ro", "fenladex_msi_country_romania");
            Russia = new CountryInfo(name : "Russia", isoCode : "RU", null,"7", "8", "ru", "ru", "fenladex_msi_country_russia");
            Rwanda = new CountryInfo(name : "Rwanda", isoCode : "RW", null,"250", null, "rw", "rw", "fenladex_msi_country_rwanda");
            SaintBarthelemy = new CountryInfo(name : "Saint Barthélemy", isoCode : "BL", null,"590", null, "bl", "en", "fenladex_msi_country_saint_barth_lemy");
            SaintHelena = new CountryInfo(name : "Saint Helena", isoCode : "SH", null,"290", null, "sh", "en", "fenladex_msi_country_saint_helena");
            SaintKittsAndNevis = new CountryInfo(name : "Saint Kitts and Nevis", isoCode : "KN", null,"1869", "1", "kn", "en", "fenladex_msi_country_saint_kitts_and_nevis");
            SaintLucia = new CountryInfo(name : "Saint Lucia", isoCode : "LC", ibanLength : 32,"1758", "1", "lc", "en", "fenladex_msi_country_saint_lucia");
            SaintMartin = new CountryInfo(name : "Saint Martin", isoCode : "MF", null,"1599", null, "mf", "fr", "fenladex_msi_country_saint_martin");
            SaintPierreAndMiquelon = new CountryInfo(name : "Saint Pierre and Miquelon", isoCode : "PM", null,"508", null, "pm", "fr", "fenladex_msi_country_saint_pierre_and_miquelon");
            SaintVincentAndTheGrenadines = new CountryInfo(name : "Saint Vincent and the Grenadines", isoCode : "VC", null,"1784", "1", "vc", "en", "fenladex_msi_country_saint_vincent_and_the_grenadines");
            Samoa = new CountryInfo(name : "Samoa", isoCode : "WS", null,"685", null, "ws", "sm", "fenladex_msi_country_samoa");
            SanMarino = new CountryInfo(name : "San Marino", isoCode : "SM", ibanLength : 27,"378", null, "sm", "it", "fenladex_msi_country_san_marino");
            SaoTomeAndPrincipe = new CountryInfo(name : "Sao Tome and Principe", isoCode : "ST", ibanLength : 25,"239", null, "st", "pt", "fenladex_msi_country_sao_tome_and_principe");
            SaudiArabia = new CountryInfo(name : "Saudi Arabia", isoCode : "SA", ibanLength : 24,"966", "0", "sa", "ar", "fenladex_msi_country_saudi_arabia");
            Senegal = new CountryInfo(name : "Senegal", isoCode : "SN", null,"221", null, "sn", "fr", "fenladex_msi_country_senegal");
            Serbia = new CountryInfo(name : "Serbia", isoCode : "RS", ibanLength : 22,"381", "0", "rs", "sr", "fenladex_msi_country_serbia");
            Seychelles = new CountryInfo(name : "Seychelles", isoCode : "SC", null,"248", null, "sc", "fr", "fenladex_msi_country_seychelles");
            SierraLeone = new CountryInfo(name : "Sierra Leone", isoCode : "SL", null,"232", "0", "sl", "en", "fenladex_msi_country_sierra_leone");
            Singapore = new CountryInfo(name : "Singapore", isoCode : "SG", null,"65", null, "sg", "en", "fenladex_msi_country_singapore");
            SintMaarten = new CountryInfo(name : "Sint Maarten", isoCode : "SX", null,"1721", "1", "an", "nl", "fenladex_msi_country_sint_maarten");
            Slovakia = new CountryInfo(name : "Slovakia", isoCode : "SK", ibanLength : 24,"421", "0", "sk", "sk", "fenladex_msi_country_slovakia");
            Slovenia = new CountryInfo(name : "Slovenia", isoCode : "SI", ibanLength : 19,"386", "0", "si", "sl", "fenladex_msi_country_slovenia");
            SolomonIslands = new CountryInfo(name : "Solomon Islands", isoCode : "SB", null,"677", null, "sb", "en", "fenladex_msi_country_solomon_islands");
            Somalia = new CountryInfo(name : "Somalia", isoCode : "SO", null,"252", null, "so", "so", "fenladex_msi_country_somalia");
            SouthAfrica = new CountryInfo(name : "South Africa", isoCode : "ZA", null,"27", "0", "za", "af", "fenladex_msi_country_south_africa");
            SouthGeorgiaAndSouthSandwichIslands = new CountryInfo(name : "South Georgia and South Sandwich Islands", isoCode : "GS", null,"500", "0", "gs", "en", "fenladex_msi_country_south_georgia_and_south_sandwich_islands");
            SouthSudan = new CountryInfo(name : "South Sudan", isoCode : "SS", null,"211", "0", "ss", "en", "fenladex_msi_country_south_sudan");
            SriLanka = new CountryInfo(name : "Sri Lanka", isoCode : "LK", null,"94", "0", "lk", "si", "fenladex_msi_country_sri_lanka");
            Sudan = new CountryInfo(name : "Sudan", isoCode : "SD", ibanLength : 18,"249", "0", "sd", "ar", "fenladex_msi_country_sudan");
            Suriname = new CountryInfo(name : "Suriname", isoCode : "SR", null,"597", "0", "sr", "nl", "fenladex_msi_country_suriname");
            Svalbard = new CountryInfo(name : "Svalbard", isoCode : "SJ", null,"4779", "0", "sj", "no", "fenladex_msi_country_svalbard");
            Sweden = new CountryInfo(name : "Sweden", isoCode : "SE", ibanLength : 24,"46", "0", "se", "sv", "fenladex_msi_country_sweden");
            Switzerland = new CountryInfo(name : "Switzerland", isoCode : "CH", ibanLength : 21,"41", "0", "ch", "de", "fenladex_msi_country_switzerland");
            Syria = new CountryInfo(name : "Syria", isoCode : "SY", null,"963", "0", "sy", "ar", "fenladex_msi_country_syria");
            Tajikistan = new CountryInfo(name : "Tajikistan", isoCode : "TJ", null,"992", "8", "tj", "tg", "fenladex_msi_country_tajikistan");
            Tanzania = new CountryInfo(name : "Tanzania", isoCode : "TZ", null,"255", "0", "tz", "sw", "fenladex_msi_country_tanzania");
            Thailand = new CountryInfo(name : "Thailand", isoCode : "TH", null,"66", "0", "th", "th", "fenladex_msi_country_thailand");
            TimorLesta_EastTimor = new CountryInfo(name : "Timor-Lesta (East Timor)", isoCode : "TL", null,"670", null, "tl", "pt", "fenladex_msi_country_timor_lesta_east_timor");
            Togo = new CountryInfo(name : "Togo", isoCode : "TG", null,"228", null, "tg", "fr", "fenladex_msi_country_togo");
            Tokelau = new CountryInfo(name : "Tokelau", isoCode : "TK", null,"690", null, "tk", "sm", "fenladex_msi_country_tokelau");
            Tonga = new CountryInfo(name : "Tonga", isoCode : "TO", null,"676", null, "to", "en", "fenladex_msi_country_tonga");
            TrinidadAndTobago = new CountryInfo(name : "Trinidad and Tobago", isoCode : "TT", null,"1868", "1", "tt", "en", "fenladex_msi_country_trinidad_and_tobago");
            TristanDaCunha = new CountryInfo(name : "Tristan da Cunha", isoCode : "TA", null,"2908", null, "uk", "en", "fenladex_msi_country_tristan_da_cunha");
            Tunisia = new CountryInfo(name : "Tunisia", isoCode : "TN", ibanLength : 24,"216", null, "tn", "ar", "fenladex_msi_country_tunisia");
            Turkey = new CountryInfo(name : "Turkey", isoCode : "TR", ibanLength : 26,"90", "0", "tr", "tr", "fenladex_msi_country_turkey");
            Turkmenistan = new CountryInfo(name : "Turkmenistan", isoCode : "TM", null,"993", "8", "tm", "tk", "fenladex_msi_country_turkmenistan");
            TurksAndCaicosIslands = new CountryInfo(name : "Turks and Caicos Islands", isoCode : "TC", null,"1649", "1", "tc", "en", "fenladex_msi_country_turks_and_caicos_islands");
            Tuvalu = new CountryInfo(name : "Tuvalu", isoCode : "TV", null,"688", null, "tv", "en", "fenladex_msi_country_tuvalu");
            Uganda = new CountryInfo(name : "Uganda", isoCode : "UG", null,"256", "0", "ug", "sw", "fenladex_msi_country_uganda");
            Ukraine = new CountryInfo(name : "Ukraine", isoCode : "UA", ibanLength : 29,"380", "0", "ua", "uk", "fenladex_msi_country_ukraine");
            UnitedArabEmirates = new CountryInfo(name : "United Arab Emirates", isoCode : "AE", ibanLength : 23,"971", "0", "ae", "ar", "fenladex_msi_country_united_arab_emirates");
            Uruguay = new CountryInfo(name : "Uruguay", isoCode : "UY", null,"598", "0", "uy", "es", "fenladex_msi_country_uruguay");
            UsVirginIslands = new CountryInfo(name : "US Virgin Islands", isoCode : "VI", null,"1340", null, "vi", "en", "fenladex_msi_country_us_virgin_islands");
            Uzbekistan = new CountryInfo(name : "Uzbekistan", isoCode : "UZ", null,"998", "8", "uz", "uz", "fenladex_msi_country_uzbekistan");
            Vanuatu = new CountryInfo(name : "Vanuatu", isoCode : "VU", null,"678", null, "vu", "bi", "fenladex_msi_country_vanuatu");
            // Shares calling code "39" and language "it" with Italy. Vatican City is in
            // ServiceAreaCountries but in neither the EU nor the SEPA list, while Italy is in all
            // three.
            VaticanCity = new CountryInfo(name : "Vatican City", isoCode : "VA", ibanLength : 22,"39", null, "va", "it", "fenladex_msi_country_vatican_city");
            Venezuela = new CountryInfo(name : "Venezuela", isoCode : "VE", null,"58", "0", "ve", "es", "fenladex_msi_country_venezuela");
            Vietnam = new CountryInfo(name : "Vietnam", isoCode : "VN", null,"84", "0", "vn", "vi", "fenladex_msi_country_vietnam");
            // The top-level domain is null and the ISO code is "UM". The entry is still in
            // ServiceAreaCountries, so consumers of that list must accept a null TopLevelDomain.
            WakeIsland = new CountryInfo(name : "Wake Island", isoCode : "UM", null,"1808", null, null, "en", "fenladex_msi_country_wake_island");
            WallisAndFutuna = new CountryInfo(name : "Wallis and Futuna", isoCode : "WF", null,"681", null, "wf", "fr", "fenladex_msi_country_wallis_and_futuna");
            // The calling code is seven digits ("2125288") and the domain is "ma", the same as
            // Morocco's. Like other fields here, these are stored without any length or uniqueness
            // check.
            WesternSahara = new CountryInfo(name : "Western Sahara", isoCode : "EH", null,"2125288", null, "ma", "ar", "fenladex_msi_country_western_sahara");
            Yemen = new CountryInfo(name : "Yemen", isoCode : "YE", null, "967", "0", "ye", "ar", "fenladex_msi_country_yemen");
            Zambia = new CountryInfo(name : "Zambia", isoCode : "ZM", null, "260", "0", "zm", "en", "fenladex_msi_country_zambia");
            Zimbabwe = new CountryInfo(name : "Zimbabwe", isoCode : "ZW", null, "263", "0", "zw", "sn", "fenladex_msi_country_zimbabwe");
            
            // Selects every public static field whose declared type is exactly CountryInfo,
            // mutable and readonly alike, reads its value and copies it into an array. The static
            // properties are skipped because their backing fields are private and their types are
            // arrays or dictionaries. A new public static CountryInfo field joins All
            // automatically; one with another visibility does not. GetValue boxes each struct and
            // OfType<CountryInfo> unboxes it.
            All = typeof(CountryInfo).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public).Where(e => e.FieldType == typeof(CountryInfo)).Select(e => e.GetValue(null)).OfType<CountryInfo>().ToArray();
            // A second entry with an ISO code already present, or an entry with a null code, makes
            // ToDictionary throw here. This is what guarantees unique ISO codes for every later
            // lookup against All or AllMapping.
            AllMapping = All.ToDictionary(e => e.IsoCode, e=>e);

            // Reads the fields assigned above, so this list must stay after them. The trailing
            // ToArray copies the literal into a second array with the same element values.
            ServiceAreaCountries = new[]
                                   {
                                        Andorra

                                      , Aland

                                      , Anguilla

                                      , Aruba

                                      , Australia
                                      
                                      , AustralianAntarcticTerritory
                                      
                                      , Austria

                                      , Belgium

                                      , Bonaire_SaintEustatiusAndSaba

                                      , BosniaAndHerzegovina

                                      , BouvetIsland

                                      , BritishIndianOceanTerritory

                                      , BritishVirginIslands

                                      , Bulgaria

                                      , Canada

                                      , CapeVerde

                                      , CaymanIslands

                                      , ChinaRepublicOfTaiwan

                                      , Cocos_Keeling_Islands

                                      , CookIslands

                                      , Croatia

                                      , Curacao

                                      , Cyprus

                                      , CzechRepublic

                                      , Denmark

                                      , Estonia

                                      , FalklandIslandsIslasMalvinas

                                      , FaroeIslands

                                      , Finland

                                      , France

                                      , Germany

                                      , Gibraltar

                                      , GreatBritain

                                      , Greece

                                      , Greenland

                                      , Guernsey

                                      , HeardIslandsAndMcdonaldIslands

                                      , Iceland

                                      , Ireland

                                      , IsleOfMan

                                      , Italy

                                      , Japan

                                      , Jersey

                                      , Latvia

                                      , Liechtenstein

                                      , Lithuania

                                      , Luxembourg

                                      , Malta

                                      , Martinique

                                      , Monaco

                                      , NewZealand

                                      , Niue

                                      , NorfolkIsland

                                      , NorthernMarianaIslands

                                      , Norway

                                      , Oman

                                      , Poland

                                      , Portugal

                                      , PuertoRico

                                      , Reunion

                                      , Romania

                                      , SaintBarthelemy

                                      , SaintHelena

                                      , SaintMartin

                                      , SaintPierreAndMiquelon

                                      , Serbia

                                      , Singapore

                                      , SintMaarten

                                      , Slovakia

                                      , Slovenia

                                      , SouthGeorgiaAndSouthSandwichIslands

                                      , SouthKorea

                                      , Spain

                                      , Suriname

                                      , Svalbard

                                      , Sweden

                                      , Switzerland

                                      , TheNetherlands

                                      , Tokelau

                                      , TurksAndCaicosIslands

                                      , UsVirginIslands

                                      , VaticanCity

                                      , Vietnam

                                      , WakeIsland

                                      , WallisAndFutuna

                                   }.ToArray();
            // Keyed by IsoCode like AllMapping. Listing a country twice in the array above would
            // make ToDictionary throw here and fail type initialization.
            ServiceAreaCountriesMapping = ServiceAreaCountries.ToDictionary(e => e.IsoCode, e=>e);

            // Listed in ISO-code order (AT, BE, BG ... SI, SK). That order only affects iteration
            // over EuCountries; membership checks go through the dictionary built next.
            EuCountries = new List<CountryInfo>{Austria, Belgium, Bulgaria, Cyprus, CzechRepublic, Germany, Denmark, Estonia, Spain, Finland, France, Greece, Croatia, Hungary, Ireland, Italy, Lithuania, Luxembourg, Latvia, Malta, TheNetherlands, Poland, Portugal, Romania, Sweden, Slovenia, Slovakia}.ToArray();
            // IsCountryEuMember and IsEuMember both read this dictionary, so an entry added to the
            // list above is picked up by both without further changes.
            EuMemberCountriesMapping = EuCountries.ToDictionary(e => e.IsoCode, e=>e);

            // The EU entries in a different order, followed by the six non-EU members from Norway
            // to GreatBritain, with Croatia last. An entry added to the EU list above is not added
            // here automatically.
            SepaCountries = new List<CountryInfo> {Belgium, Bulgaria, Cyprus, Denmark, Germany, Estonia, Finland, France, Greece, Hungary, Ireland, Italy, Latvia, Lithuania, Luxembourg, Malta,
                                                TheNetherlands, Austria, Poland, Portugal, Romania, Slovenia, Slovakia, Spain, CzechRepublic, Sweden, Norway, Liechtenstein, Iceland, Switzerland, Monaco, GreatBritain, Croatia}.ToArray();
            // A repeated entry in the SEPA list would make ToDictionary throw here, just as for
            // the other subsets.
            SepaCountriesMapping = SepaCountries.ToDictionary(e => e.IsoCode, e=>e);
        }

        /// <summary>
        /// Validates only name and isoCode. Every other argument is stored as given, including null
        /// or empty strings, and ibanLength and order are not range-checked. On any exception from
        /// the block, each argument is attached to the exception's Data and the same exception is
        /// rethrown. When called from the static constructor, such a failure becomes a
        /// TypeInitializationException for the whole type.
        /// </summary>
        public CountryInfo(string name, string isoCode, ushort? ibanLength, string countryCallingCode, string nationalDialingPlanPrefix, [CanBeNull] string topLevelDomain, [CanBeNull] string singleLanguageCode, [NotNull] string nameResourceKey, int? order = null)
        {
            // The local stays null for the whole constructor, and that null is what
            // DeployException and each AddOrKeepUntyped call below receive.
            SessionState sessionState = null;

            try
            {
                // string.IsNullOrEmpty rejects both null and "", so an instance built by this
                // constructor never has an empty Name. A whitespace-only name such as " " still
                // passes.
                if (string.IsNullOrEmpty (name))
                {
                    throw new DeployException(sessionState, "itgenmsi884", "Missing country name.");
                }

                // Only null and empty are rejected. A lower-case or three-letter code would pass
                // and then miss case-sensitive lookups made with the upper-case two-letter form.
                if (string.IsNullOrEmpty (isoCode))
                {
                    throw new DeployException(sessionState, "itgenmsi885", "Missing country ISO code.");
                }

                // The assignments come after both checks, so a throwing call produces no instance.
                // A struct constructor must assign every auto-property, and this block assigns all
                // nine.
                Name                          = name;
                IsoCode                       = isoCode;
                IbanLength                    = ibanLength;
                CountryCallingCode            = countryCallingCode; // +<cc>.
                NationalDialingPlanPrefix     = nationalDialingPlanPrefix; // +<cc>-<NationalDialingPlanPrefix>-<simple phonenumber>.
                TopLevelDomain                = topLevelDomain;
                SingleLanguageCode            = singleLanguageCode;
                NameResourceKey               = nameResourceKey;
                Order                         = order;
            }
            catch (Exception ex)
            {
                // Attaches all nine arguments, not just the two checked ones, so the exception's
                // Data shows the full entry that failed. Each value goes under its own draritix-ci
                // key, with the same false flag passed on every call.
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-ci-name", name, false);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-ci-isocode", isoCode, false);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-ci-ibanlength", ibanLength, false);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-ci-callingocde", countryCallingCode, false);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-ci-national-prefix", nationalDialingPlanPrefix, false);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-ci-tld", topLevelDomain, false);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-ci-languagecode", singleLanguageCode, false);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-ci-resource-key", nameResourceKey, false);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-ci-order", order, false);

                // A bare throw rethrows the same exception object, keeping its original stack
                // trace together with the Data entries added just above.
                throw;
            }
        }

        /// <summary>
        /// Returns the SingleLanguageCode of the entry whose IsoCode equals isoCode. It falls back
        /// to fallbackLanguageCode when isoCode is null or empty, matches nothing, or matches an
        /// entry with an empty language code. "NL" gives "nl" and "BR" gives "pt"; "br" or "XX"
        /// give the fallback. If the fallback is null, the result is null, as the method's
        /// annotation allows.
        /// </summary>
        [CanBeNull]
        public static string GetProbableLanguageCodeForCountry([CanBeNull] SessionState sessionState, string isoCode, [NotNull] string fallbackLanguageCode)
        {
            // A linear, ordinal scan over All rather than a dictionary lookup. Since AllMapping's
            // construction rules out duplicate ISO codes, at most one entry matches.
            // FirstOrDefault yields null when none does.
            string languageCode = string.IsNullOrEmpty(isoCode)
                                    ? null
                                    : All
                                         .Where(d => d.IsoCode == isoCode)
                                         .Select(e => e.SingleLanguageCode)
                                         .FirstOrDefault();

            // Checking IsNullOrEmpty rather than only null also covers a match whose language code
            // is an empty string. Both cases end with the fallback.
            if (string.IsNullOrEmpty(languageCode))
            {
                languageCode = fallbackLanguageCode;
            }

            return languageCode;
        }

        /// <summary>
        /// Returns Name, so a default(CountryInfo), which never passed the constructor check,
        /// formats as null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Null or empty codes return false before the lookup, because Dictionary.ContainsKey
        /// throws ArgumentNullException on a null key. The match is case-sensitive: "FR" is true,
        /// "fr" is false, and "NO" is false because Norway is only in the SEPA list.
        /// </summary>
        [CanBeNull]
        public static bool IsCountryEuMember([CanBeNull] SessionState sessionState, string countryCode)
        {
            if (string.IsNullOrEmpty(countryCode) || countryCode == null)
            {
                return false;
            }

            // ContainsKey only tests membership in EuMemberCountriesMapping. A code that exists in
            // AllMapping but not here, such as "CH", returns false.
            return EuMemberCountriesMapping.ContainsKey(countryCode);
        }

        /// <summary>
        /// Instance form of the same check, using this entry's own IsoCode. The empty guard covers
        /// default(CountryInfo), whose IsoCode is null. For GreatBritain it returns false, while
        /// IsSepaMember returns true.
        /// </summary>
        public bool IsEuMember
        {
            get
            {
                if (string.IsNullOrEmpty (IsoCode))
                {
                    return false;
                }

                return EuMemberCountriesMapping.ContainsKey (IsoCode);
            }
        }

        /// <summary>
        /// Same shape as IsCountryEuMember but against the SEPA set. Every EU code is also in that
        /// set, so a code that is true there is true here. "CH" is false there and true here, and
        /// "fr" is still false because the match is case-sensitive.
        /// </summary>
        [CanBeNull]
        public static bool IsCountrySepaMember([CanBeNull] SessionState sessionState, string countryCode)
        {
            if (string.IsNullOrEmpty(countryCode) || countryCode == null)
            {
                return false;
            }

            // Returns false for any code not listed in SepaCountries, including codes that
            // AllMapping knows, such as "JP".
            return SepaCountriesMapping.ContainsKey(countryCode);
        }

        /// <summary>
        /// Instance form of IsCountrySepaMember. It returns false for default(CountryInfo) through
        /// the empty-code guard, and true for Norway, Switzerland, GreatBritain and every EU
        /// member.
        /// </summary>
        public bool IsSepaMember
        {
            get
            {
                if (string.IsNullOrEmpty (IsoCode))
                {
                    return false;
                }

                return SepaCountriesMapping.ContainsKey (IsoCode);
            }
        }
    }
}
