/*
 * Extends the producer-level Modules class with string constants naming business functions. Most
 * come as a _details and _list pair per short code. The ogn and psn codes also have an open_vcard
 * entry, and ptn has an export_xaf entry.
 */
using Draritix.Producer.Data;

namespace Draritix.Business.Data
{
    public class Modules : Draritix.Producer.Data.Modules
    {
        /// <summary>
        /// Being const, each value is copied into calling assemblies at compile time, so a changed
        /// value reaches them only after they are rebuilt.
        /// </summary>
        public const string bus_ola_ate_details = "bus_ola_ate_details";
        public const string bus_ola_ate_list = "bus_ola_ate_list";
        /// <summary>
        /// FunctionLicenseRequirements registers these same strings as literals rather than through
        /// these constants, so an edit here does not carry over there.
        /// </summary>
        public const string bus_ola_cce_details = "bus_ola_cce_details";
        public const string bus_ola_cce_list = "bus_ola_cce_list";
        public const string bus_ola_cry_details = "bus_ola_cry_details";
        public const string bus_ola_cry_list = "bus_ola_cry_list";
        public const string bus_ola_cut_details = "bus_ola_cut_details";
        public const string bus_ola_cut_list = "bus_ola_cut_list";
        public const string bus_ola_dct_details = "bus_ola_dct_details";
        public const string bus_ola_dct_list = "bus_ola_dct_list";
        public const string bus_ola_gat_details = "bus_ola_gat_details";
        public const string bus_ola_gat_list = "bus_ola_gat_list";
        public const string bus_ola_gjl_details = "bus_ola_gjl_details";
        public const string bus_ola_gjl_list = "bus_ola_gjl_list";
        public const string bus_ola_gpd_details = "bus_ola_gpd_details";
        public const string bus_ola_gpd_list = "bus_ola_gpd_list";
        public const string bus_ola_gte_details = "bus_ola_gte_details";
        public const string bus_ola_gte_list = "bus_ola_gte_list";
        public const string bus_ola_gtn_details = "bus_ola_gtn_details";
        public const string bus_ola_gtn_list = "bus_ola_gtn_list";
        public const string bus_ola_gyr_details = "bus_ola_gyr_details";
        public const string bus_ola_gyr_list = "bus_ola_gyr_list";
        public const string bus_ola_ogn_details = "bus_ola_ogn_details";
        public const string bus_ola_ogn_list = "bus_ola_ogn_list";
        /// <summary>
        /// This open_vcard variant sits beside its details and list pair, and
        /// FunctionLicenseRequirements registers it like them.
        /// </summary>
        public const string bus_ola_ogn_details_open_vcard = "bus_ola_ogn_details_open_vcard";
        public const string bus_ola_pjt_details = "bus_ola_pjt_details";
        public const string bus_ola_pjt_list = "bus_ola_pjt_list";
        public const string bus_ola_psn_details = "bus_ola_psn_details";
        public const string bus_ola_psn_list = "bus_ola_psn_list";
        public const string bus_ola_psn_details_open_vcard = "bus_ola_psn_details_open_vcard";
        public const string bus_ola_ptn_details = "bus_ola_ptn_details";
        public const string bus_ola_ptn_details_export_xaf = "bus_ola_ptn_details_export_xaf";
        public const string bus_ola_ptn_list = "bus_ola_ptn_list";
        public const string bus_ola_vce_details = "bus_ola_vce_details";
        public const string bus_ola_vce_list = "bus_ola_vce_list";
        public const string bus_ola_whe_details = "bus_ola_whe_details";
        public const string bus_ola_whe_list = "bus_ola_whe_list";

        public const string bus_xxxx = "bus_xxxxf";
    }
}
