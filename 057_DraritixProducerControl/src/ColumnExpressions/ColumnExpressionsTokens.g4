lexer grammar ColumnExpressionsTokens;

// The tokens of a column expression, $C{turning method, block, sheet, column, row[, column, row]}, inside the
// text of a formula or a query. The text around the expressions is read as PLAIN_TEXT or, where it holds one
// of the other tokens, passed on token by token.

TURNING_METHOD_DATABASE   : 'D' ;
TURNING_METHOD_EXCEL      : 'E' ;
COLUMN_EXPRESSION_PREFIX  : '$C{' ;
COLUMN_EXPRESSION_POSTFIX : '}' ;
DIGIT                     : [0-9] ;
EQUALSIGN                 : '=' ;
COMMA                     : ',' ;
SIGN                      : '+' | '-' ;
DOLLAR                    : '$' ;
CARET                     : '^' ;
PERIOD                    : '.' ;
QUOTED_STRING             : '"' ( ~'"' | '""' )* '"' ;
WS                        : [ \t\r\n]+ ;
PLAIN_TEXT                : ~( '$' | '}' | [0-9] | '=' | ',' | '+' | '-' | '^' | '.' | '"' | [ \t\r\n] )+ ;
