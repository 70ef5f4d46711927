/*
 * Property-serializable server authentication by user and password, with a SavePassword switch.
 */
namespace Velnelin.Core
{
    public interface IPlainAuthentication : IServerAuthentication, IPropertySerializable
    {
        string User { get; set;}
        string Pass { get; set; }
        bool SavePassword { get; set; }
    }
}
