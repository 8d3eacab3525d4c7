using Draritix.Data;
namespace Draritix.Producer.Data
{
    /// <summary>
    /// Draritix Producer entity 'FENLADEX_SESSION_TRACE'.
    /// 
    /// Remarks: Uitgebreide SQL uitvoer informatie, per sessie, voor analyse van functioneren.
    /// </summary>
    public class FenladexSessionTraceREntity : Draritix.Data.EntityBase
    {
        /// <summary>
        /// Create typed entity for 'FENLADEX_SESSION_TRACE'.
        /// </summary>
        /// 
        /// <param name="pointInTime">Time at which the entity is current.</param>
        /// <param name="fields">Field metadata which depicts the mapping of values to columns.</param>
        /// <param name="values">Array of values as defined by the fields metadata.</param>
        public FenladexSessionTraceREntity(
            System.DateTime? pointInTime,
            System.Collections.Generic.List<Draritix.Data.FieldDefinition> fields,
            System.Collections.Generic.List<object> values)
           : base(DataContext.Current.FenladexSessionTraceRFactory, pointInTime, fields, values)
        {
        }
        
        /// <summary>
        /// Create clone of this entity.
        /// </summary>
        /// 
        /// <returns>Clone of this entity.</returns>
        public FenladexSessionTraceREntity Clone()
        {
            // The cast holds because base.Clone is expected to return an object of the runtime
            // type, so the copy is again an FenladexSessionTraceREntity; if it returned a plain
            // EntityBase the cast would throw InvalidCastException.
            var _entityResult = (FenladexSessionTraceREntity)base.Clone();

            return _entityResult;
        }
                
        public string code
        {
            // Every accessor goes through the field definition from
            // FenladexSessionTraceRFields.Current rather than a column name, so renaming the property
            // does not change the column it maps to.
            get { return GetField<string>(FenladexSessionTraceRFields.Current.code); }
            set { SetField(FenladexSessionTraceRFields.Current.code, value); }
        }
                
        /// <summary>
        /// Technische identificatie waarop alle relaties worden gelegd.
        /// </summary>
        public decimal? id
        {
            // The id is read as decimal? so a missing or null value arrives as null rather than
            // zero; callers must check HasValue before using it as a key.
            get { return GetField<decimal?>(FenladexSessionTraceRFields.Current.id); }
            set { SetField(FenladexSessionTraceRFields.Current.id, value); }
        }
                
        /// <summary>
        /// Naam van het object dat de statistiek koppelt.
        /// </summary>
        public string name
        {
            get { return GetField<string>(FenladexSessionTraceRFields.Current.name); }
            set { SetField(FenladexSessionTraceRFields.Current.name, value); }
        }
                
        /// <summary>
        /// Sorteervolgorde bij weergave.
        /// </summary>
        public string sorting_order
        {
            get { return GetField<string>(FenladexSessionTraceRFields.Current.sorting_order); }
            set { SetField(FenladexSessionTraceRFields.Current.sorting_order, value); }
        }
                
        /// <summary>
        /// Declared decimal? like id and value, so an absent hash reads as null and never as zero.
        /// </summary>
        public decimal? statisticHash
        {
            get { return GetField<decimal?>(FenladexSessionTraceRFields.Current.statisticHash); }
            set { SetField(FenladexSessionTraceRFields.Current.statisticHash, value); }
        }
                
        /// <summary>
        /// Numerieke waarde.
        /// </summary>
        public decimal? value
        {
            // Inside this setter the keyword value is the assigned argument, not the property, so
            // the call stores what the caller passed.
            get { return GetField<decimal?>(FenladexSessionTraceRFields.Current.value); }
            set { SetField(FenladexSessionTraceRFields.Current.value, value); }
        }
    }
}
