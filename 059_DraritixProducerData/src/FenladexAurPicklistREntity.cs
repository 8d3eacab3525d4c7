using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data {

    #region Factory

    /// <summary>
    /// Entity for FENLADEX_AUR_PICKLIST_R.
    /// </summary>
    public class FenladexAurPicklistREntity : EntityBase {


        /// <summary>
        /// Needs an active DataContext.Current to obtain the picklist factory; fields and values
        /// are paired by position.
        /// </summary>
        public FenladexAurPicklistREntity (DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
            : base (DataContext.Current.FenladexAurPicklistRFactory, pointInTime, fields, values)
        {}

        /// <summary>
        /// Clones this FenladexAurPicklistREntity instance.
        /// </summary>
        public FenladexAurPicklistREntity Clone ()
        {
            // The base copy is cast back to this picklist type so callers get a typed clone.
            return (FenladexAurPicklistREntity)base.Clone();
        }


        /// <summary>
        /// Column AUR_ID: Row Identifier
        /// Type: Decimal.
        /// </summary>
        public Decimal? aur_id {
        	get {
                return GetField<Decimal?> (FenladexAurPicklistRFields.Current.aur_id);
        	}
        	set { 
                SetField (FenladexAurPicklistRFields.Current.aur_id, value);
            }
        }

        /// <summary>
        /// Column AUR_LABEL: Column description of the row.
        /// Type: String.
        /// </summary>
        public String aur_label {
        	get {
                return GetField<String> (FenladexAurPicklistRFields.Current.aur_label);
        	}
        	set { 
                SetField (FenladexAurPicklistRFields.Current.aur_label, value);
            }
        }

        /// <summary>
        /// Key column CODE: Key column of the row.
        /// Type: String.
        /// </summary>
        public String code {
        	// code and id together make up the key of a picklist entry.
        	get {
                return GetField<String> (FenladexAurPicklistRFields.Current.code);
        	}
        	set { 
                SetField (FenladexAurPicklistRFields.Current.code, value);
            }
        }

        /// <summary>
        /// Key column ID: Key column of the row.
        /// Type: Decimal.
        /// </summary>
        public Decimal? id {
        	get {
                return GetField<Decimal?> (FenladexAurPicklistRFields.Current.id);
        	}
        	set { 
                SetField (FenladexAurPicklistRFields.Current.id, value);
            }
        }

    }

    #endregion
}
