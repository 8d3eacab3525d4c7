grammar ColumnExpressions;

import ColumnExpressionsTokens;

// A column expression refers to cells of a block relative to the cell being filled:
// $C{turning method, block, sheet, column, row[, column, row]}. A location is here (.), the first cell (^),
// the last cell ($) or a quoted name, with an optional signed offset; the second point makes a range.

unsigned_integer        : DIGIT+ ;
signed_integer          : SIGN DIGIT+ ;
firstCell               : CARET ;
lastCell                : DOLLAR ;
here                    : PERIOD ;
separator               : COMMA ;
identifier              : QUOTED_STRING ;
plainText               : PLAIN_TEXT ;
ws                      : WS ;
turningMethodDatabase   : TURNING_METHOD_DATABASE ;
turningMethodExcel      : TURNING_METHOD_EXCEL ;
columnExpressionPrefix  : COLUMN_EXPRESSION_PREFIX ;
columnExpressionPostfix : COLUMN_EXPRESSION_POSTFIX ;

location                : ( here | firstCell | lastCell | identifier ) signed_integer? ;
turningMethod           : turningMethodDatabase | turningMethodExcel ;
point                   : separator ws* column=location ws* separator ws* row=location ;

columnExpression        : columnExpressionPrefix ws* turningMethod ws* separator ws* block=location ws* separator ws* sheet=location ws*
                          begin=point ws* end=point? ws* columnExpressionPostfix ;

// Text that is no column expression is passed on as it is, also a token that starts no expression.
excelFragment           : ( plainText | failover=. ) ;

start                   : ( columnExpression | excelFragment )* ;
