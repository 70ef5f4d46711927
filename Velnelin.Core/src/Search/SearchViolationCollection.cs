namespace Velnelin.Core.Search
{
   /// <summary>
   /// Implements a typed collection of search violations
   /// </summary>
   public sealed class SearchViolationCollection 
      :  TypedCollection<ISearchViolation>
      ,  ISearchViolationCollection
   {
      /// <summary>
      /// Constructs an empty collection
      /// </summary>
      public SearchViolationCollection()
      {
      }
   }
}
