/*
 * A property that holds one typed value, which can be read and replaced.
 */
#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/ISimpleProperty.cs#3 $

namespace Velnelin.Core {
    public interface ISimpleProperty<T> : IProperty {
		T Value { get; set; }
	}
}
#endregion
