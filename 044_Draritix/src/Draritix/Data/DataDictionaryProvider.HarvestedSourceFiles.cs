/*
 * Builds one 16-column row per data source returned by GetDataSources, describing it for a catalog
 * of harvested source files. Each row combines the type's identity and assembly, its schema and
 * table options, the title and description from the JSON document's "info" object, and the JSON
 * itself with a rendered Markdown version. Rows are produced lazily, so parsing and rendering
 * happen only as the caller enumerates.
 */
using Draritix.Basics;

using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;



namespace Draritix.Data
{
    /// <summary>
    /// Provides a central data dictionary across all providers.
    /// </summary>
    public partial class DataDictionaryProvider
        : GenericServiceDataProvider
    {
        public IEnumerable<ISparseArray> GetHarvestedSourceFiles(
            GlobalState owner
          , ExecutionOptions executionOptions
          , SparseArrayPool sparseArrayPool
        )
        {
            // Pre-incremented below, so row numbers start at 1 and follow enumeration order.
            var ix = 0;

            foreach (var (type, options, json) in GetDataSources())
            {
                var fileName = NdjsonOpenApiGenerator.GetFileName(type, null);
                var markdownFileName = type.Name + ".md";

                // Disposed each iteration; GetProperty throws if the root lacks "info".
                using var document = JsonDocument.Parse(json);
                var info = document.RootElement.GetProperty("info");

                // Title falls back to options.Title; label prefers plural, then singular, then
                // title; a missing description yields null.
                yield return SparseArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    16,
                    sparseArrayPool,
                    [
                        BoxedValues.Of(++ix),
                        type.FullName,
                        type.Assembly.GetName().Name,
                        type.Assembly.GetName().Version?.ToString(),
                        NdjsonOpenApiGenerator.GetVersionText(type),
                        options.SchemaName,
                        options.TableName,
                        info.TryGetProperty("title", out var title) ? title.GetString() : options.Title,
                        options.LabelPlural ?? options.LabelSingular ?? options.Title,
                        info.TryGetProperty("description", out var description) ? description.GetString() : null,
                        options.FileNameMask,
                        options.ConnectionStringExample,
                        fileName,
                        json,
                        markdownFileName,
                        NdjsonOpenApiMarkdownRenderer.Render(json, fileName)
                    ]
                );
            }
        }
    }
}
