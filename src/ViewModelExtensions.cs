/*
 * Synchronizes a target list with a source list in place, keeping matching target items so bound
 * views see updates rather than rebuilt items.
 */
using System.Collections.Generic;
using System.Linq;

namespace VocomViewModel
{
   static public class ViewModelExtensions
   {
      public delegate targetT OddListCreate<in sourceT, out targetT>(sourceT source);
      public delegate bool OddListEquals<in sourceT, in targetT>(sourceT source, targetT target);
      public delegate void OddListUpdate<in sourceT, in targetT>(sourceT source, targetT target);


      /// <summary>
      /// Assumes both lists share one order. Example: target [A,C], source [A,B,C]: nothing is
      /// removed; A is updated, B is created and inserted at 1, C is updated.
      /// </summary>
      static public void UpdateFromOddSortedList<sourceT, targetT>(this IList<targetT> targetList, IList<sourceT> sourceList, OddListEquals<sourceT, targetT> equals, OddListUpdate<sourceT, targetT> update, OddListCreate<sourceT, targetT> create)
      {
         // Remove target items that do NOT exist source
         foreach (targetT target in targetList.Where(target => sourceList.All(source => !equals(source, target))).ToArray())
            targetList.Remove(target);

         // Insert sources
         for (int i = 0; i < sourceList.Count; i++)
         {
            if (i < targetList.Count && equals(sourceList[i], targetList[i]))
               update(sourceList[i], targetList[i]);
            else
               targetList.Insert(i, create(sourceList[i]));
         }
      }
   }
}
