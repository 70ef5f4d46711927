/*
 * A search field of Color type, identified only by its name.
 */
using System;

namespace Velnelin.Core.Search
{
   public class ColorSearchField : SearchFieldBase
   {
      public ColorSearchField(string name)
         : base(name, SearchFieldType.Color)
      {
      }
   }
}
