/*
 * Tests for the mail plugin's view logic. MailViewLayout turns saved per-folder column settings
 * into an ordered column list with widths, and reads column text and sort keys from a message.
 * MailView.DeleteMessages moves the selected messages to the Deleted Items folder. The layout
 * tests build the settings tree in memory with Folder and Settings. The delete test swaps the
 * folder manager and its provider for small recording doubles, so no storage is involved.
 */
using System;
using System.Collections.Generic;
using Velnelin.Core;
using Velnelin.Application.ObjectModel;
using Velnelin.Plugins.Mail;
using Xunit;

namespace Velnelin.Tests
{
    public class MailViewLayoutTests
    {
        /// <summary>
        /// One descriptor per column the settings may name; GetColumns resolves the names against
        /// these, and Names reads them back from the result.
        /// </summary>
        static readonly IPropertyDescriptor[] Descriptors = {
            new PropertyDescriptor("Sent", typeof(DateTime), "Sent"),
            new PropertyDescriptor("Received", typeof(DateTime), "Received"),
            new PropertyDescriptor("From", typeof(string), "From"),
            new PropertyDescriptor("To", typeof(string), "To"),
            new PropertyDescriptor("Cc", typeof(string), "Cc"),
            new PropertyDescriptor("Subject", typeof(string), "Subject"),
        };

        // The shape EntryPoint writes: folder -> property -> { width, visible }.
        static IProperty Folder(string name, params object[] columns)
        {
            PropertyCollection props = new PropertyCollection();
            // Columns arrive as flat triples of name, width and visible, so each pass consumes
            // three entries and the arguments must come in whole triples.
            for (int i = 0; i < columns.Length; i += 3)
            {
                PropertyCollection options = new PropertyCollection();
                // Each column's options sit in their own collection, held as the single value of a
                // property named after the column.
                options.Add(new Property("width", columns[i + 1]));
                options.Add(new Property("visible", columns[i + 2]));
                Property column = new Property((string)columns[i]);
                column.Values.Add(options);
                props.Add(column);
            }
            Property folder = new Property(name);
            folder.Values.Add(props);
            return folder;
        }

        static IPropertyCollection Settings()
        {
            PropertyCollection root = new PropertyCollection();
            // The visible entry acts as a position, and -1 hides the column. In Local Folders, To
            // (-1) is dropped, and Sent 3, Received 4, From 5 and Subject 6 remain in that order.
            root.Add(Folder("Local Folders", "Sent", 22.2, 3, "Received", 22.2, 4, "From", 23.2, 5, "Subject", 87.6, 6, "To", 20.0, -1));
            // Outbox lists Subject first but gives it 7, so ordering by the visible value yields
            // Sent 3, To 4, Cc 5, Subject 7, with From hidden by its -1.
            root.Add(Folder("Outbox", "Subject", 87.6, 7, "Sent", 22.2, 3, "To", 23.2, 4, "Cc", 23.2, 5, "From", 20.0, -1));
            return root;
        }

        static List<string> Names(MailViewColumns columns)
        {
            List<string> names = new List<string>();
            foreach (MailViewColumn c in columns) names.Add(c.PropertyDescriptor.Name);
            return names;
        }

        [Fact]
        public void FolderColumnsComeInTheirPositionsWithTheirWidths()
        {
            Dictionary<string, double> widths = new Dictionary<string, double>();
            // GetColumns fills the caller's dictionary with the width of each shown column, keyed
            // by name; the hidden From gets no entry.
            MailViewColumns columns = MailViewLayout.GetColumns(Settings(), "Outbox", Descriptors, widths);

            Assert.Equal(new[] { "Sent", "To", "Cc", "Subject" }, Names(columns));
            Assert.Equal(87.6, widths["Subject"]);
            Assert.False(widths.ContainsKey("From"));
        }

        [Fact]
        public void FolderWithoutEntryTakesTheLocalFoldersColumns()
        {
            // Projects has no entry in the settings, so the Local Folders layout is expected; a
            // null widths dictionary must also be accepted.
            MailViewColumns columns = MailViewLayout.GetColumns(Settings(), "Projects", Descriptors, null);

            Assert.Equal(new[] { "Sent", "Received", "From", "Subject" }, Names(columns));
        }

        [Fact]
        public void ColumnTextAndSortKeyComeFromTheMessage()
        {
            Message message = new Message();
            message.From = new MessageRecipient("ann@example.org", "Ann");
            message.Subject = "Hello";
            message.DateReceived = new DateTime(2026, 12, 1, 9, 30, 0);

            // The message sets only From, and both the From and Sender columns are expected to
            // show its display name rather than the address.
            Assert.Equal("Ann", MailViewLayout.GetText(message, "From"));
            Assert.Equal("Ann", MailViewLayout.GetText(message, "Sender"));
            Assert.Equal("Hello", MailViewLayout.GetText(message, "Subject"));
            // The Received column sorts by DateReceived, returned as the DateTime itself rather
            // than as text.
            Assert.Equal(new DateTime(2026, 12, 1, 9, 30, 0), MailViewLayout.GetSortKey(message, "Received"));
        }
    }

    public class MailViewDeleteTests
    {
        /// <summary>
        /// Folder provider double that records each three-argument move as "source&gt;target" and
        /// carries out the move on the two folders' item lists. The two-argument Move throws, so a
        /// delete that used it would fail the test. The storage members do nothing, and Load
        /// returns null.
        /// </summary>
        sealed class FolderProvider : DataProviderBase<IFolder, IFolderCollection>, IFolderDataProvider
        {
            public readonly List<string> Moves = new List<string>();
            public FolderProvider() : base(Guid.NewGuid(), "test folders", "test folders") { }
            public void Move(IFolder source, IFolder target) { throw new NotSupportedException(); }
            public void Move(IFolder source, IFolder target, IDataItem dataItem)
            {
                Moves.Add(source.Name + ">" + target.Name);
                source.Items.Remove(dataItem);
                target.Items.Add(dataItem);
            }
            public void RefreshMetadata(IFolderCollection folders) { }
            public void SaveMetadata(IFolderCollection folders) { }
            public void PurgeGoAwayFolder() { }
            public override void Save(IFolder item) { }
            public override void Save(IFolderCollection items) { }
            public override IFolderCollection Load(IDataFilter filter) { return null; }
            public override IFolderCollection Load(IDataFilter filter, IFolderCollection collectionToUpdate) { return null; }
            public override void Delete(IFolder item) { }
            public override void Refresh(IFolder item, IDataFilter filter) { }
        }

        /// <summary>
        /// Folder manager double over a fixed list: GetFolder looks folders up by kind or id and
        /// returns null when none matches, and Folders is null. Recorder and Provider return the
        /// same instance, typed for the test and for the interface.
        /// </summary>
        sealed class FolderSet : IFolderManager
        {
            readonly FolderProvider provider_ = new FolderProvider();
            readonly List<IFolder> folders_ = new List<IFolder>();
            public FolderSet(params IFolder[] folders) { folders_.AddRange(folders); }
            public FolderProvider Recorder { get { return provider_; } }
            public IFolderDataProvider Provider { get { return provider_; } }
            public IFolderCollection Folders { get { return null; } }
            public IFolder GetFolder(FolderKind folderKind) { return folders_.Find(f => f.Kind == folderKind); }
            public IFolder GetFolder(Guid folderId) { return folders_.Find(f => f.DataId == folderId); }
            public void RefreshFoldersMetaData() { }
            public void SaveFoldersMetaData() { }
        }

        [Fact]
        public void DeletedMessagesMoveToDeletedItems()
        {
            Folder inbox = new Folder("Inbox", FolderKind.Inbox);
            Folder deleted = new Folder("Deleted Items", FolderKind.DeletedItems);
            Message first = new Message();
            Message second = new Message();
            inbox.Items.Add(first);
            inbox.Items.Add(second);
            FolderSet folders = new FolderSet(inbox, deleted);

            // Only second is selected, so exactly one move from Inbox to Deleted Items should be
            // recorded and first should stay where it is.
            MailView.DeleteMessages(folders, null, inbox, new IMessage[] { second });

            Assert.Equal(new[] { "Inbox>Deleted Items" }, folders.Recorder.Moves);
            Assert.Contains(second, deleted.Items);
            Assert.DoesNotContain(second, inbox.Items);
            Assert.Contains(first, inbox.Items);
        }
    }
}
