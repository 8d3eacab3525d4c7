/*
 * Registers business function codes with the producer-level license requirement list and answers
 * license checks for them. The constructor runs after the base constructor and adds a
 * RequiresNothing requirement for each of 36 codes, every one of which also exists as a constant
 * in Modules. IsLicensed is overridden to report every function as licensed with editing not
 * allowed, and it does not consult those registrations. One lazily built instance, created with
 * the class's static owner and no execution options, is exposed through Current typed as
 * IFunctionLicenseRequirements.
 */
using System;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Business.Data
{
    public class FunctionLicenseRequirements : Draritix.Producer.Data.FunctionLicenseRequirements
    {
        /// <summary>
        /// Owner passed to the constructor when Current builds the shared instance; it is made from
        /// this class name.
        /// </summary>
        private static readonly GlobalState owner = GlobalState.ForAuto("FunctionLicenseRequirements", "_owner");
        private readonly static ExecutionOptions executionOptions = null;

        /// <summary>
        /// Public, so callers may build further instances besides the one behind Current, and each
        /// new instance repeats the registrations below.
        /// </summary>
        public FunctionLicenseRequirements(GlobalState owner, ExecutionOptions executionOptions)
            : base(owner, executionOptions)
        {
            // Keys are plain string literals matching the constants in Modules, not references to
            // them, so a renamed code has to be changed in both places.
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_ate_details", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_ate_list", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_cce_details", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_cce_list", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_cry_details", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_cry_list", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_cut_details", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_cut_list", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_dct_details", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_dct_list", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_gat_details", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_gat_list", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_gjl_details", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_gjl_list", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_gpd_details", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_gpd_list", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_gte_details", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_gte_list", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_gtn_details", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_gtn_list", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_gyr_details", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_gyr_list", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_ogn_details", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_ogn_list", RequiresNothing);
            // Besides the details and list pairs, ogn and psn each have an open_vcard function,
            // registered here in the same way.
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_ogn_details_open_vcard", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_pjt_details", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_pjt_list", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_psn_details", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_psn_list", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_psn_details_open_vcard", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_ptn_details", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_ptn_list", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_vce_details", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_vce_list", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_whe_details", RequiresNothing);
            AddOrReplaceRequirement(owner, executionOptions, "bus_ola_whe_list", RequiresNothing);
        }

        /// <summary>
        /// Returns true for any functionCode, including null or unregistered ones, and does not use
        /// currentApplication, owner, executionOptions or the registered requirements.
        /// </summary>
        public override bool IsLicensed(GlobalState owner, ExecutionOptions executionOptions, Application currentApplication, string functionCode, out bool allowEdit)
        {
            // An out parameter has to be assigned before return; callers always receive false
            // here, whatever code they ask about.
            allowEdit = false;

            return true;
        }

        #region Draritix SQL Layer

        private static IFunctionLicenseRequirements _currentInstance;
        private static object _currentInstanceLock = new Object();

        /// <summary>
        /// Double-checked lazy creation: the outer null test skips the lock once the instance
        /// exists, and the inner one stops two racing threads from each constructing and
        /// registering an instance.
        /// </summary>
        public static IFunctionLicenseRequirements Current
        {
            get
            {
                if (_currentInstance == null)
                {
                    lock (_currentInstanceLock)
                    {
                        if (_currentInstance == null)
                        {
                            // Passes null execution options, so the base constructor and every
                            // registration above receive that null.
                            _currentInstance = new FunctionLicenseRequirements(owner, null);
                        }
                    }
                }

                return _currentInstance;
            }
        }

        #endregion
    }
}
