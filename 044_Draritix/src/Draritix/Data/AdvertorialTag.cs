namespace Draritix.Data
{
	/// <summary>
	/// All tags to group advertorials by.
	/// </summary>
	public enum AdvertorialTag	: int
	{
		/// <summary>
		/// Product 'Draritix Query Tool'.
		/// </summary>
		ProductDraritixQueryTool,

		/// <summary>
		/// Product 'Draritix SQL Editor'.
		/// </summary>
		ProductDraritixOnlineSqlEditor,

		/// <summary>
		/// Product 'Draritix Control for Excel'.
		/// </summary>
		ProductDraritixControlForExcel,

		/// <summary>
		/// Product 'Draritix Composition for Word'.
		/// </summary>
		ProductDraritixCompositionForWord,

		/// <summary>
		/// Product 'Draritix Composition for PowerPoint'.
		/// </summary>
		ProductDraritixCompositionForPowerPoint,

		/// <summary>
		/// Product 'Draritix Bridge'.
		/// </summary>
		ProductDraritixBridge,

		/// <summary>
		/// Product 'Draritix Dotnet Optimizer'.
		/// </summary>
		ProductDraritixDotnetOptimizer,

		/// <summary>
		/// Product 'Draritix Web Service'.
		/// </summary>
		ProductDraritixWebService,

		/// <summary>
		/// Product 'Draritix Proxy'.
		/// </summary>
		ProductDraritixProxy,

		/// <summary>
		/// Product 'Draritix Producer'.
		/// </summary>
		ProductDraritixProducer,

		/// <summary>
		/// Product 'Draritix Producer Web'.
		/// </summary>
		ProductDraritixProducerWeb,

		/// <summary>
		/// Product 'Draritix Studio'.
		/// </summary>
		ProductDraritixStudio,

		/// <summary>
		/// Product 'Draritix Organize'.
		/// </summary>
		ProductDraritixOrganize,

		/// <summary>
		/// Product 'Draritix Vision'.
		/// </summary>
		ProductDraritixVision,

		/// <summary>
		/// Product 'Draritix Business'.
		/// </summary>
		ProductDraritixBusiness,

		/// <summary>
		/// Data provider 'Any'.
		/// </summary>
		ProviderAny,

		/// <summary>
		/// Data provider 'Exact Online XML'.
		/// </summary>
		ProviderExactOnlineXml,

		/// <summary>
		/// Data provider 'Exact Online REST'.
		/// </summary>
		ProviderExactOnlineRest,

		/// <summary>
		/// Data provider 'IBM DB/2'.
		/// </summary>
		ProviderIbmDb2,

		/// <summary>
		/// Data provider 'LDAP'.
		/// </summary>
		ProviderLdap,

		/// <summary>
		/// Data provider 'Excel'.
		/// </summary>
		ProviderExcel,

		/// <summary>
		/// Data provider 'Logging'.
		/// </summary>
		ProviderLogging,

		/// <summary>
		/// Data provider 'Mapping'.
		/// </summary>
		ProviderMapping,

		/// <summary>
		/// Data provider 'MySQL'.
		/// </summary>
		ProviderMySql,

		/// <summary>
		/// Data provider 'XML'.
		/// </summary>
		ProviderXml,

		/// <summary>
		/// Data provider 'OData'.
		/// </summary>
		ProviderOdata,

		/// <summary>
		/// Data provider 'ODBC'.
		/// </summary>
		ProviderOdbc,

		/// <summary>
		/// Data provider 'Oracle Legacy'.
		/// </summary>
		ProviderOracleLegacy,

		/// <summary>
		/// Data provider 'Oracle Managed'.
		/// </summary>
		ProviderOracleManaged,

		/// <summary>
		/// Data provider 'Operating System'.
		/// </summary>
		ProviderOs,

		/// <summary>
		/// Data provider 'PostgreSQL'.
		/// </summary>
		ProviderPostgreSql,

		/// <summary>
		/// Data provider 'SQL Server'.
		/// </summary>
		ProviderSqlServer,

		/// <summary>
		/// Data provider 'TeamViewer'.
		/// </summary>
		ProviderTeamViewer,

		/// <summary>
		/// Data provider 'Teradata'.
		/// </summary>
		ProviderTeradata,

		/// <summary>
		/// Data provider 'TwinField'.
		/// </summary>
		ProviderTwinField,
	}
}
