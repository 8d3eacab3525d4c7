// The row factories of 030's OS provider (FetchContext: the fetch's context, which turns a file name, a logged file
// action, a split line or a directory into a row; FileLineReader: a text file's row, read when the rows are enumerated),
// which its fetch creates and no file holds: written from their callers, as the core's OS provider (032) builds the
// same rows inline.
using System.Collections.Generic;
using System.IO;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers.Os;

namespace Draritix.Data.Windows.Providers.Os
{
    internal sealed class FetchContext
    {
        internal GlobalState owner;
        internal ExecutionOptions executionOptions;
        internal ParameterList parameters;
        internal SparseArrayPool sparseArrayPool;

        /// <summary>
        /// A row of one text (a file or directory path).
        /// </summary>
        internal ISparseArray CreateStringRow(string value) => SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, new object[] { value });

        /// <summary>
        /// A row of one value.
        /// </summary>
        internal ISparseArray CreateValueRow(string value) => CreateStringRow(value);

        /// <summary>
        /// A row of the values of a split line, one column each.
        /// </summary>
        internal ISparseArray CreateListRow(IEnumerable<string> values) => SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, values);

        /// <summary>
        /// A row of a logged file action, in the order of the file actions table's columns.
        /// </summary>
        internal ISparseArray CreateFileActionRow(OsFileAction fileAction) => SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, new object[]
        {
            fileAction.Action, fileAction.SourceFilePath, fileAction.TargetFilePath, fileAction.StartUtc, (int?)fileAction.DurationMs,
            fileAction.HasException, fileAction.ExceptionCode, fileAction.ExceptionMessage
        });
    }

    internal sealed class FileLineReader
    {
        internal FetchContext Factory;
        internal string filePath;
        internal Encoding encoding;

        /// <summary>
        /// The file's row: its path and its text.
        /// </summary>
        internal IEnumerable<ISparseArray> EnumerateFileLines(int index)
        {
            yield return SparseArray.CreateWithPooling(Factory.owner, Factory.executionOptions, Factory.sparseArrayPool, new object[] { filePath, File.ReadAllText(filePath, encoding) });
        }
    }
}
