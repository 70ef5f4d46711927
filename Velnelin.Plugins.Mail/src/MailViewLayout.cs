/*
 * Turns the per-folder column setting into an ordered list of visible columns, and gives the text
 * and sort value each column shows for a message. GetColumns looks up the folder's entry, or the
 * "Local Folders" entry when the folder has none. It then reads each descriptor's options through
 * GetCollection and GetValue, which both look only at a property's first value. GetText and
 * GetSortKey do not read the settings; GetSortKey defers to GetText for every column except the
 * two date columns.
 */
using System;
using System.Collections.Generic;

using Velnelin.Core;
using Velnelin.Application.ObjectModel;

namespace Velnelin.Plugins.Mail {

    /// <summary>
    /// Reads the "MailView/VisibleColumns" user setting: one entry per folder name, holding one
    /// entry per message property with a "width" and a "visible" value (visible is the column's
    /// position, -1 when hidden). Folders without an entry of their own use "Local Folders".
    /// </summary>
    public static class MailViewLayout {

        public const string SettingKey = "MailView/VisibleColumns";
        public const string DefaultFolderName = "Local Folders";

        /// <summary>
        /// The visible columns for the folder, ordered by position. Widths, when asked for, are
        /// filled in by property name.
        /// </summary>
        public static MailViewColumns GetColumns(IPropertyCollection settings, string folderName,
            IEnumerable<IPropertyDescriptor> descriptors, IDictionary<string, double> widths) {
            // Callers get an empty collection, never null, when no settings are found or no
            // descriptors are given.
            MailViewColumns columns = new MailViewColumns();
            IPropertyCollection folderColumns = GetFolderEntry(settings, folderName);
            if(folderColumns == null) {
                // A null folder name also lands here, because GetFolderEntry returns null for it.
                folderColumns = GetFolderEntry(settings, DefaultFolderName);
            }
            if(folderColumns == null || descriptors == null) {
                return columns;
            }

            // Only the passed descriptors are looked up, so a setting entry for a property with no
            // descriptor is never read. A descriptor with no entry is skipped.
            foreach(IPropertyDescriptor desc in descriptors) {
                IPropertyCollection options = GetCollection(folderColumns, desc.Name);
                if(options == null) {
                    continue;
                }
                // A missing or null "visible" value gives -1, so the column stays hidden.
                // Convert.ToInt32 also accepts a stored string, so "2" gives position 2.
                int visible = Convert.ToInt32(GetValue(options, "visible", -1));
                if(visible < 0) {
                    continue;
                }
                columns.Add(new MailViewColumn(desc, visible));
                if(widths != null) {
                    // Widths are written only for visible columns, and they overwrite any value
                    // already under that name; a column with no stored width gets 20.0.
                    widths[desc.Name] = Convert.ToDouble(GetValue(options, "width", 20.0));
                }
            }
            // Columns end up in position order, not descriptor order: stored positions 3, 0 and 1
            // come out as 0, 1, 3, and the gap is kept in VisibleIndex.
            columns.Sort(delegate(MailViewColumn a, MailViewColumn b) { return a.VisibleIndex.CompareTo(b.VisibleIndex); });
            return columns;
        }

        /// <summary>
        /// The text a column shows for a message.
        /// </summary>
        public static string GetText(IMessage message, string propertyName) {
            // Any property name not listed here shows as empty text.
            switch(propertyName) {
                case "Sent":
                    return FormatDate(message.DateSent);
                case "Received":
                    return FormatDate(message.DateReceived);
                case "From":
                    return FormatRecipient(message.From);
                case "Sender":
                    // A message without its own Sender shows its From recipient in this column.
                    return FormatRecipient(message.Sender != null ? message.Sender : message.From);
                case "To":
                    return message.To == null ? string.Empty : message.To.ToString(';', false);
                case "Cc":
                    return message.Cc == null ? string.Empty : message.Cc.ToString(';', false);
                case "Bcc":
                    return message.Bcc == null ? string.Empty : message.Bcc.ToString(';', false);
                case "Subject":
                    return message.Subject == null ? string.Empty : message.Subject;
            }
            return string.Empty;
        }

        /// <summary>
        /// The value a column sorts by: dates as dates, the rest as their text.
        /// </summary>
        public static IComparable GetSortKey(IMessage message, string propertyName) {
            switch(propertyName) {
                case "Sent":
                    // Dates are returned as DateTime so that they sort by time; sorting the
                    // formatted "g" text would compare culture-formatted strings instead.
                    return message.DateSent;
                case "Received":
                    return message.DateReceived;
            }
            return GetText(message, propertyName);
        }

        static string FormatDate(DateTime date) {
            // DateTime.MinValue stands for "no date" and shows as empty; any other date uses the
            // culture's general short date and time.
            return date == DateTime.MinValue ? string.Empty : date.ToString("g");
        }

        static string FormatRecipient(IMessageRecipient recipient) {
            if(recipient == null) {
                return string.Empty;
            }
            // The display name wins, and the address shows only when the name is null or empty.
            return string.IsNullOrEmpty(recipient.Name) ? recipient.EmailAddress : recipient.Name;
        }

        static IPropertyCollection GetFolderEntry(IPropertyCollection settings, string folderName) {
            if(settings == null || folderName == null) {
                return null;
            }
            return GetCollection(settings, folderName);
        }

        static IPropertyCollection GetCollection(IPropertyCollection parent, string name) {
            IProperty property;
            // A property that is present but has no values counts as absent. A first value that is
            // not a collection also yields null through the "as" cast, so callers treat that entry
            // as missing too.
            if(!parent.TryGetValue(name, out property) || property.Values.Count == 0) {
                return null;
            }
            return property.Values[0] as IPropertyCollection;
        }

        static object GetValue(IPropertyCollection options, string name, object defaultValue) {
            IProperty property;
            if(!options.TryGetValue(name, out property) || property.Values.Count == 0 || property.Values[0] == null) {
                return defaultValue;
            }
            return property.Values[0];
        }
    }
}
