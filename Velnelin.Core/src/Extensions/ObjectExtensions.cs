namespace Velnelin.Core.Extensions
{
	/// <summary>
	/// Argument checks written as extension methods.
	/// </summary>
	public static class ObjectExtensions
	{
		/// <summary>
		/// Throws <see cref="System.ArgumentNullException"/> naming <paramref name="name"/> when
		/// <paramref name="obj"/> is null; the same check as <see cref="Utility.EnsureNotNull"/>.
		/// </summary>
		public static void EnsureNotNull<T>(this T obj, string name) where T : class
		{
			Utility.EnsureNotNull(obj, name);
		}
	}
}
