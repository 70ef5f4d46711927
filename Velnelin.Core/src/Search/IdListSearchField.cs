/*
 * A search field of IdList type, identified only by its name.
 */
using System;

namespace Velnelin.Core.Search
{
   public class IdListSearchField : SearchFieldBase
   {
      public IdListSearchField(string name)
         : base(name, SearchFieldType.IdList)
      {
      }
   }
}
