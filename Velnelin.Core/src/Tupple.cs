namespace Velnelin.Core
{
	/// <summary>
	/// A pair of values. Not sealed, so a caller can give a pair its own name by deriving from it.
	/// </summary>
	public class Tupple<A, B>
	{
		public Tupple(A first, B second)
		{
			First = first;
			Second = second;
		}

		public A First { get; }

		public B Second { get; }
	}
}
