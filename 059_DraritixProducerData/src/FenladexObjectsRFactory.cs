/*
 * Provides keyed delete, update and single-row fetch for FenladexObjectsR entities on top of the
 * generic FactoryBase. Each keyed method builds a fresh FilterObject holding one Equals filter on
 * a key field taken from EntityFields. It then passes that filter to the base Delete, Update or
 * FetchSingle and returns the result unchanged. The PK methods match on the id field and the NK
 * methods on code. CreateEntity and the two properties supply the entity, field set and relation
 * set the base class works with.
 */
using System;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// The generic arguments fix the entity, collection, fields and relations types that the
    /// inherited Delete, Update and FetchSingle produce and consume.
    /// </summary>
    public class FenladexObjectsRFactory : Draritix.Data.FactoryBase<FenladexObjectsREntity, FenladexObjectsRCollection, FenladexObjectsRFields, FenladexObjectsRRelations>
    {
        
        public FenladexObjectsRFactory()
        {
        }

                /// <summary>
                /// Returns the count from the base Delete. The id is placed in the filter without
                /// any check, so a null id is passed through as the comparison value.
                /// </summary>
                public int DeleteUsingPK(System.Nullable<decimal> id)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.id, Draritix.Data.CompareOperator.Equals, id, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.Delete(filter, true);
        }

        /// <summary>
        /// Which rows change is decided only by the id filter. The new values come from newEntity,
        /// which the base Update receives together with that filter.
        /// </summary>
        public int UpdateUsingPK(System.Nullable<decimal> id, FenladexObjectsREntity newEntity)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.id, Draritix.Data.CompareOperator.Equals, id, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.Update(filter, newEntity, true);
        }

        /// <summary>
        /// FetchSingle receives the same one-condition filter. What it returns when no row or
        /// several rows match is decided in the base class.
        /// </summary>
        public FenladexObjectsREntity FetchUsingPK(System.Nullable<decimal> id)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.id, Draritix.Data.CompareOperator.Equals, id, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.FetchSingle(filter);
        }
        
        /// <summary>
        /// Follows the same pattern as the PK methods, but the Equals test is on the code field
        /// instead of id.
        /// </summary>
        public int DeleteUsingNK(System.Nullable<decimal> code)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.code, Draritix.Data.CompareOperator.Equals, code, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.Delete(filter, true);
        }

        public int UpdateUsingNK(System.Nullable<decimal> code, FenladexObjectsREntity newEntity)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.code, Draritix.Data.CompareOperator.Equals, code, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.Update(filter, newEntity, true);
        }

        public FenladexObjectsREntity FetchUsingNK(System.Nullable<decimal> code)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.code, Draritix.Data.CompareOperator.Equals, code, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.FetchSingle(filter);
        }
		#region Custom Factory code

        /// <summary>
        /// Builds the entity directly from the point in time, the field definitions and the values,
        /// handing all three to the entity constructor unchanged.
        /// </summary>
        public override FenladexObjectsREntity CreateEntity(DateTime? pointInTime, System.Collections.Generic.List<Draritix.Data.FieldDefinition> fields, System.Collections.Generic.List<object> values)
		{
			return new FenladexObjectsREntity(pointInTime, fields, values);
    	}

		#endregion

        #region Class Property Declarations

        /// <summary>
        /// Every filter in this class reads its field descriptor through this property, so all of
        /// them share the single FenladexObjectsRFields.Current instance.
        /// </summary>
        public override FenladexObjectsRFields EntityFields
        {
            get { return FenladexObjectsRFields.Current; }
        }
        
        public override FenladexObjectsRRelations Relations
        {
            get { return FenladexObjectsRRelations.Current; }
        }


        #endregion
    }
}
