parser grammar DraritixSQL;

options { tokenVocab=DraritixSQLTokens; }

@members {
    /// <summary>
    /// Cancels a parse in progress; checked each time a rule is entered.
    /// </summary>
    public System.Threading.CancellationToken CancellationToken { get; set; }

    public override void EnterRule(ParserRuleContext localctx, int state, int ruleIndex)
    {
        CancellationToken.ThrowIfCancellationRequested();
        base.EnterRule(localctx, state, ruleIndex);
    }
}

sqlBatch
    : sqlOrPSqlStatement* EOF
    ;

sqlOrPSqlStatement
    : sqlStatement SEMICOLON?
    | pSqlStatement
    | pSqlBlockNoBatchSeparator
    ;

sqlEmptyStatement
    : SEMICOLON
    ;

sqlStatement
    : selectStatement
    | insertStatement
    | updateStatement
    | deleteStatement
    | ddlStatement
    | setStatement
    | useStatement
    | transactionStatement
    | executeFileStatement
    | synchronizeStatement
    | createOrReplaceViewStatement
    | dropViewStatement
    | explainStatement
    | describeStatement
    | sqlEmptyStatement
    ;

explainStatement
    : EXPLAIN ANALYZE? selectStatement
    ;

describeStatement
    : (DESCRIBE | DESC) (tableOrFunctionSpecWithRotator | parenthesisOpen selectStatement parenthesisClose)
    ;

//
// Queries.
//
selectStatement
    : uniqueSelectStatement setOperatorSelectStatement* orderBy? limitClause? forClause?
    ;

setOperatorSelectStatement
    : ( UNION (ALL | distinct ON parenthesisOpen distinctOnColumns=columnNoAliasList parenthesisClose)?
      | EXCEPT
      | INTERSECT
      | MINUS_C
      )
      uniqueSelectStatement
    ;

uniqueSelectStatement
    : select executionHints? distinct? topClause? selectList
      (into intoVariableList=pSqlVariableList)?
      (FROM dataSource pivotClause? joinStatements?)?
      whereClause?
      groupBy?
      havingClause?
    ;

dataSource
    : ( xmlTableSpec
      | jsonTableSpec
      | ndjsonTableSpec
      | csvTableSpec
      | excelTableSpec
      | htmlTableSpec
      | internetTableSpec
      | stringSplitSpec
      | ngramTableSpec
      | pipelinedTableFunctionSpec
      | tableOrFunctionSpecWithRotator
      | embeddedSelect
      | joinedTableInParentheses
      )
      aliased?
    | valuesTableSpec (aliased valuesColumnAliases?)?
    ;

joinedTableInParentheses
    : parenthesisOpen dataSource joinStatements parenthesisClose
    ;

valuesTableSpec
    : parenthesisOpen values_ valuesTableRow (COMMA valuesTableRow)* parenthesisClose
    ;

valuesTableRow
    : parenthesisOpen expression (COMMA expression)* parenthesisClose
    ;

valuesColumnAliases
    : parenthesisOpen identifier (COMMA identifier)* parenthesisClose
    ;

select
    : SELECT
    ;

executionHints
    : HINT_START
      ( httpDiskCache
      | httpMemoryCache
      | materializeResultSet
      | ods
      | resultSetName
      | resultSetOmitWhenEmpty
      | resultSetSerialization
      | joinSet
      | noJoinSet
      | joinParallelization
      | lowCost
      )*
      HINT_END
    ;

httpDiskCache
    : HTTP_DISK_CACHE parenthesisOpen booleanConstant (COMMA booleanConstant)? (COMMA numericConstant)? parenthesisClose
    ;

httpMemoryCache
    : HTTP_MEMORY_CACHE parenthesisOpen booleanConstant (COMMA booleanConstant)? (COMMA numericConstant)? parenthesisClose
    ;

materializeResultSet
    : MATERIALIZE_RESULT_SET
    ;

ods
    : ODS parenthesisOpen (booleanConstant | intervalConstant) (COMMA (booleanConstant | intervalConstant))? parenthesisClose
    ;

resultSetName
    : RESULT_SET_NAME parenthesisOpen stringConstant parenthesisClose
    ;

resultSetOmitWhenEmpty
    : RESULT_SET_OMIT_WHEN_EMPTY
    ;

resultSetSerialization
    : RESULT_SET_SERIALIZATION parenthesisOpen stringConstant parenthesisClose
    ;

joinSet
    : JOIN_SET parenthesisOpen identifier (DOT identifier)? (COMMA booleanConstant)? (COMMA numericConstant)? parenthesisClose
    ;

noJoinSet
    : NO_JOIN_SET parenthesisOpen identifier (DOT identifier)? parenthesisClose
    ;

joinParallelization
    : JOIN_PARALLELIZATION parenthesisOpen identifier (COMMA booleanConstant)? (COMMA numericConstant)? parenthesisClose
    ;

lowCost
    : LOW_COST
    ;

distinct
    : DISTINCT
    ;

topClause
    : TOP numberOfRows=numericConstant
    ;

limitClause
    : LIMIT numberOfRows=numericConstant
    ;

forClause
    : FOR (forCsvClause | forExcelClause | forJsonClause | forXmlClause)
    ;

forCsvClause
    : CSV
      ( includeHeaders=INCLUDE HEADERS
      | excludeHeaders=EXCLUDE HEADERS
      | includeTechnicalHeaders=INCLUDE TECHNICAL HEADERS
      | repeatHeaders=REPEAT HEADERS
      | COLUMN DELIMITER columnDelimiter=stringConstant
      | ROW DELIMITER rowDelimiter=stringConstant
      | QUOTING CHARACTER quotingCharacter=stringConstant
      | ESCAPE CHARACTER escapedQuotingCharacter=stringConstant
      | ROWS PER LINE rowsPerLine=numericConstant
      )*
    ;

forExcelClause
    : EXCEL
      ( includeHeaders=INCLUDE HEADERS
      | excludeHeaders=EXCLUDE HEADERS
      | includeTechnicalHeaders=INCLUDE TECHNICAL HEADERS
      )*
    ;

forJsonClause
    : JSON (AUTO | PATH)
      ( COMMA
        ( ROOT (parenthesisOpen rootName=stringConstant parenthesisClose)?
        | INCLUDE_NULL_VALUES
        | WITHOUT_ARRAY_WRAPPER
        | ROWS PER LINE rowsPerLine=numericConstant
        )
      )*
    ;

forXmlClause
    : XML
      ( RAW (parenthesisOpen elementName=stringConstant parenthesisClose)?
      | AUTO
      | EXPLICIT
      | PATH (parenthesisOpen elementName=stringConstant parenthesisClose)?
      )
      forXmlClauseCommonDirectives?
      ( COMMA
        ( XMLDATA
        | XMLSCHEMA (parenthesisOpen targetNameSpaceURI=stringConstant parenthesisClose)?
        | ELEMENTS (XSINIL | ABSENT)?
        )
      )*
    ;

forXmlClauseCommonDirectives
    : ( COMMA
        ( BINARY BASE64
        | TYPE
        | ROOT (parenthesisOpen rootName=stringConstant parenthesisClose)?
        )
      )+
    ;

embeddedSelect
    : parenthesisOpen selectStatement parenthesisClose
    ;

pipelinedTableFunctionSpec
    : TABLE parenthesisOpen pSqlPackageProcedureStatementNS parenthesisClose
    ;

tableSpec
    : fullTableIdentifier distributedAliasDirective?
    ;

tableSpecWithRotator
    : fullTableIdentifier distributedAliasOrRotatorDirective?
    ;

tableOrFunctionSpecWithRotator
    : fullTableIdentifier distributedAliasOrRotatorDirective? tableFunctionSpec?
    ;

tableFunctionSpec
    : parenthesisOpen numberedOrNamedExpressionList? parenthesisClose
    ;

numberedOrNamedExpressionList
    : expressionList (COMMA namedExpressionList)?
    | namedExpressionList
    ;

expressionList
    : expression (COMMA expression)*
    ;

namedExpressionList
    : namedExpression (COMMA namedExpression)*
    ;

namedExpression
    : identifier ARROW expression
    ;

distributedAliasOrRotatorDirective
    : AT (dataContainerAlias | rotatorDirective)
    ;

rotatorDirective
    : parenthesisOpen dataContainerAlias (COMMA dataContainerAlias)* parenthesisClose
    ;

distributedAliasDirective
    : AT dataContainerAlias
    ;

dataContainerAlias
    : identifier
    ;

passingSourceOrPathExpression
    : FILE? contents=expression
    ;

xmlTableSpec
    : XMLTABLE parenthesisOpen expression (xmlTablePassing | xmlTableLiteral) xmlTableColumns parenthesisClose
    ;

xmlTablePassing
    : PASSING passingSourceOrPathExpression
    ;

xmlTableLiteral
    : LITERAL stringLiteral
    ;

xmlTableColumns
    : COLUMNS xmlTableColumnSpec (COMMA xmlTableColumnSpec)*
    ;

xmlTableColumnSpec
    : identifier sqlDataTypeExtended (PATH stringConstant)?
    ;

jsonTableSpec
    : JSONTABLE parenthesisOpen expression (jsonTablePassing | jsonTableLiteral) jsonTableColumns parenthesisClose
    ;

ndjsonTableSpec
    : NDJSONTABLE parenthesisOpen expression (jsonTablePassing | jsonTableLiteral) jsonTableColumns parenthesisClose
    ;

jsonTablePassing
    : PASSING passingSourceOrPathExpression
    ;

jsonTableLiteral
    : LITERAL stringLiteral
    ;

jsonTableColumns
    : COLUMNS jsonTableColumnSpec (COMMA jsonTableColumnSpec)*
    ;

jsonTableColumnSpec
    : identifier sqlDataTypeExtended (PATH stringConstant)?
    ;

csvTableSpec
    : CSVTABLE parenthesisOpen csvTableOptions? (csvTablePassing | csvTableLiteral) csvTableColumns parenthesisClose
    ;

csvTableOptions
    : ( ROW DELIMITER stringConstant
      | COLUMN DELIMITER stringConstant
      | QUOTING CHARACTER stringConstant
      | ESCAPE CHARACTER stringConstant
      | SKIP_ numericConstant
      | ALLOW EMPTY_
      | INCLUDE HEADERS
      )+
    ;

csvTableLiteral
    : LITERAL stringLiteral
    ;

csvTablePassing
    : PASSING passingSourceOrPathExpression
    ;

csvTableColumns
    : COLUMNS csvTableColumnSpec (COMMA csvTableColumnSpec)*
    ;

csvTableColumnSpec
    : identifier sqlDataTypeExtended (POSITION numericConstant)?
    ;

excelTableSpec
    : EXCELTABLE parenthesisOpen excelDataRectangle excelTablePassing excelTableOptions? excelTableColumns parenthesisClose
    ;

excelDataRectangle
    : stringConstant
    ;

excelTablePassing
    : PASSING passingSourceOrPathExpression
    ;

excelTableOptions
    : ( FIRST ROW CONTAINS COLUMN HEADERS
      | SKIP_ EMPTY_ ROWS
      )+
    ;

excelTableColumns
    : COLUMNS excelTableColumnSpec (COMMA excelTableColumnSpec)*
    ;

excelTableColumnSpec
    : identifier sqlDataTypeExtended (POSITION numericConstant)?
    ;

htmlTableSpec
    : HTMLTABLE parenthesisOpen expression (htmlTablePassing | htmlTableLiteral) htmlTableColumns parenthesisClose
    ;

htmlTableLiteral
    : LITERAL stringLiteral
    ;

htmlTablePassing
    : PASSING passingSourceOrPathExpression
    ;

htmlTableExpression
    : stringConstant
    ;

htmlTableColumns
    : COLUMNS htmlTableColumnSpec (COMMA htmlTableColumnSpec)*
    ;

htmlTableColumnSpec
    : identifier sqlDataTypeExtended (PATH htmlTableExpression)?
    ;

stringSplitSpec
    : STRING_SPLIT parenthesisOpen data=expression COMMA separator=expression parenthesisClose
    ;

ngramTableSpec
    : NGRAM parenthesisOpen data=expression COMMA size=expression parenthesisClose
    ;

internetTableSpec
    : INTERNETTABLE parenthesisOpen startAtExpression sitemapExpression? excludeExpression? internetTableOptions? parenthesisClose
    ;

startAtExpression
    : (START AT_C)? expression
    ;

sitemapExpression
    : SITEMAP expression
    ;

excludeExpression
    : EXCLUDE expression
    ;

internetTableOptions
    : ( MAXIMUM DEPTH numericConstant
      | MAXIMUM URLS numericConstant
      | PARALLEL numericConstant
      )+
    ;

sqlDataTypeExtended
    : sqlDataType
      ( parenthesisOpen dataLength=numericConstant (BYTE | CHAR)? parenthesisClose
      | parenthesisOpen precision=numericConstant COMMA scale=numericConstant parenthesisClose
      )?
      (NOT? NULL)?
      labeled?
    ;

sqlDataType
    : BFILE
    | BIGINT
    | BIGSERIAL
    | BINARY
    | BINARY_DOUBLE
    | BINARY_FLOAT
    | BIT
    | BLOB
    | BOOL
    | BOOLEAN
    | BPCHAR
    | BYTE
    | BYTEA
    | CHAR VARYING?
    | CHARACTER VARYING?
    | CLOB
    | DATE
    | DATETIME
    | DATETIME2
    | DATETIMEOFFSET
    | DEC
    | DECIMAL
    | DOUBLE PRECISION?
    | FLOAT
    | GUID
    | INT
    | INTEGER
    | INTERVAL
    | IUID
    | LONG
    | NCHAR
    | NCLOB
    | NUMBER
    | NUMERIC
    | NVARCHAR
    | NVARCHAR2
    | RAW
    | REAL
    | SMALLINT
    | STRING
    | TEXT
    | TIME
    | TIMESTAMP
    | TINYINT
    | UNIQUEIDENTIFIER
    | UUID
    | VARBINARY
    | VARCHAR
    | VARCHAR2
    | XMLTYPE
    ;

groupBy
    : GROUP BY columnList
    ;

havingClause
    : HAVING expression
    ;

orderBy
    : ORDER BY sortedColumnList
    ;

pivotClause
    : PIVOT parenthesisOpen aggregation=aggregateFunction FOR pivotSourceColumn=columnNoAlias in_ parenthesisOpen pivotColumns=columnNoAliasList parenthesisClose parenthesisClose aliased?
    ;

sortDirection
    : asc
    | desc
    ;

columnList
    : column (COMMA column)*
    ;

sortedColumnList
    : sortedColumn (COMMA sortedColumn)*
    ;

sortedColumn
    : sortExpression=expression sortDirection? (NULLS (first | last))?
    ;

column
    : (tableAlias=identifier DOT)? columnName=identifier
    ;

columnNoAliasList
    : columnNoAlias (COMMA columnNoAlias)*
    ;

columnNoAlias
    : identifier
    ;

whereClause
    : WHERE expression
    ;

joinStatements
    : joinStatement+
    ;

joinStatement
    : joinCategory? join dataSource pivotClause? joinConditions?
    | COMMA dataSource pivotClause?
    ;

joinCategory
    : inner
    | cross
    | joinSubCategory outer?
    ;

joinSubCategory
    : left
    | right
    | full
    ;

join
    : JOIN
    ;

inner
    : INNER
    ;

outer
    : OUTER
    ;

left
    : LEFT
    ;

right
    : RIGHT
    ;

full
    : FULL
    ;

cross
    : CROSS
    ;

sum
    : SUM
    ;

product
    : PRODUCT
    ;

min
    : MIN
    ;

max
    : MAX
    ;

avg
    : AVG
    ;

first
    : FIRST
    ;

last
    : LAST
    ;

stddev
    : STDDEV
    ;

count
    : COUNT
    ;

listagg
    : LISTAGG
    ;

asc
    : ASC
    ;

desc
    : DESC
    ;

joinConditions
    : ON expression
    ;

selectList
    : selectPart (COMMA selectPart)*
    ;

selectPart
    : part aliased? labeled?
    ;

aliased
    : AS? alias=identifier
    ;

labeled
    : LABEL stringConstant
    ;

part
    : aggregateFunction
    | allColumnsSpec
    | expression
    ;

aggregateFunction
    : sumAggregateFunction
    | productAggregateFunction
    | minAggregateFunction
    | maxAggregateFunction
    | firstAggregateFunction
    | lastAggregateFunction
    | avgAggregateFunction
    | stdDevAggregateFunction
    | listAggAggregateFunction
    | countAggregateFunction
    | zipAggregateFunction
    ;

sumAggregateFunction
    : sum parenthesisOpen distinct? expression parenthesisClose
    ;

productAggregateFunction
    : product parenthesisOpen distinct? expression parenthesisClose
    ;

minAggregateFunction
    : min parenthesisOpen expression parenthesisClose
    ;

maxAggregateFunction
    : max parenthesisOpen expression parenthesisClose
    ;

firstAggregateFunction
    : first parenthesisOpen expression parenthesisClose
    ;

lastAggregateFunction
    : last parenthesisOpen expression parenthesisClose
    ;

avgAggregateFunction
    : avg parenthesisOpen distinct? expression parenthesisClose
    ;

stdDevAggregateFunction
    : stddev parenthesisOpen distinct? expression parenthesisClose
    ;

listAggAggregateFunction
    : listagg parenthesisOpen distinct? expressionList parenthesisClose
      (WITHIN GROUP parenthesisOpen orderBy parenthesisClose)?
    ;

countAggregateFunction
    : count parenthesisOpen distinct? part parenthesisClose
    ;

zipAggregateFunction
    : zip parenthesisOpen expressionList parenthesisClose
    ;

allColumnsSpec
    : allColumnsSpecId
      ( allColumnsSpecColumnNamePrefix
      | allColumnsSpecColumnNamePostfix
      | allColumnsSpecLabelPrefix
      | allColumnsSpecLabelPostfix
      )*
    ;

allColumnsSpecId
    : (alias=identifier DOT)? TIMES
      (EXCEPT (column | parenthesisOpen columnList parenthesisClose))?
    ;

allColumnsSpecColumnNamePrefix
    : PREFIX WITH stringConstant
    ;

allColumnsSpecColumnNamePostfix
    : POSTFIX WITH stringConstant
    ;

allColumnsSpecLabelPrefix
    : LABEL PREFIX WITH stringConstant
    ;

allColumnsSpecLabelPostfix
    : LABEL POSTFIX WITH stringConstant
    ;

//
// Data definition.
//
ddlStatement
    : alterPersistentCacheStatement
    | alterDataDictionaryStatement
    | alterSessionStatement
    | createTableStatement
    | dropTableStatement
    | createIndexStatement
    | dropIndexStatement
    ;

alterPersistentCacheStatement
    : ALTER PERSISTENT CACHE
      ( alterPersistentCachePurgeStatement
      | alterPersistentCacheDownloadStatement
      | alterPersistentCacheConfigureWebhooksStatement
      | alterPersistentCacheRefreshStatement
      | alterPersistentCacheLoadStatement
      | alterPersistentCacheTableRefreshStatement
      | alterPersistentCachePartitionRefreshStatement
      | alterPersistentCacheDropStatement
      | alterPersistentCacheSetStatement
      )
    ;

alterPersistentCachePurgeStatement
    : PURGE
      ( ALL
      | OBSOLETE
      | UNKNOWN
      | DROPPABLE
      | READY
      )
      (TABLE PARTITION VERSIONS)?
      (DATA CONTAINER dataContainerAliasConstant=stringConstant)?
    ;

alterPersistentCacheDownloadStatement
    : DOWNLOAD (partitionSimpleIdentifier | TOKEN token=stringConstant)?
      (LICENSE CONTRACT licenseContractCode=stringConstant)?
      (LIMIT limit=numericConstant)?
      noDelete=NODELETE?
      (DATA CONTAINER dataContainerAliasConstant=stringConstant)?
    ;

alterPersistentCacheConfigureWebhooksStatement
    : CONFIGURE WEBHOOKS (ENABLE | DISABLE)
      (TABLE tableSpec)?
      (PARTITION partitionSimpleIdentifier)?
      (LICENSE CONTRACT licenseContractCode=stringConstant)?
    ;

alterPersistentCacheRefreshStatement
    : REFRESH force=FORCE?
      (APPROACH (DEFAULT | COPY | TRICKLE | SAMPLE))?
      (MINIMUM AGE minimumFreshnessAge=intervalConstant)?
      (PARALLEL parallel=numericConstant)?
      (DATA CONTAINER dataContainerAlias)?
    ;

alterPersistentCacheLoadStatement
    : LOAD
    ;

alterPersistentCacheTableRefreshStatement
    : TABLE tableSpec REFRESH force=FORCE?
      (PARTITION partitionIdentifierWithAlias)?
      (APPROACH (DEFAULT | COPY | TRICKLE | SAMPLE))?
      (MINIMUM AGE minimumFreshnessAge=intervalConstant)?
      (PARALLEL parallel=numericConstant)?
    ;

alterPersistentCachePartitionRefreshStatement
    : PARTITION partitionIdentifierWithAlias REFRESH force=FORCE?
      (APPROACH (DEFAULT | COPY | TRICKLE | SAMPLE))?
      (MINIMUM AGE minimumFreshnessAge=intervalConstant)?
      (PARALLEL parallel=numericConstant)?
    ;

alterPersistentCacheDropStatement
    : DROP
      ( TABLE table=tableSpec (PARTITION partitionIdentifier)?
      | PARTITION partitionIdentifier
      | DATA CONTAINER dataContainer=stringConstant
      )
    ;

alterPersistentCacheSetStatement
    : SET
      ( alterPersistentCacheSetBackingConnectionString
      | alterPersistentCacheSetDataContainerOptions
      | alterPersistentCacheSetTableOptions
      | TOKEN token=stringConstant
      | DATA MODEL VERSION dataModelVersion=numericConstant
      | FRESH SECONDS freshSeconds=numericConstant
      | RECYCLEBIN SECONDS recycleBinSeconds=numericConstant
      | METADATA RECYCLEBIN SECONDS metadataRecycleBinSeconds=numericConstant
      | RETENTION FORWARDED INCOMING MESSAGES SECONDS retentionForwardedIncomingMessagesSeconds=numericConstant
      | INDEX FACTS TABLES indexFactsTables=booleanConstant
      | INDEX HISTORY TABLES indexHistoryTables=booleanConstant
      | LOAD MY MESSAGES loadMyMessages=booleanConstant
      | MAINTAIN OVERALL VIEW maintainOverallView=booleanConstant
      | MAINTAIN PARTITION VIEW maintainPartitionView=booleanConstant
      | OVERALL VIEW NAME PREFIX overallViewNamePrefix=stringConstant
      | OVERALL VIEW NAME POSTFIX overallViewNamePostfix=stringConstant
      | PARTITION VIEW NAME PREFIX partitionViewNamePrefix=stringConstant
      | PARTITION VIEW NAME POSTFIX partitionViewNamePostfix=stringConstant
      | AUTO DOWNLOAD booleanConstant
      )
    ;

alterPersistentCacheSetBackingConnectionString
    : BACKING CONNECTION STRING ENCRYPTED? connectionString=stringConstant
    ;

alterPersistentCacheSetDataContainerOptions
    : DATA CONTAINER dataContainerAlias
      ( OVERALL VIEW NAME PREFIX overallViewNamePrefix=stringConstant
      | OVERALL VIEW NAME POSTFIX overallViewNamePostfix=stringConstant
      )
    ;

alterPersistentCacheSetTableOptions
    : TABLE tableSpec (PARTITION partitionIdentifier)?
      ( STATE (OBSOLETE | DROPPED)
      | APPROACH (COPY | TRICKLE | SAMPLE)
      | INDEX FACTS TABLE indexFactsTable=booleanConstant
      | INDEX HISTORY TABLE indexHistoryTable=booleanConstant
      | MAINTAIN OVERALL VIEW maintainOverallView=booleanConstant
      | MAINTAIN PARTITION VIEW maintainPartitionView=booleanConstant
      | OVERALL VIEW NAME overallViewName=stringConstant
      | PARTITION VIEW PREFIX partitionViewPrefix=stringConstant
      | PARTITION VIEW POSTFIX partitionViewPostfix=stringConstant
      | LICENSE CONTRACT licenseContractCode=stringConstant
      )
    ;

alterDataDictionaryStatement
    : ALTER DATA DICTIONARY alterDataDictionarySetStatement
    ;

alterSessionStatement
    : ALTER SESSION alterSessionSetStatement
    ;

alterSessionSetStatement
    : SET
      ( alterSessionSetBillingId
      | alterSessionSetPoolIdentityId
      | alterSessionSetBillingReference
      | alterSessionSetIuidSourceAlias
      | alterSessionSetRoles
      )
    ;

alterDataDictionarySetStatement
    : SET alterDataDictionarySetBackingConnectionString
    ;

alterDataDictionarySetBackingConnectionString
    : BACKING CONNECTION STRING ENCRYPTED? connectionString=stringConstant
    ;

alterSessionSetBillingId
    : BILLING ID EQ? billingId=expression
    ;

alterSessionSetPoolIdentityId
    : POOL IDENTITY ID EQ? poolIdentityId=expression
    ;

alterSessionSetBillingReference
    : BILLING REFERENCE EQ? billingReference=expression
    ;

alterSessionSetIuidSourceAlias
    : IUID SOURCE ALIAS EQ? iuidSourceAlias=expression
    ;

alterSessionSetRoles
    : ROLES (DEFAULT | roleIdentifier (COMMA roleIdentifier)*)
    ;

createOrReplace
    : CREATE (OR REPLACE)?
    ;

ifNotExists
    : IF NOT EXISTS
    ;

ifExists
    : IF EXISTS
    ;

createTableStatement
    : createOrReplace TEMPORARY? TABLE ifNotExists? tableSpec
      ( parenthesisOpen createTableArgumentList parenthesisClose (AS selectStatement)?
      | AS selectStatement
      )
      (BATCHSIZE batchsize=numericConstant)?
    ;

createTableArgument
    : identifier sqlDataTypeExtended columnConstraint*
    ;

columnConstraint
    : PRIMARY KEY
    | UNIQUE
    | DEFAULT expression
    ;

tableConstraint
    : (CONSTRAINT identifier)?
      ( PRIMARY KEY parenthesisOpen columnNoAliasList parenthesisClose
      | UNIQUE parenthesisOpen columnNoAliasList parenthesisClose
      )
    ;

createTableArgumentList
    : (createTableArgument | tableConstraint) (COMMA createTableArgumentList)?
    ;

dropTableStatement
    : DROP TABLE ifExists? tableSpec
    ;

createIndexStatement
    : CREATE UNIQUE? INDEX ifNotExists? indexName=identifier ON tableSpec parenthesisOpen indexColumnList parenthesisClose
    ;

indexColumnList
    : indexColumn (COMMA indexColumn)*
    ;

indexColumn
    : columnName=identifier (asc | desc)?
    ;

dropIndexStatement
    : DROP INDEX ifExists? indexName=identifier ON tableSpec
    ;

setStatement
    : SET setIdentifier EQ expression
    ;

setIdentifier
    : attributeIdentifier distributedAliasDirective?
    ;

transactionStatement
    : beginTransactionStatement
    | commitTransactionStatement
    | rollbackTransactionStatement
    ;

executeFileStatement
    : AT stringConstant
    ;

beginTransactionStatement
    : BEGIN TRANSACTION (AT dataContainerAliasConstant=stringConstant)?
    ;

rollbackTransactionStatement
    : ROLLBACK (TRANSACTION | WORK)? (AT dataContainerAliasConstant=stringConstant)?
    ;

commitTransactionStatement
    : COMMIT (TRANSACTION | WORK)? (AT dataContainerAliasConstant=stringConstant)?
    ;

useStatement
    : USE
      ( includedPartitions=partitionIdentifiersList (EXCEPT excludedPartitions=partitionIdentifiersList)?
      | parenthesisOpen selectStatement parenthesisClose
      )
    ;

partitionIdentifiersList
    : partitionIdentifierWithAlias (COMMA partitionIdentifierWithAlias)*
    ;

partitionIdentifier
    : ALL
    | DEFAULT
    | identifier
    | numericConstant
    | stringConstant
    | parameterExpression
    ;

partitionIdentifierWithAlias
    : partitionIdentifier distributedAliasDirective?
    ;

partitionSimpleIdentifier
    : identifier
    | numericConstant
    | stringConstant
    ;

//
// Data manipulation.
//
insertStatement
    : bulk? insert executionHints? into tableSpecWithRotator
      (parenthesisOpen insertFieldList parenthesisClose)?
      (valuesExpression | selectStatement)
      identifiedByClause?
      attachToClause?
      continueOnErrorsClause?
      (BATCHSIZE batchsize=numericConstant)?
    ;

continueOnErrorsClause
    : CONTINUE ON (FIRST numericConstant)? ERRORS
    ;

valuesExpression
    : values_ (insertValuesBulk | insertValues)
    ;

bulk
    : BULK
    ;

into
    : INTO
    ;

insert
    : INSERT
    ;

values_
    : VALUES
    ;

insertFieldList
    : columnList
    ;

insertValuesBulk
    : insertValues (COMMA insertValues)+
    ;

insertValues
    : parenthesisOpen insertValuesList parenthesisClose
    ;

insertValuesList
    : expression (COMMA expression)*
    ;

identifiedByClause
    : IDENTIFIED BY expression
    ;

identifiedByMultipleClause
    : IDENTIFIED BY parenthesisOpen columnList parenthesisClose
    ;

attachToClause
    : ATTACH TO expression
    ;

updateStatement
    : UPDATE executionHints? tableSpecWithRotator aliased?
      SET updateValuesList
      whereClause?
      limitClause?
      continueOnErrorsClause?
    ;

updateValuesList
    : updateValue (COMMA updateValue)*
    ;

updateValue
    : column EQ expression
    ;

deleteStatement
    : delete executionHints? FROM? tableSpecWithRotator aliased?
      whereClause?
      limitClause?
      continueOnErrorsClause?
    ;

delete
    : DELETE
    ;

synchronizeStatement
    : (synchronize | COMPARE) leftDataSource=tableSpec
      (TO | AND) rightDataSource=tableSpec
      identifiedByMultipleClause
      synchronizeIudStatement?
      synchronizeIgnoreNullsClause?
      resolveByClause?
      applyToClause?
      (LIMIT limit=synchronizeMaxRowsStatement)?
      synchronizeTriggers?
      continueOnErrorsClause?
      (BATCHSIZE batchsize=numericConstant)?
      (PARALLEL maxDegree=numericConstant)?
      (RETURNING (SQL | DIFFERENCES))?
    ;

synchronizeIudStatement
    : WITH synchronizeInsertStatement? synchronizeUpdateStatement? synchronizeDeleteStatement?
    ;

synchronizeInsertStatement
    : INSERT (ALL | EXCEPT insertExceptColumnList=columnNoAliasList)? synchronizeMaxRowsStatement?
    ;

synchronizeUpdateStatement
    : UPDATE
      ( ALL
      | EXCEPT updateExceptColumnList=columnNoAliasList
      )?
      (IGNORE CHANGES TO updateIgnoringColumnList=columnNoAliasList)?
      synchronizeMaxRowsStatement?
    ;

synchronizeDeleteStatement
    : DELETE synchronizeMaxRowsStatement?
    ;

synchronizeMaxRowsStatement
    : MAXIMUM numberOfRows=numericConstant ROWS (IGNORE | ERROR_)?
    ;

synchronizeUsingPSqlBlock
    : USING pSqlBlockNoBatchSeparator
    ;

synchronizeTriggers
    : synchronizeTrigger+
    ;

synchronizeTrigger
    : (BEFORE | AFTER | INSTEAD OF) (INSERT | UPDATE | DELETE) ON (LEFT | RIGHT)
      pSqlBlockNoBatchSeparator
    ;

createOrReplaceViewStatement
    : createOrReplace FORCE? VIEW ifNotExists? viewName=tableIdentifier AS selectStatement
    ;

dropViewStatement
    : DROP VIEW ifExists? viewName=tableIdentifier
    ;

synchronize
    : SYNCHRONIZE
    ;

synchronizeIgnoreNullsClause
    : IGNORE NULLS (IN (VALUES | IDENTIFIED BY | ALL))?
    ;

resolveByClause
    : RESOLVE BY (PREFER (LEFT | RIGHT) | sortedColumnList)
    ;

applyToClause
    : APPLY TO (LEFT | RIGHT)
    ;

//
// Expressions.
//
caseExpression
    : case expression? caseWhenThenExpression+ caseElseExpression? end
    ;

caseWhenThenExpression
    : when condition=expression then action=expression
    ;

caseElseExpression
    : else expression
    ;

castExpression
    : CAST parenthesisOpen expression AS sqlDataTypeExtended parenthesisClose
    ;

parenthesisOpen
    : PARENTHESIS_OPEN
    ;

parenthesisClose
    : PARENTHESIS_CLOSE
    ;

case
    : CASE
    ;

when
    : WHEN
    ;

then
    : THEN
    ;

else
    : ELSE
    ;

end
    : END
    ;

not
    : NOT
    ;

is
    : IS
    ;

are
    : ARE
    ;

and
    : AND
    ;

or
    : OR
    ;

true
    : TRUE
    ;

false
    : FALSE
    ;

parameterExpression
    : AT identifier
    ;

triggerRecordNameExpression
    : NEW
    | OLD
    | SOURCE
    ;

triggerRecordVariableExpression
    : triggerRecordNameExpression DOT identifier
    ;

gt
    : GT
    ;

ge
    : GE
    ;

lt
    : LT
    ;

le
    : LE
    ;

eq
    : EQ
    ;

neq
    : NEQ
    ;

like
    : LIKE
    ;

escape
    : ESCAPE
    ;

likeEscapeClause
    : escape likeEscape=betweenBound
    ;

between
    : BETWEEN
    ;

in_
    : IN
    ;

expression
    : parenthesisOpen innerSelectStatement=selectStatement parenthesisClose
    | exists parenthesisOpen existsSelectStatement=selectStatement parenthesisClose
    | parenthesisOpen expression (COMMA expression)* parenthesisClose
    | constantExpression
    | caseExpression
    | castExpression
    | arrayExpression
    | aggregateFunction
    | functionExpression
    | triggerRecordVariableExpression
    | parameterExpression
    | bindVariable
    | fieldIdentifier
    | pSqlPackageProcedureStatementNS
    | negate=MINUS expression
    | PLUS expression
    | expression (times | divide) expression
    | expression (plus | minus) expression
    | expression concat expression
    | expression (eq | neq | gt | ge | lt | le) expression
    | expression isNullExpression=is not? null
    | expression are not? null
    | expression not? like likePattern=betweenBound likeEscapeClause?
    | expression not? between betweenBound and expression
    | expression not? in_ parenthesisOpen (inSelectStatement=selectStatement | expression (COMMA expression)*) parenthesisClose
    | not notExpression=expression
    | expression and expression
    | expression or expression
    ;

betweenBound
    : parenthesisOpen expression parenthesisClose
    | constantExpression
    | caseExpression
    | castExpression
    | functionExpression
    | triggerRecordVariableExpression
    | parameterExpression
    | bindVariable
    | fieldIdentifier
    | pSqlPackageProcedureStatementNS
    | negate=MINUS betweenBound
    | PLUS betweenBound
    | betweenBound (times | divide) betweenBound
    | betweenBound (plus | minus) betweenBound
    | betweenBound concat betweenBound
    ;

bindVariable
    : BIND_VARIABLE
    ;

arrayExpression
    : ARRAY_OPEN (expression (COMMA expression)*)? ARRAY_CLOSE
    ;

functionExpression
    : ( abs | acos | anonymize | ascii | ascii_to_blob | asin | atan | atan2 | add_months | months_between
      | base64_decode | base64_encode | basename | camel | ceil | chr | charindex | bit_length | octet_length
      | repeat | raise_error | clock_offset_avg | clock_offset_last | coalesce | concat_func | cos | covfefify
      | compress | convertnumerictotime | csvdecode | csvencode | uncompress | dateadd | datepart | date_ceil
      | date_floor | date_round | date_trunc | day | dayofweek | dayofyear | decode | dense_rank
      | double_metaphone | double_metaphone_alt | exp_func | excel_day | floor | from_unixtime | gzip
      | hex_to_blob | hour | htmldecode | htmlencode | initcap | instr | is_vies_eu_vat | vies_eu_vat_address
      | vies_eu_vat_country | vies_eu_vat_name | is_boolean | is_date | is_email | is_eu_vat | is_eu_vat_reason
      | is_guid | is_iban | is_number | is_phone_number | is_uri | jsondecode | jsonelement | jsonencode
      | jsonformat | length | levenshtein | levenshtein_ratio | trigram_dice | ngram_dice | ln | log | lower
      | lpad | ltrim | ltrimtext | md5 | metaphone | metaphone3 | metaphone3_alt | mod | minute | month
      | new_time | newid | nullif | nvl | power | object_exists | phone_number_to_e164
      | phone_number_to_national | phone_number_to_international | phone_number_type | barcode_qr
      | barcode_qr_epc | random | random_blob | random_text | rand | rank | regexp_substr | regexp_instr
      | regexp_count | regexp_like | regexp_replace | remainder | replace | reverse | round | row_number
      | rpad | rtrim | rtrimtext | microsecond | millisecond | number_to_speech | normalize | second | sha1
      | sha256 | sha384 | sha512 | shorten | soundex | sign | sin | split_part | sql_variant | sqrt | substr
      | sys_context | tan | translate | translate_resources | trim | trunc | to_hex | unicode_to_blob | unistr
      | upper | urldecode | urlencode | unix_timestamp | ungzip | zip | xmlcomment | xmldecode | xmlencode
      | xmlelement | xmltransform | xmlformat | httpget | httpget_text | httppost | quarter | quote_ident
      | quote_literal | quote_nullable | utcoffset | year | to_array | to_binary | to_boolean | to_char
      | left | right
      | to_date | to_guid | to_number | zero_blob | zlib_compress | zlib_decompress
      )
      parenthesisOpen expressionList? parenthesisClose
    | ( now | utc | user | current_date | localtime | localtimestamp | sqlrowcount | sqlerrm | sqlcode )
      (parenthesisOpen parenthesisClose)?
    | identifier parenthesisOpen expressionList? parenthesisClose
    ;

abs : ABS ;
acos : ACOS ;
anonymize : ANONYMIZE ;
ascii : ASCII ;
ascii_to_blob : ASCII_TO_BLOB ;
asin : ASIN ;
atan : ATAN ;
atan2 : ATAN2 ;
add_months : ADD_MONTHS ;
months_between : MONTHS_BETWEEN ;
base64_decode : BASE64_DECODE ;
base64_encode : BASE64_ENCODE ;
basename : BASENAME ;
camel : CAMEL ;
ceil : CEIL ;
chr : CHR ;
charindex : CHARINDEX ;
bit_length : BIT_LENGTH ;
octet_length : OCTET_LENGTH ;
repeat : REPEAT ;
raise_error : RAISE_ERROR ;
clock_offset_avg : CLOCK_OFFSET_AVG ;
clock_offset_last : CLOCK_OFFSET_LAST ;
coalesce : COALESCE ;
concat : CONCAT_OP ;
concat_func : CONCAT ;
cos : COS ;
covfefify : COVFEFIFY ;
compress : COMPRESS ;
convertnumerictotime : CONVERTNUMERICTOTIME ;
csvdecode : CSVDECODE ;
csvencode : CSVENCODE ;
uncompress : UNCOMPRESS ;
dateadd : DATEADD ;
datepart : DATEPART ;
date_ceil : DATE_CEIL ;
date_floor : DATE_FLOOR ;
date_round : DATE_ROUND ;
date_trunc : DATE_TRUNC ;
day : DAY ;
dayofweek : DAYOFWEEK ;
dayofyear : DAYOFYEAR ;
decode : DECODE ;
dense_rank : DENSE_RANK ;
double_metaphone : DOUBLE_METAPHONE ;
double_metaphone_alt : DOUBLE_METAPHONE_ALT ;
divide : DIVIDE ;
exists : EXISTS ;
exp_func : EXP ;
excel_day : EXCEL_DAY ;
floor : FLOOR ;
from_unixtime : FROM_UNIXTIME ;
gzip : GZIP ;
hex_to_blob : HEX_TO_BLOB ;
hour : HOUR ;
htmldecode : HTMLDECODE ;
htmlencode : HTMLENCODE ;
initcap : INITCAP ;
instr : INSTR ;
is_vies_eu_vat : IS_VIES_EU_VAT ;
vies_eu_vat_address : VIES_EU_VAT_ADDRESS ;
vies_eu_vat_country : VIES_EU_VAT_COUNTRY ;
vies_eu_vat_name : VIES_EU_VAT_NAME ;
is_boolean : IS_BOOLEAN ;
is_date : IS_DATE ;
is_email : IS_EMAIL ;
is_eu_vat : IS_EU_VAT ;
is_eu_vat_reason : IS_EU_VAT_REASON ;
is_guid : IS_GUID ;
is_iban : IS_IBAN ;
is_number : IS_NUMBER ;
is_phone_number : IS_PHONE_NUMBER ;
is_uri : IS_URI ;
jsondecode : JSONDECODE ;
jsonelement : JSONELEMENT ;
jsonencode : JSONENCODE ;
jsonformat : JSONFORMAT ;
length : LENGTH ;
levenshtein : LEVENSHTEIN ;
levenshtein_ratio : LEVENSHTEIN_RATIO ;
trigram_dice : TRIGRAM_DICE ;
ngram_dice : NGRAM_DICE ;
ln : LN ;
log : LOG ;
lower : LOWER ;
lpad : LPAD ;
ltrim : LTRIM ;
ltrimtext : LTRIMTEXT ;
md5 : MD5 ;
metaphone : METAPHONE ;
metaphone3 : METAPHONE3 ;
metaphone3_alt : METAPHONE3_ALT ;
mod : MOD ;
minus : MINUS ;
minute : MINUTE ;
month : MONTH ;
new_time : NEW_TIME ;
newid : NEWID ;
nullif : NULLIF ;
nvl : NVL ;
plus : PLUS ;
power : POWER ;
object_exists : OBJECT_EXISTS ;
phone_number_to_e164 : PHONE_NUMBER_TO_E164 ;
phone_number_to_national : PHONE_NUMBER_TO_NATIONAL ;
phone_number_to_international : PHONE_NUMBER_TO_INTERNATIONAL ;
phone_number_type : PHONE_NUMBER_TYPE ;
barcode_qr : BARCODE_QR ;
barcode_qr_epc : BARCODE_QR_EPC ;
random : RANDOM ;
random_blob : RANDOM_BLOB ;
random_text : RANDOM_TEXT ;
rand : RAND ;
rank : RANK ;
regexp_substr : REGEXP_SUBSTR ;
regexp_instr : REGEXP_INSTR ;
regexp_count : REGEXP_COUNT ;
regexp_like : REGEXP_LIKE ;
regexp_replace : REGEXP_REPLACE ;
remainder : REMAINDER ;
replace : REPLACE ;
reverse : REVERSE ;
round : ROUND ;
row_number : ROW_NUMBER ;
rpad : RPAD ;
rtrim : RTRIM ;
rtrimtext : RTRIMTEXT ;
microsecond : MICROSECOND ;
millisecond : MILLISECOND ;
number_to_speech : NUMBER_TO_SPEECH ;
normalize : NORMALIZE ;
second : SECOND ;
sha1 : SHA1 ;
sha256 : SHA256 ;
sha384 : SHA384 ;
sha512 : SHA512 ;
shorten : SHORTEN ;
soundex : SOUNDEX ;
sign : SIGN ;
sin : SIN ;
split_part : SPLIT_PART ;
sql_variant : SQL_VARIANT ;
sqlrowcount : SQLROWCOUNT ;
sqlerrm : SQLERRM ;
sqlcode : SQLCODE ;
sqrt : SQRT ;
substr : SUBSTR ;
sys_context : SYS_CONTEXT ;
tan : TAN ;
times : TIMES ;
translate : TRANSLATE ;
translate_resources : TRANSLATE_RESOURCES ;
trim : TRIM ;
trunc : TRUNC ;
to_hex : TO_HEX ;
unicode_to_blob : UNICODE_TO_BLOB ;
unistr : UNISTR ;
upper : UPPER ;
urldecode : URLDECODE ;
urlencode : URLENCODE ;
unix_timestamp : UNIX_TIMESTAMP ;
ungzip : UNGZIP ;
zip : ZIP ;
xmlcomment : XMLCOMMENT ;
xmldecode : XMLDECODE ;
xmlencode : XMLENCODE ;
xmlelement : XMLELEMENT ;
xmltransform : XMLTRANSFORM ;
xmlformat : XMLFORMAT ;
httpget : HTTPGET ;
httpget_text : HTTPGET_TEXT ;
httppost : HTTPPOST ;
quarter : QUARTER ;
quote_ident : QUOTE_IDENT ;
quote_literal : QUOTE_LITERAL ;
quote_nullable : QUOTE_NULLABLE ;
user : USER ;
utcoffset : UTCOFFSET ;
year : YEAR ;
to_array : TO_ARRAY ;
to_binary : TO_BINARY ;
to_boolean : TO_BOOLEAN ;
to_char : TO_CHAR ;
to_date : TO_DATE ;
to_guid : TO_GUID ;
to_number : TO_NUMBER ;
zero_blob : ZERO_BLOB ;
zlib_compress : ZLIB_COMPRESS ;
zlib_decompress : ZLIB_DECOMPRESS ;
now : NOW ;
utc : UTC ;
current_date : CURRENT_DATE ;
localtime : LOCALTIME ;
localtimestamp : LOCALTIMESTAMP ;

//
// Names and constants.
//
fullTableIdentifier
    : (catalogIdentifier DOT schemaIdentifier DOT | catalogIdentifier DOT_DOT | schemaIdentifier DOT)? tableIdentifier
    ;

catalogIdentifier
    : identifier
    ;

schemaIdentifier
    : identifier
    ;

tableIdentifier
    : identifier
    ;

fieldIdentifier
    : ((secondQualifier=identifier DOT)? firstQualifier=identifier DOT)? field=identifier
    ;

attributeIdentifier
    : identifierWithMinus
    ;

identifierWithMinus
    : ESCAPED_IDENTIFIER
    | ~(ESCAPED_IDENTIFIER | MINUS | EQ | AT | SEMICOLON) (MINUS ~(MINUS | EQ | AT | SEMICOLON))*
    ;

identifier
    : IDENTIFIER
    | ESCAPED_IDENTIFIER
    | keywordsAsIdentifierOrAlias
    ;

roleIdentifier
    : identifier
    ;

keywordsAsIdentifierOrAlias
    : ABS | ABSENT | ACOS | ADD_MONTHS | AFTER | AGE | ALIAS | ALLOW | ANALYZE | ANONYMIZE | APPLY
    | APPROACH | ARE | ASCII | ASCII_TO_BLOB | ASIN | ATAN | ATAN2 | AT_C | AUTO | AVG
    | AWS_S3_CLIENT | AWS_SES_CLIENT | BACKING | BARCODE_QR | BARCODE_QR_EPC | BASE64
    | BASE64_DECODE | BASE64_ENCODE | BASENAME | BEFORE | BFILE | BIGINT | BIGSERIAL | BILLING
    | BINARY | BINARY_DOUBLE | BINARY_FLOAT | BIT | BIT_LENGTH | BLOB | BOOL | BOOLEAN | BPCHAR
    | BYTE | BYTEA | CACHE | CAMEL | CAST | CEIL | CHANGES | CHAR | CHARACTER | CHARINDEX | CHR
    | CLOB | CLOCK_OFFSET_AVG | CLOCK_OFFSET_LAST | COALESCE | COLUMN | COLUMNS | COMPARE | COMPRESS
    | CONCAT | CONFIGURE | CONNECTION | CONSTANT | CONSTRAINT | CONTAINER | CONTAINS | CONTRACT
    | CONVERTNUMERICTOTIME | COPY | COS | COUNT | COVFEFIFY | CSV | CSVDECODE | CSVENCODE | CSVTABLE
    | CURRENT_DATE | DATA | DATE | DATEADD | DATEPART | DATETIME | DATETIME2 | DATETIMEOFFSET
    | DATE_CEIL | DATE_FLOOR | DATE_ROUND | DATE_TRUNC | DAY | DAYOFWEEK | DAYOFYEAR | DEC | DECIMAL
    | DECODE | DEFAULT | DELIMITER | DENSE_RANK | DEPTH | DICTIONARY | DIFFERENCES | DISABLE
    | DOUBLE | DOUBLE_METAPHONE | DOUBLE_METAPHONE_ALT | DOWNLOAD | DROPPABLE | DROPPED | ELEMENTS
    | ELSEIF | EMPTY_ | ENABLE | ENCRYPTED | ERRORS | ERROR_ | EXCEL | EXCELTABLE | EXCEL_DAY
    | EXCEL_WORKBOOK | EXCEL_WORKSHEET | EXCEPTIONS | EXCLUDE | EXP | EXPLICIT | FACTS | FILE
    | FIRST | FLOAT | FLOOR | FORCE | FORWARDED | FRESH | FROM_UNIXTIME | FUNCTION | GUID | GZIP
    | HEADERS | HEX_TO_BLOB | HISTORY | HOUR | HTMLDECODE | HTMLENCODE | HTMLTABLE | HTTPGET
    | HTTPGET_TEXT | HTTPPOST | HTTP_DISK_CACHE | HTTP_MEMORY_CACHE | ID | IDENTITY | IGNORE
    | IMMEDIATE | INCLUDE | INCLUDE_NULL_VALUES | INCOMING | INDEX | INITCAP | INSTEAD | INSTR | INT
    | INTEGER | INTERNETTABLE | INTERVAL | INVALID_NUMBER | IS_BOOLEAN | IS_DATE | IS_EMAIL
    | IS_EU_VAT | IS_EU_VAT_REASON | IS_GUID | IS_IBAN | IS_NUMBER | IS_PHONE_NUMBER | IS_URI
    | IS_VIES_EU_VAT | IUID | JOIN_PARALLELIZATION | JOIN_SET | JSON | JSONDECODE | JSONELEMENT
    | JSONENCODE | JSONFORMAT | JSONTABLE | KEY | LAST | LENGTH | LEVENSHTEIN | LEVENSHTEIN_RATIO
    | LICENSE | LINE | LISTAGG | LITERAL | LN | LOAD | LOCALTIME | LOCALTIMESTAMP | LOG | LONG
    | LOWER | LOW_COST | LPAD | LTRIM | LTRIMTEXT | MAINTAIN | MATERIALIZE_RESULT_SET | MAX
    | MAXIMUM | MD5 | MESSAGES | METADATA | METAPHONE | METAPHONE3 | METAPHONE3_ALT | MICROSECOND
    | MILLISECOND | MIN | MINIMUM | MINUTE | MOD | MODEL | MONTH | MONTHS_BETWEEN | MY | NAME
    | NATIVE | NCHAR | NCLOB | NDJSONTABLE | NEW | NEWID | NEW_TIME | NGRAM | NGRAM_DICE | NODELETE
    | NORMALIZE | NOW | NO_DATA_FOUND | NO_JOIN_SET | NULLIF | NULLS | NUMBER | NUMBER_TO_SPEECH
    | NUMERIC | NVARCHAR | NVARCHAR2 | NVL | OBJECT_EXISTS | OBSOLETE | OCTET_LENGTH | ODS | OF
    | OLD | OUT | OVERALL | PARALLEL | PARTITION | PASSING | PATH | PER | PERSISTENT
    | PHONE_NUMBER_TO_E164 | PHONE_NUMBER_TO_INTERNATIONAL | PHONE_NUMBER_TO_NATIONAL
    | PHONE_NUMBER_TYPE | PI_C | PLS_INTEGER | POOL | POSITION | POSTFIX | POWER | PRECISION
    | PREFER | PREFIX | PRIMARY | PROCEDURE | PRODUCT | PROGRAM_ERROR | PURGE | QUARTER
    | QUOTE_IDENT | QUOTE_LITERAL | QUOTE_NULLABLE | QUOTING | RAISE_ERROR | RAND | RANDOM
    | RANDOM_BLOB | RANDOM_TEXT | RANK | RAW | READY | REAL | RECYCLEBIN | REFERENCE | REFRESH
    | REGEXP_COUNT | REGEXP_INSTR | REGEXP_LIKE | REGEXP_REPLACE | REGEXP_SUBSTR | REMAINDER
    | REPEAT | REPLACE | RESOLVE | RESULT_SET_NAME | RESULT_SET_OMIT_WHEN_EMPTY
    | RESULT_SET_SERIALIZATION | RETENTION | REVERSE | ROLES | ROOT | ROUND | ROW | ROWS
    | ROW_NUMBER | RPAD | RTRIM | RTRIMTEXT | SAMPLE | SAVE | SECOND | SECONDS | SESSION | SHA1
    | SHA256 | SHA384 | SHA512 | SHORTEN | SIGN | SIN | SITEMAP | SKIP_ | SMALLINT | SOUNDEX
    | SOURCE | SPLIT_PART | SQL | SQLCODE | SQLERRM | SQLROWCOUNT | SQL_VARIANT | SQRT | START
    | STATE | STDDEV | STEP | STRING | STRING_SPLIT | SUBSTR | SUM | SYS_CONTEXT | TABLES | TAN
    | TECHNICAL | TEMPORARY | TEXT | TIME | TIMESTAMP | TINYINT | TOKEN | TOO_MANY_ROWS | TO_ARRAY
    | TO_BINARY | TO_BOOLEAN | TO_CHAR | TO_DATE | TO_GUID | TO_HEX | TO_NUMBER | TRANSACTION
    | TRANSLATE | TRANSLATE_RESOURCES | TRICKLE | TRIGRAM_DICE | TRIM | TRUNC | TYPE | UNCOMPRESS
    | UNGZIP | UNICODE_TO_BLOB | UNIQUE | UNIQUEIDENTIFIER | UNISTR | UNIX_TIMESTAMP | UNKNOWN
    | UPPER | URLDECODE | URLENCODE | URLS | USER | UTC | UTCOFFSET | UUID | VALUE_ERROR | VARBINARY
    | VARCHAR | VARCHAR2 | VARYING | VERSION | VERSIONS | VIES_EU_VAT_ADDRESS | VIES_EU_VAT_COUNTRY
    | VIES_EU_VAT_NAME | VIEW | WEBHOOKS | WITHIN | WITHOUT_ARRAY_WRAPPER | WORK | XML | XMLCOMMENT
    | XMLDATA | XMLDECODE | XMLELEMENT | XMLENCODE | XMLFORMAT | XMLSCHEMA | XMLTABLE | XMLTRANSFORM
    | XMLTYPE | XSINIL | YEAR | ZERO_BLOB | ZERO_DIVIDE | ZIP | ZLIB_COMPRESS | ZLIB_DECOMPRESS
    ;

constantExpression
    : stringLiteral
    | numericConstant
    | null
    | booleanConstant
    | intervalConstant
    | datetimeLiteral
    ;

stringConstant
    : stringOrChar+
    ;

stringLiteral
    : stringOrChar
    ;

stringOrChar
    : STRING_C
    | chr parenthesisOpen idx=INT_C parenthesisClose
    ;

intervalConstant
    : INTERVAL value=stringLiteral
    ;

datetimeLiteral
    : kind=(DATE | TIME | TIMESTAMP) stringLiteral
    ;

numericConstant
    : i=INT_C
    | d=(DECIMAL_C | INT_OR_DECIMAL_C)
    | e=E_NOTATION_C
    | pi=PI_C
    ;

booleanConstant
    : true
    | false
    ;

null
    : NULL
    ;

//
// Procedural SQL.
//
pSqlCreateFunction
    : createOrReplace FUNCTION pSqlFunctionSpec
    ;

pSqlAlterFunction
    : ALTER FUNCTION pSqlFunctionSpec
    ;

pSqlDropFunction
    : DROP FUNCTION ifExists? pSqlVariableName SEMICOLON
    ;

pSqlFunctionSpec
    : functionName=pSqlVariableName (parenthesisOpen pSqlArgumentList? parenthesisClose)?
      RETURN returnType=pSqlDataType
      (IS | AS) body=pSqlBlockOptionalDeclare
    ;

pSqlCreateProcedure
    : createOrReplace PROCEDURE pSqlProcedureSpec
    ;

pSqlAlterProcedure
    : ALTER PROCEDURE pSqlProcedureSpec
    ;

pSqlDropProcedure
    : DROP PROCEDURE ifExists? pSqlVariableName SEMICOLON
    ;

pSqlProcedureSpec
    : procedureName=pSqlVariableName (parenthesisOpen pSqlArgumentList? parenthesisClose)?
      (IS | AS) body=pSqlBlockOptionalDeclare
    ;

pSqlArgument
    : variableName=pSqlVariableName IN? pSqlDataType
    ;

pSqlArgumentList
    : pSqlArgument (COMMA pSqlArgumentList)?
    ;

pSqlVariableList
    : pSqlVariableName (COMMA pSqlVariableName)*
    ;

pSqlBlock
    : (DECLARE pSqlDeclareSection)? pSqlBody
    ;

pSqlBlockNoBatchSeparator
    : (DECLARE pSqlDeclareSection)? pSqlBodyNoBatchSeparator
    ;

pSqlBlockOptionalDeclare
    : DECLARE? pSqlDeclareSection? pSqlBody
    ;

pSqlDeclareSection
    : pSqlDeclaration+
    ;

pSqlDeclaration
    : pSqlItemDeclaration
    ;

pSqlItemDeclaration
    : variableName=pSqlVariableName CONSTANT? pSqlDataType (NOT NULL)?
      ( (ASSIGN | DEFAULT) expression SEMICOLON
      | ASSIGN pSqlPackageProcedureStatement
      | SEMICOLON
      )
    ;

pSqlBodyNoBatchSeparator
    : BEGIN pSqlStatement* pSqlExceptionBlock? END
    ;

pSqlBody
    : pSqlBodyNoBatchSeparator SEMICOLON
    ;

pSqlExceptionBlock
    : EXCEPTION pSqlExceptionWhenName* pSqlExceptionWhenOthers?
    ;

pSqlExceptionWhenName
    : WHEN pSqlVariableName THEN pSqlStatement+
    ;

pSqlExceptionWhenOthers
    : WHEN OTHERS THEN pSqlStatement+
    ;

pSqlStatement
    : pSqlNullStatement
    | pSqlReturnStatement
    | pSqlAssignmentStatement
    | pSqlContinueStatement
    | pSqlExecuteImmediateStatement
    | pSqlExecuteNativeStatement
    | pSqlExitStatement
    | pSqlGotoStatement
    | pSqlLabelStatement
    | pSqlIfStatement
    | pSqlLoopStatement
    | pSqlParallelStatement
    | pSqlRaiseStatement
    | pSqlBlock
    | pSqlCreateFunction
    | pSqlAlterFunction
    | pSqlDropFunction
    | pSqlCreateProcedure
    | pSqlAlterProcedure
    | pSqlDropProcedure
    | sqlStatement SEMICOLON
    | pSqlPackageProcedureStatement
    | pSqlFunctionOrProcedureStatement
    ;

pSqlBlockOrStatement
    : pSqlBlock
    | pSqlStatement
    ;

pSqlBlockOrStatements
    : pSqlBlockOrStatement+
    ;

pSqlNullStatement
    : NULL SEMICOLON
    ;

pSqlReturnStatement
    : RETURN expression? SEMICOLON
    ;

pSqlAssignmentStatement
    : (variableName=pSqlVariableName | triggerVariableName=triggerRecordVariableExpression)
      ASSIGN
      ( expression SEMICOLON
      | pSqlPackageProcedureStatement
      )
    ;

pSqlContinueStatement
    : CONTINUE (WHEN condition=expression)? SEMICOLON
    ;

pSqlExecuteImmediateStatement
    : pSqlExecuteImmediateStatementNS SEMICOLON
    ;

pSqlExecuteImmediateStatementNS
    : EXECUTE IMMEDIATE dynamicSqlStatement=expression
      (INTO intoVariables=pSqlVariableList)?
      pSqlExecuteImmediateUsingClause?
    ;

pSqlExecuteImmediateUsingClause
    : USING pSqlExecuteImmediateUsingItem (COMMA pSqlExecuteImmediateUsingItem)*
    ;

pSqlExecuteImmediateUsingItem
    : IN? OUT? pSqlVariableName
    ;

pSqlExecuteNativeStatement
    : pSqlExecuteNativeStatementNS SEMICOLON
    ;

pSqlExecuteNativeStatementNS
    : EXECUTE NATIVE nativeSqlStatement=expression
      (INTO intoVariables=pSqlVariableList)?
      (DATA CONTAINER dataContainerAliasConstant=stringConstant)?
    ;

pSqlExitStatement
    : EXIT (WHEN condition=expression)? SEMICOLON
    ;

pSqlGotoStatement
    : GOTO labelName=pSqlVariableName SEMICOLON
    ;

pSqlLabelStatement
    : LABEL_OPEN labelName=pSqlVariableName LABEL_CLOSE
    ;

pSqlIfStatement
    : IF ifCondition=expression THEN ifStatement=pSqlBlockOrStatements
      pSqlElsIfExpression*
      (ELSE elseStatement=pSqlBlockOrStatements)?
      END IF SEMICOLON
    ;

pSqlElsIfExpression
    : (ELSIF | ELSEIF) elsIfCondition=expression THEN elseIfStatement=pSqlBlockOrStatements
    ;

pSqlLoopStatement
    : pSqlForNumberLoopStatement
    | pSqlForRecordLoopStatement
    | pSqlWhileLoopStatement
    | pSqlRepeatUntilLoopStatement
    ;

pSqlForNumberLoopStatement
    : FOR index=pSqlVariableName IN REVERSE?
      (lowerBoundVar=pSqlVariableName | lowerBoundIndex=expression)
      DOT_DOT
      (upperBoundVar=pSqlVariableName | upperBoundIndex=expression)
      (STEP (stepVar=pSqlVariableName | stepIndex=expression))?
      (PARALLEL maxDegree=numericConstant? (SAVE EXCEPTIONS)?)?
      LOOP pSqlBlockOrStatements END LOOP SEMICOLON
    ;

pSqlForRecordLoopStatement
    : FOR item=pSqlVariableName IN
      ( parenthesisOpen selectStatement parenthesisClose
      | pSqlExecuteImmediateStatementNS
      | pSqlExecuteNativeStatementNS
      | recordVariable=pSqlVariableName
      )
      (PARALLEL maxDegree=numericConstant? (SAVE EXCEPTIONS)?)?
      LOOP pSqlBlockOrStatements END LOOP SEMICOLON
    ;

pSqlRepeatUntilLoopStatement
    : LOOP pSqlBlockOrStatements END LOOP SEMICOLON
    ;

pSqlParallelStatement
    : PARALLEL maxDegree=numericConstant? (SAVE EXCEPTIONS)?
      pSqlParallelBranch+
      END PARALLEL SEMICOLON
    ;

pSqlParallelBranch
    : pSqlLabelStatement? pSqlBlockNoBatchSeparator SEMICOLON
    ;

pSqlWhileLoopStatement
    : WHILE condition=expression LOOP pSqlBlockOrStatements END LOOP SEMICOLON
    ;

pSqlRaiseStatement
    : RAISE
      ( NO_DATA_FOUND
      | TOO_MANY_ROWS
      | VALUE_ERROR
      | ZERO_DIVIDE
      | INVALID_NUMBER
      | PROGRAM_ERROR
      )?
      SEMICOLON
    | RAISE_APPLICATION_ERROR parenthesisOpen numberedOrNamedExpressionList parenthesisClose SEMICOLON
    ;

pSqlFunctionOrProcedureStatement
    : pSqlFunctionOrProcedureStatementNS SEMICOLON
    ;

pSqlFunctionOrProcedureStatementNS
    : name=identifier (parenthesisOpen numberedOrNamedExpressionList? parenthesisClose)?
    ;

pSqlPackageProcedureStatement
    : pSqlPackageProcedureStatementNS SEMICOLON
    ;

pSqlPackageProcedureStatementNS
    : packageName=identifier DOT functionName=identifier distributedAliasDirective?
      (parenthesisOpen numberedOrNamedExpressionList? parenthesisClose)?
    ;

pSqlVariableName
    : identifier
    ;

pSqlDataType
    : sqlDataType (parenthesisOpen numericConstant (COMMA numericConstant)? parenthesisClose)?
    | PLS_INTEGER
    | EXCEL_WORKBOOK
    | EXCEL_WORKSHEET
    | AWS_S3_CLIENT
    | AWS_SES_CLIENT
    ;
