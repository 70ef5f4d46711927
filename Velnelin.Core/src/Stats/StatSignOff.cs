/*
 * A statistic registered under the name signOff, with no behavior of its own.
 */
namespace Velnelin.Core.Stats
{
    public sealed class StatSignOff : StatBase
    {
        public StatSignOff()
            : base("signOff")
    {
    }
    }
    
}
