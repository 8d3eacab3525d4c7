/*
 * Tokens of Draritix Script, the statements of the local engine that start with 'local'
 * (see DraritixScript.g4 for the statements).
 *
 * Keywords are case-insensitive. Whitespace and comments go to the hidden channel, so that
 * DraritixScriptParser.IsLocalStatement can skip them while looking for the first keyword.
 * The token types of the export formats (CSV up to XPS, 91 up to 106) are read as numbers
 * by DraritixScriptStatementBuilder.ParseExportFormat: tokens are only added after them.
 */
lexer grammar DraritixScriptTokens;

SINGLE_LINE_COMMENT     : '--' ~[\r\n]* -> channel(HIDDEN) ;
MULTI_LINE_COMMENT      : '/*' .*? '*/' -> channel(HIDDEN) ;
WS                      : [ \t\r\n\f]+ -> channel(HIDDEN) ;

// Keywords of the statements and their options, from the statement templates of
// LocalQueryProcessor; 'logon' and 'rem' are the forms that LogOnStatement and RemarkStatement
// name beside 'log on' and 'remark'.
ACTIONS                 : A C T I O N S -> pushMode(NAME_LIST_MODE) ;
AS                      : A S ;
AT                      : A T ;
AUTOMATIC               : A U T O M A T I C ;
BY                      : B Y ;
CACHE                   : C A C H E ;
CHECK                   : C H E C K ;
CLEAR                   : C L E A R ;
COLUMN                  : C O L U M N ;
COLUMNS                 : C O L U M N S -> pushMode(NAME_LIST_MODE) ;
CONFIGURE               : C O N F I G U R E ;
CONNECTION              : C O N N E C T I O N ;
CONNECTIONS             : C O N N E C T I O N S ;
CONTAINS                : C O N T A I N S ;
CONTENT                 : C O N T E N T ;
CONTINUE                : C O N T I N U E ;
CREATE                  : C R E A T E ;
DATA                    : D A T A ;
DEFAULT                 : D E F A U L T ;
DEFINE                  : D E F I N E ;
DELETE                  : D E L E T E ;
DIAGNOSTICS             : D I A G N O S T I C S ;
DIRECTORY               : D I R E C T O R Y ;
DISCOVER                : D I S C O V E R ;
DOCUMENTS               : D O C U M E N T S ;
ENCRYPTEDPASSWORD       : E N C R Y P T E D P A S S W O R D ;
ERROR                   : E R R O R ;
ESCAPEDQUOTINGCHARACTER : E S C A P E D Q U O T I N G C H A R A C T E R ;
EXCLUDE                 : E X C L U D E ;
EXECUTE                 : E X E C U T E ;
EXIT                    : E X I T ;
EXPORT                  : E X P O R T ;
FAILURE                 : F A I L U R E ;
FIELD                   : F I E L D ;
FIELDSEPARATOR          : F I E L D S E P A R A T O R ;
FILE                    : F I L E ;
FILENAME                : F I L E N A M E ;
FILES                   : F I L E S ;
FORMAT                  : F O R M A T ;
HEADERS                 : H E A D E R S ;
HEADING                 : H E A D I N G ;
HOST                    : H O S T ;
IGNORE                  : I G N O R E ;
IN                      : I N ;
INCLUDE                 : I N C L U D E ;
KEEP                    : K E E P ;
LAST                    : L A S T ;
LEAST                   : L E A S T ;
LICENSE                 : L I C E N S E ;
LIMIT                   : L I M I T ;
LOAD                    : L O A D ;
LOCAL                   : L O C A L ;
LOG                     : L O G ;
LOGON                   : L O G O N ;
MESSAGE                 : M E S S A G E ;
MOVE                    : M O V E ;
OFF                     : O F F ;
ON                      : O N ;
OPEN                    : O P E N ;
PASSWORD                : P A S S W O R D ;
PREFERENCES             : P R E F E R E N C E S ;
QUOTINGCHARACTER        : Q U O T I N G C H A R A C T E R ;
RECORD                  : R E C O R D ;
RECORDSEPARATOR         : R E C O R D S E P A R A T O R ;
REM                     : R E M -> pushMode(REMARK_MODE) ;
REMARK                  : R E M A R K -> pushMode(REMARK_MODE) ;
REMOVE                  : R E M O V E ;
REPLACE                 : R E P L A C E ;
RESULTS                 : R E S U L T S ;
ROWS                    : R O W S ;
SEPARATOR               : S E P A R A T O R ;
SHOW                    : S H O W ;
SILENT                  : S I L E N T ;
SPLIT                   : S P L I T ;
SUCCESS                 : S U C C E S S ;
TABLENAME               : T A B L E N A M E ;
TECHNICAL               : T E C H N I C A L ;
TO                      : T O ;
TRACE                   : T R A C E ;
UNDEFINE                : U N D E F I N E ;
URL                     : U R L ;
USER                    : U S E R ;
USING                   : U S I N G ;
WAIT                    : W A I T ;
WARNING                 : W A R N I N G ;
WHEN                    : W H E N ;
WIDTH                   : W I D T H ;

// Export formats of 'export results ... format'.
CSV                     : C S V ;
DOCX                    : D O C X ;
HTML                    : H T M L ;
JSON                    : J S O N ;
JSONDATASET             : J S O N D A T A S E T ;
NDJSON                  : N D J S O N ;
PDF                     : P D F ;
RTF                     : R T F ;
SQL                     : S Q L ;
SQLCREATETABLE          : S Q L C R E A T E T A B L E ;
SQLSELECT               : S Q L S E L E C T ;
TSV                     : T S V ;
TXT                     : T X T ;
XLSX                    : X L S X ;
XML                     : X M L ;
XPS                     : X P S ;

// A text in double quotes; a doubled double quote inside stands for one double quote.
QUOTED                  : '"' ( ~'"' | '""' )* '"' ;
// A scripting variable as expanded by UtilityBaseCore: ${name} or ${name:-default}.
VARIABLE                : '${' ~'}'* '}' ;
NUMBER                  : [0-9]+ ;
BAREWORD                : NAME_START NAME_PART* ;
// Any other character is kept, so that the parser reports it as a syntax error.
UNRECOGNIZED            : . ;

fragment NAME_START     : [a-zA-Z_\u0080-\uFFFE] ;
fragment NAME_PART      : [a-zA-Z0-9_\u0080-\uFFFE] ;

fragment A : [aA] ; fragment B : [bB] ; fragment C : [cC] ; fragment D : [dD] ;
fragment E : [eE] ; fragment F : [fF] ; fragment G : [gG] ; fragment H : [hH] ;
fragment I : [iI] ; fragment J : [jJ] ; fragment K : [kK] ; fragment L : [lL] ;
fragment M : [mM] ; fragment N : [nN] ; fragment O : [oO] ; fragment P : [pP] ;
fragment Q : [qQ] ; fragment R : [rR] ; fragment S : [sS] ; fragment T : [tT] ;
fragment U : [uU] ; fragment V : [vV] ; fragment W : [wW] ; fragment X : [xX] ;
fragment Y : [yY] ; fragment Z : [zZ] ;

// After 'rem' or 'remark' the rest of the statement is the text of the remark.
mode REMARK_MODE;

REMARK_LEADING_WS       : [ \t\r\n\f]+ -> channel(HIDDEN) ;
REMARK_TEXT             : ~[ \t\r\n\f] [\u0000-\uFFFE]* ;

// After 'columns' or 'actions' comes a list of names separated by commas, such as
// "a, b ,c"; the blanks around the commas stay in the token and are trimmed by
// DraritixScriptStatementBuilder.ParseNameList. The list ends the mode, so that other
// options may follow it.
mode NAME_LIST_MODE;

NAME_LIST_LEADING_WS    : [ \t\r\n\f]+ -> channel(HIDDEN) ;
NAME_LIST               : NAME_PART+ ( [ \t]* ',' [ \t]* NAME_PART+ )* -> popMode ;
// A quoted text is no name; it is one token, so the error shows it whole.
NAME_LIST_QUOTED        : '"' ( ~'"' | '""' )* '"' -> popMode ;
NAME_LIST_UNRECOGNIZED  : . -> popMode ;
