using Draritix.Data;
namespace Draritix.Producer.Data
{
    /// <summary>
    /// Draritix Producer entity 'FENLADEX_STG_PICKLIST'.
    /// 
    /// Remarks: Picklijst van de ScreenSet Standaard enumeraties Opties.
    /// </summary>
    public class FenladexStgPicklistREntity : Draritix.Data.EntityBase
    {
        /// <summary>
        /// Create typed entity for 'FENLADEX_STG_PICKLIST'.
        /// </summary>
        /// 
        /// <param name="pointInTime">Time at which the entity is current.</param>
        /// <param name="fields">Field metadata which depicts the mapping of values to columns.</param>
        /// <param name="values">Array of values as defined by the fields metadata.</param>
        public FenladexStgPicklistREntity(
            System.DateTime? pointInTime,
            System.Collections.Generic.List<Draritix.Data.FieldDefinition> fields,
            System.Collections.Generic.List<object> values)
           : base(DataContext.Current.FenladexStgPicklistRFactory, pointInTime, fields, values)
        {
        }
        
        /// <summary>
        /// Create clone of this entity.
        /// </summary>
        /// 
        /// <returns>Clone of this entity.</returns>
        public FenladexStgPicklistREntity Clone()
        {
            // The cast relies on base.Clone returning an FenladexStgPicklistREntity; any other type
            // throws InvalidCastException.
            var _entityResult = (FenladexStgPicklistREntity)base.Clone();

            return _entityResult;
        }
                
        public decimal? code
        {
            // Unlike the other entities, code here is decimal? and not string, so values compared
            // with FenladexSettingsVEntity codes need conversion.
            get { return GetField<decimal?>(FenladexStgPicklistRFields.Current.code); }
            set { SetField(FenladexStgPicklistRFields.Current.code, value); }
        }
                
        /// <summary>
        /// De interne identificatie.
        /// </summary>
        public decimal? id
        {
            get { return GetField<decimal?>(FenladexStgPicklistRFields.Current.id); }
            set { SetField(FenladexStgPicklistRFields.Current.id, value); }
        }
                
        /// <summary>
        /// Een duidelijke korte omschrijving van deze OPTION SET.
        /// </summary>
        public string label
        {
            get { return GetField<string>(FenladexStgPicklistRFields.Current.label); }
            set { SetField(FenladexStgPicklistRFields.Current.label, value); }
        }
                
        public string stg_authentication_order
        {
            // Has the same name as the settings column, so a picklist row can be matched to a
            // setting by this text.
            get { return GetField<string>(FenladexStgPicklistRFields.Current.stg_authentication_order); }
            set { SetField(FenladexStgPicklistRFields.Current.stg_authentication_order, value); }
        }
                
        public decimal? stg_id
        {
            // Nullable like stg_id in FenladexSettingsVEntity; a null value matches no setting row.
            get { return GetField<decimal?>(FenladexStgPicklistRFields.Current.stg_id); }
            set { SetField(FenladexStgPicklistRFields.Current.stg_id, value); }
        }
    }
}
