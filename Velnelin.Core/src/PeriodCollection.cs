/*
 * Typed IPeriod collection exposed as IPeriodCollection; all of its behavior comes from
 * TypedCollection.
 */
namespace Velnelin.Core
{
    public sealed class PeriodCollection :
        TypedCollection<IPeriod>,
        IPeriodCollection
    {
        public PeriodCollection()
        {
        }
    }
}
