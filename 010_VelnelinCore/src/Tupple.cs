namespace Velnelin.Core
{
    /// <summary>
    /// A pair of values, fixed at construction.
    /// </summary>
    public sealed class Tupple<A, B>
    {
        private readonly A first_;
        private readonly B second_;

        public Tupple(A first, B second)
        {
            first_ = first;
            second_ = second;
        }

        public A First
        {
            get { return first_; }
        }

        public B Second
        {
            get { return second_; }
        }
    }
}
