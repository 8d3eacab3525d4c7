using System;
using System.Diagnostics.CodeAnalysis;
using Draritix.Basics.Exceptions;
using Draritix.Data.Diagnostics;
using Microsoft.Data.Edm;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Information on an EDM entity.
    /// </summary>
    public partial class EdmEntityInformation
    {
        /// <summary>
        /// These backing fields hold the values that the constructor sets through the matching
        /// properties.
        /// </summary>
        private string _name;
        private string _url;
        private string _primaryKey;
        private string _objectType;
        private string _documentation;
        private string _technicalDocumentation;
        private DatabaseColumnDefinitionCollection _fields;
        private TableFunctionParameterList _parameters;
        /// <summary>
        /// These flags record which operations the service allows on this table.
        /// </summary>
        private bool _canFilter;
        private bool _canInsert;
        private bool _canUpdate;
        private bool _canDelete;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parameters">Possible, but not always necessary parameters required to obtain a dataset. Unfortunately an EDM does not contain descriptions of the parameters, only just the names and general data types.</param>
        public EdmEntityInformation(String name, String url,
            String primaryKey, String objectType,
            DatabaseColumnDefinitionCollection fields, 
            TableFunctionParameterList parameters, 
            String documentation, String technicalDocumentation,
            Boolean canFilter, Boolean canInsert, Boolean canUpdate, Boolean canDelete)
        {
            // Values are assigned through the properties rather than the fields, so any logic in
            // their setters also runs here. No argument is checked, so null values are stored as
            // given.
            CanDelete = canDelete;
            CanFilter = canFilter;
            CanInsert = canInsert;
            CanUpdate = canUpdate;
            Documentation = documentation;
            Fields = fields;
            Name = name;
            ObjectType = objectType;
            Parameters = parameters;
            PrimaryKey = primaryKey;
            TechnicalDocumentation = technicalDocumentation;
            Url = url;
        }
    }
}
