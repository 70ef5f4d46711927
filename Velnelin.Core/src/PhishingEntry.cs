/*
 * An immutable record of a reported phishing message: its subject, a body excerpt, a date and a
 * URL. All fields are set once in the constructor and only read afterwards.
 */
using System;
using System.Xml.XPath;
using Velnelin.Core.Configuration;

namespace Velnelin.Core
{
    public sealed class PhishingEntry : IPhishingEntry
    {
        private readonly string subject_;
        private readonly string bodyExcerpt_;
        private readonly DateTime date_;
        private readonly string url_;

        /// <summary>
        /// Subject, excerpt and URL must not be null; the date is a value type and is stored as
        /// given.
        /// </summary>
        public PhishingEntry(string subject, string bodyExcerpt, DateTime date, string url)
        {
            Utility.EnsureNotNull(subject, "subject");
            Utility.EnsureNotNull(bodyExcerpt, "bodyExcerpt");
            Utility.EnsureNotNull(url, "url");
            subject_ = subject;
            bodyExcerpt_ = bodyExcerpt;
            url_ = url;
            date_ = date;
        }

        public string Subject
        {
            get
            {
                return subject_;
            }
        }

        public string BodyExcerpt
        {
            get
            {
                return bodyExcerpt_;
            }
        }

        public string Url
        {
            get
            {
                return url_;
            }
        }

        public DateTime Date
        {
            get
            {
                return date_;
            }
        }
    }

}
