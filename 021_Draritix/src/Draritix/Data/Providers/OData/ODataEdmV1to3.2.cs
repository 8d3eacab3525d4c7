/*
 * Maps the type of an OData v1 to v3 EDM property to a .NET type name and a database type name,
 * and reports whether the property is nullable. The .NET name starts as the EDM full name, and the
 * database type is derived from the resolved .NET type. Names outside the "Edm." namespace and
 * failed lookups leave the database type null. Three static fields hold metadata text, a model and
 * its errors for the class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;
using Draritix.Basics.Collections;
using Draritix.Basics.Exceptions;
using Draritix.Basics.Extensions;
using Draritix.Xml.Extensions;
using Microsoft.Data.Edm;
using Microsoft.Data.Edm.Library;
using Microsoft.Data.Edm.Validation;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Provides the complete interface for OData feeds.
    ///
    /// Is nearly identical with that for v4.
    /// </summary>
    public static class ODataEdmV1to3
    {
        private static String _metadata;
        private static IEdmModel _edm;
        private static IEnumerable<EdmError> _errors;

        /// <summary>
        /// Converts an EDM type reference into a .NET and an Draritix database type (through interpretation of the .NET type).
        /// </summary>
        private static void MapEdmTypeReferenceToDotnetAndDatabaseDataType(
            GlobalState globalState, 
            ExecutionOptions executionOptions,
            String objectName,
            String columnName,
            IEdmTypeReference edmTypeReference, 
            out String dotnetDataType, out String databaseDataType, 
            out Boolean nullable)
        {
            // Starts from the full EDM name, e.g. "Edm.Int32"; the branches below either rewrite
            // it or keep it as it is.
            dotnetDataType = edmTypeReference.FullName();

            if (String.IsNullOrEmpty(dotnetDataType))
            {
                DraritixTrace.WriteLine(globalState, executionOptions, $"The .NET data type for '{edmTypeReference.FullName()}' of the column '{columnName}' in object '{objectName}' can not be determined.", "itgenoev020");

                databaseDataType = null;
            }
            else if (!dotnetDataType.StartsWith("Edm."))
            {
                // E.g. System.Type
                databaseDataType = null;
            }
            else
            {
                // Binary goes straight to byte[] instead of through the name lookup below.
                if (dotnetDataType == "Edm.Binary")
                { dotnetDataType = "byte[]"; }
                else
                {
                    // Strips the prefix, so "Edm.String" is looked up as "String".
                    dotnetDataType = DotnetDataType.GetDataType(globalState, executionOptions, dotnetDataType.Substring("Edm.".Length));
                }

                try
                {
                    // A failure in either lookup is caught, so one unknown column is traced rather
                    // than ending the mapping, and its database type stays null.
                    databaseDataType = DatabaseDataType.GetDatabaseDataType(globalState, executionOptions, TypeUtility.GetType(globalState, executionOptions, dotnetDataType));
                }
                catch (Exception)
                {
                    DraritixTrace.WriteLine(globalState, executionOptions, $"Can't find data type for field '{objectName}.{columnName}' with .NET data type '{dotnetDataType}'.", "itgenoev021");
                    databaseDataType = null;
                }
            }

            // Nullability comes from the EDM reference in every branch, even when no type was
            // found.
            nullable = edmTypeReference.IsNullable;
        }
    }
}
