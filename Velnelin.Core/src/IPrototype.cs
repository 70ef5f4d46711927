/*
 * Object that produces a new prototype through CreatePrototype.
 */
namespace Velnelin.Core
{
    public interface IPrototype
    {
        IPrototype CreatePrototype();
    }
}
