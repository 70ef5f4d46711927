namespace Velnelin.Core
{
	/// <summary>
	/// A triple of values, the three-value kin of <see cref="Tupple{A,B}"/>.
	/// </summary>
	public class Tripplet<A, B, C>
	{
		public Tripplet(A first, B second, C third)
		{
			First = first;
			Second = second;
			Third = third;
		}

		public A First { get; }

		public B Second { get; }

		public C Third { get; }
	}
}
