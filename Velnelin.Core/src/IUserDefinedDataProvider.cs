/*
 * Saves and loads property collections keyed by a string.
 */
namespace Velnelin.Core {
    public interface IUserDefinedDataProvider : IGenericDataProvider {
		void Save(string key, IPropertyCollection data);
		IPropertyCollection Load(string key);
	}
}
