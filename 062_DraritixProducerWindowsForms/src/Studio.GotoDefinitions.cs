/*
 * Registers a fixed table of goto links with gotoDefinitions, one AddDestination call per link.
 * Each call passes three strings read by numeric id from EmbeddedStringReader, then a field of one
 * entity's Current field set, then the field on a second entity that the value is matched against.
 * Consecutive calls often reuse the same first string, so one source can get several destinations.
 * Calls that pass null as the fourth argument pair it with EntityFieldHolder.Value instead of a
 * named field. ByDestFetchTag is independent of that table: it builds a test on a GotoDef's
 * destFT.
 */
#region Libraries

using System;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using Lookups;

#endregion

namespace Draritix.Producer.Windows.Forms
{
        /// <summary>
        /// Draritix Producer Studio.
        /// </summary>
        
        public partial class Studio : System.Windows.Forms.Control, IDocumentManager
        {
                /// <summary>
                /// Add goto definitions.
                /// </summary>
                
                void AddGotoDefinitions()
                {
                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(64727), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(61156), FenladexViewsVFields.Current.apn_code, FenladexApplicationsVFields.Current.apn_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(64727), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(64246), FenladexViewsVFields.Current.viw_code, FenladexViewsVFields.Current.viw_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(65042), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(61156), FenladexModuleViewUsagesVFields.Current.apn_viw_code, FenladexApplicationsVFields.Current.apn_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(65042), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(64300), FenladexModuleViewUsagesVFields.Current.mde_code, FenladexModulesVFields.Current.mde_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(65177), EmbeddedStringReader.ReadString(87747), EmbeddedStringReader.ReadString(61156), FenladexModuleViewUsagesVFields.Current.apn_mde_code, FenladexApplicationsVFields.Current.apn_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(65177), EmbeddedStringReader.ReadString(87747), EmbeddedStringReader.ReadString(64246), FenladexModuleViewUsagesVFields.Current.viw_code, FenladexViewsVFields.Current.viw_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(65177), EmbeddedStringReader.ReadString(87750), EmbeddedStringReader.ReadString(61156), FenladexModuleViewUsagesVFields.Current.apn_mde_code, FenladexApplicationsVFields.Current.apn_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(65177), EmbeddedStringReader.ReadString(87750), EmbeddedStringReader.ReadString(64271), FenladexModuleViewUsagesVFields.Current.viw_code, FenladexViewsVFields.Current.viw_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(64325), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(87753), null, EntityFieldHolder.Value);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(64325), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(87770), FenladexApplicationUsersVFields.Current.usr_code, FenladexUsersVFields.Current.usr_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(65265), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(61156), FenladexApplicationUsersVFields.Current.apn_code, FenladexApplicationsVFields.Current.apn_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(64196), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(87795), null, EntityFieldHolder.Value);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(64196), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(87812), FenladexApnLanguagesVFields.Current.lge_code, FenladexLanguagesVFields.Current.lge_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(64756), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(61156), FenladexRefConstraintsVFields.Current.apn_to_code, FenladexApplicationsVFields.Current.apn_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(64756), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(64221), FenladexRefConstraintsVFields.Current.tbe_to_code, FenladexTablesVFields.Current.tbe_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(64756), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(64677), FenladexRefConstraintsVFields.Current.rct_name, FenladexRefConstraintsVFields.Current.rct_name);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(64992), EmbeddedStringReader.ReadString(87837), EmbeddedStringReader.ReadString(61156), FenladexViewElementsVFields.Current.apn_tbe_code, FenladexApplicationsVFields.Current.apn_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(64992), EmbeddedStringReader.ReadString(87837), EmbeddedStringReader.ReadString(64221), FenladexViewElementsVFields.Current.tbe_code, FenladexTablesVFields.Current.tbe_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(64992), EmbeddedStringReader.ReadString(87747), EmbeddedStringReader.ReadString(61156), FenladexViewElementsVFields.Current.apn_viw_code, FenladexApplicationsVFields.Current.apn_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(64992), EmbeddedStringReader.ReadString(87747), EmbeddedStringReader.ReadString(64246), FenladexViewElementsVFields.Current.viw_code, FenladexViewsVFields.Current.viw_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(64992), EmbeddedStringReader.ReadString(87750), EmbeddedStringReader.ReadString(61156), FenladexViewElementsVFields.Current.apn_viw_code, FenladexApplicationsVFields.Current.apn_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(64992), EmbeddedStringReader.ReadString(87750), EmbeddedStringReader.ReadString(64271), FenladexViewElementsVFields.Current.viw_code, FenladexViewsVFields.Current.viw_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(87840), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(87753), null, EntityFieldHolder.Value);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(87840), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(87865), FenladexPartitionUsersVFields.Current.usr_code, FenladexUsersVFields.Current.usr_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(65372), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(87753), null, EntityFieldHolder.Value);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(65372), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(87770), FenladexUserRolesVFields.Current.usr_code, FenladexUsersVFields.Current.usr_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(65240), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(87753), null, EntityFieldHolder.Value);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(65240), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(87890), FenladexUserRolesVFields.Current.rle_code, FenladexRolesVFields.Current.rle_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(65397), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(87753), null, EntityFieldHolder.Value);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(65397), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(87915), FenladexRoleFunctionsVFields.Current.ftn_code, FenladexFunctionsVFields.Current.ftn_code);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(65309), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(87753), null, EntityFieldHolder.Value);

                        //*newGotoDef
                        gotoDefinitions.AddDestination(EmbeddedStringReader.ReadString(65309), EmbeddedStringReader.ReadString(87744), EmbeddedStringReader.ReadString(87890), FenladexRoleFunctionsVFields.Current.rle_code, FenladexRolesVFields.Current.rle_code);
                }



                /// <summary>
                /// Builds a Predicate&lt;GotoDef&gt;, the delegate type that List&lt;T&gt;.Find,
                /// FindAll and Exists take, for matching GotoDef entries by destFT. The destFT
                /// argument is captured by the returned anonymous delegate, so each call yields a
                /// separate test bound to its own value, and it stays fixed for that delegate's
                /// lifetime. The method is static and reads no Studio state, so it can be called
                /// before or after AddGotoDefinitions. A call with destFT = "X" gives a test that
                /// holds for exactly those entries whose destFT compares equal to "X" under ==.
                /// </summary>
                static Predicate<GotoDef> ByDestFetchTag(string destFT)
                {
                        // Matching relies on ==, so nothing is trimmed or case-folded first, and a
                        // null destFT argument matches entries whose destFT is null. If several
                        // entries carry the same destFT, all of them pass, and which one a caller
                        // gets depends on the search method used, such as Find returning the first
                        // match.
                        return delegate(GotoDef p) { return p.destFT == destFT; };
                }
        }
}
