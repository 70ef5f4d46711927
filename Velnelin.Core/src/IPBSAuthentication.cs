namespace Velnelin.Core
{
    /// <summary>
    /// POP-before-SMTP authentication: the outgoing server trusts a recent POP3 login.
    /// </summary>
    public interface IPBSAuthentication : IServerAuthentication
    {
    }
}
