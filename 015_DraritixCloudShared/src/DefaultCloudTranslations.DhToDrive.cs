/*
 * Each static method here returns the translated text for one fixed key by passing the caller's
 * GlobalState and ExecutionOptions unchanged to TranslationsBase.GetTranslationOfKey and casting
 * the result to string. Every method's key literal matches its own method name exactly, and no
 * method branches, loops, or stores anything. The methods share no state and need no call order,
 * so any subset can be called in any sequence. The partial class adds these methods to
 * DefaultCloudTranslations, which derives from DefaultTranslations, but none of them reads or
 * writes instance members. Choosing the text, and handling a missing key or odd options, all
 * happen inside GetTranslationOfKey, so these wrappers only give each key a name that is checked
 * when the code compiles.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Channels;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.Security;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared {
    public partial class DefaultCloudTranslations : Draritix.Data.DefaultTranslations
    {
      /// <summary>
      /// Returns the text stored under the key fenladex_cloud_dh_h2_par1. Both arguments are
      /// forwarded as given, so whatever selection the lookup makes depends only on the owner and
      /// executionOptions the caller supplies, not on anything held by this class.
      /// </summary>
      public static string fenladex_cloud_dh_h2_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        // The explicit (string) cast is a reference conversion. If GetTranslationOfKey is typed
        // wider than string, a null result comes back as null, and a result that is not a string
        // makes this line throw InvalidCastException instead of returning text.
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dh_h2_par1"));
      }

      /// <summary>
      /// The p1a, p1b and p1c methods follow one pattern and differ only in the literal they pass.
      /// Adding another sibling therefore means adding a new method with its own literal, because
      /// no parameter here selects among keys.
      /// </summary>
      public static string fenladex_cloud_dh_p1a_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dh_p1a_par1"));
      }

      /// <summary>
      /// Being static, this method and all its neighbours can be called without a
      /// DefaultCloudTranslations instance. Calling them through a derived type still returns the
      /// same text, because static methods are not overridden.
      /// </summary>
      public static string fenladex_cloud_dh_p1b_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dh_p1b_par1"));
      }

      public static string fenladex_cloud_dh_p1c_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        // The key is passed as a literal, and lookup matches that string, not the method name.
        // Renaming the method alone keeps the lookup working and breaks only the callers that use
        // the old name. Editing the literal changes which stored text is returned.
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dh_p1c_par1"));
      }

      /// <summary>
      /// This key has no _par1 suffix, unlike p1a through p1c above. The literal must stay exactly
      /// as the stored key is spelled. Adding or removing a suffix here would ask the lookup for a
      /// different key.
      /// </summary>
      public static string fenladex_cloud_dh_p1d(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dh_p1d"));
      }

      /// <summary>
      /// The free_par1 key here and the par2 key below are separate entries. Nothing in these
      /// methods falls back from one to the other, so a caller that needs the other text has to
      /// call the other method.
      /// </summary>
      public static string fenladex_cloud_dhb_pd3_free_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dhb_pd3_free_par1"));
      }

      public static string fenladex_cloud_dhb_pd3_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dhb_pd3_par2"));
      }

      /// <summary>
      /// Three ctr methods follow: plain free, par1, and regular_free. Each passes a distinct
      /// literal, so all three texts must exist under their own keys for every set of execution
      /// options in use.
      /// </summary>
      public static string fenladex_cloud_dhbctr_free_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dhbctr_free_par1"));
      }

      public static string fenladex_cloud_dhbctr_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dhbctr_par1"));
      }

      public static string fenladex_cloud_dhbctr_regular_free_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dhbctr_regular_free_par1"));
      }

      /// <summary>
      /// A short key goes through the same single call as the long ones. With no branch in the
      /// body, the cost and failure modes of this method are exactly those of one
      /// GetTranslationOfKey call.
      /// </summary>
      public static string fenladex_cloud_diagnostics(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_diagnostics"));
      }

      /// <summary>
      /// No code here limits key length; this long key is passed as a whole. Two keys that differed
      /// only by a trailing part would still be unrelated to this method, because nothing here
      /// matches prefixes.
      /// </summary>
      public static string fenladex_cloud_did_you_trigger_this_security_event_yourself(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_did_you_trigger_this_security_event_yourself"));
      }

      /// <summary>
      /// disable and disable_mfa, below, are independent keys. Changing the stored text under one
      /// does not affect the other, since each method asks only for its own literal.
      /// </summary>
      public static string fenladex_cloud_disable(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_disable"));
      }

      public static string fenladex_cloud_disable_mfa(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_disable_mfa"));
      }

      public static string fenladex_cloud_disconnect(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        // Null arguments are not checked here. Whether a null owner or null executionOptions is
        // accepted is decided entirely inside GetTranslationOfKey.
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_disconnect"));
      }

      /// <summary>
      /// The method returns only the stored text. It takes no value to insert into that text, so
      /// any filling in of parts of the returned string has to happen in the caller.
      /// </summary>
      public static string fenladex_cloud_discontinued_after_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_discontinued_after_par1"));
      }

      /// <summary>
      /// discount_par1 and discounts, below, differ by more than a suffix and are looked up
      /// separately. Neither method derives its text from the other.
      /// </summary>
      public static string fenladex_cloud_discount_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_discount_par1"));
      }

      public static string fenladex_cloud_discounts(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_discounts"));
      }

      public static string fenladex_cloud_discourse(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_discourse"));
      }

      /// <summary>
      /// The par2 suffix is part of the key as written. The method signature is the same as for
      /// keys without a suffix, so whatever the returned text needs to have filled in is left to
      /// the code that receives it.
      /// </summary>
      public static string fenladex_cloud_display_x_of_y_videos_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_display_x_of_y_videos_par2"));
      }

      /// <summary>
      /// The four disq methods from here through fenladex_cloud_disq_nfree_disq_n4yrb_dot vary in
      /// two independent parts of the key. Keep each literal aligned with its method name so that
      /// each of the four combinations maps to its own stored text.
      /// </summary>
      public static string fenladex_cloud_disq_free_disq_4yr_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_disq_free_disq_4yr_dot"));
      }

      public static string fenladex_cloud_disq_free_disq_n4yrb_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_disq_free_disq_n4yrb_dot"));
      }

      public static string fenladex_cloud_disq_nfree_disq_4yr_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_disq_nfree_disq_4yr_dot"));
      }

      /// <summary>
      /// This is the last of the four disq combinations. Because the four literals differ by only a
      /// few characters, a typo here would ask the lookup for a key that none of the other three
      /// methods covers.
      /// </summary>
      public static string fenladex_cloud_disq_nfree_disq_n4yrb_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_disq_nfree_disq_n4yrb_dot"));
      }

      /// <summary>
      /// The dl methods from h1 through p1d mix keys with and without the _par1 suffix. Each
      /// literal is copied as it stands, and a caller must pick the method whose key matches the
      /// text it needs.
      /// </summary>
      public static string fenladex_cloud_dl_h1_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_h1_par1"));
      }

      public static string fenladex_cloud_dl_h2_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_h2_par1"));
      }

      public static string fenladex_cloud_dl_p1a_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_p1a_par1"));
      }

      public static string fenladex_cloud_dl_p1b(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_p1b"));
      }

      public static string fenladex_cloud_dl_p1c_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_p1c_par1"));
      }

      public static string fenladex_cloud_dl_p1d(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_p1d"));
      }

      /// <summary>
      /// free1_par1 and free2_par1 are two numbered keys with the same shape. The numbers are part
      /// of the literal, so there is no loop or index that could reach a third one without a new
      /// method.
      /// </summary>
      public static string fenladex_cloud_dlr_pd3_free1_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dlr_pd3_free1_par1"));
      }

      public static string fenladex_cloud_dlr_pd3_free2_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dlr_pd3_free2_par1"));
      }

      public static string fenladex_cloud_dlr_pd3_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dlr_pd3_par2"));
      }

      /// <summary>
      /// As with the dh ctr group, the dlr ctr methods come in three independent variants:
      /// free_par1, par1, and regular_free_par1.
      /// </summary>
      public static string fenladex_cloud_dlrctr_free_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dlrctr_free_par1"));
      }

      public static string fenladex_cloud_dlrctr_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dlrctr_par1"));
      }

      public static string fenladex_cloud_dlrctr_regular_free_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dlrctr_regular_free_par1"));
      }

      /// <summary>
      /// The dm_first methods, h1 through p3, are independent calls. Since none of them keeps
      /// state, a page can request its headings and paragraphs in any order and get the same texts.
      /// </summary>
      public static string fenladex_cloud_dm_first_h1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dm_first_h1"));
      }

      public static string fenladex_cloud_dm_first_h2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dm_first_h2"));
      }

      public static string fenladex_cloud_dm_first_p1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dm_first_p1"));
      }

      public static string fenladex_cloud_dm_first_p2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dm_first_p2"));
      }

      public static string fenladex_cloud_dm_first_p3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dm_first_p3"));
      }

      public static string fenladex_cloud_dm_page_desc(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dm_page_desc"));
      }

      /// <summary>
      /// This returns only the stored prefix text. Joining it to the rest of a title is up to the
      /// caller, because no title value is passed in.
      /// </summary>
      public static string fenladex_cloud_dm_title_prefix(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dm_title_prefix"));
      }

      public static string fenladex_cloud_do_not_encrypt(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_do_not_encrypt"));
      }

      public static string fenladex_cloud_document_cloud(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_document_cloud"));
      }

      public static string fenladex_cloud_documentation(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_documentation"));
      }

      /// <summary>
      /// The result is whatever string is stored under this key for the given options. This method
      /// neither checks nor builds a URL; it casts and returns the lookup result like every other
      /// method here.
      /// </summary>
      public static string fenladex_cloud_documentation_url(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_documentation_url"));
      }

      /// <summary>
      /// A long run of download keys starts here. They share the fenladex_cloud_download prefix
      /// only by naming; each method is looked up on its own, and there is no grouping logic.
      /// </summary>
      public static string fenladex_cloud_download(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download"));
      }

      public static string fenladex_cloud_download_apple_app_store(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_apple_app_store"));
      }

      public static string fenladex_cloud_download_free_use(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_free_use"));
      }

      public static string fenladex_cloud_download_google_app_store(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_google_app_store"));
      }

      /// <summary>
      /// Several targets come in pairs of a plain _dot key and a _dot_par1 key: adf here, then bi
      /// and pq below. The excel, ftp and word targets have only the plain variant among these
      /// methods.
      /// </summary>
      public static string fenladex_cloud_download_into_adf_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_into_adf_dot"));
      }

      /// <summary>
      /// The _par1 key is separate from the plain _dot key just above. Nothing here makes one text
      /// fall back to the other if either is missing.
      /// </summary>
      public static string fenladex_cloud_download_into_adf_dot_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_into_adf_dot_par1"));
      }

      public static string fenladex_cloud_download_into_bi_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_into_bi_dot"));
      }

      public static string fenladex_cloud_download_into_bi_dot_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_into_bi_dot_par1"));
      }

      public static string fenladex_cloud_download_into_excel_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_into_excel_dot"));
      }

      public static string fenladex_cloud_download_into_ftp_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_into_ftp_dot"));
      }

      public static string fenladex_cloud_download_into_pq_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_into_pq_dot"));
      }

      /// <summary>
      /// The pq _dot_par1 key closes the last _dot and _dot_par1 pair in this group, completing the
      /// same pattern as the adf and bi pairs above.
      /// </summary>
      public static string fenladex_cloud_download_into_pq_dot_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_into_pq_dot_par1"));
      }

      public static string fenladex_cloud_download_into_word_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_into_word_dot"));
      }

      public static string fenladex_cloud_download_draritix(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_draritix"));
      }

      /// <summary>
      /// The invoice pdf and xml keys are separate entries. Choosing a format only changes which
      /// key is requested, not how the lookup is made.
      /// </summary>
      public static string fenladex_cloud_download_invoice_pdf(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_invoice_pdf"));
      }

      public static string fenladex_cloud_download_invoice_xml(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_invoice_xml"));
      }

      public static string fenladex_cloud_download_license(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_license"));
      }

      public static string fenladex_cloud_download_pdf(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_pdf"));
      }

      /// <summary>
      /// The four methods from here through the pass _for_desktop key come as a plain key and a
      /// _for_desktop key for each of two targets. Each is looked up on its own, with no shared
      /// base text.
      /// </summary>
      public static string fenladex_cloud_download_proton_authenticator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_proton_authenticator"));
      }

      public static string fenladex_cloud_download_proton_authenticator_for_desktop(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_proton_authenticator_for_desktop"));
      }

      public static string fenladex_cloud_download_proton_pass(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_proton_pass"));
      }

      public static string fenladex_cloud_download_proton_pass_for_desktop(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_proton_pass_for_desktop"));
      }

      /// <summary>
      /// The settings json and xml keys below work like the invoice pair: two separate keys, with
      /// no conversion or formatting in these methods.
      /// </summary>
      public static string fenladex_cloud_download_settings_json(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_settings_json"));
      }

      public static string fenladex_cloud_download_settings_xml(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_settings_xml"));
      }

      /// <summary>
      /// download_trial_par1 goes through the same path as its plain-named neighbours. The suffix
      /// changes only the key string passed to the lookup.
      /// </summary>
      public static string fenladex_cloud_download_trial_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_trial_par1"));
      }

      public static string fenladex_cloud_download_video(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_video"));
      }

      public static string fenladex_cloud_download_xml(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_xml"));
      }

      /// <summary>
      /// The dr methods, h1 through p1g, mix suffixed and unsuffixed keys. As elsewhere, the
      /// literal in each body, not the method name, decides which text comes back.
      /// </summary>
      public static string fenladex_cloud_dr_h1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dr_h1"));
      }

      public static string fenladex_cloud_dr_h2_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dr_h2_par1"));
      }

      public static string fenladex_cloud_dr_p1a_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dr_p1a_par1"));
      }

      public static string fenladex_cloud_dr_p1b(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dr_p1b"));
      }

      public static string fenladex_cloud_dr_p1c(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dr_p1c"));
      }

      public static string fenladex_cloud_dr_p1d(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dr_p1d"));
      }

      /// <summary>
      /// p1e_par1 and p1f_par1 carry the suffix while p1b, p1c, p1d and p1g do not. Keep each
      /// literal exactly as it stands when editing this group.
      /// </summary>
      public static string fenladex_cloud_dr_p1e_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dr_p1e_par1"));
      }

      public static string fenladex_cloud_dr_p1f_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dr_p1f_par1"));
      }

      public static string fenladex_cloud_dr_p1g(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dr_p1g"));
      }

      /// <summary>
      /// drive, statuspage and waypoint sit between the dr and drive_browser groups, out of prefix
      /// order. The position of a method in the class has no effect on behaviour, because each
      /// lookup is made only by its literal.
      /// </summary>
      public static string fenladex_cloud_drive(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive"));
      }

      public static string fenladex_cloud_statuspage(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_statuspage"));
      }

      /// <summary>
      /// waypoint follows the same single-call pattern. Calling it has no side effect on the other
      /// accessors, since the method writes nothing.
      /// </summary>
      public static string fenladex_cloud_waypoint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_waypoint"));
      }

      /// <summary>
      /// The drive_browser par1 and title keys are independent. A caller showing both makes two
      /// separate lookups with the same owner and options.
      /// </summary>
      public static string fenladex_cloud_drive_browser_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_browser_par1"));
      }

      public static string fenladex_cloud_drive_browser_title(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_browser_title"));
      }

      /// <summary>
      /// A large drive_explorer group begins here, and each entry is its own key. alt and alt_par1
      /// below differ only by suffix, but they are still looked up separately.
      /// </summary>
      public static string fenladex_cloud_drive_explorer_alt(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_explorer_alt"));
      }

      public static string fenladex_cloud_drive_explorer_alt_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_explorer_alt_par1"));
      }

      public static string fenladex_cloud_drive_explorer_attachments(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_explorer_attachments"));
      }

      public static string fenladex_cloud_drive_explorer_caption(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_explorer_caption"));
      }

      public static string fenladex_cloud_drive_explorer_documents(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_explorer_documents"));
      }

      /// <summary>
      /// footer_par1, like the other _par1 keys in this group, returns only stored text. No values
      /// are passed in, so any substitution happens in the caller.
      /// </summary>
      public static string fenladex_cloud_drive_explorer_footer_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_explorer_footer_par1"));
      }

      public static string fenladex_cloud_drive_explorer_invoice_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_explorer_invoice_par1"));
      }

      public static string fenladex_cloud_drive_explorer_invoices(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_explorer_invoices"));
      }

      /// <summary>
      /// modified, name and size are separate keys that are looked up one by one. Nothing here ties
      /// them together or keeps them consistent with each other.
      /// </summary>
      public static string fenladex_cloud_drive_explorer_modified(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_explorer_modified"));
      }

      public static string fenladex_cloud_drive_explorer_name(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_explorer_name"));
      }

      /// <summary>
      /// offline and online_only below are two distinct keys. The method returns the stored text
      /// for the chosen key and does not read or decide anything about a connection state.
      /// </summary>
      public static string fenladex_cloud_drive_explorer_offline(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_explorer_offline"));
      }

      public static string fenladex_cloud_drive_explorer_online_only(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_explorer_online_only"));
      }

      /// <summary>
      /// The quotation, specification and invoice _par1 keys in this group share the suffix only by
      /// name. Each maps to its own stored entry.
      /// </summary>
      public static string fenladex_cloud_drive_explorer_quotation_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_explorer_quotation_par1"));
      }

      public static string fenladex_cloud_drive_explorer_size(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_explorer_size"));
      }

      public static string fenladex_cloud_drive_explorer_specification_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_explorer_specification_par1"));
      }

      public static string fenladex_cloud_drive_explorer_this_pc(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_explorer_this_pc"));
      }

      /// <summary>
      /// your_apps is the last drive_explorer key, and it uses the same single-call body as the
      /// rest of the group.
      /// </summary>
      public static string fenladex_cloud_drive_explorer_your_apps(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_explorer_your_apps"));
      }

      /// <summary>
      /// drive_h1 ends the list of accessors. Adding a key after it means adding another method of
      /// the same shape, with a literal that exactly matches the stored key.
      /// </summary>
      public static string fenladex_cloud_drive_h1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
        return (string)(Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_h1"));
      }
    }
}
