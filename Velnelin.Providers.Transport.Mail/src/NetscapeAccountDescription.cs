/*
 * Supplies its base class with a fixed account type identifier and display text for a predefined
 * account.
 */
using System;
using Velnelin.Core;

namespace Velnelin.Providers.Transport.Mail
{
	internal class NetscapeAccountDescription : PredefinedAccountDescriptionBase
	{
	    public NetscapeAccountDescription() : base(new Guid("f18ebc90-9c5e-4663-9e99-5cf07577bf33"), "[QuickSet] Netscape E-mail Account")
		{
		}
	}
}
