namespace Velnelin.Core
{
	/// <summary>
	/// A binary query filter node for not equal (&lt;&gt;).
	/// </summary>
	public interface INotEqualNode : IBinaryNode
	{
	}
}
