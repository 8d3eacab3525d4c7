using System;
using System.Reflection;
using System.Resources;
using Draritix.Data;

namespace Draritix.Producer.Data
{
   /// <summary>
   /// Provides translations and parameterized messages for the module 'Oracle'.
   /// </summary>
   public partial class Translations : TranslationsBase
   {
   /// <summary>
   /// Numeric Characters
   /// </summary>
    public string fenladex_oracle_nls_numeric_chars { 
        // No value is cached here. Each read calls GetTranslation again, so a change of language
        // made inside the base class shows up on the next read.
        get 
        {
            
            // Every getter in this partial class passes its own property name, unchanged in case,
            // as the lookup key. That one-to-one match is the rule to keep when adding or renaming
            // entries. Lower-case keys cover general Oracle settings, while upper-case keys cover
            // error messages for named constraints.
            return GetTranslation ( "fenladex_oracle_nls_numeric_chars" );
            
        }
    } // fenladex_oracle_nls_numeric_chars      
   /// <summary>
   /// NLS Territories
   /// </summary>
    public string fenladex_oracle_nls_territories { 
        get 
        {
            
            return GetTranslation ( "fenladex_oracle_nls_territories" );
            
        }
    } // fenladex_oracle_nls_territories      
   /// <summary>
   /// NLS Territory
   /// </summary>
    public string fenladex_oracle_nls_territory { 
        get 
        {
            
            return GetTranslation ( "fenladex_oracle_nls_territory" );
            
        }
    } // fenladex_oracle_nls_territory      
   /// <summary>
   /// Database Management System
   /// </summary>
    public string fenladex_oracle_rdbms { 
        get 
        {
            
            return GetTranslation ( "fenladex_oracle_rdbms" );
            
        }
    } // fenladex_oracle_rdbms      
   /// <summary>
   /// RDBMS
   /// </summary>
    public string fenladex_oracle_rdbms_connection_name_prefix { 
        get 
        {
            
            return GetTranslation ( "fenladex_oracle_rdbms_connection_name_prefix" );
            
        }
    } // fenladex_oracle_rdbms_connection_name_prefix      
    /// <summary>
    /// This property is the only one here without a summary, so the text it returns can only be
    /// seen in the resource data. The lookup key still equals the property name, like every other
    /// property in this class.
    /// </summary>
    public string fenladex_oracle_rdbms_connection_sample { 
        get 
        {
            
            // Renaming the property does not change this literal, and changing the literal does
            // not change the property name. Keep the two equal so resource tools and callers
            // searching by key still match.
            return GetTranslation ( "fenladex_oracle_rdbms_connection_sample" );
            
        }
    } // fenladex_oracle_rdbms_connection_sample      
   /// <summary>
   /// EmbeddedResource:Draritix.Producer.OracleData.Resources.HelpRdbms.html
   /// </summary>
    public string fenladex_oracle_rdbms_help_url { 
        get 
        {
            
            // The summary shows the stored text as an "EmbeddedResource:" reference to an HTML
            // file rather than a web address. Whatever reads this value must handle that form, and
            // the referenced file name must stay in step with the assembly's embedded resources.
            return GetTranslation ( "fenladex_oracle_rdbms_help_url" );
            
        }
    } // fenladex_oracle_rdbms_help_url      
   /// <summary>
   /// Session Identifier
   /// </summary>
    public string fenladex_oracle_sessionid { 
        get 
        {
            
            return GetTranslation ( "fenladex_oracle_sessionid" );
            
        }
    } // fenladex_oracle_sessionid      
   /// <summary>
   /// Session Identifiers
   /// </summary>
    public string fenladex_oracle_sessionids { 
        get 
        {
            
            return GetTranslation ( "fenladex_oracle_sessionids" );
            
        }
    } // fenladex_oracle_sessionids      
   /// <summary>
   /// Session Serial Identifier
   /// </summary>
    public string fenladex_oracle_session_serial { 
        get 
        {
            
            return GetTranslation ( "fenladex_oracle_session_serial" );
            
        }
    } // fenladex_oracle_session_serial      
   /// <summary>
   /// Session Serial Identifiers
   /// </summary>
    public string fenladex_oracle_session_serials { 
        get 
        {
            
            return GetTranslation ( "fenladex_oracle_session_serials" );
            
        }
    } // fenladex_oracle_session_serials      
   /// <summary>
   /// System Identifier
   /// </summary>
    public string fenladex_oracle_sid { 
        get 
        {
            
            return GetTranslation ( "fenladex_oracle_sid" );
            
        }
    } // fenladex_oracle_sid      
   /// <summary>
   /// Alert Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_ALE_NK { 
        get 
        {
            
            // Keys starting with FENLADEX_ORA_00001_ pair Oracle error ORA-00001 (unique constraint
            // violated) with the name of the violated constraint. This lets a duplicate-key error
            // be shown as a readable key name. The part after the prefix must stay equal to the
            // constraint name in the database schema, or no matching text is found for it.
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_ALE_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_ALE_NK      
   /// <summary>
   /// Alert Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_ALE_UK_ORIG { 
        get 
        {
            
            // The _UK_ORIG suffix names a second unique constraint next to the natural key (_NK)
            // of the same table. Each table code usually has one key of each kind, but not always.
            // For example, the DAL, GTK, IAN, LGG, NKN, TAN code prefixes have only _NK here.
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_ALE_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_ALE_UK_ORIG      
   /// <summary>
   /// Application Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_APN_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_APN_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_APN_NK      
   /// <summary>
   /// Application Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_APN_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_APN_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_APN_UK_ORIG      
   /// <summary>
   /// Area Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_ARE_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_ARE_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_ARE_NK      
   /// <summary>
   /// Area Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_ARE_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_ARE_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_ARE_UK_ORIG      
   /// <summary>
   /// Alert Recipient Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_AUR_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_AUR_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_AUR_NK      
   /// <summary>
   /// Alert Recipient Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_AUR_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_AUR_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_AUR_UK_ORIG      
   /// <summary>
   /// Color Definition Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_CDE_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_CDE_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_CDE_NK      
   /// <summary>
   /// Color Definition Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_CDE_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_CDE_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_CDE_UK_ORIG      
   /// <summary>
   /// Column Group Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_CSG_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_CSG_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_CSG_NK      
   /// <summary>
   /// Column Group Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_CSG_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_CSG_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_CSG_UK_ORIG      
   /// <summary>
   /// Connection Type Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_CTT_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_CTT_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_CTT_NK      
   /// <summary>
   /// Connection Type Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_CTT_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_CTT_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_CTT_UK_ORIG      
   /// <summary>
   /// Conditional Value Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_CVE_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_CVE_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_CVE_NK      
   /// <summary>
   /// Conditional Value Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_CVE_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_CVE_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_CVE_UK_ORIG      
   /// <summary>
   /// Data Access Level Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_DAL_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_DAL_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_DAL_NK      
   /// <summary>
   /// Dimension Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_DMG_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_DMG_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_DMG_NK      
   /// <summary>
   /// Dimension Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_DMG_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_DMG_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_DMG_UK_ORIG      
   /// <summary>
   /// Drawing Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_DRW_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_DRW_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_DRW_NK      
   /// <summary>
   /// Drawing Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_DRW_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_DRW_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_DRW_UK_ORIG      
   /// <summary>
   /// Default Setting Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_DST_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_DST_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_DST_NK      
   /// <summary>
   /// Default Setting Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_DST_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_DST_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_DST_UK_ORIG      
   /// <summary>
   /// Format Transformation Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_FTN_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_FTN_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_FTN_NK      
   /// <summary>
   /// Format Transformation Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_FTN_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_FTN_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_FTN_UK_ORIG      
   /// <summary>
   /// Global Setting Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_GSY_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_GSY_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_GSY_NK      
   /// <summary>
   /// Global Setting Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_GSY_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_GSY_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_GSY_UK_ORIG      
   /// <summary>
   /// Graphline Type Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_GTK_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_GTK_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_GTK_NK      
   /// <summary>
   /// Graphline Method Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_GTM_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_GTM_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_GTM_NK      
   /// <summary>
   /// Graphline Method Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_GTM_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_GTM_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_GTM_UK_ORIG      
   /// <summary>
   /// Index Alteration Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_IAN_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_IAN_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_IAN_NK      
   /// <summary>
   /// Index Column Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_ICN_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_ICN_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_ICN_NK      
   /// <summary>
   /// Index Column Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_ICN_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_ICN_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_ICN_UK_ORIG      
   /// <summary>
   /// Index Column Unique Key TCN
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_ICN_UK_TCN { 
        get 
        {
            
            // This is one of the few unique keys named after a column or role rather than _ORIG,
            // along with SORTING_ORDER, NAME, LOGON_CODE and ALIAS. Its suffix must match the
            // constraint name exactly.
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_ICN_UK_TCN" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_ICN_UK_TCN      
   /// <summary>
   /// Index Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_IDX_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_IDX_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_IDX_NK      
   /// <summary>
   /// Index Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_IDX_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_IDX_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_IDX_UK_ORIG      
   /// <summary>
   /// Language Condition Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_LCE_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_LCE_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_LCE_NK      
   /// <summary>
   /// Language Condition Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_LCE_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_LCE_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_LCE_UK_ORIG      
   /// <summary>
   /// Language Group Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_LGE_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_LGE_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_LGE_NK      
   /// <summary>
   /// Language Group Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_LGE_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_LGE_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_LGE_UK_ORIG      
   /// <summary>
   /// Language Grant Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_LGG_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_LGG_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_LGG_NK      
   /// <summary>
   /// Module Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_MDE_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_MDE_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_MDE_NK      
   /// <summary>
   /// Module Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_MDE_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_MDE_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_MDE_UK_ORIG      
   /// <summary>
   /// Modeling Element Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_MLE_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_MLE_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_MLE_NK      
   /// <summary>
   /// Modeling Element Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_MLE_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_MLE_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_MLE_UK_ORIG      
   /// <summary>
   /// Message Properties Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_MPR_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_MPR_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_MPR_NK      
   /// <summary>
   /// Message Properties Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_MPR_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_MPR_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_MPR_UK_ORIG      
   /// <summary>
   /// Message Properties Unique Key Sorting Order
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_MPR_UK_SORTING_ORDER { 
        get 
        {
            
            // The constraint suffix here is SORTING_ORDER, so the full key is longer than most. It
            // is kept whole so it matches the constraint name as Oracle reports it.
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_MPR_UK_SORTING_ORDER" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_MPR_UK_SORTING_ORDER      
   /// <summary>
   /// Module Veto Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_MVE_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_MVE_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_MVE_NK      
   /// <summary>
   /// Module Veto Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_MVE_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_MVE_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_MVE_UK_ORIG      
   /// <summary>
   /// Naming Convention Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_NKN_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_NKN_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_NKN_NK      
   /// <summary>
   /// Repeating Content Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_RCT_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_RCT_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_RCT_NK      
   /// <summary>
   /// Repeating Content Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_RCT_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_RCT_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_RCT_UK_ORIG      
   /// <summary>
   /// Repeating Acronym Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_RFN_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_RFN_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_RFN_NK      
   /// <summary>
   /// Repeating Acronym Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_RFN_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_RFN_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_RFN_UK_ORIG      
   /// <summary>
   /// Role Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_RLE_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_RLE_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_RLE_NK      
   /// <summary>
   /// Role Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_RLE_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_RLE_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_RLE_UK_ORIG      
   /// <summary>
   /// Shadow Property Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_SPE_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_SPE_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_SPE_NK      
   /// <summary>
   /// Shadow Property Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_SPE_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_SPE_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_SPE_UK_ORIG      
   /// <summary>
   /// Staging Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_STG_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_STG_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_STG_NK      
   /// <summary>
   /// Staging Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_STG_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_STG_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_STG_UK_ORIG      
   /// <summary>
   /// Table Alteration Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_TAN_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_TAN_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_TAN_NK      
   /// <summary>
   /// Table Edit Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_TBE_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_TBE_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_TBE_NK      
   /// <summary>
   /// Table Edit Name Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_TBE_UK_NAME { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_TBE_UK_NAME" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_TBE_UK_NAME      
   /// <summary>
   /// Table Edit Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_TBE_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_TBE_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_TBE_UK_ORIG      
   /// <summary>
   /// Table Column Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_TCN_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_TCN_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_TCN_NK      
   /// <summary>
   /// Table Column Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_TCN_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_TCN_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_TCN_UK_ORIG      
   /// <summary>
   /// Table Line Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_TLN_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_TLN_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_TLN_NK      
   /// <summary>
   /// Table Line Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_TLN_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_TLN_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_TLN_UK_ORIG      
   /// <summary>
   /// User Role Eligibility Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_URE_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_URE_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_URE_NK      
   /// <summary>
   /// User Role Eligibility Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_URE_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_URE_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_URE_UK_ORIG      
   /// <summary>
   /// User Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_USR_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_USR_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_USR_NK      
   /// <summary>
   /// User Logon Code Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_USR_UK_LOGON_CODE { 
        get 
        {
            
            // A duplicate logon code surfaces through this unique key, which is separate from the
            // user's natural key and original key entries above and below.
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_USR_UK_LOGON_CODE" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_USR_UK_LOGON_CODE      
   /// <summary>
   /// User Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_USR_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_USR_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_USR_UK_ORIG      
   /// <summary>
   /// View Column Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_VCN_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_VCN_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_VCN_NK      
   /// <summary>
   /// View Column Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_VCN_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_VCN_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_VCN_UK_ORIG      
   /// <summary>
   /// View Edit Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_VET_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_VET_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_VET_NK      
   /// <summary>
   /// View Edit Alias Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_VET_UK_ALIAS { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_VET_UK_ALIAS" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_VET_UK_ALIAS      
   /// <summary>
   /// View Edit Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_VET_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_VET_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_VET_UK_ORIG      
   /// <summary>
   /// View Line Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_VIW_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_VIW_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_VIW_NK      
   /// <summary>
   /// View Line Name Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_VIW_UK_NAME { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_VIW_UK_NAME" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_VIW_UK_NAME      
   /// <summary>
   /// View Line Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_VIW_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_VIW_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_VIW_UK_ORIG      
   /// <summary>
   /// WebUI Configuration Element Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_WCE_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_WCE_NK" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_WCE_NK      
   /// <summary>
   /// WebUI Configuration Element Original Unique Key
   /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_WCE_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_FENLADEX_WCE_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_FENLADEX_WCE_UK_ORIG      
   /// <summary>
   /// Template
   /// </summary>
    public string FENLADEX_ORA_00001_TEMPLATE_GEN { 
        get 
        {
            
            // The TEMPLATE_ entries carry no FENLADEX_ table code, unlike the keys above. They are
            // lookup texts under their own names and must keep exactly this spelling.
            return GetTranslation ( "FENLADEX_ORA_00001_TEMPLATE_GEN" );
            
        }
    } // FENLADEX_ORA_00001_TEMPLATE_GEN      
   /// <summary>
   /// Template Natural Key
   /// </summary>
    public string FENLADEX_ORA_00001_TEMPLATE_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_00001_TEMPLATE_NK" );
            
        }
    } // FENLADEX_ORA_00001_TEMPLATE_NK      
   /// <summary>
   /// Template UK Original
   /// </summary>
    public string FENLADEX_ORA_00001_TEMPLATE_UK_ORIG { 
        get 
        {
            
            // The summary reads "UK Original" where the other entries say "Original Unique Key".
            // The key itself follows the same _UK_ORIG pattern.
            return GetTranslation ( "FENLADEX_ORA_00001_TEMPLATE_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_00001_TEMPLATE_UK_ORIG      
   /// <summary>
   /// Ignore if not exists {0}
   /// ORA-01031 while checking for/dropping {1} of object {0}
   /// </summary>
    public string fenladex_ora01031_during_setting_variable { 
        // The stored text holds the format placeholders {0} and {1}, and this getter returns it
        // unformatted. Callers must supply the object name as argument 0 and the item being
        // checked or dropped as argument 1. ORA-01031 is Oracle's "insufficient privileges" error.
        get 
        {
            
            // The summary shows two lines of text under one key. Keep both placeholders in every
            // translation, or a String.Format call with fewer arguments will throw a
            // FormatException.
            return GetTranslation ( "fenladex_ora01031_during_setting_variable" );
            
        }
    } // fenladex_ora01031_during_setting_variable      
   /// <summary>
   /// ORA-02292_FENLADEX_ALE_APN_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_ALE_APN_FK { 
        get 
        {
            
            // Keys starting with FENLADEX_ORA_02292_ pair Oracle error ORA-02292 (child record found)
            // with a foreign key name. The text applies when a delete is refused because rows
            // still reference the record. The name reads as child code, then parent code, then
            // _FK, so ALE_APN_FK links ALE rows to APN rows.
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_ALE_APN_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_ALE_APN_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_ALE_LGE_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_ALE_LGE_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_ALE_LGE_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_ALE_LGE_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_APN_LGE_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_APN_LGE_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_APN_LGE_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_APN_LGE_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_ARE_TBE_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_ARE_TBE_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_ARE_TBE_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_ARE_TBE_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_AUR_APN_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_AUR_APN_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_AUR_APN_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_AUR_APN_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_AUR_USR_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_AUR_USR_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_AUR_USR_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_AUR_USR_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_CDE_APN_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_CDE_APN_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_CDE_APN_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_CDE_APN_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_CSG_ALE_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_CSG_ALE_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_CSG_ALE_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_CSG_ALE_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_CSG_LGE_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_CSG_LGE_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_CSG_LGE_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_CSG_LGE_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_CSG_USR_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_CSG_USR_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_CSG_USR_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_CSG_USR_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_CTT_TCN_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_CTT_TCN_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_CTT_TCN_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_CTT_TCN_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_CVE_CDE_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_CVE_CDE_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_CVE_CDE_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_CVE_CDE_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_DMG_DST_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_DMG_DST_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_DMG_DST_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_DMG_DST_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_DMG_VIW_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_DMG_VIW_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_DMG_VIW_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_DMG_VIW_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_DRW_DST_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_DRW_DST_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_DRW_DST_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_DRW_DST_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_DST_APN_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_DST_APN_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_DST_APN_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_DST_APN_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_GSY_APN_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_GSY_APN_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_GSY_APN_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_GSY_APN_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_GSY_LGE_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_GSY_LGE_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_GSY_LGE_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_GSY_LGE_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_GSY_NK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_GSY_NK { 
        get 
        {
            
            // This key and the next two use _NK and _UK_ORIG under the ORA-02292 prefix rather
            // than a foreign key name. They are separate keys from the ORA-00001 entries with the
            // same suffix, so each needs its own translation.
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_GSY_NK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_GSY_NK      
   /// <summary>
   /// ORA-02292_FENLADEX_GSY_UK_ORIG
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_GSY_UK_ORIG { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_GSY_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_GSY_UK_ORIG      
   /// <summary>
   /// ORA-02292_FENLADEX_GTM_GSY_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_GTM_GSY_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_GTM_GSY_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_GTM_GSY_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_GTM_NK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_GTM_NK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_GTM_NK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_GTM_NK      
   /// <summary>
   /// ORA-02292_FENLADEX_GTM_UK_ORIG
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_GTM_UK_ORIG { 
        get 
        {
            
            // The GTM entries repeat the same pattern: a foreign key entry, then natural and
            // original key entries under ORA-02292.
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_GTM_UK_ORIG" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_GTM_UK_ORIG      
   /// <summary>
   /// ORA-02292_FENLADEX_ICN_IDX_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_ICN_IDX_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_ICN_IDX_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_ICN_IDX_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_ICN_TCN_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_ICN_TCN_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_ICN_TCN_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_ICN_TCN_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_IDX_TBE_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_IDX_TBE_FK { 
        get 
        {
            
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_IDX_TBE_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_IDX_TBE_FK      
   /// <summary>
   /// ORA-02292_FENLADEX_MDE_APN_FK
   /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_MDE_APN_FK { 
        get 
        {
            
            // New constraint messages go in as another property of the same shape, with the key
            // equal to the property name. A matching entry must also be added to the translation
            // resources.
            return GetTranslation ( "FENLADEX_ORA_02292_FENLADEX_MDE_APN_FK" );
            
        }
    } // FENLADEX_ORA_02292_FENLADEX_MDE_APN_FK      
      } // Translations 
    
} // Draritix.Producer.Data 
