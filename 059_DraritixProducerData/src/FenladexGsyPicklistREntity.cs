using System;
using System.Collections.Generic;

using Draritix.Data;

#pragma warning disable 1591

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity of table GSY_PICKLIST_R.
    /// </summary>
    public class FenladexGsyPicklistREntity: EntityBase
    {
        #region Constructor.

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pointInTime">Point in time in the past or null for current values.</param>
        /// <param name="fields">Fields to create entity for.</param>
        /// <param name="values">Values for fields.</param>
        public FenladexGsyPicklistREntity(System.Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values) : base(DataContext.Current.FenladexGsyPicklistRFactory, pointInTime, fields, values)
        {
        }

        /// <summary>
        /// Clones this entity.
        /// </summary>
        /// <returns>Clone of this entity.</returns>
        public FenladexGsyPicklistREntity Clone() {return (FenladexGsyPicklistREntity)base.Clone();}

        #endregion // Constructor.

        #region Members.

        /// <summary>
        /// Getter and Setter for field CODE.
        /// </summary>
        public System.String code
        {
            // Reads through FenladexGsyPicklistRFields.Current. Its keys are not interchangeable with
            // those of the glossary and term entities, even for columns of the same name.
            get { return base.GetField<System.String>(FenladexGsyPicklistRFields.Current.code); }

            // The same key as the getter, so a written value reads back unchanged.
            set { base.SetField(FenladexGsyPicklistRFields.Current.code, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_CODE.
        /// </summary>
        public System.String gsy_code
        {
            get { return base.GetField<System.String>(FenladexGsyPicklistRFields.Current.gsy_code); }

            set { base.SetField(FenladexGsyPicklistRFields.Current.gsy_code, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_ID.
        /// </summary>
        public System.Nullable<System.Decimal> gsy_id
        {
            // The key is gsy_id here, as on the terms entity, not GlossaryId.
            get { return base.GetField<System.Nullable<System.Decimal>>(FenladexGsyPicklistRFields.Current.gsy_id); }

            set { base.SetField(FenladexGsyPicklistRFields.Current.gsy_id, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_LABEL.
        /// </summary>
        public System.String gsy_label
        {
            get { return base.GetField<System.String>(FenladexGsyPicklistRFields.Current.gsy_label); }

            set { base.SetField(FenladexGsyPicklistRFields.Current.gsy_label, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_VOLLEDIGE_CODE.
        /// </summary>
        public System.Nullable<System.Decimal> gsy_volledige_code
        {
            // Unlike on the glossary and term entities, GSY_VOLLEDIGE_CODE is a nullable decimal
            // here. Copying it to or from their string property needs an explicit conversion.
            get { return base.GetField<System.Nullable<System.Decimal>>(FenladexGsyPicklistRFields.Current.gsy_volledige_code); }

            set { base.SetField(FenladexGsyPicklistRFields.Current.gsy_volledige_code, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field ID.
        /// </summary>
        public System.Nullable<System.Decimal> id
        {
            // The pick list row's own id, separate from gsy_id.
            get { return base.GetField<System.Nullable<System.Decimal>>(FenladexGsyPicklistRFields.Current.id); }

            set { base.SetField(FenladexGsyPicklistRFields.Current.id, value); }
        }
	
        #endregion // Members.
    }

}
