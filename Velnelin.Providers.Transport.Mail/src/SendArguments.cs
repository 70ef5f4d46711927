/*
 * Bundles a transport account and a message collection into one value, so both can travel as a
 * single argument.
 */
using Velnelin.Core;

namespace Velnelin.Providers.Transport.Mail
{
	/// <summary>
	/// Summary description for SendArguments.
	/// </summary>
	struct SendArguments
	{
        public ITransportAccount account;
        public IMessageCollection messages;

        public SendArguments(ITransportAccount account, IMessageCollection messages)
		{
            this.account = account;
            this.messages = messages;
		}
	}
}
