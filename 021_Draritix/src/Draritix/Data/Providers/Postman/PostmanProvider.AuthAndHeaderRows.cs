/*
 * Turns loaded Postman collections into flat rows for three tables: request auth attributes,
 * certificate match patterns and request headers. Each row method first calls LoadCollections,
 * then walks collectionCache and, through GetItemPaths, every item in each collection along with
 * its parent path. All three share the same pattern: they skip entries that lack the needed data,
 * build one pooled SparseArray per value with the cache key as the last column, and check for
 * cancellation after each row.
 */
using Microsoft.OData.Edm;
using System.Text.Json;
using System.Text.Encodings.Web;
using System.Text.Json.Serialization;
using System.Collections;
using Newtonsoft.Json;
using System.IO.Compression;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Http;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;


#pragma warning disable S6580
// ReSharper disable CommentTypo
// ReSharper disable CheckNamespace
// ReSharper disable StringLiteralTypo
// ReSharper disable IdentifierTypo
// ReSharper disable StringLiteralTypo


namespace Draritix.Data.Providers.Postman;

public partial class PostmanProvider : HttpBasedProvider    // https://learning.postman.com/docs/getting-started/importing-and-exporting/exporting-data/
{
  /// <summary>
  /// Yields one row per auth attribute of each request, with columns: parent, item name, auth type,
  /// attribute key, attribute value as text, and collection name.
  /// </summary>
  private IEnumerable<ISparseArray> AuthAttributeRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFieldCollection, QueryObject queryObject, ParameterList parameters)
  { 
    // Runs before collectionCache is read, so the loops see whatever this call loaded for the
    // current step.
    LoadCollections(owner, executionOptions, sqlExecutionStep);

    SparseArrayPool pool = executionOptions.GetSparseArrayObjectPool();
    long rowNumber = 0;

    // The cache key becomes the final column of every row, which tells rows from different
    // collections apart.
    foreach(var keyValue in collectionCache)
    {
      var name  = keyValue.Key;
      var c = keyValue.Value.collection;

      // A cache entry with no parsed collection produces no rows rather than failing.
      if (c is null)
        continue;
      
      // Passing null as the starting parent makes top-level items the root of the path.
      foreach(var pair in GetItemPaths(owner, executionOptions, c.ItemsAndGroups, null)) 
      {
        var parent = pair.Item1;
        var item = pair.Item2;

        // Items without a request, or requests without auth, are skipped.
        if (item.Request is not {} re || re.Auth is not {} au)
        {
          continue;
        }

        // Each entry pairs an auth type with its attribute list; a null list is skipped below.
        foreach(var pair2 in PostmanProvider.GetAuthAttributeEntries(owner, executionOptions, re.Auth))
        {
          var type = pair2.Item1;
          var nvl = pair2.Item2;

          if (nvl is null)
            continue;

          foreach(var av in nvl)
          {
            yield return
              SparseArray.CreateWithPooling(
                owner,
                executionOptions,
                pool,
                [
                  parent,
                  item.Name,
                  type,
                  av.Key,
                  av.Value?.ToString(),
                  name
                ]
              );

            // The counter runs across all collections. Because this call comes after the yield, it
            // runs only when the caller asks for the next row.
            CheckCancellationOnRowsRead(
              owner,
              executionOptions,
              ++rowNumber
            );
          }
        }
      }
    }
  }

  /// <summary>
  /// Yields one row per certificate match pattern, with columns: parent, item name, match, and
  /// collection name.
  /// </summary>
  private IEnumerable<ISparseArray> CertificateMatchRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFieldCollection, QueryObject queryObject, ParameterList parameters)
  { 
    LoadCollections(owner, executionOptions, sqlExecutionStep);

    SparseArrayPool pool = executionOptions.GetSparseArrayObjectPool();
    long rowNumber = 0;

    foreach(var keyValue in collectionCache)
    {
      var name  = keyValue.Key;
      var c = keyValue.Value.collection;

      if (c is null)
        continue;
      
      foreach(var pair in GetItemPaths(owner, executionOptions, c.ItemsAndGroups, null)) 
      {
        var parent = pair.Item1;
        var item = pair.Item2;

        // This property pattern skips the item if the request, its certificate or the
        // certificate's match list is null.
        if (item.Request is not { Certificate.Matches: {} matches})
        {
          continue;
        }

        foreach(var match in matches)
        {
          yield return
            SparseArray.CreateWithPooling(
              owner,
              executionOptions,
              pool,
              [
                parent,
                item.Name,
                match,
                name
              ]
            );

          CheckCancellationOnRowsRead(
            owner,
            executionOptions,
            ++rowNumber
          );
        }
      }
    }
  }

  /// <summary>
  /// Yields one row per request header, including the description parts and the disabled flag, with
  /// the collection name last.
  /// </summary>
  private IEnumerable<ISparseArray> HeaderRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFieldCollection, QueryObject queryObject, ParameterList parameters)
  { 
    LoadCollections(owner, executionOptions, sqlExecutionStep);

    SparseArrayPool pool = executionOptions.GetSparseArrayObjectPool();
    long rowNumber = 0;

    foreach(var keyValue in collectionCache)
    {
      var name  = keyValue.Key;
      var c = keyValue.Value.collection;

      if (c is null)
        continue;
      
      foreach(var pair in GetItemPaths(owner, executionOptions, c.ItemsAndGroups, null)) 
      {
        var parent = pair.Item1;
        var item = pair.Item2;

        // Items whose request or header list is null add no rows.
        if (item.Request is not { Headers: {} headers})
        {
          continue;
        }

        foreach(var header in headers)
        {
          yield return
            SparseArray.CreateWithPooling(
              owner,
              executionOptions,
              pool,
              [
                parent,
                item.Name,
                header.Key,
                header.Value,
                header.Description?.Content,
                header.Description?.Version,
                header.Description?.Type,
                header.Disabled,
                name
              ]
            );

          CheckCancellationOnRowsRead(
            owner,
            executionOptions,
            ++rowNumber
          );
        }
      }
    }
  }
}
