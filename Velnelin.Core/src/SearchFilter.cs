/*
 * Wraps an ISearch, required non-null, as a data filter and exposes it read-only through Search;
 * the search is fixed at construction.
 */
using Velnelin.Core.Search;

namespace Velnelin.Core
{
   public class SearchFilter : DataFilter, ISearchFilter
   {
      public SearchFilter( ISearch search)
      {
         Utility.EnsureNotNull(search, "search");
         search_ = search;
      }

      #region ISearchFilter Members

      public ISearch Search
      {
         get
         {
            return search_;
         }
      }

      #endregion


      private ISearch search_;
   }
}
