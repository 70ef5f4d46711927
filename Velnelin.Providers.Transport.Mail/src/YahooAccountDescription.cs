/*
 * Supplies its base class with a fixed account type identifier and display text for a predefined
 * account.
 */
using System;
using Velnelin.Core;

namespace Velnelin.Providers.Transport.Mail
{
	internal class YahooAccountDescription : PredefinedAccountDescriptionBase
	{
	    public YahooAccountDescription() : base(new Guid("6be897c7-dbcc-476a-8edc-b078fa5c8e40"), "[QuickSet] Yahoo! E-mail Account")
		{
		}
	}
}
