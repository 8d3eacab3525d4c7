/*
 * Translation markup: plain text with translations {res:<key>[?<parameter>[&<parameter>]*]},
 * where a parameter is a translation itself or literal text. Markup characters that do not
 * form a translation are kept as text.
 */
parser grammar DraritixTranslation;

options { tokenVocab = DraritixTranslationTokens; }

text
  : segment+ EOF
  ;

segment
  : translation
  | plainText
  | RES_START
  | RES_END
  | RES_PARAMETERS_START
  | RES_PARAMETERS_NEXT
  ;

translation
  : RES_START key=identifier translationParameters? RES_END
  ;

translationParameters
  : RES_PARAMETERS_START translationParameterValue ( RES_PARAMETERS_NEXT translationParameterValue )*
  ;

plainText
  : PLAIN_TEXT+
  ;

identifier
  : plainText
  ;

translationParameterValue
  : translation
  | ( failover=~( RES_PARAMETERS_NEXT | RES_END ) )*
  ;
