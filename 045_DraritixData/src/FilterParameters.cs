using System;
using System.Collections.Generic;

namespace Draritix.Data
{
   /// <summary>
   /// The filters of a <see cref="FilterGroup"/>, applied in order with their logical operators.
   /// </summary>
   public class FilterParameters : List<Filter>, ICloneable
   {
      /// <summary>
      /// Makes a deep copy: every filter is cloned.
      /// </summary>
      public FilterParameters Clone()
      {
         var result = new FilterParameters();

         foreach (var filter in this)
         {
            result.Add(filter?.Clone());
         }

         return result;
      }

      object ICloneable.Clone()
      {
         return this.Clone();
      }
   }
}
