/*
 * Tokens of translation markup as expanded by TransformTranslationToExpression, such as
 * "Hello, {res:key_name?parameter_0&parameter_1}" (see TranslationScanner for the same form).
 *
 * The markup characters are written as sets, not literals, so the vocabulary has symbolic
 * names only, as the generated parser DraritixTranslation has.
 */
lexer grammar DraritixTranslationTokens;

RES_START               : [{] 'res:' ;
RES_END                 : [}] ;
RES_PARAMETERS_START    : [?] ;
RES_PARAMETERS_NEXT     : [&] ;
// A brace that does not start "{res:" is plain text.
PLAIN_TEXT              : ~[{}?&]+ | [{] ;
