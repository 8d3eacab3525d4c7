using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data {

    #region Factory

    /// <summary>
    /// Entity for FENLADEX_CDE_PICKLIST_R.
    /// </summary>
    public class FenladexCdePicklistREntity : EntityBase {


        /// <summary>
        /// Needs an active DataContext.Current to obtain this picklist's factory; fields and values
        /// are paired by position.
        /// </summary>
        public FenladexCdePicklistREntity (DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
            : base (DataContext.Current.FenladexCdePicklistRFactory, pointInTime, fields, values)
        {}

        /// <summary>
        /// Clones this FenladexCdePicklistREntity instance.
        /// </summary>
        public FenladexCdePicklistREntity Clone ()
        {
            // The copy made by the base entity is cast back to this picklist type before it is
            // returned.
            return (FenladexCdePicklistREntity)base.Clone();
        }


        /// <summary>
        /// Alternate key column CDE_CODE: Code definition identifier.
        /// Type: String.
        /// </summary>
        public String cde_code {
        	// Alternate key, so it should be unique among entries even though code and id form the
        	// main key.
        	get {
                return GetField<String> (FenladexCdePicklistRFields.Current.cde_code);
        	}
        	set { 
                SetField (FenladexCdePicklistRFields.Current.cde_code, value);
            }
        }

        /// <summary>
        /// Column CDE_ID: Code definition identifier.
        /// Type: Decimal.
        /// </summary>
        public Decimal? cde_id {
        	get {
                return GetField<Decimal?> (FenladexCdePicklistRFields.Current.cde_id);
        	}
        	set { 
                SetField (FenladexCdePicklistRFields.Current.cde_id, value);
            }
        }

        /// <summary>
        /// Column CDE_LABEL: Description.
        /// Type: String.
        /// </summary>
        public String cde_label {
        	get {
                return GetField<String> (FenladexCdePicklistRFields.Current.cde_label);
        	}
        	set { 
                SetField (FenladexCdePicklistRFields.Current.cde_label, value);
            }
        }

        /// <summary>
        /// Key column CODE: Code for link to related to BKN_* and TXA_*.
        /// Type: String.
        /// </summary>
        public String code {
        	// code and id together make up the key of this entry and link it to the related
        	// tables.
        	get {
                return GetField<String> (FenladexCdePicklistRFields.Current.code);
        	}
        	set { 
                SetField (FenladexCdePicklistRFields.Current.code, value);
            }
        }

        /// <summary>
        /// Key column ID: Identifier for link to related to BKN_* and TXA_*.
        /// Type: Decimal.
        /// </summary>
        public Decimal? id {
        	get {
                return GetField<Decimal?> (FenladexCdePicklistRFields.Current.id);
        	}
        	set { 
                SetField (FenladexCdePicklistRFields.Current.id, value);
            }
        }

    }

    #endregion
}
