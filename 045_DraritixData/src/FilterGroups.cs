/*
 * Keeps a list of filter groups, one of which can be a default group that is created and appended
 * on first request. Clone() copies each group with FilterGroup.Clone(), which carries over only
 * the entity-field filters and the operator, and puts the default's copy first. Clone(owner,
 * executionOptions) makes deep copies in the original order and keeps the default mapped to its
 * copy.
 */
using System;
using System.Collections.Generic;


namespace Draritix.Data
{
    public class FilterGroups:
        List<FilterGroup>,
        ICloneable
    {
      private FilterGroup defaultFilterGroup;

       public FilterGroups(): base()
        {
        }

       public FilterGroups(int capacity): base(capacity)
        {
        }

      /// <summary>
      /// The default group, created and appended on the first call, as <see cref="Default"/>.
      /// </summary>
      public FilterGroup GetDefault(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
         return Default;
      }

      public FilterGroup Default
      {
         get {
            // The default is appended at the end, so it sits first only when the list was empty;
            // with two groups already present it becomes index 2.
            if (defaultFilterGroup == null)
            {
               defaultFilterGroup = new FilterGroup();
               this.Add(defaultFilterGroup);
            }

            return defaultFilterGroup;
         }
      }

      public FilterGroups Clone()
      {
         var result = new FilterGroups();

         // The default's copy goes first: for groups A, D, B with D the default, the copy holds D,
         // A, B.
         if (this.defaultFilterGroup != null)
         {
            result.defaultFilterGroup = this.defaultFilterGroup.Clone();
            result.Add(result.defaultFilterGroup);
         }

         foreach(var filterGroup in this)
         {
            if (filterGroup != this.defaultFilterGroup)
            {
               result.Add(filterGroup.Clone());
            }
         }

         return result;
      }

      /// <summary>
      /// A deep copy of the groups, with their simple filters and nested groups.
      /// </summary>
      public FilterGroups Clone(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      {
         var result = new FilterGroups(Count);

         foreach (var filterGroup in this)
         {
            var copy = filterGroup.Clone(owner, executionOptions);

            // The default is matched by reference, so the result's default is the copy made from
            // it.
            if (filterGroup == this.defaultFilterGroup)
            {
               result.defaultFilterGroup = copy;
            }

            result.Add(copy);
         }

         return result;
      }

      object ICloneable.Clone()
      {
         return this.Clone();
      }
   }
}
