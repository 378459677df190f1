/*
 * Adds a lazy mapping of each item in a sequence through a conversion delegate; nothing is
 * converted until the result is enumerated.
 */
using System.Collections.Generic;

namespace VocomViewModel
{
   static public class ListConversionExtensions
   {
      public delegate targetT Conversion<in sourceT, out targetT>(sourceT source);

      static public IEnumerable<targetT> ConvertEach<sourceT, targetT>(this IEnumerable<sourceT> sourceList, Conversion<sourceT, targetT> convert)
      {
         foreach (var source in sourceList)
            yield return convert(source);
      }
   }
}
