/*
 * Turns the Postman collections stored in apiSpecifications into flat rows, each a positional
 * SparseArray whose last cell is the collection's dictionary key. Every method first calls
 * Prepare, then loops over apiSpecifications, skips entries without a collection, and walks items
 * through GetItemsWithGroupPath starting from a null group path. Depending on the method, it
 * yields one row per item, per protocol profile behavior property, per auth attribute, per
 * certificate match or per header. All methods are iterators, so Prepare and the loops run only
 * once a caller starts enumerating, and they run again on each new enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Diagnostics;
using Draritix.Data.Exceptions;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Qql;
using Draritix.SqlParser;
using Draritix.SqlParser.Ast;

namespace Draritix.Data.Providers.Postman
{
    /// <summary>
    /// Provider about a Postman connection including its data.
    /// </summary>
    public partial class PostmanProvider : HttpBasedProvider {

        /// <summary>
        /// Yields one 22-cell row per item: group path, id and name, then the item description, the
        /// request's URL text, auth type and method, the request description, five proxy fields and
        /// four certificate fields, and finally the collection key. Each null-conditional chain
        /// leaves a null cell when a nested part is missing, so an item without a request still
        /// yields a full-width row.
        /// </summary>
        private IEnumerable<ISparseArray> GetItems(
            GlobalState globalState
          , ExecutionOptions executionOptions
          , SqlExecutionStep step)
        {
            // Prepare has to run before apiSpecifications is read. Because this is an iterator, it
            // runs on the first MoveNext rather than when GetItems is called.
            Prepare(globalState, executionOptions, step);

            foreach(KeyValuePair<string, (PostmanCollection postmanCollection, string relativePath, string scope)> apiSpecificationInformation in apiSpecifications)
            {
                String collectionKey = apiSpecificationInformation.Key;

                PostmanCollection postmanCollection = apiSpecificationInformation.Value.postmanCollection;

                // An entry whose collection is null yields no rows and is not treated as an error.
                if (postmanCollection == null)
                {
                    continue;
                }

                // Passing null as the starting group path marks the top level; the helper supplies
                // the path of the group enclosing each item.
                foreach ((string groupPath, Item item) in GetItemsWithGroupPath(globalState, executionOptions, postmanCollection.ItemsAndGroups, null))
                {
                    // Cells are positional, so consumers index columns by this order. Inserting or
                    // reordering a value shifts every later column, including the trailing
                    // collection key.
                    yield return new SparseArray
                    {
                        groupPath
                      , item.Id
                      , item.Name

                      , item.Description?.Content
                      , item.Description?.Version
                      , item.Description?.Type

                      , item.Request?.Url?.ToString()
                      , item.Request?.Auth?.Type
                      , item.Request?.Method
                      , item.Request?.Description?.Content
                      , item.Request?.Description?.Version
                      , item.Request?.Description?.Type

                      , item.Request?.Proxy?.Match
                      , item.Request?.Proxy?.Host
                      , item.Request?.Proxy?.Port
                      , item.Request?.Proxy?.Tunnel
                      , item.Request?.Proxy?.Disabled

                      , item.Request?.Certificate?.Name
                      , item.Request?.Certificate?.Key?.Src
                      , item.Request?.Certificate?.Cert?.Src
                      , item.Request?.Certificate?.Passphrase

                      , collectionKey
                    }; // SparseArray
                }  // foreach
            } // foreach
        }

        /// <summary>
        /// Yields one three-cell row for each additional property of a collection-level
        /// protocolProfileBehavior: property name, the value's ToString text (null when the value
        /// is null) and the collection key.
        /// </summary>
        private IEnumerable<ISparseArray> GetProtocolProfileBehaviors(
            GlobalState globalState
          , ExecutionOptions executionOptions
          , SqlExecutionStep step)
        {
            Prepare(globalState, executionOptions, step);

            foreach(KeyValuePair<string, (PostmanCollection postmanCollection, string relativePath, string scope)> apiSpecificationInformation in apiSpecifications)
            {
                String collectionKey = apiSpecificationInformation.Key;

                PostmanCollection postmanCollection = apiSpecificationInformation.Value.postmanCollection;

                // The null-conditional check covers two cases at once: a missing collection and a
                // collection with no protocolProfileBehavior.
                if (postmanCollection?.ProtocolProfileBehavior == null)
                {
                    continue;
                }

                foreach((string fieldName, object value) in postmanCollection.ProtocolProfileBehavior.AdditionalProperties)
                {
                    yield return new SparseArray
                    {
                        fieldName,
                        value?.ToString()

                      , collectionKey
                    }; // SparseArray
                }
            }
        }

        /// <summary>
        /// Yields one row per auth attribute of each item's request: group path, item name, auth
        /// type, attribute key, attribute value text and collection key. An item whose auth yields
        /// several typed lists produces rows for each list in turn.
        /// </summary>
        private IEnumerable<ISparseArray> GetAuths(
            GlobalState globalState
          , ExecutionOptions executionOptions
          , SqlExecutionStep step)
        {
            Prepare(globalState, executionOptions, step);

            foreach(KeyValuePair<string, (PostmanCollection postmanCollection, string relativePath, string scope)> apiSpecificationInformation in apiSpecifications)
            {
                String collectionKey = apiSpecificationInformation.Key;

                PostmanCollection postmanCollection = apiSpecificationInformation.Value.postmanCollection;

                if (postmanCollection == null)
                {
                    continue;
                }

                foreach((string groupPath, Item item) in GetItemsWithGroupPath(globalState, executionOptions, postmanCollection.ItemsAndGroups, null))
                {
                    // Items without a request or without auth are skipped, so item.Request.Auth is
                    // known to be non-null in the call below.
                    if (item.Request?.Auth is null)
                    {
                        continue;
                    }

                    // The helper pairs each auth type name with its attribute list. A pair whose
                    // list is null is skipped by the next check rather than producing an empty
                    // row.
                    IEnumerable<ValueTuple<string, AuthAttributeList>> authAttributeLists = PostmanProvider.GetAuthAttributeLists(globalState, executionOptions, item.Request.Auth);

                    foreach((string type, AuthAttributeList authAttributeList) in authAttributeLists)
                    {
                        if (authAttributeList != null)
                        {
                            foreach (AuthAttribute authAttribute in authAttributeList)
                            {
                                yield return new SparseArray
                                {
                                    groupPath
                                  , item.Name

                                  , type
                                  , authAttribute.Key
                                  , authAttribute.Value?.ToString()

                                  , collectionKey
                                }; // SparseArray
                            }
                        }
                    } // foreach
                } // foreach
            }
        }


        /// <summary>
        /// Yields one four-cell row per certificate match string: group path, item name, the match
        /// and collection key. An item with three matches gives three rows.
        /// </summary>
        private IEnumerable<ISparseArray> GetCertificateMatches(
            GlobalState globalState
          , ExecutionOptions executionOptions
          , SqlExecutionStep step)
        {
            Prepare(globalState, executionOptions, step);

            foreach(KeyValuePair<string, (PostmanCollection postmanCollection, string relativePath, string scope)> apiSpecificationInformation in apiSpecifications)
            {
                String collectionKey = apiSpecificationInformation.Key;

                PostmanCollection postmanCollection = apiSpecificationInformation.Value.postmanCollection;

                if (postmanCollection == null)
                {
                    continue;
                }

                foreach((string groupPath, Item item) in GetItemsWithGroupPath(globalState, executionOptions, postmanCollection.ItemsAndGroups, null))
                {
                    // A null here means the request, its certificate or the matches array is
                    // absent; in each of these cases the item produces no rows.
                    string[] matches = item.Request?.Certificate?.Matches;

                    if (matches == null)
                    {
                        continue;
                    }

                    // Request and Certificate cannot be null at this point, because matches was
                    // non-null.
                    foreach (string match in item.Request.Certificate.Matches)
                    {
                         yield return new SparseArray
                         {
                             groupPath
                           , item.Name

                           , match

                           , collectionKey
                         }; // SparseArray
                    }
                }
            }
        }

        /// <summary>
        /// Yields one row per request header: group path, item name, header type, key, value text
        /// and collection key.
        /// </summary>
        private IEnumerable<ISparseArray> GetHeaders(
            GlobalState globalState
          , ExecutionOptions executionOptions
          , SqlExecutionStep step)
        {
            Prepare(globalState, executionOptions, step);

            foreach(KeyValuePair<string, (PostmanCollection postmanCollection, string relativePath, string scope)> apiSpecificationInformation in apiSpecifications)
            {
                String collectionKey = apiSpecificationInformation.Key;

                PostmanCollection postmanCollection = apiSpecificationInformation.Value.postmanCollection;

                if (postmanCollection == null)
                {
                    continue;
                }

                foreach((string groupPath, Item item) in GetItemsWithGroupPath(globalState, executionOptions, postmanCollection.ItemsAndGroups, null))
                {
                    // The empty-collection fallback covers an item with no request or no header
                    // list, so such items simply produce no rows.
                    foreach (Header header in item.Request?.Header ?? [])
                    {
                        yield return new SparseArray
                         {
                             groupPath
                           , item.Name

                           , header.Type

                           , header.Key
                           , header.Value?.ToString()

                           , collectionKey
                         };
                    }
                }
            }
        }
    }
}
