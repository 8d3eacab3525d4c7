/*
 * Decides whether a client IPv6 address may use the service, and adds location data to it, by
 * combining fixed lists, country rules and MaxMind answers. IsAcceptableIpAddress takes a lock
 * stripe for the address and consults a process-wide memory cache. It then lets IpValidationFlow
 * choose to reuse an earlier outcome, refuse, accept or load in full. Per-address and
 * per-application overrules are applied afterwards, to a clone. A full load tries a local GeoIP2
 * Country lookup, then stored rows in the validations table, then MaxMind country and insights
 * queries, saving each answer as a new row. Counters shared through Interlocked feed GetStatistics
 * and the usage journal.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core.GeoIp;
using Draritix.Web.Core.IpValidation.MaxMind;
using Draritix.Web.Core.SearchEngineCrawler;
using Draritix.Web.Core.SpamHaus;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;

namespace Draritix.Web.Core.IpValidation;

public static partial class IpValidationUtility
{
    /// <summary>
    /// Newtonsoft.Json settings that leave out null members and write IPAddress values through
    /// NSJIPAddressConverter. The next field is identical apart from indented output, so a
    /// converter added here should be added there as well to keep both serializations alike.
    /// </summary>
    private static JsonSerializerSettings
        defaultJsonSerializerSettings = new JsonSerializerSettings
                                        {
                                            NullValueHandling = NullValueHandling.Ignore,
                                            Converters        = new List<JsonConverter> { new NSJIPAddressConverter() }
                                        };

    /// <summary>
    /// Same null handling and converter as the compact settings, with Formatting.Indented for
    /// output meant to be read by people.
    /// </summary>
    private static JsonSerializerSettings
        defaultJsonSerializerSettingsWithLayout = new JsonSerializerSettings
                                                  {
                                                      NullValueHandling = NullValueHandling.Ignore,
                                                      Formatting        = Formatting.Indented,
                                                      Converters        = new List<JsonConverter> { new NSJIPAddressConverter() }
                                                  };

    private static readonly HashSet<string> CopyrightPriorityWatchList
        = new HashSet<string>
          {
              Draritix.Basics.CountryInfo.Argentina
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Chile
                                          .IsoCode,
              Draritix.Basics.CountryInfo.PeoplesRepublicOfChina
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Algeria
                                          .IsoCode,
              Draritix.Basics.CountryInfo.India
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Indonesia
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Kuwait
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Russia
                                          .IsoCode,
              Draritix.Basics.CountryInfo.SaudiArabia
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Ukraine
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Venezuela
                                          .IsoCode
          };

    /// <summary>
    /// Country codes refused with itgenivn016 when neither the CPI rule nor the priority list
    /// caught them first. For example, the United Arab Emirates has 70 plus twice 4.56, which is
    /// 79.12, so it passes the CPI rule and is refused here. IsCountryDecisive treats itgenivn016
    /// as decisive, so with country-first on, a country added here can be settled by the country
    /// answer alone, without an insights query.
    /// </summary>
    private static readonly HashSet<string> CopyrightWatchList
        = new HashSet<string>
          {
              Draritix.Basics.CountryInfo.UnitedArabEmirates
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Barbados
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Bolivia
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Brazil
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Colombia
                                          .IsoCode,
              Draritix.Basics.CountryInfo.CostaRica
                                          .IsoCode,
              Draritix.Basics.CountryInfo.DominicanRepublic
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Ecuador
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Egypt
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Guatemala
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Jamaica
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Lebanon
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Mexico
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Pakistan
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Paraguay
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Thailand
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Turkey
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Turkmenistan
                                          .IsoCode,
              Draritix.Basics.CountryInfo.Uzbekistan
                                          .IsoCode
          };

    /// <summary>
    /// Corruption Perception Index average and standard deviation per country code, used in two
    /// places. LoadIpValidationFromDatabaseOrService copies them onto each outcome it returns, and
    /// DetermineCountryRejection refuses when the average plus twice the deviation stays below 50.
    /// The collection initializer calls Dictionary.Add, so listing a code twice throws while the
    /// class is first initialized, which makes every member of this class unusable. A country
    /// absent here gets null scores and is never refused by the CPI rule. Lookups use the default
    /// case-sensitive comparer.
    /// </summary>
    private static readonly Dictionary<string, (decimal Average, decimal StandardDeviation)> CpiScores
        = new Dictionary<string, (decimal Average, decimal StandardDeviation)>
          {
              { Draritix.Basics.CountryInfo.Denmark
                                            .IsoCode, (88, 2.63m) },
              { Draritix.Basics.CountryInfo.NewZealand
                                            .IsoCode, (87, 2.44m) },
              { Draritix.Basics.CountryInfo.Finland
                                            .IsoCode, (85, 2.74m) },
              { Draritix.Basics.CountryInfo.Singapore
                                            .IsoCode, (85, 1.98m) },
              { Draritix.Basics.CountryInfo.Sweden
                                            .IsoCode, (85, 2.02m) },
              { Draritix.Basics.CountryInfo.Switzerland
                                            .IsoCode, (85, 1.57m) },
              { Draritix.Basics.CountryInfo.Norway
                                            .IsoCode, (84, 2.14m) },
              { "NL", (82, 2.3m) },
              { Draritix.Basics.CountryInfo.Canada
                                            .IsoCode, (81, 2.16m) },
              { Draritix.Basics.CountryInfo.
                                            Luxembourg
                                            .IsoCode, (81, 2.32m) },
              { Draritix.Basics.CountryInfo.Germany
                                            .IsoCode, (80, 2.49m) },
              { Draritix.Basics.CountryInfo.GreatBritain
                                            .IsoCode, (80, 2.03m) },
              { Draritix.Basics.CountryInfo.Australia
                                            .IsoCode, (77, 1.27m) },
              { Draritix.Basics.CountryInfo.Austria
                                            .IsoCode, (76, 1.37m) },
              { Draritix.Basics.CountryInfo.HongKong
                                            .IsoCode, (76, 2.47m) },
              { Draritix.Basics.CountryInfo.Iceland
                                            .IsoCode, (76, 4.33m) },
              { Draritix.Basics.CountryInfo.Belgium
                                            .IsoCode, (75, 1.09m) },
              { Draritix.Basics.CountryInfo.Estonia
                                            .IsoCode, (73, 1.44m) },
              { Draritix.Basics.CountryInfo.Ireland
                                            .IsoCode, (73, 3.25m) },
              { Draritix.Basics.CountryInfo.Japan
                                            .IsoCode, (73, 2.85m) },
              { Draritix.Basics.CountryInfo.France
                                            .IsoCode, (72, 1.17m) },
              { Draritix.Basics.CountryInfo.UnitedStatesofAmerica
                                            .IsoCode, (71, 3.25m) },
              { Draritix.Basics.CountryInfo.UnitedArabEmirates
                                            .IsoCode, (70, 4.56m) },
              { Draritix.Basics.CountryInfo.Uruguay
                                            .IsoCode, (70, 2.73m) },
              { Draritix.Basics.CountryInfo.Barbados
                                            .IsoCode, (68, 3.12m) },
              { Draritix.Basics.CountryInfo.Latvia
                                            .IsoCode, (58, 2.95m) },
              { Draritix.Basics.CountryInfo.Bhutan
                                            .IsoCode, (68, 2.86m) },
              { Draritix.Basics.CountryInfo.Chile
                                            .IsoCode, (67, 1.88m) },
              { Draritix.Basics.CountryInfo.Seychelles
                                            .IsoCode, (66, 3.08m) },
              { Draritix.Basics.CountryInfo.Bahamas_The
                                            .IsoCode, (65, 5.39m) },
              { Draritix.Basics.CountryInfo.Portugal
                                            .IsoCode, (64, 2.14m) },
              { Draritix.Basics.CountryInfo.Brunei
                                            .IsoCode, (63, 6.62m) },
              { Draritix.Basics.CountryInfo.ChinaRepublicOfTaiwan
                                            .IsoCode, (63, 3.06m) },
              { Draritix.Basics.CountryInfo.Qatar
                                            .IsoCode, (62, 8.08m) },
              { Draritix.Basics.CountryInfo.Botswana
                                            .IsoCode, (61, 2.76m) },
              { Draritix.Basics.CountryInfo.Israel
                                            .IsoCode, (61, 1.49m) },
              { Draritix.Basics.CountryInfo.Poland
                                            .IsoCode, (60, 1.69m) },
              { Draritix.Basics.CountryInfo.Slovenia
                                            .IsoCode, (60, 2.37m) },
              { Draritix.Basics.CountryInfo.Cyprus
                                            .IsoCode, (59, 3.54m) },
              { Draritix.Basics.CountryInfo.CzechRepublic
                                            .IsoCode, (59, 2.28m) },
              { Draritix.Basics.CountryInfo.Lithuania
                                            .IsoCode, (59, 2.3m) },
              { Draritix.Basics.CountryInfo.Georgia
                                            .IsoCode, (58, 3.92m) },
              { Draritix.Basics.CountryInfo.Grenada
                                            .IsoCode, (52, 3.0m) },
              { Draritix.Basics.CountryInfo.SaintVincentAndTheGrenadines
                                            .IsoCode, (58, 3.39m) },
              { Draritix.Basics.CountryInfo.Spain
                                            .IsoCode, (58, 4.33m) },
              { Draritix.Basics.CountryInfo.CapeVerde
                                            .IsoCode, (57, 4.22m) },
              { Draritix.Basics.CountryInfo.Dominica
                                            .IsoCode, (57, 2.55m) },
              { Draritix.Basics.CountryInfo.SouthKorea
                                            .IsoCode, (57, 2.74m) },
              { Draritix.Basics.CountryInfo.CostaRica
                                            .IsoCode, (56, 3.65m) },
              { Draritix.Basics.CountryInfo.Rwanda
                                            .IsoCode, (56, 6.07m) },
              { Draritix.Basics.CountryInfo.SaintLucia
                                            .IsoCode, (55, 4.27m) },
              { Draritix.Basics.CountryInfo.Malta
                                            .IsoCode, (54, 1.39m) },
              { Draritix.Basics.CountryInfo.Namibia
                                            .IsoCode, (53, 3.72m) },
              { Draritix.Basics.CountryInfo.Italy
                                            .IsoCode, (52, 3.29m) },
              { Draritix.Basics.CountryInfo.Oman
                                            .IsoCode, (52, 9.46m) },
              { Draritix.Basics.CountryInfo.Mauritius
                                            .IsoCode, (51, 3.83m) },
              { Draritix.Basics.CountryInfo.Slovakia
                                            .IsoCode, (50, 4.11m) },
              { Draritix.Basics.CountryInfo.Jordan
                                            .IsoCode, (49, 3.21m) },
              { Draritix.Basics.CountryInfo.SaudiArabia
                                            .IsoCode, (49, 6.34m) },
              { Draritix.Basics.CountryInfo.Croatia
                                            .IsoCode, (48, 2.77m) },
              { Draritix.Basics.CountryInfo.Cuba
                                            .IsoCode, (47, 2.56m) },
              { Draritix.Basics.CountryInfo.Malaysia
                                            .IsoCode, (47, 2.86m) },
              { Draritix.Basics.CountryInfo.Romania
                                            .IsoCode, (47, 3.25m) },
              { Draritix.Basics.CountryInfo.Hungary
                                            .IsoCode, (46, 2.79m) },
              { Draritix.Basics.CountryInfo.SaoTomeAndPrincipe
                                            .IsoCode, (46, 5.05m) },
              { Draritix.Basics.CountryInfo.Vanuatu
                                            .IsoCode, (46, 5.97m) },
              { Draritix.Basics.CountryInfo.Montenegro
                                            .IsoCode, (45, 4.43m) },
              { Draritix.Basics.CountryInfo.Senegal
                                            .IsoCode, (45, 2.51m) },
              { Draritix.Basics.CountryInfo.Belarus
                                            .IsoCode, (44, 3.92m) },
              { Draritix.Basics.CountryInfo.Jamaica
                                            .IsoCode, (44, 3.37m) },
              { Draritix.Basics.CountryInfo.SolomonIslands
                                            .IsoCode, (44, 7.38m) },
              { Draritix.Basics.CountryInfo.Morocco
                                            .IsoCode, (43, 3.68m) },
              { Draritix.Basics.CountryInfo.SouthAfrica
                                            .IsoCode, (43, 3.8m) },
              { Draritix.Basics.CountryInfo.Suriname
                                            .IsoCode, (43, 3.22m) },
              { Draritix.Basics.CountryInfo.Tunisia
                                            .IsoCode, (43, 3.86m) },
              { Draritix.Basics.CountryInfo.Bulgaria
                                            .IsoCode, (42, 2.41m) },
              { Draritix.Basics.CountryInfo.BurkinaFaso
                                            .IsoCode, (41, 1.81m) },
              { Draritix.Basics.CountryInfo.Ghana
                                            .IsoCode, (41, 2.54m) },
              { Draritix.Basics.CountryInfo.India
                                            .IsoCode, (41, 2.42m) },
              { Draritix.Basics.CountryInfo.Kuwait
                                            .IsoCode, (41, 3.47m) },
              { Draritix.Basics.CountryInfo.Lesotho
                                            .IsoCode, (41, 3.67m) },
              { Draritix.Basics.CountryInfo.TrinidadAndTobago
                                            .IsoCode, (41, 5.8m) },
              { Draritix.Basics.CountryInfo.Turkey
                                            .IsoCode, (41, 3.03m) },
              { Draritix.Basics.CountryInfo.Argentina
                                            .IsoCode, (40, 2.7m) },
              { Draritix.Basics.CountryInfo.Benin
                                            .IsoCode, (40, 3.14m) },
              { Draritix.Basics.CountryInfo.PeoplesRepublicOfChina
                                            .IsoCode, (39, 2.02m) },
              { Draritix.Basics.CountryInfo.Serbia
                                            .IsoCode, (39, 2.89m) },
              { Draritix.Basics.CountryInfo.BosniaAndHerzegovina
                                            .IsoCode, (38, 1.86m) },
              { Draritix.Basics.CountryInfo.Indonesia
                                            .IsoCode, (38, 3.35m) },
              { Draritix.Basics.CountryInfo.SriLanka
                                            .IsoCode, (38, 1.85m) },
              { Draritix.Basics.CountryInfo.Eswatini
                                            .IsoCode, (38, 4.48m) },
              { Draritix.Basics.CountryInfo.Gambia
                                            .IsoCode, (37, 9.44m) },
              { Draritix.Basics.CountryInfo.Guyana
                                            .IsoCode, (37, 0.77m) },
              { Draritix.Basics.CountryInfo.Kosovo
                                            .IsoCode, (37, 1.49m) },
              { Draritix.Basics.CountryInfo.
                                            Macedonia
                                            .IsoCode, (37, 3.38m) },
              { Draritix.Basics.CountryInfo.Mongolia
                                            .IsoCode, (37, 1.94m) },
              { Draritix.Basics.CountryInfo.Panama
                                            .IsoCode, (37, 1.76m) },
              { Draritix.Basics.CountryInfo.Albania
                                            .IsoCode, (36, 1.65m) },
              { Draritix.Basics.CountryInfo.Bahrain
                                            .IsoCode, (36, 1.81m) },
              { Draritix.Basics.CountryInfo.Colombia
                                            .IsoCode, (36, 2.51m) },
              { Draritix.Basics.CountryInfo.Philippines
                                            .IsoCode, (36, 1.55m) },
              { Draritix.Basics.CountryInfo.Tanzania
                                            .IsoCode, (36, 1.83m) },
              { Draritix.Basics.CountryInfo.Thailand
                                            .IsoCode, (36, 2.08m) },
              { Draritix.Basics.CountryInfo.Algeria
                                            .IsoCode, (35, 1.21m) },
              { Draritix.Basics.CountryInfo.Armenia
                                            .IsoCode, (35, 4m) },
              { Draritix.Basics.CountryInfo.Brazil
                                            .IsoCode, (35, 4.05m) },
              { Draritix.Basics.CountryInfo.CoteDIvoire_IvoryCoast
                                            .IsoCode, (35, 2.05m) },
              { Draritix.Basics.CountryInfo.Egypt
                                            .IsoCode, (35, 4.59m) },
              { Draritix.Basics.CountryInfo.ElSalvador
                                            .IsoCode, (35, 2.59m) },
              { Draritix.Basics.CountryInfo.Peru
                                            .IsoCode, (35, 3.1m) },
              { Draritix.Basics.CountryInfo.TimorLesta_EastTimor
                                            .IsoCode, (35, 4.81m) },
              { Draritix.Basics.CountryInfo.Zambia
                                            .IsoCode, (35, 1.93m) },
              { Draritix.Basics.CountryInfo.Ecuador
                                            .IsoCode, (34, 3.46m) },
              { Draritix.Basics.CountryInfo.Ethiopia
                                            .IsoCode, (34, 1.52m) },
              { Draritix.Basics.CountryInfo.Niger
                                            .IsoCode, (34, 2.98m) },
              { Draritix.Basics.CountryInfo.Moldova
                                            .IsoCode, (33, 2.13m) },
              { Draritix.Basics.CountryInfo.Pakistan
                                            .IsoCode, (33, 2.06m) },
              { Draritix.Basics.CountryInfo.Vietnam
                                            .IsoCode, (33, 2.84m) },
              { Draritix.Basics.CountryInfo.Liberia
                                            .IsoCode, (32, 3.31m) },
              { Draritix.Basics.CountryInfo.Malawi
                                            .IsoCode, (32, 2.61m) },
              { Draritix.Basics.CountryInfo.Mali
                                            .IsoCode, (32, 1.38m) },
              { Draritix.Basics.CountryInfo.Ukraine
                                            .IsoCode, (32, 2.27m) },
              { Draritix.Basics.CountryInfo.Djibouti
                                            .IsoCode, (31, 5.38m) },
              { Draritix.Basics.CountryInfo.Gabon
                                            .IsoCode, (31, 3.92m) },
              { Draritix.Basics.CountryInfo.Kazakhstan
                                            .IsoCode, (31, 3.6m) },
              { Draritix.Basics.CountryInfo.Maldives
                                            .IsoCode, (31, 2.24m) },
              { Draritix.Basics.CountryInfo.Nepal
                                            .IsoCode, (31, 1.85m) },
              { Draritix.Basics.CountryInfo.DominicanRepublic
                                            .IsoCode, (30, 2.57m) },
              { Draritix.Basics.CountryInfo.SierraLeone
                                            .IsoCode, (30, 2.17m) },
              { Draritix.Basics.CountryInfo.Togo
                                            .IsoCode, (30, 2.35m) },
              { Draritix.Basics.CountryInfo.Bolivia
                                            .IsoCode, (29, 3.6m) },
              { Draritix.Basics.CountryInfo.Honduras
                                            .IsoCode, (29, 2.42m) },
              { Draritix.Basics.CountryInfo.Kyrgyzstan
                                            .IsoCode, (29, 2.37m) },
              { Draritix.Basics.CountryInfo.Laos
                                            .IsoCode, (29, 5.7m) },
              { Draritix.Basics.CountryInfo.Myanmar_Burma
                                            .IsoCode, (29, 3.94m) },
              { Draritix.Basics.CountryInfo.Paraguay
                                            .IsoCode, (29, 3.05m) },
              { Draritix.Basics.CountryInfo.Guinea
                                            .IsoCode, (28, 2.67m) },
              { Draritix.Basics.CountryInfo.Iran
                                            .IsoCode, (28, 2.89m) },
              { Draritix.Basics.CountryInfo.Lebanon
                                            .IsoCode, (28, 2.28m) },
              { Draritix.Basics.CountryInfo.Mexico
                                            .IsoCode, (28, 1.83m) },
              { Draritix.Basics.CountryInfo.PapuaNewGuinea
                                            .IsoCode, (28, 2.47m) },
              { Draritix.Basics.CountryInfo.Russia
                                            .IsoCode, (28, 2.51m) },
              { Draritix.Basics.CountryInfo.Comoros
                                            .IsoCode, (27, 9m) },
              { Draritix.Basics.CountryInfo.Guatemala
                                            .IsoCode, (27, 2.56m) },
              { Draritix.Basics.CountryInfo.Kenya
                                            .IsoCode, (27, 1.82m) },
              { Draritix.Basics.CountryInfo.Mauritania
                                            .IsoCode, (27, 2.95m) },
              { Draritix.Basics.CountryInfo.Nigeria
                                            .IsoCode, (27, 2.03m) },
              { Draritix.Basics.CountryInfo.Bangladesh
                                            .IsoCode, (26, 2.63m) },
              { Draritix.Basics.CountryInfo.CentralAfricanRepublic
                                            .IsoCode, (26, 1.14m) },
              { Draritix.Basics.CountryInfo.Uganda
                                            .IsoCode, (26, 2.13m) },
              { Draritix.Basics.CountryInfo.Azerbaijan
                                            .IsoCode, (25, 4.09m) },
              { Draritix.Basics.CountryInfo.Cameroon
                                            .IsoCode, (25, 2.43m) },
              { Draritix.Basics.CountryInfo.
                                            Madagascar
                                            .IsoCode, (25, 2.64m) },
              { Draritix.Basics.CountryInfo.Nicaragua
                                            .IsoCode, (25, 1.13m) },
              { Draritix.Basics.CountryInfo.Tajikistan
                                            .IsoCode, (25, 5.73m) },
              { Draritix.Basics.CountryInfo.Eritrea
                                            .IsoCode, (24, 8.24m) },
              { Draritix.Basics.CountryInfo.Mozambique
                                            .IsoCode, (23, 2.64m) },
              { Draritix.Basics.CountryInfo.Uzbekistan
                                            .IsoCode, (23, 1.93m) },
              { Draritix.Basics.CountryInfo.Zimbabwe
                                            .IsoCode, (22, 2.29m) },
              { Draritix.Basics.CountryInfo.
                                            Cambodia
                                            .IsoCode, (20, 2.58m) },
              { Draritix.Basics.CountryInfo.Congo_CongoKinshasa
                                            .IsoCode, (20, 2.13m) },
              { Draritix.Basics.CountryInfo.Haiti
                                            .IsoCode, (20, 2.47m) },
              { Draritix.Basics.CountryInfo.Turkmenistan
                                            .IsoCode, (20, 1.22m) },
              { Draritix.Basics.CountryInfo.Angola
                                            .IsoCode, (19, 1.31m) },
              { Draritix.Basics.CountryInfo.Chad
                                            .IsoCode, (19, 2.94m) },
              { Draritix.Basics.CountryInfo.Congo_CongoBrazzaville
                                            .IsoCode, (19, 1.04m) },
              { Draritix.Basics.CountryInfo.Iraq
                                            .IsoCode, (18, 2.63m) },
              { Draritix.Basics.CountryInfo.Venezuela
                                            .IsoCode, (18, 2.13m) },
              { Draritix.Basics.CountryInfo.Burundi
                                            .IsoCode, (17, 2.65m) },
              { Draritix.Basics.CountryInfo.Libya
                                            .IsoCode, (17, 2.57m) },
              { Draritix.Basics.CountryInfo.Afghanistan
                                            .IsoCode, (16, 1.41m) },
              { Draritix.Basics.CountryInfo.EquatorialGuinea
                                            .IsoCode, (16, 2.82m) },
              { Draritix.Basics.CountryInfo.GuineaBissau
                                            .IsoCode, (16, 1.97m) },
              { Draritix.Basics.CountryInfo.Sudan
                                            .IsoCode, (16, 2.51m) },
              { Draritix.Basics.CountryInfo.
                                            NorthKorea
                                            .IsoCode, (14, 1.39m) },
              { Draritix.Basics.CountryInfo.Yemen
                                            .IsoCode, (14, 1.45m) },
              { Draritix.Basics.CountryInfo.SouthSudan
                                            .IsoCode, (13, 1.86m) },
              { Draritix.Basics.CountryInfo.Syria
                                            .IsoCode, (13, 1.92m) },
              { Draritix.Basics.CountryInfo.Somalia
                                            .IsoCode, (10, 3.08m) }
          };

    /// <summary>
    /// Autonomous system numbers that DetermineIpAddressDefaultAcceptance refuses with itgenivn027.
    /// This check comes after the organization check, so an address matching both reports the
    /// organization code itgenivn026. It is skipped when the outcome has no number, as with the
    /// local country outcome, which sets no network traits.
    /// </summary>
    private static HashSet<int>
        DisallowedAutonomousSystemNumbers = new HashSet<int>
                                            {
                                                14061,
                                                25459,
                                                33993,
                                                43350,
                                                43624,
                                                44477,
                                                44592,
                                                45102,
                                                45899,
                                                52000,
                                                64437,
                                                135330,
                                                200019,
                                                207636,
                                                209847,
                                                210558,
                                                213999,
                                                398781
                                            };

    /// <summary>
    /// Organization names compared case-insensitively, over the whole name, against
    /// AutonomousSystemOrganization, and refused with itgenivn026. Because only whole names match,
    /// spelling variants of one organization need their own entries, as the pairs in this set show.
    /// </summary>
    private static HashSet<string>
        DisallowedAutonomousSystemOrganizations = new HashSet<string>(
                                                                      StringComparer.OrdinalIgnoreCase
                                                                      )
                                                  {
                                                      "Alexhost S.r.l.",
                                                      "Alexhost Srl",
                                                      "Dataplace B.V.",
                                                      "Innovation IT Solutions LTD",
                                                      "MIRholding B.V.",
                                                      "NForce Entertainment B.V.",
                                                      "Pq Hosting Plus S.r.l.",
                                                      "Pq Hosting S.r.l.",
                                                      "Serverius B.V.",
                                                      "Serverius Holding B.V.",
                                                      "SkyLink Data Center BV",
                                                      "Stark Industries Solutions Ltd",
                                                      "The Infrastructure Group B.V.",
                                                      "UFO Hosting LLC",
                                                      "Weserve B.V.",
                                                      "Weserve Belgium B.V.",
                                                      "WorkTitans B.V."
                                                  };

    /// <summary>
    /// The user types that indicate a generic consumer privacy network, masking the real origin of the
    /// traffic (e.g., Apple Private Relay). Matched case-insensitively against <see
    /// cref="IpValidationOutcome.UserType"/>.
    /// </summary>
    private static readonly HashSet<string>
        ConsumerPrivacyNetworkUserTypes = new HashSet<string>(
                                                              StringComparer.OrdinalIgnoreCase
                                                              )
                                          {
                                              "consumer_privacy_network"
                                          };

    /// <summary>
    /// The ISPs and organizations of exit nodes of consumer privacy networks, which MaxMind reports under no
    /// generic user type of its own. Matched case-insensitively against <see cref="IpValidationOutcome.Isp"/>
    /// and <see cref="IpValidationOutcome.Organization"/>.
    /// </summary>
    private static readonly HashSet<string>
        ConsumerPrivacyNetworkNames = new HashSet<string>(
                                                          StringComparer.OrdinalIgnoreCase
                                                          )
                                      {
                                          "iCloud Private Relay"
                                      };

    /// <summary>
    /// ISP names refused with itgenivn028. This is the last of the network lists, checked only
    /// after the Tor, VPN, privacy network, user type, organization and number checks. The
    /// case-insensitive comparer makes entries that differ only in letter case collapse into one,
    /// while names with different suffixes still need separate entries, because matching is on the
    /// whole string.
    /// </summary>
    private static HashSet<string> DisallowedIsps = new HashSet<string>(
                                                                        StringComparer.OrdinalIgnoreCase
                                                                        )
                                                    {
                                                        "31173 Services AB",
                                                        "China Unicom",
                                                        "CIA TRIAD SECURITY LLC",
                                                        "Datacamp Limited",
                                                        "Dataplace B.V.",
                                                        "FranTech Solutions",
                                                        "M247 Europe SRL",
                                                        "M247 Ltd",
                                                        "Multifiber",
                                                        "NFOrce Entertainment B.V.",
                                                        "NForce Entertainment",
                                                        "NFOrce Internet Services",
                                                        "NordVPN",
                                                        "OOO Network of data-centers Selectel",
                                                        "Petersburg Internet Network Hosting",
                                                        "ProtonVPN",
                                                        "Quintex Alliance Consulting",
                                                        "Serverius B.V.",
                                                        "Serverius Holding B.V.",
                                                        "Serverius Holding BV",
                                                        "Serverius Holding",
                                                        "SkyLink Data Center",
                                                        "Ucloud Information Technology Hk Limited",
                                                        "Ucloud Information Technology Hk",
                                                        "Weserve B.V.",
                                                        "WeServe",
                                                        "YANDEX LLC",
                                                        "Alexhost",
                                                        "Alexhost S.r.l.",
                                                        "Alexhost Srl",
                                                        "Pq Hosting Plus",
                                                        "Pq Hosting S.r.l.",
                                                        "PQ HOSTING S.R.L",
                                                        "Stark Industries Solutions",
                                                        "Stark Industries Solutions Ltd",
                                                        "Stark Industries Solutions LTD",
                                                        "STARK INDUSTRIES SOLUTIONS LTD",
                                                        "WorkTitans"
                                                    };

    /// <summary>
    /// Most recent IP address validation on IP address, which are short-lived for traffic of anonymous or for free services,
    /// to avoid interrogating MaxMind all the time for new requests, while those short-living IP addresses or all the time new ones.
    /// </summary>
    private static ConcurrentDictionary<IPAddress, CachedIpValidationOutcome>
        ipAddressValidationCache = new ConcurrentDictionary<IPAddress, CachedIpValidationOutcome>(
                                                                                                  Environment.ProcessorCount,
                                                                                                  10_000
                                                                                                  ); // Non-configurable
    
    /// <summary>
    /// A memory validation on an IP address, together with the moment it was stored.
    /// </summary>
    private readonly record struct CachedIpValidationOutcome(
        IpValidationOutcome Outcome,
        DateTime StoredUtc);

    // The number of memory validations, maintained by a small counter rather than by counting the entries, since
    // counting the entries of a concurrent dictionary is expensive.
    private static int ipAddressValidationCacheCount;

    /// <summary>
    /// Upper bound on cached outcomes, checked by StoreOutcome. It is ten times the initial
    /// capacity given to the dictionary, which grows as needed. Reaching it first sweeps out stale
    /// entries, and the whole cache is cleared only when the sweep leaves it still full.
    /// </summary>
    private const int IP_VALIDATION_CACHE_MAXIMUM_ENTRIES = 100_000;

    /// <summary>
    /// Tries to serve a validation from the memory cache, discarding it when it is no longer fresh.
    /// Thread-safe: the entries are only added, updated and removed atomically.
    /// </summary>
    private static bool TryGetFreshOutcome(
        IPAddress externalIpV6Address,
        [NotNullWhen(true)] out IpValidationOutcome ipValidationOutcome)
    {
        // A remove already removes the entry only when its value is equivalent to the one tested, so a
        // validation replaced meanwhile is never removed wrongly.
        if (ipAddressValidationCache.TryGetValue(
                externalIpV6Address,
                out var cachedIpValidationOutcome))
        {
            // IpValidationCacheLifetimes decides freshness from the verdict and the moment of
            // storage. Accepted and refused outcomes can therefore expire after different
            // lifetimes, as set by ApplyCacheLifetimes from hours and minutes respectively.
            if (IpValidationCacheLifetimes.IsFresh(
                    cachedIpValidationOutcome.Outcome.IsAccepted,
                    cachedIpValidationOutcome.StoredUtc,
                    DateTime.UtcNow
                ))
            {
                // Hands out the cached instance itself, not a copy. A caller that changes its
                // verdict must clone it first, as IsAcceptableIpAddress does before applying
                // overrules; otherwise the change would affect every later request for the
                // address.
                ipValidationOutcome = cachedIpValidationOutcome.Outcome;
                return true;
            }

            // Dropping the stale entry when it is read keeps the counter close to the number of
            // live entries between the sweeps in StoreOutcome, and spares the next lookup from
            // finding the same stale entry again.
            RemoveOutcome(
                new KeyValuePair<IPAddress, CachedIpValidationOutcome>(
                    externalIpV6Address,
                    cachedIpValidationOutcome
                )
            );
        }

        // A null outcome with false covers both a missing and a stale entry. NotNullWhen(true)
        // lets callers use the outcome without a null check after a true result.
        ipValidationOutcome = null;
        return false;
    }

    /// <summary>
    /// Stores a new validation in the memory cache, freeing stale and, when needed, cleared space first.
    /// </summary>
    private static void StoreOutcome(
        IPAddress externalIpV6Address,
        IpValidationOutcome ipValidationOutcome)
    {
        // Technical refusals, such as missing address, unavailable service or insufficient funds, depend on a temporary
        // situation and must therefore not persist in the memory after that situation has passed.
        if (!ipValidationOutcome.IsAccepted && IpValidationCacheLifetimes.IsTechnicalRefusal(
                ipValidationOutcome.RejectionReasonCode
            )
           )
        {
            // Returning before the timestamp and capacity checks means such refusals never count
            // toward the limit and never trigger a sweep. The next request for the address goes
            // through the flow and loading again.
            return;
        }

        // One clock reading serves both the sweep and the new entry, so the stored moment and the
        // freshness tests below agree.
        var utcNow = DateTime.UtcNow;

        // When the cache is full, first remove the stale entries and clear the cache altogether only when there is
        // still no space left.
        if (CachedOutcomeCount >= IP_VALIDATION_CACHE_MAXIMUM_ENTRIES)
        {
            // Enumerating a ConcurrentDictionary while other threads add or remove entries does
            // not throw. The sweep may, however, miss or include entries changed during it, so the
            // count after the sweep is only approximate.
            foreach (var entry in ipAddressValidationCache)
            {
                // Only entries that IsFresh rejects are removed. Under a burst of fresh entries
                // the sweep frees nothing, and the clear below is what makes room.
                if (!IpValidationCacheLifetimes.IsFresh(
                        entry.Value.Outcome.IsAccepted,
                        entry.Value.StoredUtc,
                        utcNow
                    ))
                {
                    // Removes by key and value, so an entry another thread refreshed during the
                    // sweep is kept.
                    RemoveOutcome(entry);
                }
            }

            // The count is read again because other threads may have stored or removed entries
            // during the sweep. Clearing drops fresh outcomes too, so after it every address goes
            // through the flow, and possibly the external services, on its next request.
            if (CachedOutcomeCount >= IP_VALIDATION_CACHE_MAXIMUM_ENTRIES)
            {
                // Used only as a last resort, when the sweep left no room.
                ClearOutcomes();
            }
        }

        // The entry is written after the capacity work without holding any lock across both steps,
        // so concurrent writers can each pass the check and briefly put the cache a few entries
        // above the limit.
        PutOutcome(
            externalIpV6Address,
            new CachedIpValidationOutcome(
                ipValidationOutcome,
                utcNow
            )
        );
    }

    /// <summary>
    /// Adds or updates a validation, keeping that the <see cref="ipAddressValidationCacheCount"/> stays accurate.
    /// </summary>
    private static void PutOutcome(
        IPAddress externalIpV6Address,
        CachedIpValidationOutcome cachedIpValidationOutcome)
    {
        // Only a successful TryAdd creates a key, so only then is the counter raised. An existing
        // key is overwritten below without counting, which keeps the counter tied to the number of
        // keys rather than the number of writes.
        if (ipAddressValidationCache.TryAdd(
                externalIpV6Address,
                cachedIpValidationOutcome))
        {
            Interlocked.Increment(
                ref ipAddressValidationCacheCount
            );
        }
        else
        {
            // The indexer replaces the earlier outcome for the address, so the newest verdict and
            // its timestamp win.
            ipAddressValidationCache[externalIpV6Address] = cachedIpValidationOutcome;
        }
    }

    /// <summary>
    /// Removes a validation, but only when the entry still contains that same validation, to avoid
    /// removing a newer validation on an address which was refreshed concurrently.
    /// </summary>
    private static void RemoveOutcome(
        KeyValuePair<IPAddress, CachedIpValidationOutcome> entry)
    {
        // TryRemove with a key-value pair removes the entry only when the stored value equals the
        // given one. The record struct compares both Outcome and StoredUtc, so an entry refreshed
        // with a newer timestamp survives a removal aimed at the older one.
        if (ipAddressValidationCache.TryRemove(
                entry
            ))
        {
            // Lowered only after a successful removal, so when two threads race to remove the same
            // entry, the count drops once.
            Interlocked.Decrement(
                ref ipAddressValidationCacheCount
            );
        }
    }

    /// <summary>
    /// Clears the memory cache and resets the counter.
    /// </summary>
    private static void ClearOutcomes()
    {
        // Drops every entry, fresh or stale. StoreOutcome calls this only after a sweep failed to
        // free space.
        ipAddressValidationCache.Clear();
        // The atomic exchange makes the reset visible to threads reading the counter through
        // Volatile.Read in CachedOutcomeCount.
        Interlocked.Exchange(
            ref ipAddressValidationCacheCount,
            0
        );
    }

    /// <summary>
    /// The number of validations in the memory cache.
    /// </summary>
    private static int CachedOutcomeCount => Math.Max(
        0,
        Volatile.Read(
            in ipAddressValidationCacheCount
        )
    );

    /// <summary>
    /// Applies the configured lifetimes of the memory validations to the core model.
    /// </summary>
    public static void ApplyCacheLifetimes(
        IpValidationConfig ipValidationConfig)
    {
        // A null configuration passes null lifetimes to IpValidationCacheLifetimes.Set, which
        // leaves the choice of lifetimes to that type rather than to this method.
        if (ipValidationConfig == null)
        {
            IpValidationCacheLifetimes.Set(
                null,
                null
            );
            return;
        }

        // Negative settings are clamped to zero, so an acceptance lifetime of -5 hours becomes
        // TimeSpan.Zero, while a refusal lifetime of 30 minutes stays 30 minutes.
        // IsAcceptableIpAddress calls this on every request that has a configuration, so changed
        // settings take effect from the next such request.
        IpValidationCacheLifetimes.Set(
            TimeSpan.FromHours(
                Math.Max(
                    0,
                    ipValidationConfig.EarlierAcceptanceHours
                )
            ),
            TimeSpan.FromMinutes(
                Math.Max(
                    0,
                    ipValidationConfig.EarlierRefusalMinutes
                )
            )
        );
    }

    /// <summary>
    /// User types refused with itgenivn004. Unlike the other name sets, this one uses the default
    /// case-sensitive comparer, so only the exact lower-case spelling matches.
    /// </summary>
    private static readonly HashSet<string> disallowedUserTypes = new HashSet<string>
                                                                  {
                                                                      "dialup"
                                                                  };

    /// <summary>
    /// True only when disallowed lists are in use, which is the default when the configuration is
    /// missing, and the address is in the set GetDisallowedIpAddresses returns. That set holds IPv6
    /// addresses, with IPv4 entries mapped to IPv6. IPAddress equality also compares the address
    /// family, so a plain IPv4 address never matches; callers must pass the IPv6 or IPv4-mapped
    /// form.
    /// </summary>
    public static bool IsDisallowedIpAddress(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IpValidationConfig ipValidationConfig,
        IPAddress ipV6Address)
    {
        // The && stops early, so with UseDisallowed false the sets are not even built by this
        // call.
        return (ipValidationConfig?.UseDisallowed ?? true)
               &&
               GetDisallowedIpAddresses(
                                        owner,
                                        executionOptions,
                                        ipValidationConfig
                                        )
                   .Contains(
                             ipV6Address
                             );
    }

    /// <summary>
    /// Counterpart of IsDisallowedIpAddress for the allowed set. UseAllowed defaults to true when
    /// the configuration is missing, and the same IPv6-only matching applies.
    /// </summary>
    public static bool IsAllowedIpAddress(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IpValidationConfig ipValidationConfig,
        IPAddress ipV6Address)
    {
        // Short-circuits in the same way: with UseAllowed false, GetAllowedIpAddresses is not
        // called here.
        return (ipValidationConfig?.UseAllowed ?? true)
               &&
               GetAllowedIpAddresses(
                                     owner,
                                     executionOptions,
                                     ipValidationConfig
                                     )
                   .Contains(
                             ipV6Address
                             );
    }
    
    /// <summary>
    /// Determines which configured IP v6 range, possibly <c>null</c>, makes that an IP address belongs
    /// to that given network, seen as a string of zeroes and ones.
    /// </summary>
    /// <remarks>
    /// The comparison on zeroes and ones implies that a smaller network, such as a single IP address,
    /// is contained in a larger network, such as a whole continent.
    /// </remarks>
    public static string? GetMatchingIpV6Range(
        string networkMask,
        IEnumerable<string>? ipV6Ranges)
    {
        // A null range list gives null, the same result as no match.
        if (ipV6Ranges != null)
        {
            foreach (var ipV6RangeConfigured in ipV6Ranges)
            {
                // Ranges are tried in enumeration order and the first prefix wins, not the longest
                // one. For mask 0010110 with ranges 001 then 0010, the result is 001. An empty
                // range string matches every mask. The length test is already implied by
                // StartsWith, but it rejects longer ranges without scanning them.
                if (ipV6RangeConfigured.Length <= networkMask.Length
                    &&
                    networkMask.StartsWith(
                        ipV6RangeConfigured,
                        StringComparison.Ordinal
                    )
                   )
                {
                    // Returns the configured string itself, so callers can report which range
                    // matched.
                    return ipV6RangeConfigured;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Tells whether an IP address is currently accepted for sure, which is when there is a cached acceptance from
    /// the customer service or a fresh acceptance in the memory cache.
    /// </summary>
    public static bool HasCachedAcceptance(
        IPAddress ipAddress)
    {
        // Both cache lookups below use the normalized address rather than the argument.
        var normalized = IpAddressLists.Normalize(
            ipAddress
        );

        // The customer service cache is asked twice, with the flag false and then true. An
        // acceptance from either answers true at once, without touching the memory cache.
        if (CustomerServiceClientUtility.TryGetCachedValidateResponse(
                normalized,
                false,
                out var response
            )
            && response.IsIpAddressAccepted
           )
        {
            return true;
        }

        // Reached when the first lookup found nothing or found a refusal; a refusal there does not
        // stop this second lookup.
        if (CustomerServiceClientUtility.TryGetCachedValidateResponse(
                normalized,
                true,
                out response
            )
            && response.IsIpAddressAccepted
           )
        {
            return true;
        }

        // Falls back to the memory cache. TryGetFreshOutcome also evicts a stale entry, so this
        // check, read-only as it looks, can remove an entry. A cached refusal or no entry gives
        // false.
        return TryGetFreshOutcome(
            normalized,
            out var ipValidationOutcome
        ) && ipValidationOutcome.IsAccepted;
    }

    /// <summary>
    /// Gets the collection of named locks which serializes the loading of IP validations per stripe, so that
    /// concurrent requests from the same IP address wait for the memory cache to be populated instead of each
    /// querying the external services. Created on first use.
    /// </summary>
    private static NamedRWLock? GetIpAddressNamedLockCollection(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Double-checked creation: the outer test avoids taking the lock once the collection
        // exists, and the inner test stops a thread that waited on the lock from creating a second
        // collection.
        if (ipAddressNamedLockCollection == null)
        {
            lock (ipAddressNamedLockCollectionLocker)
            {
                if (ipAddressNamedLockCollection == null)
                {
                    // The owner and execution options of the first caller are passed to the
                    // collection, and later callers reuse it whatever their own options are.
                    ipAddressNamedLockCollection = new NamedRWLock(owner, executionOptions, "itgenivn138", "IpAddress");
                }
            }
        }

        // Nullable by signature, but by this point the block above has always assigned it, which
        // is why callers apply the null-forgiving operator.
        return ipAddressNamedLockCollection;
    }

    /// <summary>
    /// Created on first use by GetIpAddressNamedLockCollection and shared by all validations in the
    /// process.
    /// </summary>
    private static NamedRWLock? ipAddressNamedLockCollection = null;
    /// <summary>
    /// Private monitor object that guards only the creation of the lock collection, not the stripes
    /// themselves.
    /// </summary>
    private static object ipAddressNamedLockCollectionLocker = new object();

    /// <summary>
    /// The number of fixed lock stripes for IP validation loading.
    /// </summary>
    internal const int IP_ADDRESS_LOCK_STRIPES = 1024;

    /// <summary>
    /// The stripe lock names, created once, so then no number formatting is needed on resolving a lock.
    /// </summary>
    private static readonly string[] ipAddressLockNames =
        Enumerable
            .Range(
                0,
                IP_ADDRESS_LOCK_STRIPES
            )
            .Select(
                _i => "stripe-" + _i.ToString(CultureInfo.InvariantCulture)
            )
            .ToArray();

    /// <summary>
    /// Maps an IP address onto its stripe of the <see cref="GetIpAddressNamedLockCollection"/>.
    /// </summary>
    /// <remarks>
    /// Hashing onto a fixed amount of stripes is deliberate: creating a lock per IP address would let a large
    /// number of consecutive IP addresses occupy an unbounded amount of memory. The stripes serialize the loading
    /// of a given address.
    /// </remarks>
    internal static string GetIpAddressLockName(
        IPAddress ipV6Address)
    {
        // Masking with int.MaxValue clears the sign bit, so the remainder is never negative. A
        // hash of -7 becomes 2147483641, and 2147483641 % 1024 is 1017, which selects stripe-1017.
        // Without the mask, -7 % 1024 would be -7, an index outside the array. Different addresses
        // that land on the same stripe wait for each other's loading as well.
        return ipAddressLockNames[(ipV6Address.GetHashCode() & int.MaxValue) % IP_ADDRESS_LOCK_STRIPES];
    }

    /// <summary>
    /// The number of loadings which did not find the IP address in the memory cache, so those which may cause
    /// external queries to MaxMind. Thread-safe.
    /// </summary>
    private static long ipValidationLoadCnt;
    
    /// <summary>
    /// The number of loadings not originating from the database cache which queried MaxMind.
    /// Thread-safe.
    /// </summary>
    private static long ipValidationMaxMindInsightsLoadCnt;

    /// <summary>
    /// The number of validations served from the memory cache. Thread-safe.
    /// </summary>
    private static long ipValidationMemoryHitCnt;

    /// <summary>
    /// The number of MaxMind InSights queries skipped since the local GeoIP2 Country database was decisive. Thread-safe.
    /// </summary>
    private static long ipValidationLocalDecisiveCnt;

    /// <summary>
    /// The latest report from the MaxMind balance endpoint on the number of queries which can still be executed. Negative
    /// when not yet available.
    /// </summary>
    private static long maxMindInsightsLeft = -1;

    /// <summary>
    /// The UTC tick count since on which the counter from the MaxMind balance endpoint has been known. In UTC to avoid
    /// complications with daylight saving time zones. Zero when unknown. Thread-safe.
    /// </summary>
    private static long maxMindInsightsLeftUtcTicks;

    /// <summary>
    /// The allowed IP v6 addresses, being all allowed IP addresses, where applicable. The information is
    /// retrieved once, with a reasonable tradeoff between performance and postponed or outdated data.
    /// </summary>
    private static HashSet<IPAddress>
        allAllowedIpV6Addresses = new HashSet<IPAddress>();

    /// <summary>
    /// The allowed IP v6 addresses from configuration only, which are used instead of the complete ones
    /// on installations bringing their own IP address validation service.
    /// </summary>
    private static HashSet<IPAddress>
        manualAllowedIpV6Addresses = new HashSet<IPAddress>();

    /// <summary>
    /// Volatile flag set only after both allowed sets are filled, so a thread that reads true
    /// outside the lock also sees the finished sets.
    /// </summary>
    private static volatile bool
        allowedIpV6AddressesInit = false;

    /// <summary>
    /// Guards the one-time build of both allowed sets.
    /// </summary>
    private static readonly object
        allowedIpV6AddressesLocker = new object();

    /// <summary>
    /// The disallowed IP v6 addresses, being all disallowed IP addresses, where applicable. The information is
    /// retrieved once, with a reasonable tradeoff between performance and postponed or outdated data.
    /// </summary>
    private static HashSet<IPAddress>
        allDisallowedIpV6Addresses = new HashSet<IPAddress>();

    /// <summary>
    /// The disallowed IP v6 addresses from configuration only, which are used instead of the complete ones
    /// on installations bringing their own IP address validation service.
    /// </summary>
    private static HashSet<IPAddress>
        manualDisallowedIpV6Addresses = new HashSet<IPAddress>();

    /// <summary>
    /// Same publication role as the allowed flag, for the two disallowed sets.
    /// </summary>
    private static volatile bool
        disallowedIpV6AddressesInit = false;

    /// <summary>
    /// Guards the one-time build of both disallowed sets, separately from the allowed ones so that
    /// neither build waits for the other.
    /// </summary>
    private static readonly object
        disallowedIpV6AddressesLocker = new object();

    /// <summary>
    /// Last known moment of insufficient funds on a MaxMind query in UTC, used to avoid excessive queries.
    /// Thread-safe.
    /// </summary>
    private static long lastMaxMindInsufficientFundsUtcTicks;

    /// <summary>
    /// The configured number of queries on the country only endpoint equalling one query on the MaxMind Insights endpoint.
    /// </summary>
    private const int COUNTRY_QUERIES_PER_INSIGHTS_QUERY = 20;

    /// <summary>
    /// A budget equalling the lowest plan of MaxMind, after which a low-budget customer is assumed.
    /// </summary>
    private const int LOW_BUDGET_INSIGHTS_QUERIES = 25_000;

    /// <summary>
    /// The number of MaxMind country queries executed by this process, thread-safe.
    /// </summary>
    private static long maxMindCountryQueryCnt;

    /// <summary>
    /// The number of MaxMind Insights queries executed by this process, thread-safe.
    /// </summary>
    private static long maxMindInsightsQueryCnt;

    /// <summary>
    /// The number of MaxMind Insights queries which were not executed since the country was already decisive,
    /// thread-safe.
    /// </summary>
    private static long maxMindInsightsSkippedCnt;

    /// <summary>
    /// The shadow verdict when none was determined.
    /// </summary>
    private const string SHADOW_NONE = "none";
    /// <summary>
    /// Verdict text for accepted outcomes in the journal and in learned networks. A refusal is
    /// written as its rejection code instead, or as rejected when the code is null, so two refusals
    /// with different codes count as different verdicts.
    /// </summary>
    private const string VERDICT_ACCEPTED = "accepted";

    /// <summary>
    /// The look-up paths as written to the validation journal.
    /// </summary>
    private const string LOOK_UP_PATH_COUNTRY_ONLY = "country-only";
    /// <summary>
    /// country-decisive marks a country answer that made the insights query unnecessary. insights
    /// and insights-exemption mark an insights query after a country-first step, and both marks an
    /// insights query with country-first switched off. LogLookUpDecision counts the last three as
    /// insights paths when computing cost.
    /// </summary>
    private const string LOOK_UP_PATH_COUNTRY_DECISIVE = "country-decisive";
    private const string LOOK_UP_PATH_INSIGHTS = "insights";
    private const string LOOK_UP_PATH_EXEMPTION = "insights-exemption";
    private const string LOOK_UP_PATH_BOTH = "both";

    /// <summary>
    /// Public labels for the two kinds of MaxMind calls, insights and country.
    /// </summary>
    public const string EXTERNAL_CALLS_MAXMIND_INSIGHTS = "maxmind-insights";
    public const string EXTERNAL_CALLS_MAXMIND_COUNTRY = "maxmind-country";

    /// <summary>
    /// The default number of seconds to wait after insufficient funds before querying MaxMind again.
    /// </summary>
    public const int DEFAULT_INTERVAL_INSUFFICIENT_FUNDS_SEC = 900;

    /// <summary>
    /// Builds a statistics value from separate atomic reads. Interlocked.Read keeps each 64-bit
    /// read whole even on 32-bit platforms, but the counters are read one after another, so under
    /// concurrent traffic they need not be consistent with each other.
    /// </summary>
    public static IpValidationStatistics GetStatistics()
    {
        var lastMaxMindInsufficientFundsUtcTicksSnapshot = Interlocked.Read(
            in lastMaxMindInsufficientFundsUtcTicks
        );

        var maxMindInsightsLeftUtcTicksSnapshot = Interlocked.Read(
            in maxMindInsightsLeftUtcTicks
        );

        var maxMindInsightsLeftSnapshot = Interlocked.Read(
            in maxMindInsightsLeft
        );

        var ipValidationMemoryHitCntSnapshot = Interlocked.Read(
            in ipValidationMemoryHitCnt
        );

        var ipValidationLoadCntSnapshot = Interlocked.Read(
            in ipValidationLoadCnt
        );

        var ipValidationMaxMindInsightsLoadCntSnapshot = Interlocked.Read(
            in ipValidationMaxMindInsightsLoadCnt
        );

        var ipValidationLocalDecisiveCntSnapshot = Interlocked.Read(
            in ipValidationLocalDecisiveCnt
        );

        var maxMindCountryQueryCntSnapshot = Interlocked.Read(
            in maxMindCountryQueryCnt
        );

        var maxMindInsightsQueryCntSnapshot = Interlocked.Read(
            in maxMindInsightsQueryCnt
        );

        var maxMindInsightsSkippedCntSnapshot = Interlocked.Read(
            in maxMindInsightsSkippedCnt
        );

        // The cached count comes from the separately kept counter. The two learned-network counts
        // use ConcurrentDictionary.Count, which briefly takes all internal locks of each
        // dictionary.
        var cachedOutcomeCount = CachedOutcomeCount;
        var learnedCountryNetworkCount = learnedCountryNetworks.Count;
        var learnedInsightsNetworkCount = learnedInsightsNetworks.Count;

        // Sentinels become null here: a negative insights balance means unknown, and zero ticks
        // mean the moment was never recorded. Consumers therefore see null rather than -1 or the
        // year one.
        return new IpValidationStatistics(
            ipValidationMemoryHitCntSnapshot,
            ipValidationLoadCntSnapshot,
            ipValidationMaxMindInsightsLoadCntSnapshot,
            ipValidationLocalDecisiveCntSnapshot,
            maxMindCountryQueryCntSnapshot,
            maxMindInsightsQueryCntSnapshot,
            maxMindInsightsSkippedCntSnapshot,
            cachedOutcomeCount,
            learnedCountryNetworkCount,
            learnedInsightsNetworkCount,
            maxMindInsightsLeftSnapshot >= 0
                ? maxMindInsightsLeftSnapshot
                : null,
            maxMindInsightsLeftUtcTicksSnapshot != 0
                ? new DateTime(
                    maxMindInsightsLeftUtcTicksSnapshot,
                    DateTimeKind.Utc
                )
                : null,
            lastMaxMindInsufficientFundsUtcTicksSnapshot != 0
                ? new DateTime(
                    lastMaxMindInsufficientFundsUtcTicksSnapshot,
                    DateTimeKind.Utc
                )
                : null,
            IpValidationUtility.LOW_BUDGET_INSIGHTS_QUERIES
        );
    }

    /// <summary>
    /// Entry point for a request. It checks the address, serializes work per lock stripe, reuses or
    /// loads an outcome, and then applies address- and application-specific overrules outside the
    /// lock. The returned outcome is either the cached instance, unchanged, or a clone carrying the
    /// overruled verdict. Throws for a non-IPv6 address, and, without the memory cache, once the
    /// process has made more than 100 full loads.
    /// </summary>
    public static IpValidationOutcome IsAcceptableIpAddress(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ConnectionManager manager,
        IPAddress externalIpV6Address,
        ProductBrand productBrand,
        string applicationNameWithoutVersion,
        string applicationVersion,
        bool concernsPublicContent,
        string originCode,
        HttpContext httpContext,
        bool useIpValidationMemoryCache,
        IpValidationConfig ipValidationConfig,
        SpamHausConfig spamHausConfig,
        MaxMindConfig geolocationConfig)
    {
        // The display URL and the user agent are used only in trace messages. Both stay null
        // without an HTTP context, so the method also works outside a request.
        var context =
            httpContext != null
                ? httpContext.Request.GetDisplayUrl()
                : null;

        // Converting StringValues to string gives null when the header is absent and joins several
        // values with commas.
        var userAgent = (string)
            httpContext?.Request
                       .Headers
                       .UserAgent;

        // Null is not expected since there should always be an external IP v6 address.
        if (externalIpV6Address == null)
        {
            // Can't continue, so refuse without storing the outcome.
            externalIpV6Address = NetworkUtility.IpAddressNoneV6;

            // A missing address is refused at once with a fixed code and text, reported against
            // the placeholder address. This result skips the lock, the cache and the overrules,
            // and it is not stored.
            var refusedIpValidationOutcome =
                new IpValidationOutcome(
                                        owner,
                                        executionOptions,
                                        externalIpV6Address,
                                        "code",
                                        "itgenivn150"
                                        )
                {
                    IsAccepted              = false,
                    RejectionReasonCode     = "itgenivn001",
                    // Software outdated.
                    RejectionReasonText     = "Software outdated.",
                    DatabaseCacheOriginated = false
                };

            // Logged at warning level with the request URL and user agent so the source of a
            // request without an address can be traced.
            DraritixTrace.WriteLine(
                                     owner,
                                     executionOptions,
                                     $"Reject IP address due to missing IP address.",
                                     "itgenivn032",
                                     LoggingLevel.Warning,
                                     null,
                                     context,
                                     null, null, null, null, null, null, null, null,
                                     concernsPublicContent,
                                     applicationNameWithoutVersion,
                                     userAgent
                                     );

            // Returned before any lock or cache is touched.
            return refusedIpValidationOutcome;
        }

        // A non-IPv6 address is treated as a caller error, not as a refusal. IPv4 clients must
        // arrive in IPv4-mapped IPv6 form, which is also how the fixed lists store them.
        if (externalIpV6Address.AddressFamily != AddressFamily.InterNetworkV6)
        {
            throw new DraritixSystemException(
                                               owner,
                                               executionOptions,
                                               "itgenivn102",
                                               $"The IP address '{externalIpV6Address}' is not in IPv6 address family format, " +
                                               $"but in {externalIpV6Address.AddressFamily}."
                                               );
        }

        // Lifetimes are refreshed from the configuration on each call that has one. Without a
        // configuration, the lifetimes applied earlier stay in force.
        if (ipValidationConfig != null)
        {
            ApplyCacheLifetimes(
                ipValidationConfig
            );
        }

        // The text form is computed once for the trace messages and for the flow's display context
        // below.
        var ipV6AddressTxt = externalIpV6Address
                             .ToString();

        // Selects the named lock for this address's stripe. Two requests for the same address
        // always share a lock, and unrelated addresses that share one of the 1024 stripes also
        // wait for each other. The lock is requested without recursion, so code run under it must
        // not validate another address of the same stripe on this thread.
        var ipValidationLock = GetIpAddressNamedLockCollection(
            owner,
            executionOptions
        )!.GetLock(
            owner,
            executionOptions,
            null,
            "Static",
            GetIpAddressLockName(
                externalIpV6Address
            ),
            null,
            null,
            null,
            null,
            null,
            null,
            LockRecursionPolicy.NoRecursion
        );

        // Assigned in every branch of the switch below, or else the method throws before it is
        // read after the try.
        IpValidationOutcome externalIpValidationOutcome;

        try
        {
            // The write lock spans the cache read, the flow decision, any external loading and the
            // cache store. A second request for the same address therefore waits, and then finds
            // the stored outcome of the first instead of querying again.
            ipValidationLock.EnterWriteLock(
                owner,
                executionOptions
            );

            // Stays null unless a usable fresh outcome is found. Its acceptance is what the flow
            // receives as EarlierIsAccepted.
            IpValidationOutcome? earlierIpValidationOutcome = null;

            // With the memory cache disabled, no earlier outcome is ever offered, so the flow
            // decides without one.
            if (useIpValidationMemoryCache
                &&
                TryGetFreshOutcome(
                    externalIpV6Address,
                    out var earlierCachedOutcome)
               )
            {
                // A cached outcome from a country-only lookup, with query type mmc or mmd, lacks
                // anonymity and network traits. It is set aside when the application needs
                // insights, or when public content is requested from the United States, so the
                // flow gets a null EarlierIsAccepted. The pattern parses as QueryType is (mmc or
                // mmd), joined by && to the test before it.
                if ((RequiresInsightsForExemption(applicationNameWithoutVersion)
                     || RequiresInsightsForPublicContent(concernsPublicContent, earlierCachedOutcome.CountryIsoCode))
                    && earlierCachedOutcome.QueryType is "mmc" or "mmd")
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Query the insights on '{ipV6AddressTxt}' again, since application '{applicationNameWithoutVersion}' " +
                        $"needs more than the country.",
                        "itgenivn220",
                        LoggingLevel.Debug,
                        null,
                        ipV6AddressTxt,
                        null,
                        null,
                        LoggingTags.MaxMindTags,
                        null, null, null, null, null,
                        applicationNameWithoutVersion
                    );
                }
                else
                {
                    // Counts only cached outcomes that are actually offered to the flow, not those
                    // set aside above.
                    Interlocked.Increment(
                        ref ipValidationMemoryHitCnt
                    );

                    earlierIpValidationOutcome = earlierCachedOutcome;
                }
            }

            // Inputs for IpValidationFlow.Decide. The call context code joins a fixed prefix to
            // the caller's origin code, DisplayContext falls back to the address text when there
            // is no request URL, and Translate reaches the shared translator with this request's
            // owner and options.
            var flowInput = new IpValidationFlowInput
                            {
                                IpV6Address        = externalIpV6Address,
                                Config             = ipValidationConfig,
                                SpamHaus           = spamHausConfig,
                                EarlierIsAccepted  = earlierIpValidationOutcome?.IsAccepted,
                                Path               = httpContext?.Request.Path.Value,
                                DisplayContext     = context ?? ipV6AddressTxt,
                                ConcernsPublicContent = concernsPublicContent,
                                CallContextCode    = "itgenwed063-" + originCode,
                                Translate          = _key => ((ITranslator)Helpers.Translations)
                                                             .GetTranslationOfKey(owner, executionOptions, _key),
                                Manager            = manager
                            };

            // The flow's decision selects one of the branches below. Only the default branch
            // performs the full load through the database and MaxMind, with its counters and
            // guards.
            var decision = IpValidationFlow.Decide(owner, executionOptions, flowInput);

            switch (decision.Outcome)
            {
                // The null-forgiving operator relies on the flow returning UseEarlier only when an
                // earlier outcome was supplied; otherwise the overrule step below would receive
                // null.
                case IpValidationStepOutcome.UseEarlier:
                    externalIpValidationOutcome = earlierIpValidationOutcome!;
                    break;
                // A refusal from the flow carries the flow's own code and text. It is not stored
                // in the memory cache, so a later request for the address asks the flow again.
                case IpValidationStepOutcome.Refuse:
                    externalIpValidationOutcome = new IpValidationOutcome(
                                                                          owner,
                                                                          executionOptions,
                                                                          externalIpV6Address,
                                                                          "code",
                                                                          "itgenivn152"
                                                                          )
                                                  {
                                                      IsAccepted              = false,
                                                      RejectionReasonCode     = decision.Code,
                                                      RejectionReasonText     = decision.Text,
                                                      DatabaseCacheOriginated = false
                                                  };
                    break;
                // An acceptance either stays limited to the current request path or is completed
                // with location data and cached.
                case IpValidationStepOutcome.Accept:
                {
                    // A path-bound acceptance applies only to the request path given to the flow.
                    // It is neither enriched with a location nor stored in the memory cache, and
                    // its origin code is the decision code when one is present.
                    if (decision.IsPathBound)
                    {
                        externalIpValidationOutcome = new IpValidationOutcome(
                                                                              owner,
                                                                              executionOptions,
                                                                              externalIpV6Address,
                                                                              "code",
                                                                              decision.Code ?? "itgenwed082"
                                                                              )
                                                      {
                                                          IsAccepted              = true,
                                                          RejectionReasonCode     = decision.Code,
                                                          RejectionReasonText     = decision.Text,
                                                          DatabaseCacheOriginated = false
                                                      };
                        break;
                    }

                    // Load the location of the accepted address.
                    externalIpValidationOutcome = LoadLocationOfAcceptedAddress(
                        owner,
                        executionOptions,
                        manager,
                        externalIpV6Address,
                        httpContext,
                        productBrand,
                        applicationNameWithoutVersion,
                        applicationVersion,
                        originCode,
                        ipValidationConfig,
                        spamHausConfig,
                        geolocationConfig,
                        concernsPublicContent
                    );

                    // The load may itself have produced a refusal, for example a country rejection
                    // from a stored row. The flow's acceptance, code and text therefore overwrite
                    // whatever the load decided, and the location data is kept.
                    externalIpValidationOutcome.IsAccepted              = true;
                    externalIpValidationOutcome.RejectionReasonCode     = decision.Code;
                    externalIpValidationOutcome.RejectionReasonText     = decision.Text;

                    // Stored with the acceptance forced above, so later requests within the
                    // acceptance lifetime get it from the cache.
                    if (useIpValidationMemoryCache)
                    {
                        StoreOutcome(
                            externalIpV6Address,
                            externalIpValidationOutcome
                        );
                    }

                    break;
                }
                // Every other decision falls here, which leaves the verdict to a full load.
                default:
                {
                    // Raised before the guards, so the count includes the load that trips a guard.
                    Interlocked.Increment(
                        ref ipValidationLoadCnt
                    );

                    // Without the memory cache every request would load in full, so past 100
                    // loads, or past 100 MaxMind loads, this guard throws instead of querying
                    // further. With the cache in use, neither limit applies.
                    if (!useIpValidationMemoryCache
                        &&
                        ipValidationLoadCnt > 100)
                    {
                        throw new DraritixSystemException(
                                                           owner,
                                                           executionOptions,
                                                           "itgenivn148",
                                                           "Too many full IP validations without IP validation memory cache."
                                                           );
                    }
                    else if (!useIpValidationMemoryCache && ipValidationMaxMindInsightsLoadCnt > 100)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenivn149",
                            "Too many full IP validation lookups without IP validation memory cache."
                        );
                    }

                    // Not previously stored or not accepted.
                    externalIpValidationOutcome = LoadIpValidationFromDatabaseOrService(
                        owner,
                        executionOptions,
                        manager,
                        externalIpV6Address,
                        httpContext,
                        productBrand,
                        applicationNameWithoutVersion,
                        applicationVersion,
                        originCode,
                        ipValidationConfig,
                        spamHausConfig,
                        geolocationConfig,
                        concernsPublicContent
                    );

                    // Only fresh loads with query type mmi or mmc count as MaxMind loads. An
                    // outcome from a stored row has DatabaseCacheOriginated true and is not
                    // counted.
                    if (externalIpValidationOutcome.DatabaseCacheOriginated != true)
                    {
                        if (externalIpValidationOutcome.QueryType is "mmi" or "mmc")
                        {
                            Interlocked.Increment(
                                ref ipValidationMaxMindInsightsLoadCnt
                            );
                        }
                    }

                    // StoreOutcome skips technical refusals by itself, so not every loaded outcome
                    // reaches the cache.
                    if (useIpValidationMemoryCache)
                    {
                        StoreOutcome(
                            externalIpV6Address,
                            externalIpValidationOutcome
                        );
                    }
                    else
                    {
                        // Warns on each load without the cache and passes the load counter, so the
                        // approach to the guard limit shows in the trace.
                        DraritixTrace.WriteLine(
                                                 owner,
                                                 executionOptions,
                                                 $"WARNING! The IP validation memory cache is not used.",
                                                 "itgenivn147",
                                                 LoggingLevel.Warning,
                                                 null,
                                                 null,
                                                 null,
                                                 ipValidationLoadCnt
                                                 );
                    }

                    break;
                }
            }
        }
        catch (Exception e)
        {
            throw;
        }
        finally
        {
            // Released in finally, so an exception from the flow or a load does not leave the
            // stripe locked for every other address that hashes to it.
            ipValidationLock.ExitWriteLock(
                owner,
                executionOptions
            );
        }
        
        // Logs the verdict before overrules at debug level; the verdict after overrules is logged
        // separately below when it is still a refusal.
        if (!externalIpValidationOutcome.IsAccepted)
        {
            DraritixTrace.WriteLine(
                                     owner,
                                     executionOptions,
                                     $"By default reject IP address '{externalIpValidationOutcome.IpV6Address}' from cache with {CachedOutcomeCount:N0} entries due to '{externalIpValidationOutcome.RejectionReasonLabel}'.",
                                     "itgenivn033",
                                     LoggingLevel.Debug,
                                     null,
                                     context,
                                     null,
                                     CachedOutcomeCount,
                                     null, null, null, null, null, null,
                                     concernsPublicContent,
                                     applicationNameWithoutVersion,
                                     userAgent
                                     );
        }

        // Per-IP-address specific rejection of disallowed addresses, synonyms and allowing crawlers.
        var ipUserTypeAcceptance
            = DetermineIpV6AddressSpecificAcceptance(
                                                     owner,
                                                     executionOptions,
                                                     externalIpValidationOutcome,
                                                     productBrand,
                                                     applicationNameWithoutVersion,
                                                     applicationVersion,
                                                     concernsPublicContent,
                                                     ipValidationConfig?.UseSearchEngineCrawlers ?? true
                                                         ? _ipAddress => SearchEngineCrawlerUtility
                                                                         .GetSearchEngine(
                                                                          owner,
                                                                          executionOptions,
                                                                          manager,
                                                                          ipValidationConfig,
                                                                          _ipAddress
                                                                          )
                                                         : null
                                                     );

        // Overrules run outside the lock and on every request, because they depend on the
        // application and on whether content is public, neither of which the cached outcome
        // records. The crawler callback is passed only when crawler detection is on, which is the
        // default. A difference in any of the three fields causes a copy.
        if ((externalIpValidationOutcome.IsAccepted != ipUserTypeAcceptance.isAccepted)
            ||
            (externalIpValidationOutcome.RejectionReasonCode != ipUserTypeAcceptance.rejectionReasonCode)
            ||
            (externalIpValidationOutcome.RejectionReasonText != ipUserTypeAcceptance.rejectionReasonText)
           )
        {
            // Cloned because the outcome may be the very instance held in the memory cache.
            // Changing it in place would let one application's overrule leak into other requests
            // for the same address.
            externalIpValidationOutcome = externalIpValidationOutcome.Clone(
                owner,
                executionOptions
            );

            externalIpValidationOutcome.IsAccepted              = ipUserTypeAcceptance.isAccepted;
            externalIpValidationOutcome.RejectionReasonCode     = ipUserTypeAcceptance.rejectionReasonCode;
            externalIpValidationOutcome.RejectionReasonText     = ipUserTypeAcceptance.rejectionReasonText;
        }

        // Final refusals are logged at warning level, split by public and non-public content so
        // that each has its own message code.
        if (!externalIpValidationOutcome.IsAccepted)
        {
            if (concernsPublicContent)
            {
                DraritixTrace.WriteLine(
                                         owner,
                                         executionOptions,
                                         $"Ultimately reject IP address '{externalIpValidationOutcome.IpV6Address}' for public content from cache with {CachedOutcomeCount:N0} entries due to '{externalIpValidationOutcome.RejectionReasonLabel}'.",
                                         "itgenivn034",
                                         LoggingLevel.Warning,
                                         null,
                                         context,
                                         null,
                                         CachedOutcomeCount,
                                         null, null, null, null, null, null,
                                         concernsPublicContent,
                                         applicationNameWithoutVersion,
                                         userAgent
                                         );
            }
            else
            {
                DraritixTrace.WriteLine(
                                         owner,
                                         executionOptions,
                                         $"Ultimately reject IP address '{externalIpValidationOutcome.IpV6Address}' for non-public content from cache with {CachedOutcomeCount:N0} entries due to '{externalIpValidationOutcome.RejectionReasonLabel}'.",
                                         "itgenivn035",
                                         LoggingLevel.Warning,
                                         null,
                                         context,
                                         null,
                                         CachedOutcomeCount,
                                         null, null, null, null, null, null,
                                         concernsPublicContent,
                                         applicationNameWithoutVersion,
                                         userAgent
                                         );
            }
        }

        // The caller receives either the shared cached instance, unchanged, or a private clone
        // with the overruled verdict.
        return externalIpValidationOutcome;
    }


    /// <summary>
    /// Allowed IP v6 addresses.
    /// Use from configuration or from customer service when configured in joint deployments,
    /// when not, initialize with default values.
    /// Support for hot-update is not required.
    /// Execution: Only at start-up.
    /// </summary>
    public static HashSet<IPAddress> GetAllowedIpAddresses(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IpValidationConfig ipValidationConfig)
    {
        // Double-checked initialization: the volatile flag skips the lock after the first build,
        // and the inner test stops a waiting thread from building again.
        if (!allowedIpV6AddressesInit)
        {
            lock (allowedIpV6AddressesLocker)
            {
                if (!allowedIpV6AddressesInit)
                {
                    // Two fixed network devices whose addresses always join the complete allowed
                    // set, but never the configuration-only set.
                    var hostingControl01 = new NetworkDevice(
                        "ctr-examplehost-01",
                        IPAddress.Parse(
                            "203.0.113.7"
                        ),
                        "DigitalOcean ASN 14061 IP-address of host from Example Hosting Customer.",
                        false
                    );

                    var hostingControl02 =
                        new NetworkDevice(
                            "ctr-examplehost-02",
                            IPAddress.Parse(
                                "203.0.113.139"
                            ),
                            "DigitalOcean ASN 14061 IP-address of host from Example Hosting Customer.",
                            false
                        );

                    // Create combined results from fixed and via night job determined from database.
                    allAllowedIpV6Addresses      = new HashSet<IPAddress>();
                    // New sets are built rather than cleared, and the flag is set only at the end,
                    // so a thread that reads the flag as true never works on a half-filled set.
                    manualAllowedIpV6Addresses = new HashSet<IPAddress>();

                    allAllowedIpV6Addresses.Add(
                        hostingControl01.IpAddress
                    );

                    allAllowedIpV6Addresses.Add(
                        hostingControl02.IpAddress
                    );

                    // Addresses from NetworkUtility.GetValidatedIpAddresses join only the complete
                    // set, so they drop out when IncludeDefaultAllowed is false.
                    foreach (var ipAddress in NetworkUtility.GetValidatedIpAddresses(owner, executionOptions))
                    {
                        allAllowedIpV6Addresses.Add(
                            ipAddress
                        );
                    }
                    
                    // Allowed IP addresses via configuration.
                    if (ipValidationConfig?.AllowedIpV6Addresses != null)
                    {
                        // Which may be outdated with respect to night job above.
                        foreach (var configuredIpV6Address in ipValidationConfig.AllowedIpV6Addresses)
                        {
                            // Configured entries that fail to parse are skipped without notice.
                            // Parsed ones are mapped to IPv6, so an IPv4 entry is stored in mapped
                            // form and matches callers that pass mapped addresses. Each parsed
                            // entry goes into both sets.
                            if (IPAddress.TryParse(configuredIpV6Address, out var parsedAddress))
                            {
                                allAllowedIpV6Addresses.Add(
                                    parsedAddress.MapToIPv6()
                                );
                            
                                manualAllowedIpV6Addresses.Add(
                                    parsedAddress.MapToIPv6()
                                );
                            }
                        }
                    }

                    // Logs the sizes once per process, since the sets are built only once.
                    DraritixTrace.WriteLine(
                                             owner,
                                             executionOptions,
                                             $"Added {allAllowedIpV6Addresses.Count:N0} allowed IP addresses, of which {manualAllowedIpV6Addresses.Count:N0} from configuration file.",
                                             "itgenivn142",
                                             LoggingLevel.Debug,
                                             null,
                                             null,
                                             null,
                                             allAllowedIpV6Addresses.Count
                                             );

                    // Set last, so the sets above are complete before other threads skip the lock.
                    // The configuration of this first call is the one built in, and later calls
                    // with other configured addresses get these same sets.
                    allowedIpV6AddressesInit = true;
                }
            }
        }

        // IncludeDefaultAllowed is read on every call, so callers can switch between the complete
        // set and the configuration-only set even though both were built once.
        return (ipValidationConfig?.IncludeDefaultAllowed ?? true)
            ? allAllowedIpV6Addresses
            : manualAllowedIpV6Addresses;
    }

    /// <summary>
    /// Describes why an IP address is not among the allowed IPs, with the complete role information
    /// relevant for this search, which is important to discover why such traffic is rejected.
    /// </summary>
    public static string DescribeAllowedIpAddressMatch(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IpValidationConfig ipValidationConfig,
        IPAddress ipV6Address)
    {
        // Goes through the getter so the sets exist even when this is their first use; the
        // description then reports on exactly the set a lookup would search.
        var searched = GetAllowedIpAddresses(
            owner,
            executionOptions,
            ipValidationConfig
        );

        // Scope id and IPv4 mapping are reported because IPAddress equality compares the family
        // and, for IPv6, the scope id; these are the usual reasons a listed-looking address still
        // misses. Configuration flags print as default when the configuration is missing.
        return
            $"No allowed IP address match for '{ipV6Address}' (family {ipV6Address.AddressFamily}, " +
            $"scope {(ipV6Address.AddressFamily == AddressFamily.InterNetworkV6 ? ipV6Address.ScopeId : 0)}, mapped IPv4 {ipV6Address.IsIPv4MappedToIPv6}): " +
            $"IpValidation {(ipValidationConfig == null ? "missing" : "present")}, " +
            $"UseAllowed {(object?)ipValidationConfig?.UseAllowed ?? "default"}, " +
            $"IncludeDefaultAllowed {(object?)ipValidationConfig?.IncludeDefaultAllowed ?? "default"}, " +
            $"DefaultIsAccepted {(object?)ipValidationConfig?.DefaultIsAccepted ?? "default"}, " +
            $"UseCustomerService {(object?)ipValidationConfig?.UseCustomerService ?? "default"}; " +
            $"searched {searched.Count:N0} addresses, complete set {allAllowedIpV6Addresses.Count:N0}, " +
            $"from configuration {manualAllowedIpV6Addresses.Count:N0}; " +
            $"in searched set {searched.Contains(ipV6Address)}, " +
            $"in complete set {allAllowedIpV6Addresses.Contains(ipV6Address)}.";
    }

    /// <summary>
    /// Disallowed IP v6 addresses.
    /// Use from configuration or from customer service when configured in joint deployments,
    /// when not, initialize with default values.
    /// Support for hot-update is not required.
    /// Execution: Only at start-up.
    /// </summary>
    public static HashSet<IPAddress> GetDisallowedIpAddresses(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IpValidationConfig ipValidationConfig)
    {
        // Same one-time build as for the allowed sets, under its own lock and flag.
        if (!disallowedIpV6AddressesInit)
        {
            lock (disallowedIpV6AddressesLocker)
            {
                if (!disallowedIpV6AddressesInit)
                {
                    // Starts from empty sets. Every fixed entry below goes into the complete set
                    // only, never into the configuration-only set.
                    allDisallowedIpV6Addresses      = new HashSet<IPAddress>();
                    manualDisallowedIpV6Addresses = new HashSet<IPAddress>();

                    // Each fixed IPv4 entry is parsed and mapped to IPv6 so that it equals the
                    // mapped form callers pass. IPAddress.Parse throws on a malformed literal
                    // during the first build, so every entry here must be a valid address.
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("143.244.42.67").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("143.244.42.92").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("178.239.173.44").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("212.102.35.200").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("212.102.35.202").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("212.102.35.205").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("212.102.35.215").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("81.19.208.110").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("81.19.208.123").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("81.19.208.92").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("89.187.174.230").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("89.46.223.186").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("89.46.223.215").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("89.46.223.218").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("89.46.223.223").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("89.46.223.87").MapToIPv6());
                    
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("89.205.138.173").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("31.20.43.138").MapToIPv6());
                    
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("40.112.73.61").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("3.124.97.234").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("213.127.64.228").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("213.127.20.74").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("92.66.57.162").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("95.97.92.234").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("87.213.172.250").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("52.59.46.16").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("93.93.170.9").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("185.224.103.99").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("193.254.1.160").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("107.15.236.128").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("167.71.81.114").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("206.189.19.19").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("206.81.12.187").MapToIPv6());

                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.87.132").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.87.133").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.87.134").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.87.135").MapToIPv6());

                    // A run of 32 consecutive addresses, each added on its own, because the set
                    // matches whole addresses and has no notion of ranges.
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.0").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.1").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.2").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.3").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.4").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.5").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.6").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.7").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.8").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.9").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.10").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.11").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.12").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.13").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.14").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.15").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.16").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.17").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.18").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.19").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.20").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.21").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.22").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.23").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.24").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.25").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.26").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.27").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.28").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.29").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.30").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("199.47.82.31").MapToIPv6());
                    
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("18.233.182.87").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("142.86.7.219").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("18.223.252.246").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("193.47.62.168").MapToIPv6());
                    
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("195.178.110.101").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("195.178.110.159").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("20.214.228.16").MapToIPv6());
                    // Google Load Balancing
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("34.156.62.96").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("35.233.14.79").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("35.233.4.23").MapToIPv6());
                    allDisallowedIpV6Addresses.Add(IPAddress.Parse("35.240.21.102").MapToIPv6());

                    // Disallowed IP addresses via configuration.
                    if (ipValidationConfig?.DisallowedIpV6Addresses != null)
                    {
                        // Which may be outdated with respect for night job above.
                        foreach (var disallowedIpV6Address in ipValidationConfig.DisallowedIpV6Addresses)
                        {
                            // As with the allowed list, configured entries that fail to parse are
                            // skipped, and parsed ones, mapped to IPv6, go into both the complete
                            // and the configuration-only set.
                            if (IPAddress.TryParse(disallowedIpV6Address, out var parsedAddress))
                            {
                                allDisallowedIpV6Addresses.Add(
                                    parsedAddress.MapToIPv6()
                                );
                            
                                manualDisallowedIpV6Addresses.Add(
                                    parsedAddress.MapToIPv6()
                                );
                            }
                        }
                    }

                    DraritixTrace.WriteLine(
                                             owner,
                                             executionOptions,
                                             $"Added {allDisallowedIpV6Addresses.Count:N0} disallowed IP addresses, of which {manualDisallowedIpV6Addresses.Count:N0} from configuration file.",
                                             "itgenivn143",
                                             LoggingLevel.Debug,
                                             null,
                                             null,
                                             null,
                                             allDisallowedIpV6Addresses.Count
                                             );

                    // Published last. As with the allowed sets, only the first call's
                    // configuration shapes the lists.
                    disallowedIpV6AddressesInit = true;
                }
            }
        }

        // IncludeDefaultDisallowed, true by default, chooses between the complete set with the
        // fixed entries and only the configured ones.
        return (ipValidationConfig?.IncludeDefaultDisallowed ?? true)
            ? allDisallowedIpV6Addresses
            : manualDisallowedIpV6Addresses;
    }

    /// <summary>
    /// The number of learned networks is limited to this value. On exceedance learning starts anew, since a MaxMind
    /// network generally covers hundreds of individual addresses.
    /// </summary>
    public const int LEARNED_NETWORKS_MAXIMUM = 100_000;

    /// <summary>
    /// Proves on the binary IP v6 network of a validation whether MaxMind already decided that network for another
    /// validation, and with which verdict relative to the verdict of this validation. Learns the network of the
    /// validation itself for later consecutive addresses.
    /// </summary>
    /// <remarks>
    /// No IP address is ever logged: only the outcome, relative to the verdict of the validation.
    /// </remarks>
    internal static string ProbeAndLearnNetwork(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ConcurrentDictionary<string, string> learnedNetworks,
        IpValidationOutcome ipValidationOutcome)
    {
        // Only outcomes whose origin code is itgenivn164 are probed and learned. Any other origin
        // returns none without touching the learned networks.
        if (ipValidationOutcome.OriginCode != "itgenivn164")
        {
            return SHADOW_NONE;
        }

        // The verdict key is accepted or the rejection code, so two refusals for different reasons
        // on one network count as differing.
        var verdict = ipValidationOutcome.IsAccepted
            ? VERDICT_ACCEPTED
            : ipValidationOutcome.RejectionReasonCode ?? "rejected";

        // Stays miss when no learned prefix length of the address family has an entry containing
        // this address.
        var outcome = "miss";

        // Possibly the network of an earlier validation, at any prefix length stored, so both a larger and a smaller
        // network already known to MaxMind are recognized, with the longest prefixes checked first.
        var ipAddress = ipValidationOutcome.IpV6Address;
        // IPv4-mapped addresses use their own key marker and their own prefix lengths, so an IPv4
        // network never matches an IPv6 one.
        var isIpV4 = ipAddress.IsIPv4MappedToIPv6;

        // Longest prefixes come first, so the most specific learned network decides: when a /24
        // and a /16 of the same family both contain the address, the /24 verdict is reported. The
        // candidate list is filtered and sorted again on every call from the concurrent key set.
        foreach (var candidatePrefixLength in learnedNetworkPrefixLengths
                     .Keys
                     .Where(
                         _prefix => _prefix.IsIpV4 == isIpV4
                     )
                     .OrderByDescending(
                         _prefix => _prefix.IpV6PrefixLength
                     )
                )
        {
            // Builds the same key format as learning below: the family marker followed by the
            // binary string of the first prefix-length bits.
            var networkKey = (isIpV4
                                  ? "4:"
                                  : "6:") +
                              NetworkUtility.IpAddressToBinaryPrefix(
                                  owner,
                                  executionOptions,
                                  ipAddress,
                                  candidatePrefixLength.IpV6PrefixLength
                              );

            // A lookup miss moves on to the next shorter prefix length.
            if (learnedNetworks.TryGetValue(
                    networkKey,
                    out var knownVerdict
                ))
            {
                // Records whether the learned network predicted this verdict and at which length,
                // for example hit-same:24 or hit-differs:16.
                outcome = knownVerdict == verdict
                    ? "hit-same:" + candidatePrefixLength.IpV6PrefixLength
                    : "hit-differs:" + candidatePrefixLength.IpV6PrefixLength;
                break;
            }
        }

        // Learn the network of the validation itself, limited in the number of networks.
        var ipNetwork = ipValidationOutcome.Network;
        // Learning is skipped when the outcome carries no network text.
        if (!string.IsNullOrEmpty(
                ipNetwork
            )
           )
        {
            // The network is expected as address slash length.
            var networkParts = ipNetwork.Split('/');
            // Both parts must parse; anything else is ignored rather than thrown, so odd network
            // text never breaks validation.
            if (networkParts.Length == 2
                &&
                IPAddress.TryParse(
                    networkParts[0],
                    out var networkAddress
                )
                &&
                int.TryParse(
                    networkParts[1],
                    out var prefixLength
                )
               )
            {
                // An IP v4 network in IP v6 format has a prefix length which is 96 larger.
                var isIpV4Network =
                    networkAddress.AddressFamily == AddressFamily.InterNetwork ||
                    networkAddress.IsIPv4MappedToIPv6;

                // For an IPv4 network, the 96 leading bits of the mapped IPv6 form are removed
                // from the length: a mapped /120 is learned as /24. Lengths below 96 are kept as
                // given.
                if (isIpV4Network
                    &&
                    prefixLength >= 96
                   )
                {
                    prefixLength -= 96;
                }

                // Once the map exceeds 100,000 networks it is cleared entirely rather than
                // trimmed, so learning starts over, while the learned prefix lengths are kept.
                // Count takes all of the dictionary's internal locks on each learning step.
                if (learnedNetworks.Count > LEARNED_NETWORKS_MAXIMUM)
                {
                    learnedNetworks.Clear();
                }

                // Only the ValidationException with message code itgennuy006 is caught; every
                // other exception still reaches the caller.
                try
                {
                    var learnedNetworkKey = (isIpV4Network
                                                 ? "4:"
                                                 : "6:") +
                                             NetworkUtility.IpAddressToBinaryPrefix(
                                                 owner,
                                                 executionOptions,
                                                 networkAddress,
                                                 prefixLength
                                             );

                    // A later network with the same key overwrites the verdict, so the most recent
                    // verdict for a network wins.
                    learnedNetworks[learnedNetworkKey]
                        = verdict;

                    // Remembers the length per family so later probes try it. The byte value is
                    // never read; the dictionary serves as a concurrent set.
                    learnedNetworkPrefixLengths[(isIpV4Network, prefixLength)] = 0;
                }
                catch (ValidationException e)
                    when (e.MessageCode == "itgennuy006")
                {
                    // Never crash since this is an add-on to IP address validation itself.
                }
            }
        }
        
        // One of none, miss, hit-same:n or hit-differs:n.
        return outcome;
    }

    /// <summary>
    /// Learned country-only and insights networks, with their verdict.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string>
        learnedCountryNetworks = new ConcurrentDictionary<string, string>();
    /// <summary>
    /// Insights answers are learned and probed here, apart from country answers, so a country
    /// verdict never counts as a hit for an insights lookup.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string>
        learnedInsightsNetworks = new ConcurrentDictionary<string, string>();

    /// <summary>
    /// The learned prefix lengths per IP protocol from MaxMind.
    /// </summary>
    private static readonly ConcurrentDictionary<(bool IsIpV4, int IpV6PrefixLength), byte>
        learnedNetworkPrefixLengths = new ConcurrentDictionary<(bool IsIpV4, int IpV6PrefixLength), byte>();

    /// <summary>
    /// Re-applies the rules of today to the observed MaxMind data of a validation with stored data, that is without the
    /// anonymity or the confidence (only from the country database), to classify whether an uncertainty in that observed
    /// data alone could have changed the verdict. The result is written to the validation journal only and must never be
    /// used to change a verdict, who may have been derived from the internal static lists, that could have changed since.
    /// </summary>
    internal static string ShadowVerdictWithout(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IpValidationOutcome ipValidationOutcome,
        bool withoutAnonymity,
        bool withoutConfidence)
    {
        // As with the network probe, only outcomes with origin itgenivn164 get a shadow verdict.
        if (ipValidationOutcome.OriginCode != "itgenivn164")
        {
            return SHADOW_NONE;
        }

        // Works on a clone, so clearing traits never changes the real outcome that is saved and
        // returned.
        var shadow = ipValidationOutcome.Clone(
            owner,
            executionOptions
        );

        // Clears all five anonymity traits. DetermineIpAddressDefaultAcceptance tests them with ==
        // true or == false, so a null passes the Tor and VPN checks and also shuts off the
        // unknown-country acceptance, which needs IsAnonymous to be false.
        if (withoutAnonymity)
        {
            shadow.IsAnonymous =
                shadow.IsAnonymousVpn =
                    shadow.IsHostingProvider =
                        shadow.IsPublicProxy =
                            shadow.IsTorExitNode = null;
        }

        // With no confidence, CountryConfidence >= 80 compares null and gives false, so the
        // country rules are skipped entirely. A watch-list country then meets only the regional
        // rule.
        if (withoutConfidence)
        {
            shadow.CountryConfidence = null;
        }

        // Only the acceptance and the code are compared. The text can differ, for example where it
        // embeds a value, without counting as a different verdict.
        var (accepted, rejectionReasonCode, _) =
            DetermineIpAddressDefaultAcceptance(
                owner,
                executionOptions,
                shadow
            );

        // A match on both acceptance and code means the removed data did not matter for this
        // address.
        if (accepted == ipValidationOutcome.IsAccepted
            &&
            rejectionReasonCode == ipValidationOutcome.RejectionReasonCode
           )
        {
            return "same";
        }

        // For example differs:accepted when the removed data was what refused, or
        // differs:itgenivn006 when it was what accepted.
        return "differs:" + (accepted
                   ? VERDICT_ACCEPTED
                   : rejectionReasonCode);
    }

    /// <summary>
    /// Writes the single validation journal entry on a MaxMind look-up, carrying the look-up path and the counts.
    /// </summary>
    private static void LogLookUpDecision(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string externalIpV6AddressTxt,
        string lookUpPath,
        IpValidationOutcome ipValidationOutcome,
        IpValidationOutcome ipValidationOutcomeCountry,
        string countryShadow,
        string insightsShadow,
        string withoutAnonymityShadow,
        string withoutConfidenceShadow,
        int? budgetRemaining)
    {
        // Change externalUsageCnt when adding a look-up path.
        var isInsightsPath = lookUpPath is LOOK_UP_PATH_INSIGHTS or LOOK_UP_PATH_EXEMPTION or LOOK_UP_PATH_BOTH;
        // Cost in country-query units: an insights path counts the country query plus 20 for the
        // insights query, 21 in all, while the country-only and country-decisive paths count 1.
        long externalUsageCnt = isInsightsPath ? 1 + COUNTRY_QUERIES_PER_INSIGHTS_QUERY : 1;

        // Same verdict text rule as in ProbeAndLearnNetwork, so journal entries and learned
        // networks can be compared.
        var verdict = ipValidationOutcome.IsAccepted
            ? VERDICT_ACCEPTED
            : ipValidationOutcome.RejectionReasonCode ?? "rejected";

        // The structured arguments carry the path, the country and its network, the four shadow
        // results, the cost and the verdict. The insights network is included only on insights
        // paths, since otherwise the outcome is the country one.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"MaxMind look-up of '{externalIpV6AddressTxt}' via '{lookUpPath}' gave '{verdict}' for country '{ipValidationOutcomeCountry.CountryIsoCode}' at {externalUsageCnt:N0} country queries.",
            "itgenivn216",
            LoggingLevel.Debug,
            null,
            externalIpV6AddressTxt,
            null,
            budgetRemaining,
            LoggingTags.MaxMindTags,
            null, null, null, null, null,
            lookUpPath,
            ipValidationOutcomeCountry.CountryIsoCode,
            ipValidationOutcomeCountry.Network,
            countryShadow,
            isInsightsPath ? ipValidationOutcome.Network : null,
            insightsShadow,
            withoutAnonymityShadow,
            withoutConfidenceShadow,
            externalUsageCnt,
            verdict
        );
    }

    /// <summary>
    /// Logs the total usage, since the start of this process, on every thousandth MaxMind query.
    /// </summary>
    private static void LogUsageSummary(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Each total is read atomically but separately, so the summary can mix values from
        // slightly different moments.
        var countryQueriesTotal = Interlocked.Read(in maxMindCountryQueryCnt);
        var insightsQueriesTotal = Interlocked.Read(in maxMindInsightsQueryCnt);
        var insightsSkippedTotal = Interlocked.Read(in maxMindInsightsSkippedCnt);
        // With 1,000 country and 50 insights queries, the cost is 1,000 + 20 × 50 = 2,000 country
        // queries.
        var countryQueriesInCost = countryQueriesTotal + COUNTRY_QUERIES_PER_INSIGHTS_QUERY * insightsQueriesTotal;

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"MaxMind use since the start of this process: {countryQueriesTotal:N0} country queries, {insightsQueriesTotal:N0} insights queries, {insightsSkippedTotal:N0} insights queries skipped on the country, {countryQueriesInCost:N0} country queries in cost.",
            "itgenivn218",
            LoggingLevel.Info,
            null,
            null,
            null,
            countryQueriesInCost,
            LoggingTags.MaxMindTags,
            null, null, null, null, null,
            countryQueriesTotal,
            insightsQueriesTotal,
            insightsSkippedTotal
        );
    }

    /// <summary>
    /// Used after the flow has already accepted, when the acceptance must not depend on the
    /// location lookup. Any exception from the load is logged and replaced by an outcome without
    /// data, and the caller then forces IsAccepted to true, so the request proceeds without
    /// location.
    /// </summary>
    private static IpValidationOutcome LoadLocationOfAcceptedAddress(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        IPAddress externalIpV6Address,
        HttpContext? httpContext,
        ProductBrand productBrand,
        string applicationNameWithoutVersion,
        string applicationVersion,
        string originCode,
        IpValidationConfig? ipValidationConfig,
        SpamHausConfig? spamHausConfig,
        MaxMindConfig? maxMindConfig,
        bool concernsPublicContent)
    {
        try
        {
            return LoadIpValidationFromDatabaseOrService(
                owner: owner,
                executionOptions: executionOptions,
                manager: manager,
                externalIpV6Address: externalIpV6Address,
                httpContext: httpContext,
                productBrand: productBrand,
                applicationNameWithoutVersion: applicationNameWithoutVersion,
                applicationVersion: applicationVersion,
                originCode: originCode,
                ipValidationConfig: ipValidationConfig,
                spamHausConfig: spamHausConfig,
                maxMindConfig: maxMindConfig,
                concernsPublicContent: concernsPublicContent
            );
        }
        catch (Exception ex)
        {
            // Logs at warning level with the full exception and its data, since the exception
            // itself is swallowed.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Accept IP address '{externalIpV6Address}' without location, since the location could not be looked up: {ex.ToStringWithData(owner, executionOptions)}",
                "itgenivn198",
                LoggingLevel.Warning,
                null,
                externalIpV6Address.ToString()
            );

            // Carries only the address and origin itgenivn151; no location fields are set here.
            return new IpValidationOutcome(
                    owner,
                    executionOptions,
                    externalIpV6Address,
                    "code",
                    "itgenivn151"
                )
                {
                    DatabaseCacheOriginated = false
                };
        }
    }

    /// <summary>
    /// Loads IP address information, using remote validation service paid by customers.
    /// Optionally cached in database.
    /// </summary>
    private static IpValidationOutcome LoadIpValidationFromDatabaseOrService(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        IPAddress externalIpV6Address,
        HttpContext? httpContext,
        ProductBrand productBrand,
        string applicationNameWithoutVersion,
        string applicationVersion,
        string originCode,
        IpValidationConfig? ipValidationConfig,
        SpamHausConfig? spamHausConfig,
        MaxMindConfig? maxMindConfig,
        bool concernsPublicContent)
    {
        // Starting value for days seen on an outcome without a stored row, and also the step by
        // which a stored count rises once per day.
        const int DaysSeenInitial = 1;

        // Null and non-IPv6 addresses throw here with their own codes, whichever path called.
        if (externalIpV6Address == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenivn036", $"Missing IP address.");
        }

        if (externalIpV6Address.AddressFamily != AddressFamily.InterNetworkV6)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenivn103", $"Incorrect IP address family '{externalIpV6Address.AddressFamily}'.");
        }

        // Used only in traces and in the exception data attached below.
        var userAgent = (string?)
            httpContext?.Request
                       .Headers
                       .UserAgent;

        try
        {
            var externalIpV6AddressTxt = externalIpV6Address.ToString();

            DraritixTrace.WriteLine(
                                     owner,
                                     executionOptions,
                                     $"Load IP address '{externalIpV6AddressTxt}' validation information.",
                                     "itgenivn037",
                                     LoggingLevel.Debug,
                                     null,
                                     externalIpV6AddressTxt,
                                     null, null, null, null, null, null, null, null,
                                     userAgent
                                     );

            // The same null execution step is passed to every database call in this method.
            SqlExecutionStep? sqlExecutionStepDummy = null;
            
            // Country-first defaults to on and country-only to off, so without MaxMind
            // configuration the local country database is tried first.
            var externalCountryMaxMind = maxMindConfig?.CountryFirst ?? true;
            var countryOnlyMode = maxMindConfig?.CountryOnly ?? false;
            // Computed once. It keeps the country answer from deciding and keeps stored
            // country-only rows from being read.
            var requiresInsightsForExemption = RequiresInsightsForExemption(applicationNameWithoutVersion);

            // The local country look-up first, which can decide without any query on the database or MaxMind.
            var ipValidationOutcomeCountryOnly = externalCountryMaxMind || countryOnlyMode
                ? GetLocalCountryOutcome(
                    owner,
                    executionOptions,
                    externalIpV6Address,
                    ipValidationConfig?.GeoIpDatabase,
                    countryOnlyMode
                )
                : null;

            // The local outcome decides alone only when IsCountryDecisive allows it: always in
            // country-only mode, and with country-first only for a country-level refusal when
            // insights are not required. GetLocalCountryOutcome returns null when the local
            // database knows no country, and the method then falls through to the stored rows.
            if (ipValidationOutcomeCountryOnly != null
                &&
                IsCountryDecisive(
                    ipValidationOutcomeCountryOnly,
                    externalCountryMaxMind,
                    countryOnlyMode,
                    requiresInsightsForExemption || RequiresInsightsForPublicContent(concernsPublicContent, ipValidationOutcomeCountryOnly.CountryIsoCode)
                ))
            {
                // Counts one skipped insights query and one local decision; no database row is
                // written for this outcome.
                Interlocked.Increment(
                    ref maxMindInsightsSkippedCnt
                );

                Interlocked.Increment(
                    ref ipValidationLocalDecisiveCnt
                );

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Local GeoIP2 Country look-up of '{externalIpV6Address}' via '{(countryOnlyMode ? LOOK_UP_PATH_COUNTRY_ONLY : LOOK_UP_PATH_COUNTRY_DECISIVE)}' gave " +
                    $"'{ipValidationOutcomeCountryOnly.RejectionReasonCode ?? VERDICT_ACCEPTED}' for country '{ipValidationOutcomeCountryOnly.CountryIsoCode}'.",
                    "itgenivn228",
                    LoggingLevel.Debug,
                    null,
                    externalIpV6AddressTxt,
                    null,
                    null,
                    LoggingTags.MaxMindTags,
                    null, null, null, null, null,
                    countryOnlyMode
                        ? LOOK_UP_PATH_COUNTRY_ONLY
                        : LOOK_UP_PATH_COUNTRY_DECISIVE,
                    ipValidationOutcomeCountryOnly.CountryIsoCode,
                    ipValidationOutcomeCountryOnly.Network,
                    null, null, null, null, null, null,
                    ipValidationOutcomeCountryOnly.RejectionReasonCode ?? VERDICT_ACCEPTED
                );

                // Returning here skips the database, the SpamHaus check and the CPI scores at the
                // end, so a local decision carries no CPI values.
                return ipValidationOutcomeCountryOnly;
            }

            IpValidationOutcome ipValidationOutcome;

            // With the database cache on, which is the default, stored rows are read before
            // MaxMind. With it off, the method refuses below with itgenivn169 and does not query
            // MaxMind at all.
            if (maxMindConfig?.UseDatabaseCache ?? true)
            {
                var utcNow = DateTime.UtcNow;
                // Set only when a stored row is read; it then drives the once-a-day update of days
                // seen at the end.
                decimal? recordId = null;

                // Starts as an unknown outcome that row values or a MaxMind answer fill in.
                ipValidationOutcome = new IpValidationOutcome(
                    owner,
                    executionOptions,
                    externalIpV6Address,
                    "unknown",
                    "itgenivn153"
                );

                // The table definition supplies column names and lengths for the query filters,
                // for the insert in SaveMaxMindOutcome, and for truncating long values.
                var entityCsIpValidations = CustomerServiceUtility
                                            .GetCsIpValidationsTableSpecificationV9(
                                                                                     owner,
                                                                                     executionOptions,
                                                                                     manager
                                                                                     )
                                            .GetObjectDefinition(
                                                                 owner,
                                                                 executionOptions,
                                                                 true
                                                                 );

                var csIpValidationsFields = new DynamicEntityFieldCollection(
                    owner,
                    executionOptions,
                    entityCsIpValidations.GetFullQualifiedName(owner, executionOptions, sqlExecutionStepDummy),
                    entityCsIpValidations.GetFields(owner, executionOptions, sqlExecutionStepDummy),
                    null
                );

                var csIpValidationsObjectDefinitionFields = entityCsIpValidations.GetFields(
                    owner,
                    executionOptions,
                    sqlExecutionStepDummy
                );

                // The four columns used for filtering and sorting in FetchIpValidations.
                var idField = csIpValidationsObjectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "id", true);
                var ipAddressField = csIpValidationsObjectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "ip_address", true);
                var dateQueryField = csIpValidationsObjectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "date_query", true);
                var queryTypeField = csIpValidationsObjectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "query_type", true);

                // Two windows, in days: rows last seen within 365 days are used as they are, and
                // rows queried up to 455 days ago are still read but trigger a refresh. Both
                // windows are configurable.
                var cacheDaysPreferred = maxMindConfig?.MaxMindCacheDaysPreferred ?? 365;
                var cacheDaysInsufficientFunds = maxMindConfig?.MaxMindCacheDaysInsufficientFunds ?? 455;

                // A configuration error when the insufficient-funds window is shorter than the
                // preferred one, for example 300 against 365 days; equal values pass.
                if (cacheDaysInsufficientFunds < cacheDaysPreferred)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenivn132",
                        $"The number of {cacheDaysInsufficientFunds:N0} MaxMind days to consider when there are insufficient funds should be larger or equal to the preferred number of {cacheDaysPreferred:N0} days."
                    );
                }

                // Both cut-offs are truncated to midnight UTC. With the defaults, a row queried
                // 400 days ago but last seen 10 days ago is fetched and still current, while one
                // queried and last seen 400 days ago is fetched but refreshed.
                var oldestDateToConsider = utcNow.AddDays(-cacheDaysInsufficientFunds).Date;
                var oldestPreferredDate = utcNow.AddDays(-cacheDaysPreferred).Date;

                // Fetches the stored validations of the IP address of a query type, latest first.
                ResultSet? FetchIpValidations(string queryType)
                {
                    // Filters on the address in its database form, on a query date no older than
                    // the outer cut-off, and on the query type.
                    var querySpecification = new QueryObject(
                        owner,
                        executionOptions,
                        new[]
                        {
                            new SimpleFilter(owner, executionOptions, ipAddressField, CompareOperator.Equals, externalIpV6Address.GetDatabaseString(false)),
                            new SimpleFilter(owner, executionOptions, dateQueryField, CompareOperator.MoreThanOrEqual, oldestDateToConsider),
                            new SimpleFilter(owner, executionOptions, queryTypeField, CompareOperator.Equals, queryType)
                        }
                    );

                    // Sorted by id descending, so row zero is the newest matching row.
                    querySpecification.AddSort(owner, executionOptions, idField, SortDirection.Descending);

                    return manager.Fetch(
                        owner,
                        executionOptions,
                        sqlExecutionStepDummy,
                        csIpValidationsFields,
                        querySpecification,
                        null,
                        false,
                        false,
                        0,
                        false,
                        null
                    );
                }

                // Insights rows come first: an mmi row carries the anonymity and network traits
                // that country rows lack.
                var resultSet = FetchIpValidations("mmi");
                var isCountryRow = false;

                // Country rows are read only when no insights row exists and there was no local
                // country outcome. Even then, they are read only in country-only mode, or with
                // country-first and no application exemption. Operator precedence groups the inner
                // test as countryOnly || (countryFirst && !exemption).
                if (resultSet != null && resultSet.Data.Count == 0 && ipValidationOutcomeCountryOnly == null)
                {
                    if (countryOnlyMode || externalCountryMaxMind && !requiresInsightsForExemption)
                    {
                        resultSet = FetchIpValidations("mmc");
                        isCountryRow = resultSet != null && resultSet.Data.Count > 0;
                    }
                }

                // Checked after the optional second fetch, so a null from either fetch throws.
                if (resultSet == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenivn039", "No data returned from database.");
                }

                // Assigned in every branch below. True sends the address on to MaxMind or to one
                // of the fallback verdicts.
                bool needsMaterializationRefresh;

                // Only the newest row is used; older rows of the same type are ignored.
                if (resultSet.Data.Count > 0)
                {
                    // Marks the outcome as coming from a stored row, which IsAcceptableIpAddress
                    // uses to leave it out of the MaxMind load count.
                    ipValidationOutcome.DatabaseCacheOriginated = true;

                    var row = resultSet.Data[0];
                    var resultFields = resultSet.Fields;

                    // Reads each value by column name through the result's own field list, so the
                    // column order of the query does not matter.
                    object? GetValue(string columnName) => row[resultFields.GetPositionByColumnNameSafe(owner, executionOptions, columnName)];

                    recordId = DataUtility.ConvertToDecimal(owner, executionOptions, GetValue("id"));
                    ipValidationOutcome.RejectionReasonText = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("reason"));
                    ipValidationOutcome.RejectionReasonCode = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("reason_code"));
                    // A null accepted flag reads as refused.
                    ipValidationOutcome.IsAccepted = DataUtility.ConvertToBoolean(owner, executionOptions, GetValue("accepted_flag")) ?? false;
                    ipValidationOutcome.CityConfidence = DataUtility.ConvertToInt32(owner, executionOptions, GetValue("city_confidence"));
                    ipValidationOutcome.CityName = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("city_name"));
                    ipValidationOutcome.CountryConfidence = DataUtility.ConvertToInt32(owner, executionOptions, GetValue("country_confidence"));
                    ipValidationOutcome.CountryIsoCode = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("country_iso_code"));
                    ipValidationOutcome.CountryName = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("country_name"));
                    ipValidationOutcome.IsCountryInEuropeanUnion = DataUtility.ConvertToBoolean(owner, executionOptions, GetValue("country_in_eu"));
                    ipValidationOutcome.ContinentCode = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("continent_code"));
                    ipValidationOutcome.LocationAccuracyRadius = DataUtility.ConvertToInt32(owner, executionOptions, GetValue("location_accuracy_radius"));
                    ipValidationOutcome.UserType = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("user_type"));
                    ipValidationOutcome.Latitude = DataUtility.ConvertToDouble(owner, executionOptions, GetValue("location_latitude"));
                    ipValidationOutcome.Longitude = DataUtility.ConvertToDouble(owner, executionOptions, GetValue("location_longitude"));
                    ipValidationOutcome.AverageIncome = DataUtility.ConvertToInt32(owner, executionOptions, GetValue("location_average_income"));
                    ipValidationOutcome.PopulationDensity = DataUtility.ConvertToInt32(owner, executionOptions, GetValue("location_population_density"));
                    ipValidationOutcome.TimeZone = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("location_time_zone"));
                    ipValidationOutcome.PostalCode = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("postal_code"));
                    ipValidationOutcome.PostalConfidence = DataUtility.ConvertToInt32(owner, executionOptions, GetValue("postal_confidence"));
                    ipValidationOutcome.Domain = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("domain"));
                    ipValidationOutcome.IsAnonymous = DataUtility.ConvertToBoolean(owner, executionOptions, GetValue("is_anonymous"));
                    ipValidationOutcome.IsAnonymousVpn = DataUtility.ConvertToBoolean(owner, executionOptions, GetValue("is_anonymous_vpn"));
                    ipValidationOutcome.IsHostingProvider = DataUtility.ConvertToBoolean(owner, executionOptions, GetValue("is_hosting_provider"));
                    ipValidationOutcome.IsPublicProxy = DataUtility.ConvertToBoolean(owner, executionOptions, GetValue("is_public_proxy"));
                    ipValidationOutcome.IsTorExitNode = DataUtility.ConvertToBoolean(owner, executionOptions, GetValue("is_tor_exit_node"));
                    ipValidationOutcome.Isp = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("isp"));
                    ipValidationOutcome.Organization = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("organization"));
                    ipValidationOutcome.RegisteredCountryIsoCode = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("reg_country_iso_code"));
                    ipValidationOutcome.StaticIpScore = DataUtility.ConvertToShort(owner, executionOptions, GetValue("static_ip_score"));
                    ipValidationOutcome.UserCount = DataUtility.ConvertToInt32(owner, executionOptions, GetValue("user_count"));
                    ipValidationOutcome.Subdivision1IsoCode = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("sub1_iso_code"));
                    ipValidationOutcome.Subdivision1Name = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("sub1_name"));
                    ipValidationOutcome.Subdivision1Confidence = DataUtility.ConvertToInt32(owner, executionOptions, GetValue("sub1_confidence"));
                    ipValidationOutcome.Subdivision2IsoCode = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("sub2_iso_code"));
                    ipValidationOutcome.Subdivision2Confidence = DataUtility.ConvertToInt32(owner, executionOptions, GetValue("sub2_confidence"));
                    ipValidationOutcome.Subdivision2Name = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("sub2_name"));
                    ipValidationOutcome.Subdivision3IsoCode = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("sub3_iso_code"));
                    ipValidationOutcome.Subdivision3Confidence = DataUtility.ConvertToInt32(owner, executionOptions, GetValue("sub3_confidence"));
                    ipValidationOutcome.Subdivision3Name = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("sub3_name"));
                    ipValidationOutcome.AutonomousSystemNumber = DataUtility.ConvertToInt32(owner, executionOptions, GetValue("autonomous_system_number"));
                    ipValidationOutcome.AutonomousSystemOrganization = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("autonomous_system_organization"));
                    ipValidationOutcome.QueryDate = DataUtility.ConvertToDateTime(owner, executionOptions, GetValue("date_query"));
                    ipValidationOutcome.LastSeenDate = DataUtility.ConvertToDateTime(owner, executionOptions, GetValue("date_last_seen"));
                    ipValidationOutcome.DaysSeenCount = DataUtility.ConvertToDecimal(owner, executionOptions, GetValue("days_seen_count"));
                    ipValidationOutcome.Network = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("network"));
                    ipValidationOutcome.NetworkMask = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("network_mask"));

                    // An empty stored query type becomes unknown, so the query type tests, such as
                    // the mmc and mmd check in IsAcceptableIpAddress, never see null or empty.
                    var storedQueryType = DataBasicUtility.ConvertToString(owner, executionOptions, GetValue("query_type"));
                    ipValidationOutcome.QueryType = string.IsNullOrEmpty(storedQueryType)
                        ? "unknown"
                        : storedQueryType;

                    // Decisive means today's rules settle the verdict from the stored country row,
                    // with no insights query.
                    var isCountryRowDecisive = false;

                    if (isCountryRow)
                    {
                        // Re-apply today's country rules to a stored country-only row.
                        var (countryAccepted, countryRejectionReasonCode, countryRejectionReasonText) = DetermineCountryOnlyAcceptance(
                            ipValidationOutcome,
                            countryOnlyMode
                        );

                        // In country-only mode the country row always decides. Otherwise only a
                        // refusal decides, because an accepted country still has to pass the
                        // insights checks.
                        isCountryRowDecisive = countryOnlyMode || !countryAccepted;

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Read the country row of '{externalIpV6AddressTxt}' from the database: stored reason '{ipValidationOutcome.RejectionReasonCode}', reason by today's rules '{countryRejectionReasonCode}', decisive {isCountryRowDecisive}.",
                            "itgenivn217",
                            LoggingLevel.Debug,
                            null,
                            externalIpV6AddressTxt,
                            null,
                            null,
                            LoggingTags.MaxMindTags,
                            null, null, null, null, null,
                            isCountryRowDecisive,
                            ipValidationOutcome.RejectionReasonCode,
                            countryRejectionReasonCode,
                            ipValidationOutcome.Network,
                            ipValidationOutcome.CountryIsoCode
                        );

                        // The stored verdict is replaced by today's, so changes to the country
                        // lists apply to stored rows without a new MaxMind query.
                        if (isCountryRowDecisive)
                        {
                            ipValidationOutcome.IsAccepted          = countryAccepted;
                            ipValidationOutcome.RejectionReasonCode = countryRejectionReasonCode;
                            ipValidationOutcome.RejectionReasonText = countryRejectionReasonText;
                        }
                    }

                    // An accepted country row that is not decisive is treated like a missing row,
                    // with the same origin code, so that MaxMind is asked for insights.
                    if (isCountryRow && !isCountryRowDecisive)
                    {
                        ipValidationOutcome.OriginCode = "itgenivn156";
                        needsMaterializationRefresh = true;
                    }
                    else if (ipValidationOutcome.LastSeenDate < oldestPreferredDate)
                    {
                        // Obsolete by last-seen date: the stored data stays in the outcome, but a
                        // refresh is requested.
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Retrieve obsoleted validation information on '{externalIpV6AddressTxt}' registered on {ipValidationOutcome.LastSeenDate} in database: " +
                            $"country '{ipValidationOutcome.CountryIsoCode}' ({ipValidationOutcome.CountryName}), accepted {ipValidationOutcome.IsAccepted}, " +
                            $"rejection reason '{ipValidationOutcome.RejectionReasonLabel}'; {ipValidationOutcome.DescribeNetwork()}.",
                            "itgenivn133",
                            LoggingLevel.Warning,
                            null,
                            externalIpV6AddressTxt
                        );

                        // Origin itgenivn154 marks a stored row that was found but is too old to
                        // use as it stands.
                        ipValidationOutcome.OriginCode = "itgenivn154";
                        needsMaterializationRefresh = true;
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Retrieve validation information on '{externalIpV6AddressTxt}' registered on {ipValidationOutcome.LastSeenDate} in database: " +
                            $"country '{ipValidationOutcome.CountryIsoCode}' ({ipValidationOutcome.CountryName}), accepted {ipValidationOutcome.IsAccepted}, " +
                            $"rejection reason '{ipValidationOutcome.RejectionReasonLabel}'; {ipValidationOutcome.DescribeNetwork()}.",
                            "itgenivn040",
                            LoggingLevel.Debug,
                            null,
                            externalIpV6AddressTxt
                        );

                        // Current row: no refresh, and the stored verdict stands as read.
                        ipValidationOutcome.OriginCode = "itgenivn155";
                        needsMaterializationRefresh = false;
                    }
                }
                else
                {
                    // No usable row in either query type within the outer window.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"No current or obsoleted validation information on '{externalIpV6AddressTxt}' in database.",
                        "itgenivn134",
                        LoggingLevel.Debug,
                        null,
                        externalIpV6AddressTxt,
                        null, null, null, null, null, null, null, null,
                        userAgent
                    );

                    // A refresh is needed and the outcome is still unknown.
                    ipValidationOutcome.OriginCode = "itgenivn156";
                    needsMaterializationRefresh = true;
                }

                // Three ways on from here: keep the row, use the configured verdict when MaxMind
                // is off, or query MaxMind unless funds ran out recently.
                if (!needsMaterializationRefresh)
                {
                    DraritixTrace.WriteLine(
                                             owner,
                                             executionOptions,
                                             $"No need for an online reload from MaxMind of '" + externalIpV6AddressTxt + "'.",
                                             "itgenivn139",
                                             LoggingLevel.Debug,
                                             null,
                                             externalIpV6AddressTxt,
                                             null, null, null, null, null, null, null, null,
                                             userAgent
                                             );
                }
                else if (maxMindConfig?.MaxMindEnable != true)
                {
                    // MaxMindEnable must be exactly true; a missing configuration or a null value
                    // counts as disabled.
                    DraritixTrace.WriteLine(
                                             owner,
                                             executionOptions,
                                             $"All online reloads from MaxMind of '" + externalIpV6AddressTxt + "' have been disabled.",
                                             "itgenivn140",
                                             LoggingLevel.Debug,
                                             null,
                                             externalIpV6AddressTxt,
                                             null, null, null, null, null, null, null, null,
                                             userAgent
                                             );

                    // Last seen is set to now, which also makes the days-seen update at the end
                    // skip this outcome, since its date is today.
                    ipValidationOutcome.LastSeenDate  = utcNow;
                    ipValidationOutcome.DaysSeenCount = DaysSeenInitial;
                    // Accepted by default while MaxMind is off. A configured refusal uses its own
                    // code and label, or else itgenivn141 and MaxMind disabled.
                    ipValidationOutcome.IsAccepted    = maxMindConfig?.MaxMindDisabledIsAccepted ?? true;

                    if (!ipValidationOutcome.IsAccepted)
                    {
                        ipValidationOutcome.RejectionReasonCode = maxMindConfig?.MaxMindDisabledRejectionReasonCode ?? "itgenivn141";
                        ipValidationOutcome.RejectionReasonText = maxMindConfig?.MaxMindDisabledRejectionReasonLabel ?? "MaxMind disabled";
                    }
                    else
                    {
                        ipValidationOutcome.RejectionReasonCode = null;
                        ipValidationOutcome.RejectionReasonText = null;
                    }

                    // Query type configuration marks a verdict taken from settings rather than
                    // from MaxMind or a stored row.
                    ipValidationOutcome.QueryType = "configuration";
                    ipValidationOutcome.OriginCode = "itgenivn157";

                    ipValidationOutcome.DatabaseCacheOriginated = false;
                }
                else
                {
                    // Back-off after insufficient funds, 900 seconds by default.
                    var intervalInsufficientFundsSec =
                        maxMindConfig?.MaxMindIntervalInsufficientFundsSec ??
                        DEFAULT_INTERVAL_INSUFFICIENT_FUNDS_SEC;

                    var lastMaxMindInsufficientFundsUtcTicksSnapshot = Interlocked.Read(
                        in lastMaxMindInsufficientFundsUtcTicks
                    );

                    // Zero ticks mean no insufficient funds were recorded. With the default 900
                    // seconds, a record 600 seconds old blocks the query, and one 1,000 seconds
                    // old allows it.
                    var fundsRecentlyInsufficient =
                        lastMaxMindInsufficientFundsUtcTicksSnapshot != 0
                        &&
                        (utcNow - new DateTime(lastMaxMindInsufficientFundsUtcTicksSnapshot, DateTimeKind.Utc)).TotalSeconds < intervalInsufficientFundsSec;
                    
                    // Only when funds are not recently exhausted is MaxMind contacted.
                    if (!fundsRecentlyInsufficient)
                    {
                        var maxMindUserName = maxMindConfig?.MaxMindUserName;
                        var maxMindPassword = maxMindConfig?.MaxMindPassword;
                        var maxMindInsightsUrl = maxMindConfig?.MaxMindInsightsUrl;
                        var maxMindCountryUrl = maxMindConfig?.MaxMindCountryUrl;

                        // Credentials and both endpoints are required only once a query is about
                        // to happen; a missing one throws rather than silently skipping the query.
                        if (string.IsNullOrEmpty(maxMindUserName))
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenivn041", $"Missing MaxMind user name in configuration.");
                        }

                        if (string.IsNullOrEmpty(maxMindPassword))
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenivn042", $"Missing MaxMind password in configuration.");
                        }

                        if (string.IsNullOrEmpty(maxMindInsightsUrl))
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenivn043", $"Missing MaxMind Insights URL in configuration.");
                        }

                        if (string.IsNullOrEmpty(maxMindCountryUrl))
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenivn219", $"Missing MaxMind Country URL in configuration.");
                        }

                        // Each shadow starts as none and stays so when its query or probe does not
                        // run.
                        var countryShadow = SHADOW_NONE;
                        var insightsShadow = SHADOW_NONE;
                        var withoutAnonymityShadow = SHADOW_NONE;
                        var withoutConfidenceShadow = SHADOW_NONE;

                        // The local country outcome, when present, replaces the MaxMind country query.
                        var ipValidationOutcomeCountResponse = ipValidationOutcomeCountryOnly
                                                               ?? new IpValidationOutcome(
                                                                   owner,
                                                                   executionOptions,
                                                                   externalIpV6Address,
                                                                   "unknown",
                                                                   "itgenivn166");

                        // mmr holds the raw MaxMind answer for the insert, and the two values
                        // after it come back from QueryMaxMind with that answer.
                        MaxMindInsightResponse? mmr;
                        bool wasMaxMindQueried;
                        int? remainingQueryMaterializations;
                        bool countryDecisive;

                        // A local country outcome stands in for the MaxMind country query: nothing
                        // is queried or saved for the country, countryDecisive is false so the
                        // insights query follows, and the remaining budget stays unknown. Without
                        // one, QueryMaxMind fills the country outcome from the country endpoint as
                        // query type mmc.
                        if (ipValidationOutcomeCountryOnly != null)
                        {
                            mmr = null;
                            wasMaxMindQueried = true;
                            remainingQueryMaterializations = null;
                            countryDecisive = false;
                        }
                        else
                        {
                            (mmr, wasMaxMindQueried, remainingQueryMaterializations)
                                = QueryMaxMind(
                                               owner,
                                               executionOptions,
                                               sqlExecutionStepDummy,
                                               manager,
                                               externalIpV6Address,
                                               httpContext,
                                               ipValidationOutcomeCountResponse,
                                               maxMindUserName,
                                               maxMindPassword,
                                               maxMindCountryUrl,
                                               "mmc",
                                               countryOnlyMode
                                               );

                            // Raised on each country attempt; every thousandth attempt writes the
                            // usage summary, at 1,000, 2,000 and so on.
                            if (Interlocked.Increment(
                                    ref maxMindCountryQueryCnt
                                )
                                %
                                1000 ==
                                0)
                            {
                                LogUsageSummary(
                                    owner,
                                    executionOptions
                                );
                            }

                            // Validated before it is probed, saved or used to decide.
                            ipValidationOutcomeCountResponse.Validate(
                                owner,
                                executionOptions
                            );

                            // Only a real query is probed against the learned country networks and
                            // saved as a new mmc row.
                            if (wasMaxMindQueried)
                            {
                                // Uses the country map, so country answers are compared only with
                                // earlier country answers.
                                countryShadow = ProbeAndLearnNetwork(
                                    owner,
                                    executionOptions,
                                    learnedCountryNetworks,
                                    ipValidationOutcomeCountResponse
                                );

                                // Inserts one row, with all trait columns when an answer is
                                // present, and throws unless exactly one row is inserted.
                                mmr = SaveMaxMindOutcome(
                                                         owner,
                                                         executionOptions,
                                                         sqlExecutionStepDummy,
                                                         manager,
                                                         externalIpV6Address,
                                                         applicationNameWithoutVersion,
                                                         applicationVersion,
                                                         originCode,
                                                         ipValidationOutcomeCountResponse,
                                                         csIpValidationsFields,
                                                         csIpValidationsObjectDefinitionFields,
                                                         mmr,
                                                         remainingQueryMaterializations);
                            }

                            // Country-only mode decides even when no query happened. Otherwise a
                            // queried country answer decides only under the IsCountryDecisive
                            // rules; && binds before ||, so this reads countryOnly || (queried &&
                            // decisive).
                            countryDecisive =
                                countryOnlyMode
                                ||
                                wasMaxMindQueried
                                &&
                                IsCountryDecisive(
                                    ipValidationOutcomeCountResponse,
                                    externalCountryMaxMind,
                                    countryOnlyMode,
                                    requiresInsightsForExemption || RequiresInsightsForPublicContent(concernsPublicContent, ipValidationOutcomeCountResponse.CountryIsoCode)
                                );
                        }

                        string lookUpPath;

                        // Decides between returning the country answer and making the insights
                        // query.
                        if (countryDecisive)
                        {
                            // The country outcome becomes the result, and no insights query is
                            // made.
                            ipValidationOutcome = ipValidationOutcomeCountResponse;

                            lookUpPath = countryOnlyMode
                                ? LOOK_UP_PATH_COUNTRY_ONLY
                                : LOOK_UP_PATH_COUNTRY_DECISIVE;

                            // Country lookup is sufficient; no Insights query.
                            Interlocked.Increment(
                                ref maxMindInsightsSkippedCnt
                            );
                        }
                        else
                        {
                            // both when country-first is off, insights-exemption when the
                            // application needs insights, and insights otherwise, for example
                            // after an accepted country answer or a public-content request from
                            // the United States.
                            lookUpPath = !externalCountryMaxMind
                                ? LOOK_UP_PATH_BOTH
                                : (requiresInsightsForExemption
                                    ? LOOK_UP_PATH_EXEMPTION
                                    : LOOK_UP_PATH_INSIGHTS);

                            (mmr, wasMaxMindQueried, remainingQueryMaterializations) = QueryMaxMind(
                                                                                                    owner,
                                                                                                    executionOptions,
                                                                                                    sqlExecutionStepDummy,
                                                                                                    manager,
                                                                                                    externalIpV6Address,
                                                                                                    httpContext,
                                                                                                    ipValidationOutcome,
                                                                                                    maxMindUserName,
                                                                                                    maxMindPassword,
                                                                                                    maxMindInsightsUrl,
                                                                                                    "mmi",
                                                                                                    false
                                                                                                    );

                            // Counted as an insights query even when QueryMaxMind reports that it
                            // did not query.
                            Interlocked.Increment(
                                ref maxMindInsightsQueryCnt
                            );

                            // Validated after the insights answer has filled the outcome, before
                            // probing, shadows and saving.
                            ipValidationOutcome.Validate(owner, executionOptions);

                            if (wasMaxMindQueried)
                            {
                                // Probes against insights networks only; the country probe used
                                // the other map.
                                insightsShadow = ProbeAndLearnNetwork(
                                    owner,
                                    executionOptions,
                                    learnedInsightsNetworks,
                                    ipValidationOutcome
                                );

                                // What-if verdict without the five anonymity traits, written to
                                // the journal only; it never changes the outcome.
                                withoutAnonymityShadow = ShadowVerdictWithout(
                                    owner,
                                    executionOptions,
                                    ipValidationOutcome,
                                    withoutAnonymity: true,
                                    withoutConfidence: false
                                );

                                // What-if verdict without country confidence, showing whether the
                                // country rules alone changed the verdict.
                                withoutConfidenceShadow = ShadowVerdictWithout(
                                    owner,
                                    executionOptions,
                                    ipValidationOutcome,
                                    withoutAnonymity: false,
                                    withoutConfidence: true
                                );

                                // Saved as its own row, so a country-first insights load without a
                                // local country outcome writes two rows for one address, mmc and
                                // mmi.
                                mmr = SaveMaxMindOutcome(
                                                         owner,
                                                         executionOptions,
                                                         sqlExecutionStepDummy,
                                                         manager,
                                                         externalIpV6Address,
                                                         applicationNameWithoutVersion,
                                                         applicationVersion,
                                                         originCode,
                                                         ipValidationOutcome,
                                                         csIpValidationsFields,
                                                         csIpValidationsObjectDefinitionFields,
                                                         mmr,
                                                         remainingQueryMaterializations);
                            }
                        }

                        // One journal entry per MaxMind load, written whether or not an insights
                        // query was needed.
                        LogLookUpDecision(
                            owner,
                            executionOptions,
                            externalIpV6AddressTxt,
                            lookUpPath,
                            ipValidationOutcome,
                            ipValidationOutcomeCountResponse,
                            countryShadow,
                            insightsShadow,
                            withoutAnonymityShadow,
                            withoutConfidenceShadow,
                            remainingQueryMaterializations
                        );
                    }
                    else
                    {
                        // Funds ran out recently: no query is made, and the address is refused
                        // with a cached-funds code.
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"No online reload despite need since the funds have been insufficient recently.",
                            "itgenivn135",
                            LoggingLevel.Debug,
                            null,
                            externalIpV6AddressTxt,
                            null,
                            null,
                            LoggingTags.MaxMindTags,
                            null, null, null, null, null,
                            userAgent
                        );

                        ipValidationOutcome.LastSeenDate  = utcNow;
                        ipValidationOutcome.DaysSeenCount = DaysSeenInitial;
                        // Refused regardless of any stored row. Whether this refusal reaches the
                        // memory cache depends on IpValidationCacheLifetimes.IsTechnicalRefusal.
                        ipValidationOutcome.IsAccepted    = false;

                        ipValidationOutcome.RejectionReasonCode =
                            "itgenivn062"; // Cached insufficient funds
                        ipValidationOutcome.RejectionReasonText = $"Cached insufficient funds";
                        ipValidationOutcome.QueryType           = "code";
                        ipValidationOutcome.OriginCode = "itgenivn158";

                        // Not from the database and of query type code, so IsAcceptableIpAddress
                        // does not count it as a MaxMind load.
                        ipValidationOutcome.DatabaseCacheOriginated = false;
                    }
                }

                // Update the days seen once per day on a stored validation.
                if (recordId.HasValue)
                {
                    // Updates at most once per UTC day: a row last seen today is left alone. A
                    // null LastSeenDate compares unequal, so it also triggers an update.
                    if (ipValidationOutcome.LastSeenDate?.Date != DateTime.UtcNow.Date)
                    {
                        DraritixTrace.WriteLine(
                                                 owner,
                                                 executionOptions,
                                                 $"Increase counter from {ipValidationOutcome.DaysSeenCount:N0} for {externalIpV6AddressTxt}",
                                                 "itgenivn064",
                                                 LoggingLevel.Debug,
                                                 null,
                                                 $"{recordId}",
                                                 null,
                                                 (long?)ipValidationOutcome.DaysSeenCount,
                                                 null, null, null, null, null, null,
                                                 userAgent,
                                                 null, null, null, null, null, null, null, null, null,
                                                 null, null, null,
                                                 externalIpV6Address
                                                 );

                        var entityCsIpValidationsUpdate = CustomerServiceUtility
                                                          .GetCsIpValidationsTableSpecificationV9(
                                                                                                   owner,
                                                                                                   executionOptions,
                                                                                                   manager
                                                                                                   )
                                                          .GetObjectDefinition(
                                                                               owner,
                                                                               executionOptions,
                                                                               true
                                                                               );

                        var csIpValidationsODFields = entityCsIpValidationsUpdate
                                                      .GetFields(
                                                                 owner,
                                                                 executionOptions,
                                                                 sqlExecutionStepDummy
                                                                 );

                        // The id column filters the update, so only the row read earlier is
                        // changed.
                        var csIpValidationsIdentificationField =
                            entityCsIpValidationsUpdate
                                .GetFields(
                                           owner,
                                           executionOptions,
                                           sqlExecutionStepDummy
                                           )
                                .GetDatabaseColumnDefinitionByColumnNameSafe(
                                                                             owner,
                                                                             executionOptions,
                                                                             "id",
                                                                             true
                                                                             )
                                ;

                        var querySpecification = new QueryObject();
                        querySpecification.AddFilter(
                                                     owner,
                                                     executionOptions,
                                                     new SimpleFilter(
                                                                      owner,
                                                                      executionOptions,
                                                                      csIpValidationsIdentificationField,
                                                                      CompareOperator.Equals,
                                                                      recordId
                                                                      )
                                                     );

                        var parameters =
                            new ParameterList(1);

                        // Writes today's date, not the current time, as the last-seen date.
                        AddSqlParameterWithLengthCheck(
                                                       owner,
                                                       executionOptions,
                                                       parameters,
                                                       csIpValidationsODFields,
                                                       "date_last_seen",
                                                       utcNow.Date
                                                       );

                        // Stores the count plus one, for example 5 becomes 6. The in-memory
                        // outcome keeps the old count.
                        AddSqlParameterWithLengthCheck(
                                                       owner,
                                                       executionOptions,
                                                       parameters,
                                                       csIpValidationsODFields,
                                                       "days_seen_count",
                                                       ipValidationOutcome.DaysSeenCount +
                                                       DaysSeenInitial
                                                       );

                        // A fixed session tag joined to the machine name forms the modified_at
                        // value.
                        const string applicationNameSession = "IVYUDY";
                        var sessionName = manager.SessionId;

                        // The log-on code of the active connection, or the operating system user
                        // name when that code is null or empty. With no active connection
                        // provider, the null-conditional chain yields null and the fallback is not
                        // used.
                        var sessionUserName =
                            manager.ActiveConnectionProvider
                                   ?.GetUserLogOnCode(owner, executionOptions)
                                   .IfNullOrEmpty(
                                       Environment
                                           .UserName
                                   );

                        var endPoint =
                            $"{DeviceInfoUtility.MachineNameFullLower}-{applicationNameSession}";

                        AddSqlParameterWithLengthCheck(
                                                       owner,
                                                       executionOptions,
                                                       parameters,
                                                       csIpValidationsODFields,
                                                       "session_modified",
                                                       sessionName
                                                       );

                        AddSqlParameterWithLengthCheck(
                                                       owner,
                                                       executionOptions,
                                                       parameters,
                                                       csIpValidationsODFields,
                                                       "date_modified",
                                                       utcNow
                                                       );

                        AddSqlParameterWithLengthCheck(
                                                       owner,
                                                       executionOptions,
                                                       parameters,
                                                       csIpValidationsODFields,
                                                       "modified_by",
                                                       sessionUserName
                                                       );

                        AddSqlParameterWithLengthCheck(
                                                       owner,
                                                       executionOptions,
                                                       parameters,
                                                       csIpValidationsODFields,
                                                       "modified_at",
                                                       endPoint
                                                       );

                        // Updates only the columns added to the parameters above, filtered on the
                        // record id.
                        manager.Update(
                                       owner,
                                       executionOptions,
                                       sqlExecutionStepDummy,
                                       new DynamicEntityFieldCollection(
                                                                        owner,
                                                                        executionOptions,
                                                                        entityCsIpValidationsUpdate.GetFullQualifiedName(
                                                                            owner,
                                                                            executionOptions,
                                                                            sqlExecutionStepDummy
                                                                            ),
                                                                        csIpValidationsODFields,
                                                                        null
                                                                        ),
                                       querySpecification,
                                       parameters,
                                       null,
                                       null
                                       );
                    }
                }
            }
            else
            {
                // Without the database cache nothing is loaded and the address is refused with
                // itgenivn169; the SpamHaus check below is skipped because the outcome is refused.
                ipValidationOutcome = new IpValidationOutcome(
                                                              owner,
                                                              executionOptions,
                                                              externalIpV6Address,
                                                              "unknown",
                                                              "itgenivn168"
                                                              )
                                      {
                                          RejectionReasonCode = "itgenivn169",
                                          RejectionReasonText = "No use of data in database cache.",
                                          IsAccepted          = false
                                      };
            }

            // The SpamHaus DROP check runs only on accepted outcomes; a refused one keeps its own
            // reason.
            if (ipValidationOutcome.IsAccepted)
            {
                // Enabled unless the SpamHaus configuration says otherwise; a null configuration
                // counts as enabled.
                if (spamHausConfig?.Enable ?? true)
                {
                    // Check whether the ASN is on the SpamHaus DROP list.
                    if (SpamHausUtility.IsDroppedAsn(
                                                     owner,
                                                     executionOptions,
                                                     null,
                                                     ipValidationOutcome.AutonomousSystemNumber
                                                     ))
                    {
                        // A listed ASN turns the acceptance into refusal itgenivn031, with a
                        // translated message naming the address and the ASN.
                        DraritixTrace.WriteLine(
                                                 owner,
                                                 executionOptions,
                                                 $"DROP traffic on IP address '{externalIpV6AddressTxt}' in ASN '{ipValidationOutcome.AutonomousSystemNumber} - {ipValidationOutcome.AutonomousSystemOrganization}' since the ASN is included on SpamHause drop list.",
                                                 "itgenwed047",
                                                 LoggingLevel.Warning,
                                                 null,
                                                 externalIpV6AddressTxt,
                                                 null, null, null, null, null, null, null, null,
                                                 userAgent
                                                 );

                        // FormatSafe fills the translated template with the address text and the
                        // ASN number.
                        var ipValidationRejectionReasonText =
                            StringifyFormat.FormatSafe(
                                ((ITranslator)Helpers.Translations)
                                    .GetTranslationOfKey(
                                                         owner,
                                                         executionOptions,
                                                         "fenladex_webcore_wed048_msg_par2" // Traffic on IP address '{0}' is being filtered for abusive traffic in ASN '{1}'.
                                                         ),
                                externalIpV6AddressTxt,
                                ipValidationOutcome.AutonomousSystemNumber
                            );

                        ipValidationOutcome.IsAccepted              = false;
                        ipValidationOutcome.RejectionReasonCode     = "itgenivn031";
                        ipValidationOutcome.RejectionReasonText     = ipValidationRejectionReasonText;
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(
                                             owner,
                                             executionOptions,
                                             $"SpamHaus DROP traffic on ASN checks disabled.",
                                             "itgenivn054",
                                             LoggingLevel.Debug,
                                             null,
                                             externalIpV6AddressTxt,
                                             null, null, null, null, null, null, null, null,
                                             userAgent
                                             );
                }
            }

            // Add the Corruption Perception Index score of the country.
            if (!string.IsNullOrEmpty(ipValidationOutcome.CountryIsoCode)
                &&
                CpiScores.TryGetValue(
                                      ipValidationOutcome.CountryIsoCode,
                                      out var cpiScore
                                      )
               )
            {
                // CPI values are filled on every outcome returned from here, accepted or refused.
                ipValidationOutcome.CountryCpiScoreAverage      = cpiScore.Average;
                ipValidationOutcome.CountryCpiStandardDeviation = cpiScore.StandardDeviation;
            }
            else
            {
                // Cleared when the country is missing or not listed, so values carried over from a
                // clone or an earlier state never remain.
                ipValidationOutcome.CountryCpiScoreAverage      = null;
                ipValidationOutcome.CountryCpiStandardDeviation = null;
            }

            // Returned with the SpamHaus and CPI steps applied; the local decision above returned
            // before them.
            return ipValidationOutcome;
        }
        catch (Exception e)
        {
            // Context is attached to the exception's Data under fixed keys, and the exception is
            // rethrown with throw;, which keeps the original stack trace.
            e.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-cs-api-load-ip-validation-address",
                externalIpV6Address?.GetDatabaseString(false)
            );

            e.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-cs-api-load-application-name",
                applicationNameWithoutVersion
            );

            e.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-cs-api-load-application-version",
                applicationVersion
            );

            e.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-cs-api-load-origin-code",
                originCode
            );

            e.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-cs-api-load-user-agent",
                userAgent
            );

            // Rethrows the same exception after the five context values are attached.
            throw;
        }
    }

    /// <summary>
    /// Saves MaxMind information in the database, needed for direct refresh later on, assuming no additional MaxMind
    /// queries are needed.
    /// </summary>
    [return: NotNullIfNotNull("mmr")]
    private static MaxMindInsightResponse? SaveMaxMindOutcome(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        IProviderManager manager,
        IPAddress externalIpV6Address,
        string applicationNameWithoutVersion,
        string applicationVersion,
        string originCode,
        IpValidationOutcome ipValidationOutcome,
        EntityFieldCollection csIpValidationsFields,
        DatabaseColumnDefinitionCollection csIpValidationsObjectDefinitionFields,
        MaxMindInsightResponse? mmr,
        int? budgetRemaining)
    {
        // One timestamp serves the query date, creation and modification, so these columns of the
        // new row agree.
        var utcNow = DateTime.UtcNow;

        var parameters = new ParameterList(78);

        // A new unique id per row, so each query writes its own row instead of updating an earlier
        // one.
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "uid", Guid.NewGuid());
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "ip_address", externalIpV6Address?.GetDatabaseString(false));
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "date_query", utcNow);
        // Days seen and last seen are copied from the outcome as QueryMaxMind left them.
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "date_last_seen",                    ipValidationOutcome.LastSeenDate);
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "days_seen_count",                    ipValidationOutcome.DaysSeenCount);
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "accepted_flag",                      ipValidationOutcome.IsAccepted);
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "reason",                             ipValidationOutcome.RejectionReasonText);
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "reason_code",                        ipValidationOutcome.RejectionReasonCode);
        // Remaining budget reported by QueryMaxMind, or null when unknown.
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "budget_remaining",                   budgetRemaining);
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "query_type",                         ipValidationOutcome.QueryType);
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "application_name",                   applicationNameWithoutVersion);
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "application_version",                applicationVersion);
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "origin_code",                        originCode);
        // The external request id when present, otherwise the id of this execution.
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "request_id",                         WebExtensionMethods.GetExternalRequestId(executionOptions, owner) ?? executionOptions.RequestId);
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "trace_id",                          TraceActivity.GetTraceId());
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "gui_module_name",                   executionOptions.GuiModuleName);
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "gui_action",                        executionOptions.GuiAction);
        
        // Answer columns are filled only when a MaxMind response exists; without one, only the
        // verdict and bookkeeping columns are written. Some values come from the parsed outcome,
        // others straight from the response, such as geoname ids, metro code and connection type,
        // which the outcome does not hold.
        if (mmr != null)
        {
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "city_confidence",           ipValidationOutcome.CityConfidence);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "city_geoname_id",           mmr.City?.GeoNameId);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "city_name",                 ipValidationOutcome.CityName);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "country_confidence",         ipValidationOutcome.CountryConfidence);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "country_geoname_id",         mmr.Country?.GeoNameId);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "country_in_eu",              mmr.Country?.IsInEuropeanUnion);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "country_iso_code",            mmr.Country?.IsoCode);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "country_name",                ipValidationOutcome.CountryName);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "continent_code",             mmr.Continent?.Code);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "continent_geoname_id",       mmr.Continent?.GeoNameId);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "continent_name",             mmr.Continent?.Names?.en);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "location_accuracy_radius",   ipValidationOutcome.LocationAccuracyRadius);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "location_average_income",    mmr.Location?.AverageIncome);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "location_latitude",          ipValidationOutcome.Latitude);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "location_longitude",         ipValidationOutcome.Longitude);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "location_metro_code",        mmr.Location?.MetroCode);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "location_population_density", ipValidationOutcome.PopulationDensity);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "location_time_zone",         ipValidationOutcome.TimeZone);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "postal_code",                ipValidationOutcome.PostalCode);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "postal_confidence",          ipValidationOutcome.PostalConfidence);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "reg_country_geoname_id",      mmr.RegisteredCountry?.GeoNameId);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "reg_country_in_eu",           mmr.RegisteredCountry?.IsInEuropeanUnion);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "reg_country_iso_code",         mmr.RegisteredCountry?.IsoCode);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "reg_country_name",             mmr.RegisteredCountry?.Names?.en);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "rep_country_geoname_id",       mmr.RepresentedCountry?.GeoNameId);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "rep_country_in_eu",            mmr.RepresentedCountry?.IsInEuropeanUnion);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "rep_country_iso_code",          mmr.RepresentedCountry?.IsoCode);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "rep_country_name",              mmr.RepresentedCountry?.Names?.en);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "rep_country_type",              mmr.RepresentedCountry?.Type);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "autonomous_system_number",       mmr.Traits?.AutonomousSystemNumber);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "autonomous_system_organization", mmr.Traits?.AutonomousSystemOrganization);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "domain",                          ipValidationOutcome.Domain);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "is_anonymous",                     ipValidationOutcome.IsAnonymous);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "is_anonymous_vpn",                 ipValidationOutcome.IsAnonymousVpn);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "is_hosting_provider",              ipValidationOutcome.IsHostingProvider);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "is_public_proxy",                  ipValidationOutcome.IsPublicProxy);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "is_tor_exit_node",                 ipValidationOutcome.IsTorExitNode);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "isp",                             ipValidationOutcome.Isp);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "network",                         ipValidationOutcome.Network);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "network_mask",                    ipValidationOutcome.NetworkMask);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "connection_type",                 mmr.Traits?.ConnectionType);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "organization",                    ipValidationOutcome.Organization);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "user_type",                       ipValidationOutcome.UserType);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "static_ip_score",                 ipValidationOutcome.StaticIpScore);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "user_count",                      ipValidationOutcome.UserCount);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "sub1_iso_code",                   ipValidationOutcome.Subdivision1IsoCode);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "sub1_confidence",                ipValidationOutcome.Subdivision1Confidence);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "sub1_name",                      ipValidationOutcome.Subdivision1Name);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "sub2_iso_code",                   ipValidationOutcome.Subdivision2IsoCode);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "sub2_confidence",                ipValidationOutcome.Subdivision2Confidence);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "sub2_name",                      ipValidationOutcome.Subdivision2Name);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "sub3_iso_code",                   ipValidationOutcome.Subdivision3IsoCode);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "sub3_confidence",                ipValidationOutcome.Subdivision3Confidence);
            AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "sub3_name",                      ipValidationOutcome.Subdivision3Name);
        }

        mmr = null;

        // Audit columns: session, user and endpoint are the same for created and modified, since
        // the row is new.
        var sessionName = manager.SessionId;

        var sessionUserName =
            manager.ActiveConnectionProvider
                   ?.GetUserLogOnCode(owner, executionOptions)
                   .IfNullOrEmpty(
                       Environment
                           .UserName
                   );

        // The endpoint names the machine and the loading method.
        var endPoint
            = $"{DeviceInfoUtility.MachineNameFullLower}-{nameof(LoadIpValidationFromDatabaseOrService)}";

        // Creation audit values.
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "session_created", sessionName);
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "date_created",    utcNow);
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "created_by",      sessionUserName);
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "created_at",      endPoint);

        // Modification audit values equal the creation ones for a new row.
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "session_modified", sessionName);
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "date_modified",    utcNow);
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "modified_by",      sessionUserName);
        AddSqlParameterWithLengthCheck(owner, executionOptions, parameters, csIpValidationsObjectDefinitionFields, "modified_at",      endPoint);

        // Inserts through the provider into the validations table with the parameters collected
        // above.
        var insertResult = manager.InsertQueryWithAffectedCount(
                                                   owner,
                                                   executionOptions,
                                                   sqlExecutionStep,
                                                   csIpValidationsFields,
                                                   parameters,
                                                   null,
                                                   null,
                                                   null,
                                                   null
                                                   );
        var insertResultValue = insertResult.RowsInserted;

        // Any row count other than exactly one throws, with the count attached to the exception
        // data.
        if (insertResultValue != 1)
        {
            var ex = new DraritixSystemException(owner, executionOptions, "itgenivn053", $"Invalid result when inserting validation.");
            ex.Data.AddOrKeepUntyped(
                                     owner,
                                     executionOptions,
                                     "draritix-cs-api-load-ip-validation-insert-result",
                                     insertResultValue
                                     );

            throw ex;
        }

        return mmr;
    }

    /// <summary>
    /// A concise statement of the outcome of a MaxMind insights query for the validation journal, without any IP address.
    /// </summary>
    private static string JournalOutcomeOf(
        MaxMindInsightResponse mmr)
    {
        // A null response reads as No answer.
        if (mmr == null)
        {
            return "No answer";
        }

        // Traits may be null; each use below is null-conditional.
        var traits = mmr.Traits;
        // Starts with the country code, or no country. For an answer with country US, no
        // organization, the hosting flag set and risk 5, the result is US, hosting, risk 5.
        var parts = new List<string>
                    {
                        mmr.Country?.IsoCode ?? "no country"
                    };

        // The organization is added only when it is non-empty.
        if (!string.IsNullOrEmpty(
                traits?.AutonomousSystemOrganization
            ))
        {
            parts.Add(
                traits.AutonomousSystemOrganization
            );
        }

        // Only flags that are explicitly true add their label; false and null add nothing.
        foreach (var (flag, label) in new (bool? flag, string label)[]
                                      {
                                          ( traits?.IsAnonymous, "anonymous" ),
                                          ( traits?.IsAnonymousVpn, "VPN" ),
                                          ( traits?.IsHostingProvider, "hosting" ),
                                          ( traits?.IsPublicProxy, "public proxy" ),
                                          ( traits?.IsTorExitNode, "Tor exit node" )
                                      }
                )
        {
            if (flag == true)
            {
                parts.Add(
                    label
                );
            }
        }

        if (traits != null)
        {
            // Formats the risk with the invariant culture, so it reads the same on every server
            // locale.
            var riskText = traits
                           .IpRiskSnapshot?
                           .ToString(
                               CultureInfo.InvariantCulture
                           );

            if (riskText != null)
            {
                parts.Add(
                    "risk " + riskText
                );
            }
        }

        // Parts are joined with a comma and a space.
        return string.Join(
            ", ",
            parts
        );
    }

    /// <summary>
    /// Whether the traffic originates from a consumer privacy network, such as Apple Private Relay, which is known to be
    /// used by consumers to hide their real origin. Determined on the user type, the ISP and the organization.
    /// </summary>
    internal static bool IsConsumerPrivacyNetwork(
        IpValidationOutcome ipValidationOutcome)
    {
        // && binds tighter than ||, giving three alternatives: a privacy-network user type, a
        // listed ISP name, or a listed organization name. All comparisons are case-insensitive,
        // and empty values never match.
        return !string.IsNullOrEmpty(ipValidationOutcome.UserType)
               && ConsumerPrivacyNetworkUserTypes.Contains(
                   ipValidationOutcome.UserType
               ) ||
               !string.IsNullOrEmpty(ipValidationOutcome.Isp)
               && ConsumerPrivacyNetworkNames.Contains(
                   ipValidationOutcome.Isp
               ) ||
               !string.IsNullOrEmpty(ipValidationOutcome.Organization)
               && ConsumerPrivacyNetworkNames.Contains(
                   ipValidationOutcome.Organization
               );
    }

    /// <summary>
    /// The country-level rejections, identical for IP v6 and IP v4, without the user-type refinement
    /// which differs by IP address family.
    /// </summary>
    internal static (bool isRejected, string rejectionReasonCode, string rejectionReasonText) DetermineCountryRejection(
        IpValidationOutcome ipValidationOutcome)
    {
        // Lifted comparison: with a null average the sum is null and the test false, so countries
        // without CPI data pass this rule. Senegal 45 + 2 × 2.51 = 50.02 passes, Bulgaria 42 + 2 ×
        // 2.41 = 46.82 is refused, and a wide deviation can lift a low average, as Gambia 37 + 2 ×
        // 9.44 = 55.88 shows.
        if (ipValidationOutcome.CountryCpiScoreAverage +
            2 * (ipValidationOutcome.CountryCpiStandardDeviation ?? 0) <
            50)
        {
            return ( true, "itgenivn014", $"Country '{ipValidationOutcome.CountryIsoCode}' outside of target markets due to position on Corruption Perception Index." );
        }

        // An empty country skips all list checks and is not refused here; the callers handle
        // unknown countries.
        if (!string.IsNullOrEmpty(ipValidationOutcome.CountryIsoCode))
        {
            // Execution: HashSet Contains is (O)1.
            if (CopyrightPriorityWatchList.Contains(ipValidationOutcome.CountryIsoCode))
            {
                return ( true, "itgenivn015", $"Country '{ipValidationOutcome.CountryIsoCode}' outside of target markets since on US Intellectual Property priority watch list.");
            }

            // The order sets the reported reason: the priority list first, then this list, then
            // service-area membership.
            if (CopyrightWatchList.Contains(ipValidationOutcome.CountryIsoCode))
            {
                return ( true, "itgenivn016", $"Country '{ipValidationOutcome.CountryIsoCode}' outside of target markets since on US Intellectual Property watch list.");
            }

            // Any known country not found in CountryInfo.ServiceAreaCountriesMapping is refused
            // with itgenivn005.
            if (!CountryInfo.ServiceAreaCountriesMapping.TryGetValue(ipValidationOutcome.CountryIsoCode, out var countryInfo))
            {
                return ( true, "itgenivn005", $"Country '{ipValidationOutcome.CountryIsoCode}' outside of target markets.");
            }
        }

        // No country-level refusal: all three values null.
        return ( false, null, null );
    }

    /// <summary>
    /// The country-level acceptance only, which is what a country-only look-up can determine, optionally rejecting an
    /// unknown country. Split from <see cref="DetermineIpAddressDefaultAcceptance"/> for the country-only service, which
    /// lacks the information for the remaining rules.
    /// </summary>
    internal static (bool isAccepted, string rejectionReasonCode, string rejectionReasonText) DetermineCountryOnlyAcceptance(
        IpValidationOutcome ipValidationOutcome,
        bool rejectUnknownCountry)
    {
        // Country-level refusals come first and end the check.
        var country = DetermineCountryRejection(
            ipValidationOutcome
        );

        if (country.isRejected)
        {
            return ( false, country.rejectionReasonCode, country.rejectionReasonText );
        }

        // An unknown country is refused only on request: in country-only mode it is, otherwise it
        // passes at this level.
        if (rejectUnknownCountry
            &&
            string.IsNullOrEmpty(
                ipValidationOutcome.CountryIsoCode
                )
           )
        {
            return ( false, "itgenivn006", $"Unknown country outside of target markets."  );
        }
        

        // Accepted at the country level only; other rules may still refuse.
        return ( true, null, null );
    }

    /// <summary>
    /// Determines by name whether an application relies on information MaxMind demands an Insights query for, such as an
    /// anonymous network or a hosting provider, which the count-only service answers unknown.
    /// </summary>
    internal static bool RequiresInsightsForExemption(
        string applicationNameWithoutVersion)
    {
        // The applications identified by name for an exemption of anonymous traffic to be rejected.
        return applicationNameWithoutVersion == "Draritix Optimizer" ||
               applicationNameWithoutVersion == "Draritix Authenticator" ||
               applicationNameWithoutVersion == "Draritix Support Assistant" ||
               applicationNameWithoutVersion == "Draritix MCP Server";
    }
    
    /// <summary>
    /// Public content requested from the United States requires the full Insights information, since the United
    /// States are accepted for public content only when the further checks pass.
    /// </summary>
    internal static bool RequiresInsightsForPublicContent(bool concernsPublicContent, string countryIsoCode)
    {
        // Insights are needed only for public content from the United States, compared
        // case-insensitively; non-public requests and other countries need only the country.
        return concernsPublicContent
            && string.Equals(countryIsoCode, CountryInfo.UnitedStatesofAmerica.IsoCode, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The result of a locally read GeoIP2 Country outcome, with only the country-level rules applied.
    /// </summary>
    internal static IpValidationOutcome? GetLocalCountryOutcome(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IPAddress externalIpV6Address,
        GeoIpDatabaseConfig? config,
        bool countryOnly)
    {
        // Looks the address up in the local GeoIP2 Country database with the given configuration.
        var geoIpCountry = GeoIpCountryDatabase.Lookup(
            owner,
            executionOptions,
            config,
            externalIpV6Address
        );

        // Without an ISO code there is no local answer, and callers fall back to stored rows or
        // MaxMind.
        if (geoIpCountry?.IsoCode == null)
        {
            return null;
        }

        // Query type mmd marks an outcome from the local database. Only the country, EU membership
        // and continent are filled, so rules needing ASN, ISP or anonymity see nulls.
        var ipValidationOutcomeCountryOnly = new IpValidationOutcome(
                owner,
                executionOptions,
                externalIpV6Address,
                "mmd",
                "itgenivn229"
            )
            {
                CountryIsoCode          =
                    geoIpCountry.IsoCode,
                IsCountryInEuropeanUnion =
                    geoIpCountry.IsInEuropeanUnion,
                ContinentCode =
                    geoIpCountry.ContinentCode,
                DatabaseCacheOriginated =
                    false,
            };

        // Applies only country-level rules. In country-only mode an unknown country would be
        // refused, but here the code is always present, since a missing one returned above.
        var (isAccepted, rejectionReasonCode, rejectionReasonText) = DetermineCountryOnlyAcceptance(
            ipValidationOutcomeCountryOnly,
            countryOnly
        );

        ipValidationOutcomeCountryOnly.IsAccepted              = isAccepted;
        ipValidationOutcomeCountryOnly.RejectionReasonCode     = rejectionReasonCode;
        ipValidationOutcomeCountryOnly.RejectionReasonText     = rejectionReasonText;

        return ipValidationOutcomeCountryOnly;
    }

    /// <summary>
    /// Whether a count-only result can decide the verdict without consulting Insights. Only country-level verdicts refuse;
    /// per-address sanction checkings compare IP addresses and change nothing from this outcome.
    /// </summary>
    internal static bool IsCountryDecisive(
        IpValidationOutcome countryOutcome,
        bool countryFirst,
        bool countryOnly,
        bool requiresInsights)
    {
        // Country-only mode: the country answer always decides, accepted or refused.
        if (countryOnly) return true;

        // With country-first off, or when insights are required, the country answer never decides.
        if (!countryFirst || requiresInsights) return false;

        // Otherwise only a country-level refusal decides: outside the service area, CPI, priority
        // watch list or watch list. An accepted country still goes to insights, since anonymity
        // and network rules may refuse it.
        return !countryOutcome.IsAccepted &&
               countryOutcome.RejectionReasonCode is
                   "itgenivn005" or
                   "itgenivn014" or
                   "itgenivn015" or
                   "itgenivn016";
    }
    
    /// <summary>
    /// Country and network checkings that do not distinguish IPv4-mapped versus native
    /// IPv6 addresses; shared by the two synonym variants of the acceptance check.
    /// </summary>
    internal static (bool isAccepted, string? rejectionReasonCode, string? rejectionReasonText)
        DetermineIpAddressDefaultAcceptance(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IpValidationOutcome ipValidationOutcome)
    {
        string    ipValidationRejectionReasonCode;
        string    ipValidationRejectionReasonText;
        
        // Checks run in a fixed order and the first match wins, so a Tor exit node that is also a
        // VPN reports itgenivn002. Flags compare with == true, so null means not flagged.
        if (ipValidationOutcome.IsTorExitNode == true)
        {
            ipValidationRejectionReasonCode = "itgenivn002";
            ipValidationRejectionReasonText = $"TOR exit node.";
            return ( false, ipValidationRejectionReasonCode, ipValidationRejectionReasonText );
        }

        // An anonymous VPN comes second, before the privacy network and list checks.
        if (ipValidationOutcome.IsAnonymousVpn == true)
        {
            ipValidationRejectionReasonCode = "itgenivn003";
            ipValidationRejectionReasonText = $"Anonymous VPN.";
            return ( false, ipValidationRejectionReasonCode, ipValidationRejectionReasonText );
        }

        // Consumer privacy networks come after Tor and VPN, and before the user type, ASN and ISP
        // checks.
        if (IsConsumerPrivacyNetwork(
                ipValidationOutcome
            ))
        {
            return (
                false,
                "itgenivn199",
                $"Consumer privacy network (user type '{ipValidationOutcome.UserType}', " +
                $"ISP '{ipValidationOutcome.Isp}', organisation '{ipValidationOutcome.Organization}')."
            );
        }

        // An exact, case-sensitive match against the user type set.
        if (!string.IsNullOrEmpty(ipValidationOutcome.UserType)
            &&
            disallowedUserTypes.Contains(ipValidationOutcome.UserType)
           )
        {
            return ( false, "itgenivn004", "Disallowed user type '" + ipValidationOutcome.UserType + "'." );
        }

        // Organization names compare case-insensitively through the set's comparer.
        if (!string.IsNullOrEmpty(
                ipValidationOutcome.AutonomousSystemOrganization
            )
            &&
            DisallowedAutonomousSystemOrganizations
                .Contains(
                    ipValidationOutcome.AutonomousSystemOrganization
                )
           )
        {
            return (
                false,
                "itgenivn026",
                "Disallowed autonomous system organization '" +
                ipValidationOutcome.AutonomousSystemOrganization +
                "'."
            );
        }

        // Execution: HashSet Contains is O(1) for numeric, as for strings.
        if (ipValidationOutcome.AutonomousSystemNumber != null
            &&
            DisallowedAutonomousSystemNumbers
                .Contains(
                    ipValidationOutcome.AutonomousSystemNumber
                        .Value
                )
           )
        {
            return (
                false,
                "itgenivn027",
                $"Disallowed autonomous system number {ipValidationOutcome.AutonomousSystemNumber}."
            );
        }

        // Execution: HashSet Contains is O(1).
        if (!string.IsNullOrEmpty(
                ipValidationOutcome.Isp
            )
            &&
            DisallowedIsps
                .Contains(
                    ipValidationOutcome.Isp
                )
           )
        {
            return (false, "itgenivn028", $"Disallowed ISP '{ipValidationOutcome.Isp}'.");
        }

        // Country rules apply only with a confidence of 80 or more. A confidence of 79 or null
        // skips them, so a low-confidence watch-list country meets only the regional rule below.
        if (ipValidationOutcome.CountryConfidence >= 80)
        {
            var (isCountryRejected, countryRejectionReasonCode, countryRejectionReasonText)
                = DetermineCountryRejection(
                    ipValidationOutcome
                );

            if (isCountryRejected)
            {
                return ( false, countryRejectionReasonCode, countryRejectionReasonText );
            }
        }

        // Regional rule: an outcome not flagged EU, not on continent NA or OC, and not one of the
        // listed countries is refused unless an unknown-country exemption applies. A country such
        // as BR with confidence 50 reaches this rule and is refused with itgenivn006, while with
        // confidence 90 the country rules above would already have refused it. A null EU flag or
        // continent also enters this rule.
        if (
            ipValidationOutcome.IsCountryInEuropeanUnion != true
            &&
            ipValidationOutcome.ContinentCode != "NA"
            &&
            ipValidationOutcome.ContinentCode != "OC"
            &&
            ipValidationOutcome.CountryIsoCode != CountryInfo.Aruba
                                                             .IsoCode
            &&
            ipValidationOutcome.CountryIsoCode != CountryInfo
                                                 .Bonaire_SaintEustatiusAndSaba
                                                 .IsoCode
            &&
            ipValidationOutcome.CountryIsoCode != CountryInfo.Curacao
                                                             .IsoCode
            &&
            ipValidationOutcome.CountryIsoCode != CountryInfo
                                                 .Suriname
                                                 .IsoCode
            &&
            ipValidationOutcome.CountryIsoCode != CountryInfo
                                                 .Switzerland
                                                 .IsoCode
            &&
            ipValidationOutcome.CountryIsoCode != CountryInfo.GreatBritain
                                                             .IsoCode
            &&
            ipValidationOutcome.CountryIsoCode != CountryInfo.Iceland
                                                             .IsoCode
            &&
            ipValidationOutcome.CountryIsoCode != CountryInfo.Japan
                                                             .IsoCode
            &&
            ipValidationOutcome.CountryIsoCode != CountryInfo.SouthKorea
                                                             .IsoCode
            &&
            ipValidationOutcome.CountryIsoCode != CountryInfo.Monaco
                                                             .IsoCode
            &&
            ipValidationOutcome.CountryIsoCode != CountryInfo.Norway
                                                             .IsoCode
            &&
            ipValidationOutcome.CountryIsoCode != CountryInfo.Singapore
                                                             .IsoCode
            &&
            ipValidationOutcome.CountryIsoCode != CountryInfo.CapeVerde
                                                             .IsoCode
            &&
            ipValidationOutcome.CountryIsoCode != CountryInfo
                                                 .ChinaRepublicOfTaiwan
                                                 .IsoCode
        )
        {
            // Starts as not exempt; either exemption below can change that.
            var unknownCountryAccepted = false;

            // First exemption: no country, a continent code of EU or NA, and IsAnonymous
            // explicitly false. A null anonymity, as on country-only outcomes, does not qualify.
            if (string.IsNullOrEmpty(
                    ipValidationOutcome.CountryIsoCode
                )
                &&
                !unknownCountryAccepted
                &&
                (
                    ipValidationOutcome.ContinentCode ==
                    "EU"
                    ||
                    ipValidationOutcome.ContinentCode ==
                    "NA"
                )
                &&
                ipValidationOutcome.IsAnonymous == false
               )
            {
                unknownCountryAccepted = true;
            }

            // Second exemption: no country, not anonymous, and the ASN in the fixed list below.
            if (string.IsNullOrEmpty(
                    ipValidationOutcome.CountryIsoCode
                )
                &&
                !unknownCountryAccepted
                &&
                ipValidationOutcome.IsAnonymous == false
               )
            {
                // A null ASN matches no case, so this exemption needs network data.
                switch (ipValidationOutcome.AutonomousSystemNumber)
                {
                    case 1102: // https://www.dns.surfnet.nl/details/AS1102/
                    case 1103: // https://www.dns.surfnet.nl/details/AS1103/
                    case 1105: // https://www.dns.surfnet.nl/details/AS1105/
                    case 1106: // https://www.dns.surfnet.nl/details/AS1106/
                    case 1107: // https://www.dns.surfnet.nl/details/AS1107/
                    case 1108: // https://www.dns.surfnet.nl/details/AS1108/
                    case 1124: // https://www.dns.surfnet.nl/details/AS1124/
                    case 1125: // https://www.dns.surfnet.nl/details/AS1125/
                    case 1127: // https://www.dns.surfnet.nl/details/AS1127/
                    case 1129: // https://www.dns.surfnet.nl/details/AS1129/
                    case 1130: // https://www.dns.surfnet.nl/details/AS1130/
                    case 1131: // https://www.dns.surfnet.nl/details/AS1131/
                    case 1144: // https://www.dns.surfnet.nl/details/AS1144/
                    case 1146: // https://www.dns.surfnet.nl/details/AS1146/
                    case 1149: // https://www.dns.surfnet.nl/details/AS1149/
                    case 1150: // https://www.dns.surfnet.nl/details/AS1150/
                    case 1151: // https://www.dns.surfnet.nl/details/AS1151/
                    case 1152: // https://www.dns.surfnet.nl/details/AS1152/
                    case 1153: // https://www.dns.surfnet.nl/details/AS1153/
                    case 1154: // https://www.dns.surfnet.nl/details/AS1154/
                    case 1155: // https://www.dns.surfnet.nl/details/AS1155/
                    case 1156: // https://www.dns.surfnet.nl/details/AS1156/
                    case 1157: // https://www.dns.surfnet.nl/details/AS1157/
                    case 1158: // https://www.dns.surfnet.nl/details/AS1158/
                    case 1159: // https://www.dns.surfnet.nl/details/AS1159/
                    case 1160: // https://www.dns.surfnet.nl/details/AS1160/
                    case 1161: // https://www.dns.surfnet.nl/details/AS1161/
                    case 1162: // https://www.dns.surfnet.nl/details/AS1162/
                    case 1163: // https://www.dns.surfnet.nl/details/AS1163/
                    case 1164: // https://www.dns.surfnet.nl/details/AS1164/
                    case 1165: // https://www.dns.surfnet.nl/details/AS1165/
                    case 1166: // https://www.dns.surfnet.nl/details/AS1166/
                    case 1167: // https://www.dns.surfnet.nl/details/AS1167/
                    case 1168: // https://www.dns.surfnet.nl/details/AS1168/
                    case 1169: // https://www.dns.surfnet.nl/details/AS1169/
                    case 1170: // https://www.dns.surfnet.nl/details/AS1170/
                    case 1171: // https://www.dns.surfnet.nl/details/AS1171/
                    case 1172: // https://www.dns.surfnet.nl/details/AS1172/
                    case 1173: // https://www.dns.surfnet.nl/details/AS1173/
                    case 1174: // https://www.dns.surfnet.nl/details/AS1174/
                    case 1175: // https://www.dns.surfnet.nl/details/AS1175/
                    case 1176: // https://www.dns.surfnet.nl/details/AS1176/
                    case 1177: // https://www.dns.surfnet.nl/details/AS1177/
                    case 1178: // https://www.dns.surfnet.nl/details/AS1178/
                    case 1179: // https://www.dns.surfnet.nl/details/AS1179/
                    case 1180: // https://www.dns.surfnet.nl/details/AS1180/
                    case 1181: // https://www.dns.surfnet.nl/details/AS1181/
                    case 1182: // https://www.dns.surfnet.nl/details/AS1182/
                    case 1183: // https://www.dns.surfnet.nl/details/AS1183/
                    case 1184: // https://www.dns.surfnet.nl/details/AS1184/
                    case 1185: // https://www.dns.surfnet.nl/details/AS1185/
                    case 1186: // https://www.dns.surfnet.nl/details/AS1186/
                    case 1187: // https://www.dns.surfnet.nl/details/AS1187/
                    case 1188: // https://www.dns.surfnet.nl/details/AS1188/
                    case 1189: // https://www.dns.surfnet.nl/details/AS1189/
                    case 1190: // https://www.dns.surfnet.nl/details/AS1190/
                    case 1191: // https://www.dns.surfnet.nl/details/AS1191/
                    case 1192: // https://www.dns.surfnet.nl/details/AS1192/
                    case 1193: // https://www.dns.surfnet.nl/details/AS1193/
                    case 1194: // https://www.dns.surfnet.nl/details/AS1194/
                    case 1195: // https://www.dns.surfnet.nl/details/AS1195/
                    case 1196: // https://www.dns.surfnet.nl/details/AS1196/
                    case 1199: // https://www.dns.surfnet.nl/details/AS1199/
                    case 3317: // https://www.dns.surfnet.nl/details/AS3317/
                    case 7817: // https://www.dns.surfnet.nl/details/AS7817/
                    case 27348: // https://www.dns.surfnet.nl/details/AS27348/
                    case 206209: // https://www.dns.surfnet.nl/details/AS206209/
                        // Any listed number makes the unknown country acceptable.
                        unknownCountryAccepted = true;
                        break;
                }
            }

            // The refusal text lists the regions and country codes exempt from the regional rule,
            // with the confidence, which prints empty when null.
            if (!unknownCountryAccepted)
            {
                return ( false, "itgenivn006", $"Unknown country '{ipValidationOutcome.CountryIsoCode}' outside of EU, Oceania and North-America, plus CH, CV, GB, IS, JP, KR, MC, NO, SG and TW ({ipValidationOutcome.CountryConfidence} %)." );
            }
        }

        // Passed every default rule.
        return ( true, null, null );
    }

    /// <summary>
    /// Address-specific and user-type overrules belonging to the full path, preceded by the exemptions being independent of
    /// the outcome, which the count-only service applies as well. <paramref name="getSearchEngine"/> is supplied on the full
    /// path only, since an IP address of a crawler fails the count-only service, and the reverse lookup is an external
    /// action, who must not consume the timeout of that service.
    /// </summary>
    internal static (bool isAccepted, string? rejectionReasonCode, string? rejectionReasonText)
        DetermineIpV6AddressSpecificAcceptance(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IpValidationOutcome ipValidationOutcome,
            ProductBrand productBrand,
            string applicationNameWithoutVersion,
            string applicationVersion,
            bool concernsPublicContent,
            Func<IPAddress, string?>? getSearchEngine)
    {
        string ipValidationRejectionReasonCode;
        string ipValidationRejectionReasonText;

        // Null-safe address text, used only in log messages.
        var ipV6AddressTxt = ipValidationOutcome.IpV6Address
                                                ?.ToString();

        // No add-on exceptions since this is an attempt to hamper traffic by IP address.
        if (ipValidationOutcome.RejectionReasonCode == "itgenivn009"
            ||
            ipValidationOutcome.RejectionReasonCode == "itgenivn204")
        {
            // Codes itgenivn009 and itgenivn204 pass through unchanged, even before the acceptance
            // check, so no exemption can lift them.
            LoggingMaps.LogConditionally(
                                         owner,
                                         executionOptions,
                                         ipV6AddressTxt,
                                         null,
                                         $"Black-listed IP address '" + ipV6AddressTxt + "'.",
                                         "itgenivn055",
                                         LoggingLevel.Warning,
                                         null,
                                         null
                                         );

            return (
                ipValidationOutcome.IsAccepted,
                ipValidationOutcome.RejectionReasonCode,
                ipValidationOutcome.RejectionReasonText
            );
        }

        // No further checks needed.
        if (ipValidationOutcome.IsAccepted)
        {
            // Accepted outcomes return unchanged, so this method never turns an acceptance into a
            // refusal, and every later rule sees only refusals.
            LoggingMaps.LogConditionally(
                                         owner,
                                         executionOptions,
                                         ipV6AddressTxt,
                                         null,
                                         $"No application-specific changes needed on " +
                                         ipV6AddressTxt +
                                         " since the IP address is accepted under all circumstances.",
                                         "itgenivn056",
                                         LoggingLevel.Debug,
                                         null,
                                         null
                                         );

            return (
                ipValidationOutcome.IsAccepted,
                ipValidationOutcome.RejectionReasonCode,
                ipValidationOutcome.RejectionReasonText
            );
        }

        // If the requesting origin is the crawler of a search engine.
        if (concernsPublicContent && getSearchEngine != null && ipValidationOutcome.IpV6Address != null)
        {
            // The callback may perform an external lookup. It runs only for public content with
            // crawler detection on, after the black-list and acceptance checks. It comes before
            // the Tor, VPN and privacy rule, so a refused address recognized as a crawler is
            // accepted.
            var matchedSearchEngine = getSearchEngine(ipValidationOutcome.IpV6Address);

            // Any non-null engine name accepts the address with itgenivn029.
            if (matchedSearchEngine != null)
            {
                LoggingMaps.LogConditionally(
                                             owner,
                                             executionOptions,
                                             ipV6AddressTxt,
                                             null,
                                             $"Accept traffic from the crawler of search engine '{matchedSearchEngine}' on {ipV6AddressTxt}.",
                                             "itgenivn058",
                                             LoggingLevel.Debug,
                                             null
                                             );

                // Use a separate rejection reason to ease analyses and description of why an IP address is accepted.
                return ( true, "itgenivn029", "Exemption for the crawlers of search engines." );
            }
        }
        
        // TOR, anonymous VPN and consumer privacy networks, like Apple Private Relay, stay rejected.
        if (ipValidationOutcome.RejectionReasonCode == "itgenivn002"
            ||
            ipValidationOutcome.RejectionReasonCode == "itgenivn003"
            ||
            ipValidationOutcome.RejectionReasonCode == "itgenivn199")
        {
            // Tor, VPN and privacy-network refusals end here, so the application exemptions below
            // cannot lift them.
            LoggingMaps.LogConditionally(
                                         owner,
                                         executionOptions,
                                         ipV6AddressTxt,
                                         null,
                                         $"TOR, anonymous or privacy network stays rejected on IP address '{ipV6AddressTxt}'.",
                                         "itgenivn057",
                                         LoggingLevel.Warning,
                                         null,
                                         null
                                         );

            return ( ipValidationOutcome.IsAccepted, ipValidationOutcome.RejectionReasonCode, ipValidationOutcome.RejectionReasonText );
        }

        // Three application names get a blanket acceptance for any remaining refusal, such as user
        // type, ASN, ISP, country or region. Names compare with ordinal, case-sensitive equality.
        if (applicationNameWithoutVersion == "Draritix Optimizer")
        {
            var isAccepted = true;
            ipValidationRejectionReasonCode = "itgenivn010";  // Approved, global exemption for Draritix Optimizer.
            ipValidationRejectionReasonText = "Approved, global exemption for Draritix Optimizer.";
            return ( isAccepted, ipValidationRejectionReasonCode, ipValidationRejectionReasonText );
        }

        // Second named exemption, itgenivn011.
        if (applicationNameWithoutVersion == "Draritix Authenticator")
        {
            var isAccepted = true;
            ipValidationRejectionReasonCode = "itgenivn011"; // Approved, global exemption for Authenticator.
            ipValidationRejectionReasonText = "Approved, global exemption for Draritix Authenticator.";
            return ( isAccepted, ipValidationRejectionReasonCode, ipValidationRejectionReasonText );
        }
        
        // Third named exemption, itgenivn021.
        if (applicationNameWithoutVersion == "Draritix Support Assistant")
        {
            var isAccepted = true;
            ipValidationRejectionReasonCode = "itgenivn021"; // Approved, global exemption for Support Assistant.
            ipValidationRejectionReasonText = "Approved, global exemption for Draritix Support.";
            return ( isAccepted, ipValidationRejectionReasonCode, ipValidationRejectionReasonText );
        }

        // Public proxies are refused for non-public content.
        if (!concernsPublicContent
            &&
            ipValidationOutcome.IsPublicProxy == true
           )
        {
            // For non-public content a public proxy is refused with itgenivn214, replacing
            // whatever code the refusal had, for example a country code.
            LoggingMaps.LogConditionally(
                                         owner,
                                         executionOptions,
                                         ipV6AddressTxt,
                                         null,
                                         $"Public proxy refused for non-public content on '{ipV6AddressTxt}'.",
                                         "itgenivn200",
                                         LoggingLevel.Warning,
                                         null,
                                         null
                                         );

            return ( false, "itgenivn214", "Public proxy for non-public content." );
        }

        // Accept the United States for the Draritix MCP Server.
        if (applicationNameWithoutVersion == "Draritix MCP Server" &&
            ipValidationOutcome.RejectionReasonCode == "itgenivn005" &&
            string.Equals(ipValidationOutcome.CountryIsoCode, "US", StringComparison.OrdinalIgnoreCase))
        {
            // For one application, a United States address refused only as outside the service
            // area, itgenivn005, is accepted. Other refusals of United States addresses, such as
            // ASN or ISP, stay.
            LoggingMaps.LogConditionally(
                                         owner,
                                         executionOptions,
                                         ipV6AddressTxt,
                                         null,
                                         $"United States accepted for Draritix MCP Server on '{ipV6AddressTxt}'.",
                                         "itgenivn201",
                                         LoggingLevel.Debug,
                                         null,
                                         null
                                         );

            return ( true, "itgenivn215", "Approved, United States for Draritix MCP Server." );
        }

        // Accept the United States for publicly available content.
        // Sanctions, hosting and consumer privacy networks remain rejected by the earlier checkings.
        if (concernsPublicContent
            && ipValidationOutcome.RejectionReasonCode == "itgenivn005"
            && string.Equals(ipValidationOutcome.CountryIsoCode, CountryInfo.UnitedStatesofAmerica.IsoCode, StringComparison.OrdinalIgnoreCase))
        {
            // The same United States acceptance applies to public content for any application,
            // again only when the refusal code is exactly itgenivn005.
            LoggingMaps.LogConditionally(
                                         owner,
                                         executionOptions,
                                         ipV6AddressTxt,
                                         null,
                                         $"United States accepted for public content on '{ipV6AddressTxt}'.",
                                         "itgenivn230",
                                         LoggingLevel.Debug,
                                         null,
                                         null
                                         );

            return ( true, "itgenivn231", "Approved, United States for public content." );
        }

        // Read only for the log message below.
        var userType = ipValidationOutcome.UserType;

        // Disallowed user types stay rejected.
        if (ipValidationOutcome.RejectionReasonCode == "itgenivn004")
        {
            // Disallowed user types keep their refusal. This branch and the next only log,
            // returning the same values as the final return.
            LoggingMaps.LogConditionally(
                                         owner,
                                         executionOptions,
                                         ipV6AddressTxt,
                                         null,
                                         $"User type '{userType}' rejected.",
                                         "itgenivn059",
                                         LoggingLevel.Warning,
                                         null,
                                         null
                                         );

            return ( ipValidationOutcome.IsAccepted, ipValidationOutcome.RejectionReasonCode, ipValidationOutcome.RejectionReasonText );
        }

        // High IP risk countries stay rejected.
        if (ipValidationOutcome.RejectionReasonCode == "itgenivn015"
            ||
            ipValidationOutcome.RejectionReasonCode == "itgenivn016"
           )
        {
            // Watch-list refusals stay, logged at debug level.
            LoggingMaps.LogConditionally(
                                         owner,
                                         executionOptions,
                                         ipV6AddressTxt,
                                         null,
                                         $"High IP risk country '{ipValidationOutcome.CountryIsoCode}' at '{ipV6AddressTxt}'.",
                                         "itgenivn060",
                                         LoggingLevel.Debug,
                                         null,
                                         null
                                         );

            return ( ipValidationOutcome.IsAccepted, ipValidationOutcome.RejectionReasonCode, ipValidationOutcome.RejectionReasonText );
        }

        // Any other refusal, such as ASN, ISP, organization, CPI, service area or region, is
        // returned unchanged.
        return ( ipValidationOutcome.IsAccepted, ipValidationOutcome.RejectionReasonCode, ipValidationOutcome.RejectionReasonText );
    }

    /// <summary>
    /// Truncates a field value to the maximum length character length, if so defined.
    /// </summary>
    private static object? TruncateField<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DatabaseColumn entityField,
        T? value)
    {
        // Either the original value or a truncated string.
        object? safeValue;
        
        // Only columns with a positive maximum length are checked; null or zero means no limit.
        if (entityField.MaximumLengthCharacters is > 0)
            {
                // The value is measured as text, so numbers and dates are checked by their string
                // length too.
                var stringValue = DataBasicUtility.ConvertToString(owner, executionOptions, value);

                // Longer text is cut to the limit with a fitted marker and returned as a string,
                // replacing the original typed value; values within the limit keep their type.
                if (stringValue?.Length > entityField.MaximumLengthCharacters)
                {
                    safeValue = stringValue.Truncate(
                        entityField.MaximumLengthCharacters.Value,
                        " (fitted)"
                    );

                    // The warning records both the full original and the truncated value.
                    DraritixTrace.WriteLine(
                                             owner,
                                             executionOptions,
                                             $"Truncated value '{stringValue}' of field '{entityField.Name}' to '{safeValue}'.",
                                             "itgenivn061",
                                             LoggingLevel.Warning
                                             );
                }
                else
                {
                    // Within the limit: passed on unchanged.
                    safeValue = value;
                }
            }
            else
            {
                // No limit defined: passed on unchanged.
                safeValue = value;
            }

        return safeValue;
    }

    /// <summary>
    /// Determines the SQL parameter based on the data to insert or update.
    /// </summary>
    private static void AddSqlParameterWithLengthCheck<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ParameterList sqlParameters,
        DatabaseColumnDefinitionCollection fields,
        string fieldName, 
        T? value)
    {
        // Finds the column definition by name for its length and its .NET type.
        var dbF = fields.GetDatabaseColumnDefinitionByColumnNameSafe(
            owner,
            executionOptions,
            fieldName,
            true
        );

        // Long values are cut before binding, so the bound value fits the column length.
        var safeValue = TruncateField(
            owner,
            executionOptions,
            dbF,
            value
        );

        // The parameter is typed with the column's .NET type rather than the value's type, so a
        // truncated string still binds under the column's declared type.
        sqlParameters.Add(
            owner,
            executionOptions,
            fieldName,
            dbF.DotnetDataType,
            safeValue
        );
    }
}

/// <summary>
/// Statistics on the IP address validations since the start of this process.
/// </summary>
public record struct IpValidationStatistics(
    long IpValidationCacheHits,
    long IpValidationFullLoads,
    long IpValidationInsightsLoads,
    long IpValidationLocalDecisive,
    long MaxMindCountryQueries,
    long MaxMindInsightsQueries,
    long MaxMindInsightsSkipped,
    int CachedOutcomes,
    int LearnedCountryNetworks,
    int LearnedInsightsNetworks,
    long? MaxMindInsightsBudgetRemaining,
    DateTime? MaxMindInsightsBudgetUpdated,
    DateTime? LastMaxMindInsufficientFundsUtc,
    int LowBudgetInsightsThreshold
);
