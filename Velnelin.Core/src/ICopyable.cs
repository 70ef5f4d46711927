/*
 * Object that can produce a copy of itself through Copy.
 */
namespace Velnelin.Core
{
    public interface ICopyable
    {
        ICopyable Copy();
    }
}
