/*
 * Preset provider settings: email suffix, POP and SMTP host, port and SSL flags, and
 * ConvertNameToLogin paired with CanConvertNameToLogin.
 */
namespace Velnelin.Core
{
    public interface IPredefinedTransportAccount
    {
        string ProviderName { get; }
        string EmailSuffix { get; }
        string PopHostName { get; }
        int PopHostPort { get; }
        bool PopRequiresSSL { get; }
        string SmtpHostName { get; }
        int SmtpHostPort { get; }
        bool SmtpRequiresSSL { get; }

        bool CanConvertNameToLogin { get; }
        string ConvertNameToLogin(string name);
    }
}
