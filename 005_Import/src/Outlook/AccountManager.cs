using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Import.Outlook
{
	/// <summary>
	/// The POP3 accounts Outlook keeps in the Internet Account Manager part of the registry. Where
	/// there is no such registry key (no Outlook) the list is empty.
	/// </summary>
	public static class AccountManager
	{
		const string AccountsKey = @"Software\Microsoft\Internet Account Manager\Accounts";

		public static Import.IAccount[] Accounts
		{
			get
			{
				List<Import.IAccount> result = new List<Import.IAccount>();
				try
				{
					using (RegistryKey accounts = Registry.CurrentUser.OpenSubKey(AccountsKey))
					{
						if (accounts == null)
							return result.ToArray();
						foreach (string name in accounts.GetSubKeyNames())
						{
							using (RegistryKey key = accounts.OpenSubKey(name))
							{
								string server = key.GetValue("POP3 Server") as string;
								if (string.IsNullOrEmpty(server))
									continue;
								Pop3Account pop = new Pop3Account(key.GetValue("Account Name") as string ?? name);
								pop.HumanReadableName = key.GetValue("SMTP Display Name") as string;
								pop.Email = key.GetValue("SMTP Email Address") as string;
								pop.ReplyEmail = key.GetValue("SMTP Reply To Email Address") as string;
								pop.Organization = key.GetValue("SMTP Organization Name") as string;
								pop.IncomingServer = server;
								pop.IncomingUser = key.GetValue("POP3 User Name") as string;
								pop.IncomingUsesSSL = Convert.ToInt32(key.GetValue("POP3 Secure Connection", 0)) != 0;
								pop.IncomingPort = Convert.ToInt32(key.GetValue("POP3 Port", pop.IncomingUsesSSL ? 995 : 110));
								pop.LeaveOnServer = Convert.ToInt32(key.GetValue("Leave Mail On Server", 0)) != 0;
								pop.OutgoingServer = key.GetValue("SMTP Server") as string;
								pop.OutgoingUsesSSL = Convert.ToInt32(key.GetValue("SMTP Secure Connection", 0)) != 0;
								pop.OutgoingPort = Convert.ToInt32(key.GetValue("SMTP Port", 25));
								pop.OutgoingUser = key.GetValue("SMTP User Name") as string;
								// a user name of its own, else the incoming login when SMTP needs one at all
								if (pop.OutgoingUser.Length > 0)
									pop.OutgoingAuthentication = AuthenticationType.UserPass;
								else if (Convert.ToInt32(key.GetValue("SMTP Use Sicily", 0)) != 0)
									pop.OutgoingAuthentication = AuthenticationType.UseIncoming;
								else
									pop.OutgoingAuthentication = AuthenticationType.None;
								result.Add(pop);
							}
						}
					}
				}
				catch (Exception ex)
				{
					Velnelin.Core.BugTracker.Logger.ErrorFormat("Cannot read Outlook accounts: {0}", ex);
				}
				return result.ToArray();
			}
		}
	}
}
