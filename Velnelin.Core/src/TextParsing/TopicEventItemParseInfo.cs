/*
 * Holds the name and description format strings and the per-field parse rules used to build a
 * topic event item from text.
 */
using System;

namespace Velnelin.Core.TextParsing
{
    public sealed class TopicEventItemParseInfo : ITopicEventItemParseInfo
    {
        /// <summary>
        /// The field collection is created once here and never replaced, so both FieldFormats
        /// properties always return this same instance.
        /// </summary>
        public TopicEventItemParseInfo()
        {
            fieldFormats_ = new TopicEventItemFieldParseInfoCollection();
        }

        public String NameFormat
        {
            get
            {
                return nameFormat_;
            }
            // Null is rejected, but the getter still returns null until a value has been set.
            set
            {
                Utility.EnsureNotNull(value, "nameFormat");
                nameFormat_ = value;
            }
        }

        public String DescriptionFormat
        {
            get
            {
                // An unset description reads as an empty string, so this getter never returns
                // null.
                if (descFormat_ == null)
                {
                    return String.Empty;
                }
                return descFormat_;
            }
            set
            {
                Utility.EnsureNotNull(value, "descriptionFormat");
                descFormat_ = value;
            }
        }

        /// <summary>
        /// The explicit interface view returns the same object as the public typed property, so
        /// edits made through either one are shared.
        /// </summary>
        ITopicEventItemFieldParseInfoCollection ITopicEventItemParseInfo.FieldFormats
        {
            get
            {
                return fieldFormats_;
            }
        }

        public TopicEventItemFieldParseInfoCollection FieldFormats
        {
            get
            {
                return fieldFormats_;
            }
        }

        string nameFormat_;
        string descFormat_;
        TopicEventItemFieldParseInfoCollection fieldFormats_;
    }
}
