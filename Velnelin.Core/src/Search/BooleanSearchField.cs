/*
 * A search field of Boolean type, identified only by its name.
 */
using System;

namespace Velnelin.Core.Search
{
   public class BooleanSearchField : SearchFieldBase
   {
      public BooleanSearchField(string name)
         : base(name, SearchFieldType.Boolean)
      {
      }
   }
}
