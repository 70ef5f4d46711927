using System;

namespace Velnelin.Core.Search
{
   /// <summary>
   /// Search field whose content is a string
   /// </summary>
   public class StringSearchField : SearchFieldBase
   {
      /// <summary>
      /// The field type is always String; only the name varies.
      /// </summary>
      public StringSearchField(string name)
         : base(name, SearchFieldType.String)
      {
      }
   }
}
