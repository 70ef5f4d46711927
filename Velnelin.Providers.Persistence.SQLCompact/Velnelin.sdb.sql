-- Schema and seed rows of the template database Velnelin.sdb (SQL Server Compact dialect).
-- Statements are separated by lines holding only GO. Database version 20070619 (EntryPoint).
-- The well-known folders belong to the empty user id and are shared by every user.

CREATE TABLE ApplicationIdentity (
    VelnelinId UNIQUEIDENTIFIER NOT NULL,
    DatabaseVersion INT NOT NULL
)
GO
CREATE TABLE ClassificationStatistics (
    SpamTrainings INT NOT NULL,
    NonSpamTrainings INT NOT NULL,
    PhishTrainings INT NOT NULL,
    NonPhishTrainings INT NOT NULL
)
GO
CREATE TABLE Users (
    UserId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Login NVARCHAR(100) NOT NULL,
    PasswordHash NVARCHAR(255) NOT NULL,
    FullName NVARCHAR(255) NOT NULL
)
GO
CREATE TABLE WordProbabilities (
    ProbabilityId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    UserId UNIQUEIDENTIFIER NOT NULL,
    Category NVARCHAR(100) NOT NULL,
    Word NVARCHAR(255) NOT NULL,
    MatchCount INT NOT NULL,
    NonMatchCount INT NOT NULL
)
GO
CREATE INDEX WordProbabilities_UserCategory ON WordProbabilities(UserId, Category)
GO
CREATE TABLE PhishingEntries (
    PhishingEntryId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    UserId UNIQUEIDENTIFIER NOT NULL,
    Link NVARCHAR(4000) NOT NULL
)
GO
CREATE TABLE UserDefinedPropertyCollections (
    PropertyCollectionId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    UserId UNIQUEIDENTIFIER NOT NULL,
    [Key] NVARCHAR(255) NOT NULL,
    RawSize INT NOT NULL,
    RawData IMAGE NULL
)
GO
CREATE INDEX UserDefinedPropertyCollections_UserKey ON UserDefinedPropertyCollections(UserId, [Key])
GO
CREATE TABLE Messages (
    MessageId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    UserId UNIQUEIDENTIFIER NOT NULL,
    AccountId UNIQUEIDENTIFIER NOT NULL,
    ProtocolSpecificId NVARCHAR(255) NOT NULL,
    CorrelationId NVARCHAR(255) NOT NULL,
    DateSent DATETIME NOT NULL,
    DateReceived DATETIME NOT NULL,
    DateFirstSaved DATETIME NOT NULL,
    FromRecipient NVARCHAR(4000) NOT NULL,
    SenderRecipient NVARCHAR(4000) NULL,
    Subject NVARCHAR(4000) NOT NULL,
    Flags INT NOT NULL,
    FullText NVARCHAR(512) NOT NULL,
    InResponseTo NVARCHAR(80) NOT NULL,
    MessageMessageId NVARCHAR(80) NOT NULL,
    Color INT NOT NULL,
    HasAttachments BIT NOT NULL DEFAULT 0
)
GO
CREATE INDEX Messages_AccountId ON Messages(AccountId)
GO
CREATE INDEX Messages_InResponseTo ON Messages(InResponseTo)
GO
CREATE INDEX Messages_MessageMessageId ON Messages(MessageMessageId)
GO
CREATE INDEX Messages_Color ON Messages(Color)
GO
CREATE TABLE MessageRecipients (
    MessageRecipientId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    MessageId UNIQUEIDENTIFIER NOT NULL,
    Kind INT NOT NULL,
    Recipients NVARCHAR(4000) NOT NULL
)
GO
CREATE INDEX MessageRecipients_MessageId ON MessageRecipients(MessageId)
GO
CREATE TABLE MessageContents (
    MessageContentId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    MessageId UNIQUEIDENTIFIER NOT NULL,
    ContentType NVARCHAR(255) NOT NULL,
    Size INT NOT NULL,
    Data IMAGE NULL
)
GO
CREATE INDEX MessageContents_MessageId ON MessageContents(MessageId)
GO
CREATE TABLE MessageAttachments (
    MessageAttachmentId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    MessageId UNIQUEIDENTIFIER NOT NULL,
    MimeType NVARCHAR(255) NOT NULL,
    FileName NVARCHAR(255) NOT NULL,
    Size INT NOT NULL,
    Data IMAGE NULL,
    ContentId NVARCHAR(255) NULL,
    ContentDisposition TINYINT NULL
)
GO
CREATE INDEX MessageAttachments_MessageId ON MessageAttachments(MessageId)
GO
CREATE TABLE MessageHeaders (
    MessageHeaderId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    MessageId UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(255) NOT NULL,
    Size INT NOT NULL,
    Data IMAGE NULL
)
GO
CREATE INDEX MessageHeaders_MessageId ON MessageHeaders(MessageId)
GO
CREATE TABLE MessageSearches (
    SearchId UNIQUEIDENTIFIER NOT NULL,
    MessageId UNIQUEIDENTIFIER NOT NULL
)
GO
CREATE INDEX MessageSearches_SearchId ON MessageSearches(SearchId)
GO
CREATE TABLE Folders (
    FolderId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    UserId UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(255) NOT NULL,
    Kind INT NOT NULL,
    DateCreated DATETIME NOT NULL
)
GO
CREATE TABLE FolderHierarchy (
    FolderHierarchyId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    ChildId UNIQUEIDENTIFIER NOT NULL,
    ParentId UNIQUEIDENTIFIER NOT NULL,
    Level INT NOT NULL
)
GO
CREATE INDEX FolderHierarchy_ChildId ON FolderHierarchy(ChildId)
GO
CREATE INDEX FolderHierarchy_ParentId ON FolderHierarchy(ParentId)
GO
CREATE TABLE FolderItems (
    FolderItemId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FolderId UNIQUEIDENTIFIER NOT NULL,
    ItemId UNIQUEIDENTIFIER NOT NULL,
    ItemKind INT NOT NULL
)
GO
CREATE INDEX FolderItems_FolderId ON FolderItems(FolderId)
GO
CREATE INDEX FolderItems_ItemId ON FolderItems(ItemId)
GO
CREATE TABLE Searches (
    SearchId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    UserId UNIQUEIDENTIFIER NOT NULL,
    DisplayName NVARCHAR(255) NOT NULL,
    ProviderId UNIQUEIDENTIFIER NOT NULL,
    TemplateId UNIQUEIDENTIFIER NOT NULL,
    [System] BIT NOT NULL,
    SearchFlags INT NOT NULL
)
GO
CREATE TABLE SearchData (
    SearchDataId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    SearchId UNIQUEIDENTIFIER NOT NULL,
    ConditionId UNIQUEIDENTIFIER NOT NULL,
    FieldType INT NOT NULL,
    Options INT NOT NULL,
    MatchType INT NOT NULL,
    Value1 NVARCHAR(4000) NOT NULL,
    Value2 NVARCHAR(4000) NOT NULL
)
GO
CREATE INDEX SearchData_SearchId ON SearchData(SearchId)
GO
CREATE TABLE Contacts (
    ContactId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    UserId UNIQUEIDENTIFIER NOT NULL
)
GO
CREATE TABLE ContactPersonalInfo (
    PersonalInfoId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    ContactId UNIQUEIDENTIFIER NOT NULL,
    FileAs NVARCHAR(255) NOT NULL DEFAULT N'',
    Title NVARCHAR(15) NOT NULL DEFAULT N'',
    FirstName NVARCHAR(25) NOT NULL DEFAULT N'',
    MiddleName NVARCHAR(25) NOT NULL DEFAULT N'',
    LastName NVARCHAR(25) NOT NULL DEFAULT N'',
    Suffix NVARCHAR(15) NOT NULL DEFAULT N'',
    ImageSize INT NOT NULL DEFAULT 0,
    ImageData IMAGE NULL,
    Notes NVARCHAR(1000) NOT NULL DEFAULT N''
)
GO
CREATE INDEX ContactPersonalInfo_ContactId ON ContactPersonalInfo(ContactId)
GO
CREATE TABLE ContactLinks (
    LinkId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    ContactId UNIQUEIDENTIFIER NOT NULL,
    PartType INT NOT NULL,
    IsPreferred INT NOT NULL,
    LinkKind INT NOT NULL DEFAULT 0,
    LinkUrl NVARCHAR(4000) NOT NULL DEFAULT N'',
    DisplayName NVARCHAR(255) NOT NULL DEFAULT N''
)
GO
CREATE INDEX ContactLinks_ContactId ON ContactLinks(ContactId)
GO
CREATE TABLE ContactEmails (
    EmailId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    ContactId UNIQUEIDENTIFIER NOT NULL,
    PartType INT NOT NULL,
    IsPreferred INT NOT NULL,
    SendFormat INT NOT NULL DEFAULT 0,
    Email NVARCHAR(255) NOT NULL DEFAULT N'',
    DisplayName NVARCHAR(255) NOT NULL DEFAULT N''
)
GO
CREATE INDEX ContactEmails_ContactId ON ContactEmails(ContactId)
GO
CREATE TABLE ContactIMs (
    ImId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    ContactId UNIQUEIDENTIFIER NOT NULL,
    PartType INT NOT NULL,
    IsPreferred INT NOT NULL,
    ImKind INT NOT NULL DEFAULT 0,
    ImConnectId NVARCHAR(255) NOT NULL DEFAULT N'',
    DisplayName NVARCHAR(255) NOT NULL DEFAULT N''
)
GO
CREATE INDEX ContactIMs_ContactId ON ContactIMs(ContactId)
GO
CREATE TABLE ContactPhones (
    PhoneId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    ContactId UNIQUEIDENTIFIER NOT NULL,
    PartType INT NOT NULL,
    IsPreferred INT NOT NULL,
    PhoneFlags INT NOT NULL DEFAULT 0,
    PhoneNumber NVARCHAR(100) NOT NULL DEFAULT N'',
    DisplayName NVARCHAR(255) NOT NULL DEFAULT N''
)
GO
CREATE INDEX ContactPhones_ContactId ON ContactPhones(ContactId)
GO
CREATE TABLE ContactAddresses (
    AddressId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    ContactId UNIQUEIDENTIFIER NOT NULL,
    PartType INT NOT NULL,
    IsPreferred INT NOT NULL,
    AddressFlags INT NOT NULL DEFAULT 0,
    Street NVARCHAR(255) NOT NULL DEFAULT N'',
    City NVARCHAR(100) NOT NULL DEFAULT N'',
    State NVARCHAR(100) NOT NULL DEFAULT N'',
    Zip NVARCHAR(50) NOT NULL DEFAULT N'',
    Country NVARCHAR(100) NOT NULL DEFAULT N''
)
GO
CREATE INDEX ContactAddresses_ContactId ON ContactAddresses(ContactId)
GO
CREATE TABLE Categories (
    CategoryId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    UserId UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(255) NOT NULL,
    Description NVARCHAR(4000) NOT NULL,
    Keywords NVARCHAR(4000) NOT NULL,
    ImageSize INT NOT NULL DEFAULT 0,
    ImageData IMAGE NULL,
    DateCreated DATETIME NOT NULL,
    Flags INT NOT NULL
)
GO
CREATE TABLE Topics (
    TopicId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    CategoryId UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(255) NOT NULL,
    Description NVARCHAR(4000) NOT NULL,
    IsRichTopic BIT NOT NULL,
    ImageSize INT NOT NULL DEFAULT 0,
    ImageData IMAGE NULL,
    DateCreated DATETIME NOT NULL,
    Flags INT NOT NULL,
    ContactId UNIQUEIDENTIFIER NULL
)
GO
CREATE INDEX Topics_CategoryId ON Topics(CategoryId)
GO
CREATE TABLE TopicEventDescriptors (
    TopicEventDescriptorId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    TopicId UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(255) NOT NULL,
    Description NVARCHAR(4000) NOT NULL,
    [Type] INT NOT NULL,
    ImageSize INT NOT NULL DEFAULT 0,
    ImageData IMAGE NULL,
    HasMessageDescriptor BIT NOT NULL DEFAULT 0,
    MsgDescNameSource INT NOT NULL DEFAULT 0,
    MsgDescFields INT NOT NULL DEFAULT 0,
    MsgDescLines INT NOT NULL DEFAULT 0,
    MsgDescImgSizeUnread INT NOT NULL DEFAULT 0,
    MsgDescImgDataUnread IMAGE NULL,
    MsgDescImgSizeRead INT NOT NULL DEFAULT 0,
    MsgDescImgDataRead IMAGE NULL,
    MsgDescImgSizeSent INT NOT NULL DEFAULT 0,
    MsgDescImgDataSent IMAGE NULL,
    MsgDescImgSizeReplied INT NOT NULL DEFAULT 0,
    MsgDescImgDataReplied IMAGE NULL,
    MsgDescImgSizeFwd INT NOT NULL DEFAULT 0,
    MsgDescImgDataFwd IMAGE NULL
)
GO
CREATE INDEX TopicEventDescriptors_TopicId ON TopicEventDescriptors(TopicId)
GO
CREATE TABLE TopicEventItemDescriptors (
    TopicEventItemDescriptorId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    TopicEventDescriptorId UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(255) NOT NULL,
    Description NVARCHAR(4000) NOT NULL,
    ImageSize INT NOT NULL DEFAULT 0,
    ImageData IMAGE NULL
)
GO
CREATE INDEX TopicEventItemDescriptors_EventDescriptorId ON TopicEventItemDescriptors(TopicEventDescriptorId)
GO
CREATE TABLE TopicEventItemFieldDescriptors (
    TopicEventItemFieldDescriptorId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    TopicEventItemDescriptorId UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(255) NOT NULL,
    Description NVARCHAR(4000) NOT NULL
)
GO
CREATE INDEX TopicEventItemFieldDescriptors_ItemDescriptorId ON TopicEventItemFieldDescriptors(TopicEventItemDescriptorId)
GO
CREATE TABLE Rules (
    RuleId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    UserId UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(255) NOT NULL,
    IsUserDefined BIT NOT NULL,
    ContentSize INT NOT NULL,
    ContentData IMAGE NULL
)
GO
CREATE TABLE TopicEventItemRules (
    TopicEventItemRuleId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    RuleId UNIQUEIDENTIFIER NOT NULL,
    TopicEventItemDescriptorId UNIQUEIDENTIFIER NOT NULL
)
GO
CREATE INDEX TopicEventItemRules_ItemDescriptorId ON TopicEventItemRules(TopicEventItemDescriptorId)
GO
CREATE TABLE TopicEvents (
    TopicEventId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    TopicEventDescriptorId UNIQUEIDENTIFIER NOT NULL,
    TopicId UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(255) NOT NULL,
    Description NVARCHAR(4000) NOT NULL,
    GroupKey NVARCHAR(255) NOT NULL,
    StartDate DATETIME NOT NULL,
    EndDate DATETIME NOT NULL,
    MessageState INT NOT NULL,
    SourceMessageId UNIQUEIDENTIFIER NULL,
    EventFlags INT NOT NULL
)
GO
CREATE INDEX TopicEvents_TopicId ON TopicEvents(TopicId)
GO
CREATE INDEX TopicEvents_SourceMessageId ON TopicEvents(SourceMessageId)
GO
CREATE INDEX TopicEvents_GroupKey ON TopicEvents(GroupKey)
GO
CREATE TABLE TopicEventItems (
    TopicEventItemId UNIQUEIDENTIFIER NOT NULL,
    TopicEventItemDescriptorId UNIQUEIDENTIFIER NOT NULL,
    TopicEventId UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(255) NOT NULL,
    Description NVARCHAR(4000) NOT NULL,
    GroupKey NVARCHAR(255) NOT NULL,
    SourceMessageId UNIQUEIDENTIFIER NOT NULL,
    ItemDate DATETIME NOT NULL
)
GO
CREATE INDEX TopicEventItems_TopicEventId ON TopicEventItems(TopicEventId)
GO
CREATE TABLE TopicEventItemFieldValues (
    TopicEventItemFieldValueId UNIQUEIDENTIFIER NOT NULL,
    TopicEventItemFieldDescriptorId UNIQUEIDENTIFIER NOT NULL,
    TopicEventItemId UNIQUEIDENTIFIER NOT NULL,
    FieldValue NVARCHAR(4000) NULL,
    FieldValueSize INT NULL,
    FieldValueData IMAGE NULL
)
GO
CREATE INDEX TopicEventItemFieldValues_TopicEventItemId ON TopicEventItemFieldValues(TopicEventItemId)
GO
CREATE TABLE TopicDocumentEvents (
    TopicDocumentEventId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    TopicId UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(255) NOT NULL,
    Description NVARCHAR(4000) NOT NULL,
    FilePath NVARCHAR(1000) NOT NULL,
    EventDate DATETIME NOT NULL,
    DocumentKind INT NOT NULL
)
GO
CREATE INDEX TopicDocumentEvents_TopicId ON TopicDocumentEvents(TopicId)
GO
CREATE TABLE Documents (
    DocumentId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    UserId UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(255) NOT NULL,
    MimeType NVARCHAR(255) NOT NULL,
    DateCreated DATETIME NOT NULL
)
GO
CREATE TABLE DataLinks (
    DataLinkId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    UserId UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(255) NOT NULL,
    Uri NVARCHAR(4000) NOT NULL,
    DateCreated DATETIME NOT NULL
)
GO

-- Seed rows. The empty identity id makes EntryPoint give the database its own id on first start.
INSERT INTO ApplicationIdentity (VelnelinId, DatabaseVersion) VALUES ('00000000-0000-0000-0000-000000000000', 20070619)
GO
INSERT INTO ClassificationStatistics (SpamTrainings, NonSpamTrainings, PhishTrainings, NonPhishTrainings) VALUES (0, 0, 0, 0)
GO

-- Well-known folders (ids from Folder.cs; Kind is the FolderKind value: Root 1, DeletedItems 3,
-- Drafts 4, Inbox 5, Outbox 6, SentItems 7, Junk 8, SearchFolders 9, RssFeeds 11).
INSERT INTO Folders (FolderId, UserId, Name, Kind, DateCreated) VALUES ('228ff3b1-6f4a-4e4b-ad7a-00ad4669d284', '00000000-0000-0000-0000-000000000000', N'Root', 1, '2007-06-19T00:00:00')
GO
INSERT INTO Folders (FolderId, UserId, Name, Kind, DateCreated) VALUES ('544687eb-a3cd-4fbc-8aa7-b3c6762ac84d', '00000000-0000-0000-0000-000000000000', N'Inbox', 5, '2007-06-19T00:00:00')
GO
INSERT INTO Folders (FolderId, UserId, Name, Kind, DateCreated) VALUES ('8e9750ab-ef9d-4958-a571-f8df26dbf942', '00000000-0000-0000-0000-000000000000', N'Outbox', 6, '2007-06-19T00:00:00')
GO
INSERT INTO Folders (FolderId, UserId, Name, Kind, DateCreated) VALUES ('d54307a9-9f39-432d-b9a7-5ae106620550', '00000000-0000-0000-0000-000000000000', N'Sent Items', 7, '2007-06-19T00:00:00')
GO
INSERT INTO Folders (FolderId, UserId, Name, Kind, DateCreated) VALUES ('2d7964ba-03f1-4b2f-9243-afac9d058127', '00000000-0000-0000-0000-000000000000', N'Drafts', 4, '2007-06-19T00:00:00')
GO
INSERT INTO Folders (FolderId, UserId, Name, Kind, DateCreated) VALUES ('195ec21f-1c32-4dde-be97-9c6e16173d0a', '00000000-0000-0000-0000-000000000000', N'Deleted Items', 3, '2007-06-19T00:00:00')
GO
INSERT INTO Folders (FolderId, UserId, Name, Kind, DateCreated) VALUES ('86715020-8528-44df-abda-21cf97602c43', '00000000-0000-0000-0000-000000000000', N'Junk', 8, '2007-06-19T00:00:00')
GO
INSERT INTO Folders (FolderId, UserId, Name, Kind, DateCreated) VALUES ('e48465a0-0bbd-41d2-ae5f-f7ca886d0209', '00000000-0000-0000-0000-000000000000', N'RSS Feeds', 11, '2007-06-19T00:00:00')
GO
INSERT INTO Folders (FolderId, UserId, Name, Kind, DateCreated) VALUES ('1b482fb8-195a-4022-bd7c-84e4479e1c40', '00000000-0000-0000-0000-000000000000', N'Search Filters', 9, '2007-06-19T00:00:00')
GO

-- Hierarchy: one row per folder to itself (Level 0) and one per ancestor (Level = distance);
-- every well-known folder is a child of Root.
INSERT INTO FolderHierarchy (FolderHierarchyId, ChildId, ParentId, Level) VALUES ('5c0e1a01-7d1e-4a52-9b1a-000000000001', '228ff3b1-6f4a-4e4b-ad7a-00ad4669d284', '228ff3b1-6f4a-4e4b-ad7a-00ad4669d284', 0)
GO
INSERT INTO FolderHierarchy (FolderHierarchyId, ChildId, ParentId, Level) VALUES ('5c0e1a01-7d1e-4a52-9b1a-000000000002', '544687eb-a3cd-4fbc-8aa7-b3c6762ac84d', '544687eb-a3cd-4fbc-8aa7-b3c6762ac84d', 0)
GO
INSERT INTO FolderHierarchy (FolderHierarchyId, ChildId, ParentId, Level) VALUES ('5c0e1a01-7d1e-4a52-9b1a-000000000003', '544687eb-a3cd-4fbc-8aa7-b3c6762ac84d', '228ff3b1-6f4a-4e4b-ad7a-00ad4669d284', 1)
GO
INSERT INTO FolderHierarchy (FolderHierarchyId, ChildId, ParentId, Level) VALUES ('5c0e1a01-7d1e-4a52-9b1a-000000000004', '8e9750ab-ef9d-4958-a571-f8df26dbf942', '8e9750ab-ef9d-4958-a571-f8df26dbf942', 0)
GO
INSERT INTO FolderHierarchy (FolderHierarchyId, ChildId, ParentId, Level) VALUES ('5c0e1a01-7d1e-4a52-9b1a-000000000005', '8e9750ab-ef9d-4958-a571-f8df26dbf942', '228ff3b1-6f4a-4e4b-ad7a-00ad4669d284', 1)
GO
INSERT INTO FolderHierarchy (FolderHierarchyId, ChildId, ParentId, Level) VALUES ('5c0e1a01-7d1e-4a52-9b1a-000000000006', 'd54307a9-9f39-432d-b9a7-5ae106620550', 'd54307a9-9f39-432d-b9a7-5ae106620550', 0)
GO
INSERT INTO FolderHierarchy (FolderHierarchyId, ChildId, ParentId, Level) VALUES ('5c0e1a01-7d1e-4a52-9b1a-000000000007', 'd54307a9-9f39-432d-b9a7-5ae106620550', '228ff3b1-6f4a-4e4b-ad7a-00ad4669d284', 1)
GO
INSERT INTO FolderHierarchy (FolderHierarchyId, ChildId, ParentId, Level) VALUES ('5c0e1a01-7d1e-4a52-9b1a-000000000008', '2d7964ba-03f1-4b2f-9243-afac9d058127', '2d7964ba-03f1-4b2f-9243-afac9d058127', 0)
GO
INSERT INTO FolderHierarchy (FolderHierarchyId, ChildId, ParentId, Level) VALUES ('5c0e1a01-7d1e-4a52-9b1a-000000000009', '2d7964ba-03f1-4b2f-9243-afac9d058127', '228ff3b1-6f4a-4e4b-ad7a-00ad4669d284', 1)
GO
INSERT INTO FolderHierarchy (FolderHierarchyId, ChildId, ParentId, Level) VALUES ('5c0e1a01-7d1e-4a52-9b1a-00000000000a', '195ec21f-1c32-4dde-be97-9c6e16173d0a', '195ec21f-1c32-4dde-be97-9c6e16173d0a', 0)
GO
INSERT INTO FolderHierarchy (FolderHierarchyId, ChildId, ParentId, Level) VALUES ('5c0e1a01-7d1e-4a52-9b1a-00000000000b', '195ec21f-1c32-4dde-be97-9c6e16173d0a', '228ff3b1-6f4a-4e4b-ad7a-00ad4669d284', 1)
GO
INSERT INTO FolderHierarchy (FolderHierarchyId, ChildId, ParentId, Level) VALUES ('5c0e1a01-7d1e-4a52-9b1a-00000000000c', '86715020-8528-44df-abda-21cf97602c43', '86715020-8528-44df-abda-21cf97602c43', 0)
GO
INSERT INTO FolderHierarchy (FolderHierarchyId, ChildId, ParentId, Level) VALUES ('5c0e1a01-7d1e-4a52-9b1a-00000000000d', '86715020-8528-44df-abda-21cf97602c43', '228ff3b1-6f4a-4e4b-ad7a-00ad4669d284', 1)
GO
INSERT INTO FolderHierarchy (FolderHierarchyId, ChildId, ParentId, Level) VALUES ('5c0e1a01-7d1e-4a52-9b1a-00000000000e', 'e48465a0-0bbd-41d2-ae5f-f7ca886d0209', 'e48465a0-0bbd-41d2-ae5f-f7ca886d0209', 0)
GO
INSERT INTO FolderHierarchy (FolderHierarchyId, ChildId, ParentId, Level) VALUES ('5c0e1a01-7d1e-4a52-9b1a-00000000000f', 'e48465a0-0bbd-41d2-ae5f-f7ca886d0209', '228ff3b1-6f4a-4e4b-ad7a-00ad4669d284', 1)
GO
INSERT INTO FolderHierarchy (FolderHierarchyId, ChildId, ParentId, Level) VALUES ('5c0e1a01-7d1e-4a52-9b1a-000000000010', '1b482fb8-195a-4022-bd7c-84e4479e1c40', '1b482fb8-195a-4022-bd7c-84e4479e1c40', 0)
GO
INSERT INTO FolderHierarchy (FolderHierarchyId, ChildId, ParentId, Level) VALUES ('5c0e1a01-7d1e-4a52-9b1a-000000000011', '1b482fb8-195a-4022-bd7c-84e4479e1c40', '228ff3b1-6f4a-4e4b-ad7a-00ad4669d284', 1)
GO
