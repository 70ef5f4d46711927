/*
 * Web address part of a contact, whose values live in named contact fields created on first
 * access. Properties read and write those fields through Access and mark the part dirty on every
 * write. CreateProperty decides which field type backs each name.
 */
using System;
using System.Text;
using Velnelin.Core;

namespace Velnelin.Core.Contacts
{
    public sealed class ContactWebAddress :
        ContactPartImpl,
        IWebAddress
    {
        public ContactWebAddress(ContactPartType type)
            :
            base(type,
                 "contact.web",
                 "Web")
        {
        }

        /// <summary>
        /// Joins the trimmed display name and the trimmed URL, wrapping the URL as "  (url)" only
        /// when a name came first. Example: " Home " and " U " give "Home  (U)", a URL alone gives
        /// "U", and neither gives an empty string.
        /// </summary>
        public override String ToString()
        {
            String str = null;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // display name
            str = DisplayName;
            if (str != null
                && (str = str.Trim()).Length > 0)
            {
                sb.Append(str);
            }

            // url
            str = Url;
            if (str != null
                && (str = str.Trim()).Length > 0)
            {
                sb.AppendFormat(
                    "{0}{1}{2}",
                    sb.Length > 0 ? "  (" : "",
                    str,
                    sb.Length > 0 ? ")" : "");
            }
            return sb.ToString();
        }

        // Properties
        public WebAddressKind Kind
        {
            get
            {
                // The field holds an int that is cast to WebAddressKind. The as-cast relies on
                // CreateProperty having made a SimpleIntContactField for this name.
                return (WebAddressKind)((Access("contact.web.kind")
                                  as SimpleIntContactField)
                                  .Value);
            }
            set
            {
                (Access("contact.web.kind")
                    as SimpleIntContactField)
                    .Value = (int)value;
                // Every setter marks the part dirty, even when the new value equals the old one.
                Dirty = true;
            }
        }

        public String Url
        {
            get
            {
                return (Access("contact.web.url")
                                  as SimpleStringContactField)
                                  .Value;
            }
            set
            {
                (Access("contact.web.url")
                    as SimpleStringContactField)
                    .Value = value;
                Dirty = true;
            }
        }

        public bool IsSubscribed
        {
            get
            {
                return (Access("contact.web.subscribed")
                                  as SimpleBooleanContactField)
                                  .Value;
            }
            set
            {
                (Access("contact.web.subscribed")
                    as SimpleBooleanContactField)
                    .Value = value;
                Dirty = true;
            }
        }

        // Auxiliary methods
        protected override IProperty CreateProperty(string propertyName)
        {
            // Names the base class knows are served first; only names it does not know fall
            // through to the web fields below.
            IProperty baseProp = base.CreateProperty(propertyName);
            if (baseProp != null)
            {
                return baseProp;
            }

            IContactField prop = null;

            ContactPartType tp = Type;
            switch (propertyName)
            {
                case "contact.web.kind":
                    // Field names come from FldName combined with the part's Type, so each part
                    // type gets its own field names.
                    prop = new SimpleIntContactField(FldName("WebKind", tp), propertyName);
                    break;
                case "contact.web.url":
                    prop = new SimpleStringContactField(FldName("WebUrl", tp), propertyName);
                    break;
                case "contact.web.subscribed":
                    prop = new SimpleBooleanContactField(FldName("WebSubscribed", tp), propertyName);
                    (prop as SimpleBooleanContactField).Value = true;
                    break;
            }

            // An unrecognized name returns null and adds nothing to Fields.
            if (prop != null)
            {
                Fields.Add(prop);
            }

            return prop;
        }
    }
}
