/*
 * Keeps one anonymization map per value type and mapping code, created on first request and reused
 * afterwards, so the same type and code always reach the same map object. Anonymize normalizes the
 * type and calls GetTypeAndCodeSpecificMap. That method first calls GetTypeSpecificMaps, which
 * creates the per-type dictionary seeded with a DEFAULT map, and then adds the map for the
 * requested code. Anonymize then casts the map to its typed interface.
 * CreateAndInitializeKeyValueMap builds each map, using a listed string map class for known codes
 * and a generic map otherwise. Both creation paths use double-checked locking.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Thread-safe store containing the maps between keys and values for the Anonymous string transformation.
    /// </summary>
    /// <remarks>
    /// The same original value should result in consistently the same anonymization throughout the session.
    /// </remarks>
    public class AnonymizationMaps
    {
        /// <summary>
        /// Outer key is the normalized return type: reference types such as string stay as they
        /// are, and value types are stored as their Nullable form, so int and int? share one entry.
        /// Inner key is the mapping code, and each inner dictionary gets a DEFAULT entry when it is
        /// created.
        /// </summary>
        private ConcurrentDictionary<Type, ConcurrentDictionary<string, IAnonymizationMapGeneric>> typedAnonymizationMaps = new ConcurrentDictionary<Type, ConcurrentDictionary<string, IAnonymizationMapGeneric>>();

        /// <summary>
        /// Anonymization maps with <see cref="Tuple"/>: 1) map description and 2) map type. Key one is original data source encoding with in optional second level the map for the prefered mapping code.
        /// </summary>
        public Dictionary<Type, Dictionary<string, Tuple<string, Type>>> PredefinedAnonymizationMaps = new()
            {
                {
                    typeof(string), new Dictionary<string, Tuple<string, Type>>
                                    {
                                        {
                                            "BRIBETRA-GL-JOURNAL-DESCRIPTION", Tuple.Create(
                                                                              "General ledger journal descriptions: no preferred anonymizations, leave familiar and non-confidential descriptions in original state.",
                                                                              typeof(AnonymizationMapGLJournalDescriptions)
                                                                          )
                                        }
                                        ,
                                        {
                                            "BRIBETRA-GL-ACCOUNT-DESCRIPTION", Tuple.Create(
                                                                              "General ledger account descriptions: no preferred anonymizations, leave familiar and non-confidential descriptions in original state.",
                                                                              typeof(AnonymizationMapGLAccountDescriptions)
                                                                          )
                                        },
                                        {
                                            "BRIBETRA-PSN-FIRST-NAME", Tuple.Create(
                                                                      "Person first names: prefer readable alternative first names, anonymize all.",
                                                                      typeof(AnonymizationMapPersonFirstNames)
                                                                  )
                                        },
                                        {
                                            "BRIBETRA-PSN-LAST-NAME", Tuple.Create(
                                                                     "Person last names: prefer readable alternative last names, anonymize all.",
                                                                     typeof(AnonymizationMapPersonLastNames)
                                                                 )
                                        },
                                        {
                                            "BRIBETRA-ADS-CITY-NAME", Tuple.Create(
                                                                     "Address city names: prefer readable alternative city names, anonymize all.",
                                                                     typeof(AnonymizationMapAddressCityNames)
                                                                 )
                                        },
                                        {
                                            "BRIBETRA-ADS-STREET-NAME", Tuple.Create(
                                                                       "Address street names: prefer readable alternative street names, anonymize all.",
                                                                       typeof(AnonymizationMapAddressStreetNames)
                                                                   )
                                        },
                                        {
                                            "BRIBETRA-EMAIL-ADDRESS", Tuple.Create(
                                                                     "Email addresses: prefer readable alternative email addresses, anonymize all.",
                                                                     typeof(AnonymizationMapEmailAddresses)
                                                                 )
                                        },
                                        {
                                            "BRIBETRA-ADS-POSTAL-CODE", Tuple.Create(
                                                                       "Postal codes: prefer readable alternative postal codes, anonymize all.",
                                                                       typeof(AnonymizationMapPostalCodes)
                                                                   )
                                        }
                                    }
                }
            };
        
        /// <summary>
        /// Obtains the specific mapping for the provided type and code.
        /// </summary>
        /// <param name="owner">Database the Anonymous string transformation is for.</param>
        /// <param name="executionOptions">Execution options</param>
        /// <param name="returnType">Return type the mapping is for. Should be either string, decimal, int or long, but can be a nullable.</param>
        /// <param name="mappingCode">Mapping code. Value can be empty.</param>
        public IAnonymizationMapGeneric GetTypeAndCodeSpecificMap(
              GlobalState            owner
            , ExecutionOptions       executionOptions
            , Type                   returnType
            , string                 mappingCode
        )
        {
            // The type is needed both for the dictionary lookup and for closing the generic map
            // type, so a missing type is rejected before anything is created.
            if (returnType == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenams001", "Type missing.");
            }

            // Turns a plain value type into its nullable form, for example decimal into decimal?,
            // so the lookup key matches the one GetTypeSpecificMaps stores and a map of decimal?
            // can also carry null values. Types that are already nullable, and all reference
            // types, pass unchanged.
            if (returnType.IsValueType && Nullable.GetUnderlyingType(returnType) == null)
            {
                returnType = typeof(Nullable<>).MakeGenericType(returnType);
            }

            // Creates the per-type dictionary if needed, so the DEFAULT code is always present
            // before the code lookup below.
            ConcurrentDictionary<string, IAnonymizationMapGeneric> availableMaps
                = GetTypeSpecificMaps(
                      owner
                    , executionOptions
                    , returnType
                );

            // Both null and an empty code select the DEFAULT map, and that map already exists
            // after the call above, so this path never creates a new map.
            if (string.IsNullOrEmpty(mappingCode)) mappingCode = anonymizationMapDefaultCode;
            
            // Lock-free fast path: a map already added is returned without taking the lock.
            if (!availableMaps.TryGetValue(mappingCode, out IAnonymizationMapGeneric result))
            {
                // Locks only this type's dictionary, so map creation for one type does not block
                // callers of other types.
                lock (availableMaps)
                {
                    // Checked again inside the lock, because another thread may have created and
                    // added the same code while this thread waited; without this, two maps for one
                    // code could be built and preloaded.
                    if (!availableMaps.TryGetValue(mappingCode, out result))
                    {
                        Type underlyingReturnType = Nullable.GetUnderlyingType(returnType) ?? returnType;

                        Tuple<string, Type> tupleMap = null;
                        
                        // A predefined map is used only when both the return type and the code are
                        // listed; for example, string with "BRIBETRA-PSN-FIRST-NAME" uses the
                        // first-name map class, while int? with that code, or any unlisted code,
                        // falls back to the generic map.
                        if (// Predefined description and map are known.
                            this.PredefinedAnonymizationMaps.TryGetValue(returnType, out Dictionary<string, Tuple<string, Type>> pdInfoByCode)
                            &&
                            pdInfoByCode.TryGetValue(mappingCode, out Tuple<string, Type> pdInfo)
                           )
                        {
                            tupleMap = pdInfo;
                        }

                        // Fallback for unlisted codes: the description "None." and the open
                        // generic AnonymizationMap<>, which CreateAndInitializeKeyValueMap closes
                        // over the return type.
                        string       description = tupleMap != null ? tupleMap.Item1 : "None.";
                        Type         mapType     = tupleMap != null ? tupleMap.Item2 : typeof(AnonymizationMap<>);
                        
                        DraritixTrace.WriteLine(
                              owner
                            , executionOptions
                            , $"Create specific anonymization map '{mappingCode}' for type '{underlyingReturnType.Name}' using map '{mapType.Name}'."
                            , "itgenams006"
                        );

                        result = CreateAndInitializeKeyValueMap(
                               owner
                             , executionOptions
                             , mappingCode
                             , description
                             , mapType
                             , returnType
                        );

                        // Preload runs before the map is added, so a thread that finds the map
                        // through the lock-free lookup above only ever sees a map that has
                        // finished preloading.
                        result.Preload(
                              owner
                            , executionOptions
                        );

                        // Added while the lock is still held, which makes the second lookup above
                        // see it on the next call for this code.
                        availableMaps.AddSafe(
                              owner
                            , executionOptions
                            , mappingCode
                            , result
                        );
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Obtains the available maps for the provided type.
        /// </summary>
        /// <param name="owner">Database the Anonymous string transformation is for.</param>
        /// <param name="executionOptions">Execution options</param>
        /// <param name="returnType">Return type the mapping is for. Should be either string, decimal, int or long, but can be a nullable.</param>
        /// <returns>Available maps including the default ones.</returns>
        public ConcurrentDictionary<string, IAnonymizationMapGeneric> GetTypeSpecificMaps(
              GlobalState            owner
            , ExecutionOptions       executionOptions
            , Type                   returnType
        )
        {
            // This public method can be called directly, so it checks the type itself rather than
            // relying on GetTypeAndCodeSpecificMap.
            if (returnType == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenams002", "Missing return type.");
            }

            // Any non-class type that is not already Nullable<> is wrapped, giving the same key as
            // the normalization in GetTypeAndCodeSpecificMap; for example, long becomes long?,
            // while string and long? stay unchanged.
            if (!returnType.IsClass)
            {
                if (!returnType.IsGenericType ||
                    returnType.GetGenericTypeDefinition() != typeof(Nullable<>))
                {
                    // For NullableType<string>, GetGenericTypeDefinition() returns typeof(Nullable<>)
                    returnType =typeof(Nullable<>).MakeGenericType(returnType);
                }
            }

            // Lock-free fast path for types whose dictionary already exists.
            if (!typedAnonymizationMaps.TryGetValue(returnType, out ConcurrentDictionary<string, IAnonymizationMapGeneric> result))
            {
                // Locking the outer dictionary makes creation of one type's dictionary and its
                // DEFAULT map happen only once, even when several threads request a new type at
                // the same moment.
                lock (typedAnonymizationMaps)
                {
                    if (!typedAnonymizationMaps.TryGetValue(returnType, out result))
                    {
                        Type underlyingReturnType = Nullable.GetUnderlyingType(returnType) ?? returnType;

                        DraritixTrace.WriteLine(
                              owner
                            , executionOptions
                            , $"Create default anonymization map '{anonymizationMapDefaultCode}' for type '{underlyingReturnType.Name}'."
                            , "itgenams007"
                        );

                        // The DEFAULT map is always the generic map closed over the normalized
                        // type, for example AnonymizationMap<int?>, with a description that names
                        // the underlying type.
                        IAnonymizationMapGeneric defaultAnonymizationMap = CreateAndInitializeKeyValueMap(
                               owner
                             , executionOptions
                             , anonymizationMapDefaultCode
                             , "Default mapping for type '" + underlyingReturnType.Name + "'."
                             , typeof(AnonymizationMap<>)
                             , returnType
                        );

                        // The inner dictionary is filled before it is published into
                        // typedAnonymizationMaps below, so no caller can obtain it without its
                        // DEFAULT entry.
                        result = new ConcurrentDictionary<string, IAnonymizationMapGeneric>();

                        result.AddSafe(
                                  owner
                                , executionOptions
                                , anonymizationMapDefaultCode
                                , defaultAnonymizationMap
                            );

                        // Published last, inside the lock, so the second check above finds it on
                        // any later call.
                        typedAnonymizationMaps.AddSafe(
                                  owner
                                , executionOptions
                                , returnType
                                , result
                            );
                    }
                }
            }

            // The caller receives the live shared dictionary, not a copy;
            // GetTypeAndCodeSpecificMap adds its new maps into this same object.
            return result;
        }

        /// <summary>
        /// Anonymizes the original value using the map for the provided type and code.
        /// </summary>
        /// <param name="owner">Database the Anonymous string transformation is for.</param>
        /// <param name="executionOptions">Execution options</param>
        /// <param name="returnType">Return type of the value. Should be either string, decimal, int or long, but can be a nullable.</param>
        /// <param name="originalValue">Original value to anonymize.</param>
        /// <param name="maxLength">Optional maximum length of the anonymized value.</param>
        /// <param name="mappingCode">Mapping code. Value can be empty.</param>
        /// <returns>Anonymized value.</returns>
        public object Anonymize(
              GlobalState            owner
            , ExecutionOptions       executionOptions
            , Type                   returnType
            , object                 originalValue
            , int?                   maxLength
            , string                 mappingCode
        )
        {
            // Normalized here as well because the type checks below compare against the nullable
            // forms; for example, int becomes int? and matches the int? branch.
            if (returnType.IsValueType && Nullable.GetUnderlyingType(returnType) == null)
            {
                returnType = typeof(Nullable<>).MakeGenericType(returnType);
            }

            // Creates the map on first use of this type and code, so even a call that ends in the
            // unsupported-type error below leaves a map registered for that type.
            IAnonymizationMapGeneric map = GetTypeAndCodeSpecificMap(
                  owner
                , executionOptions
                , returnType
                , mappingCode
            );

            if (map == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenams004", "Could not determine anonymization map.");
            }

            // The check for NullDataType runs after the map lookup, so a map for that type is
            // created and registered before null is returned.
            if (returnType == typeof(NullDataType))
            {
                return null;
            }

            // The 'as' cast turns a non-string original value into null instead of throwing, so
            // the string map receives null for values of any other type.
            if (returnType == typeof(string))
            {
                return ((IAnonymizationMap<string>)map).Anonymize(owner, executionOptions, originalValue as string, maxLength);
            }

            // Unboxing to decimal? accepts null and a boxed decimal; a boxed value of another
            // type, such as a boxed int, throws InvalidCastException. The same holds for the int
            // and long branches below.
            if (returnType == typeof(decimal) || returnType == typeof(decimal?))
            {
                return ((IAnonymizationMap<decimal?>)map).Anonymize(owner, executionOptions, (decimal?)originalValue, maxLength);
            }

            if (returnType == typeof(int) || returnType == typeof(int?))
            {
                return ((IAnonymizationMap<int?>)map).Anonymize(owner, executionOptions, (int?)originalValue, maxLength);
            }

            if (returnType == typeof(long) || returnType == typeof(long?))
            {
                return ((IAnonymizationMap<long?>)map).Anonymize(owner, executionOptions, (long?)originalValue, maxLength);
            }

            // Reached for any other normalized type, for example DateTime?, after its map has
            // already been created by the lookup above.
            throw new DraritixSystemException(owner, executionOptions, "itgenams005", "Anonymization requires a string, decimal, int or long.", "Please supply a supported data type different from '" + returnType.GetReadableName() + "'.");
        }

        /// <summary>
        /// Obtain all available maps partitioned by custom return type.
        /// </summary>
        public IEnumerator<KeyValuePair<Type, ConcurrentDictionary<string, IAnonymizationMapGeneric>>> GetEnumerator()
        {
            // A public GetEnumerator lets foreach run over this class directly; enumerating a
            // ConcurrentDictionary does not throw when other threads add maps during the loop.
            return typedAnonymizationMaps.GetEnumerator();
        }

        /// <summary>
        /// Aways use this default code when no code was provided.
        /// </summary>
        private const string anonymizationMapDefaultCode = "DEFAULT";

        /// <summary>
        /// Creates an anonymization map and initializes it with a map code descriptions and a return type.
        /// </summary>
        /// <param name="owner">Memory storage for the mapping.</param>
        /// <param name="executionOptions">Execution options</param>
        /// <param name="mapCode">Anonymization map code.</param>
        /// <param name="description">Anonymization map description.</param>
        /// <param name="mapGenericTypeDefinition">Generic type definition for non-default maps.</param>
        /// <param name="returnType">Return type; only used for generic type definitions.</param>
        private IAnonymizationMapGeneric CreateAndInitializeKeyValueMap(
              GlobalState            owner
            , ExecutionOptions       executionOptions
            , string                 mapCode
            , string                 description
            , Type                   mapGenericTypeDefinition
            , Type                   returnType
        )
        {
            Type constructedMapType;

            // The open generic AnonymizationMap<> gets closed over the return type, for example
            // into AnonymizationMap<string> or AnonymizationMap<decimal?>.
            if (mapGenericTypeDefinition.IsGenericTypeDefinition)
            {
                constructedMapType = mapGenericTypeDefinition.MakeGenericType(returnType);
            }
            else
            {
                // Predefined map classes are already concrete and are used as they are; the return
                // type is not applied to them.
                constructedMapType = mapGenericTypeDefinition;
            }

            // Activator.CreateInstance needs a public parameterless constructor; a type that can
            // be constructed but does not implement IAnonymizationMapGeneric is rejected with an
            // error naming both types.
            if (!(Activator.CreateInstance(constructedMapType) is IAnonymizationMapGeneric result))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenams003", $"Could not create map of type '{mapGenericTypeDefinition.GetReadableName()}' with values of type '{returnType.GetReadableName()}'.");
            }

            // Code and description are set after construction, because the map is created through
            // the parameterless constructor.
            result.Code                    = mapCode;
            result.Description             = description;

            return result;
        }
    }
}
