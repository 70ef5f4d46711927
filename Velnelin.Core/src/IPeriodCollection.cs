namespace Velnelin.Core
{
    /// <summary>
    /// A typed collection of periods.
    /// </summary>
    public interface IPeriodCollection : ITypedCollection<IPeriod>
    {
    }
}
