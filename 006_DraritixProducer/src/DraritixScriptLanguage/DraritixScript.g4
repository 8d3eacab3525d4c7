/*
 * Draritix Script: the statements of the local engine, which start with 'local' and are run
 * by LocalQueryProcessor instead of the back end. DraritixScriptParser parses one statement
 * with rule localStatement; DraritixScriptStatementBuilder turns the tree into a LocalStatement.
 *
 * The syntax follows the statement templates of LocalQueryProcessor, for example:
 *   local export results as "<FILENAME>" format csv [split on <COLUMN>] [columns <C1>,<C2>] ...
 *   local on error (default|continue|ignore|exit (success|failure|warning))
 * Options and clauses may come in any order; the builder reports a repeat or a conflict.
 */
parser grammar DraritixScript;

options { tokenVocab = DraritixScriptTokens; }

localStatement
  : LOCAL statement EOF
  ;

// One child: the rule of the statement itself.
statement
  : logOnStmt
  | discoverConnectionsStmt
  | preferencesStmt
  | exitStmt
  | loadLicenseStmt
  | configureLicenseStmt
  | diagnosticsStmt
  | traceStmt
  | dataCacheStmt
  | executeLastSqlStmt
  | waitStmt
  | onErrorStmt
  | createDirectoryStmt
  | moveFilesStmt
  | deleteFilesStmt
  | openFileStmt
  | openUrlStmt
  | showMessageStmt
  | hostStmt
  | defineStmt
  | undefineStmt
  | columnStmt
  | remarkStmt
  | exportResultsStmt
  | exportDocumentsStmt
  | checkSqlStmt
  ;

// local log on [connection "<DATABASENAME>"] [user "<USER>"] [password "<PASSWORD>"]
//              [encryptedpassword "<ENCRYPTED-PASSWORD>"] [silent]
logOnStmt
  : ( LOG ON | LOGON ) logOnClause*
  ;

logOnClause
  : CONNECTION QUOTED          # logOnConnectionClause
  | USER QUOTED                # logOnUserClause
  | ENCRYPTEDPASSWORD QUOTED   # logOnEncryptedPasswordClause
  | PASSWORD QUOTED            # logOnPasswordClause
  | SILENT                     # logOnSilentClause
  ;

discoverConnectionsStmt
  : DISCOVER CONNECTIONS
  ;

preferencesStmt
  : PREFERENCES
  ;

exitStmt
  : EXIT numberOrVariable?
  ;

loadLicenseStmt
  : LOAD LICENSE QUOTED
  ;

configureLicenseStmt
  : CONFIGURE LICENSE
  ;

diagnosticsStmt
  : DIAGNOSTICS
  ;

// Without an action the trace settings are shown.
traceStmt
  : TRACE traceAction?
  ;

traceAction
  : ON                         # traceOn
  | OFF                        # traceOff
  | TO FILE ON QUOTED?         # traceToFileOn
  | TO FILE OFF                # traceToFileOff
  ;

dataCacheStmt
  : DATA CACHE
  ;

executeLastSqlStmt
  : EXECUTE LAST SQL
  ;

waitStmt
  : WAIT numberOrVariable
  ;

onErrorStmt
  : ON ERROR ( DEFAULT | CONTINUE | IGNORE | EXIT ( SUCCESS | FAILURE | WARNING ) )
  ;

createDirectoryStmt
  : CREATE DIRECTORY QUOTED
  ;

moveFilesStmt
  : MOVE FILES QUOTED TO QUOTED
  ;

deleteFilesStmt
  : DELETE FILES QUOTED
  ;

openFileStmt
  : OPEN FILE QUOTED
  ;

openUrlStmt
  : OPEN URL QUOTED
  ;

showMessageStmt
  : SHOW MESSAGE QUOTED
  ;

// Command, arguments, working directory and an optional maximum duration in milliseconds.
hostStmt
  : HOST QUOTED QUOTED QUOTED QUOTED?
  ;

defineStmt
  : DEFINE name QUOTED
  ;

undefineStmt
  : UNDEFINE name
  ;

columnStmt
  : COLUMN name ( CLEAR | HEADING QUOTED ( WIDTH numberOrVariable )? )
  ;

remarkStmt
  : ( REM | REMARK ) REMARK_TEXT?
  ;

exportResultsStmt
  : EXPORT RESULTS exportResultsTarget FORMAT exportFormat exportOption*
  ;

exportResultsTarget
  : AS QUOTED                  # exportResultsToFileName
  | USING FILENAME COLUMN name # exportResultsToFileNameColumn
  ;

exportOption
  : SPLIT ON name                                         # splitOnOption
  | TABLENAME QUOTED                                      # tableNameOption
  | COLUMNS nameList                                      # columnsOption
  | INCLUDE HEADERS                                       # includeHeadersOption
  | INCLUDE TECHNICAL HEADERS                             # includeTechnicalHeadersOption
  | EXCLUDE HEADERS                                       # excludeHeadersOption
  | FIELDSEPARATOR QUOTED                                 # fieldSeparatorOption
  | RECORDSEPARATOR QUOTED                                # recordSeparatorOption
  | QUOTINGCHARACTER QUOTED                               # quotingCharacterOption
  | ESCAPEDQUOTINGCHARACTER QUOTED                        # escapedQuotingCharacterOption
  | INCLUDE SQL                                           # includeSqlOption
  | EXCLUDE SQL                                           # excludeSqlOption
  | LIMIT NUMBER ROWS                                     # limitRowsOption
  | WHEN CONTAINS AT LEAST NUMBER ROWS                    # containsAtLeastRowsOption
  | ( REMOVE | KEEP ) FIELD SEPARATOR IN CONTENT          # fieldSeparatorInContentOption
  | REPLACE FIELD SEPARATOR IN CONTENT BY QUOTED          # replaceFieldSeparatorInContentOption
  | ( REMOVE | KEEP ) RECORD SEPARATOR IN CONTENT         # recordSeparatorInContentOption
  | REPLACE RECORD SEPARATOR IN CONTENT BY QUOTED         # replaceRecordSeparatorInContentOption
  ;

// DraritixScriptStatementBuilder.ParseExportFormat maps the token type of the format.
exportFormat
  : CSV | DOCX | HTML | JSON | JSONDATASET | NDJSON | PDF | RTF | SQL | SQLCREATETABLE
  | SQLSELECT | TSV | TXT | XLSX | XML | XPS
  ;

// local export documents in <COLUMN-NAME> to "<DIRECTORY>" filename (automatic|column <COLUMN-NAME>)
//                          [actions <ACTION1>[,<ACTION2>]*]
exportDocumentsStmt
  : EXPORT DOCUMENTS IN name TO QUOTED FILENAME exportDocumentsFileName ( ACTIONS nameList )?
  ;

checkSqlStmt
  : CHECK SQL QUOTED
  ;

exportDocumentsFileName
  : AUTOMATIC                  # exportDocumentsFileNameAutomatic
  | COLUMN name                # exportDocumentsFileNameColumn
  ;

nameList
  : NAME_LIST
  ;

name
  : BAREWORD
  | keywordAsName
  ;

numberOrVariable
  : NUMBER
  | VARIABLE
  ;

// A keyword may name a column or variable; 'rem', 'remark', 'columns' and 'actions' may not,
// since the lexer reads what follows them in another mode.
keywordAsName
  : AS | AT | AUTOMATIC | BY | CACHE | CHECK | CLEAR | COLUMN | CONFIGURE | CONNECTION
  | CONNECTIONS | CONTAINS | CONTENT | CONTINUE | CREATE | DATA | DEFAULT | DEFINE | DELETE
  | DIAGNOSTICS | DIRECTORY | DISCOVER | DOCUMENTS | ENCRYPTEDPASSWORD | ERROR
  | ESCAPEDQUOTINGCHARACTER | EXCLUDE | EXECUTE | EXIT | EXPORT | FAILURE | FIELD
  | FIELDSEPARATOR | FILE | FILENAME | FILES | FORMAT | HEADERS | HEADING | HOST | IGNORE | IN
  | INCLUDE | KEEP | LAST | LEAST | LICENSE | LIMIT | LOAD | LOCAL | LOG | LOGON | MESSAGE
  | MOVE | OFF | ON | OPEN | PASSWORD | PREFERENCES | QUOTINGCHARACTER | RECORD
  | RECORDSEPARATOR | REMOVE | REPLACE | RESULTS | ROWS | SEPARATOR | SHOW | SILENT | SPLIT
  | SUCCESS | TABLENAME | TECHNICAL | TO | TRACE | UNDEFINE | URL | USER | USING | WAIT
  | WARNING | WHEN | WIDTH
  | CSV | DOCX | HTML | JSON | JSONDATASET | NDJSON | PDF | RTF | SQL | SQLCREATETABLE
  | SQLSELECT | TSV | TXT | XLSX | XML | XPS
  ;
