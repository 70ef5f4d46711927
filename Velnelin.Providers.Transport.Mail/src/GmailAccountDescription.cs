/*
 * Describes the predefined quick-setup account by passing a fixed identifier and display name to
 * PredefinedAccountDescriptionBase.
 */
using System;
using Velnelin.Core;

namespace Velnelin.Providers.Transport.Mail
{
    /// <summary>
    /// Summary description for GmailAccountDescription.
    /// </summary>
    class GmailAccountDescription : PredefinedAccountDescriptionBase
    {
        public GmailAccountDescription()
            : base(new Guid("ad878645-4806-4764-8c0f-d71ca2146560"),
            "[QuickSet] Gmail E-mail Account")
        { }
    }
}
