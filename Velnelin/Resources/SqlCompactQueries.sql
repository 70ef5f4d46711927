-- Named queries of the SQL Server Compact persistence provider, read by BuildProcedure.
-- Each block: a line starting "CREATE " naming the query in [brackets], its parameters, then
-- the statement between the BEGIN and END lines. Body lines are joined without separators, so
-- every body line is indented. The schema they run on is
-- Velnelin.Providers.Persistence.SQLCompact/Velnelin.sdb.sql.

CREATE PROCEDURE [UsersLogin]
    @argLogin NVARCHAR(100),
    @argPasswordHash NVARCHAR(255)
AS
BEGIN
    SELECT UserId, FullName
    FROM Users
    WHERE Login = @argLogin AND PasswordHash = @argPasswordHash
END

CREATE PROCEDURE [UsersLoad]
AS
BEGIN
    SELECT UserId, Login, PasswordHash, FullName
    FROM Users
END

CREATE PROCEDURE [UsersInsert]
    @argUserId UNIQUEIDENTIFIER,
    @argLogin NVARCHAR(100),
    @argPasswordHash NVARCHAR(255),
    @argFullName NVARCHAR(255)
AS
BEGIN
    INSERT INTO Users (UserId, Login, PasswordHash, FullName)
    VALUES (@argUserId, @argLogin, @argPasswordHash, @argFullName)
END

CREATE PROCEDURE [LoadIdentity]
AS
BEGIN
    SELECT VelnelinId, DatabaseVersion
    FROM ApplicationIdentity
END

CREATE PROCEDURE [UpdateIdentity]
    @argVelnelinId UNIQUEIDENTIFIER,
    @argDatabaseVersion INT
AS
BEGIN
    UPDATE ApplicationIdentity
    SET VelnelinId = @argVelnelinId, DatabaseVersion = @argDatabaseVersion
END

CREATE PROCEDURE [LoadClassificationStatistics]
AS
BEGIN
    SELECT SpamTrainings, NonSpamTrainings, PhishTrainings, NonPhishTrainings
    FROM ClassificationStatistics
END

CREATE PROCEDURE [UpdateClassificationStatistics]
    @argSpamTrainings INT,
    @argNonSpamTrainings INT,
    @argPhishTrainings INT,
    @argNonPhishTrainings INT
AS
BEGIN
    UPDATE ClassificationStatistics
    SET SpamTrainings = @argSpamTrainings, NonSpamTrainings = @argNonSpamTrainings,
    PhishTrainings = @argPhishTrainings, NonPhishTrainings = @argNonPhishTrainings
END

CREATE PROCEDURE [ClearClassificationKnowledgeBase]
    @argUserId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM WordProbabilities
    WHERE UserId = @argUserId
END

CREATE PROCEDURE [ClearPhishingEntries]
    @argUserId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM PhishingEntries
    WHERE UserId = @argUserId
END

CREATE PROCEDURE [AddPhishingEntry]
    @argId NVARCHAR(38),
    @argUserId NVARCHAR(38),
    @argLink NVARCHAR(4000)
AS
BEGIN
    INSERT INTO PhishingEntries (PhishingEntryId, UserId, Link)
    VALUES (@argId, @argUserId, @argLink)
END

CREATE PROCEDURE [UserDefinedPropertyCollectionDelete]
    @argUserId UNIQUEIDENTIFIER,
    @argKey NVARCHAR(255)
AS
BEGIN
    DELETE FROM UserDefinedPropertyCollections
    WHERE UserId = @argUserId AND [Key] = @argKey
END

CREATE PROCEDURE [UserDefinedPropertyCollectionSave]
    @argId UNIQUEIDENTIFIER,
    @argUserId UNIQUEIDENTIFIER,
    @argKey NVARCHAR(255),
    @argRawSize INT,
    @argRawData IMAGE
AS
BEGIN
    INSERT INTO UserDefinedPropertyCollections (PropertyCollectionId, UserId, [Key], RawSize, RawData)
    VALUES (@argId, @argUserId, @argKey, @argRawSize, @argRawData)
END

CREATE PROCEDURE [UserDefinedPropertyCollectionLoad]
    @argUserId UNIQUEIDENTIFIER,
    @argKey NVARCHAR(255)
AS
BEGIN
    SELECT PropertyCollectionId, RawSize, RawData
    FROM UserDefinedPropertyCollections
    WHERE UserId = @argUserId AND [Key] = @argKey
END

CREATE PROCEDURE [MessageInsert]
    @argMessageId UNIQUEIDENTIFIER,
    @argUserId UNIQUEIDENTIFIER,
    @argAccountId UNIQUEIDENTIFIER,
    @argProtocolSpecificId NVARCHAR(255),
    @argCorrelationId NVARCHAR(255),
    @argDateSent DATETIME,
    @argDateReceived DATETIME,
    @argDateFirstSaved DATETIME,
    @argFrom NVARCHAR(4000),
    @argSender NVARCHAR(4000),
    @argSubject NVARCHAR(4000),
    @argFlags INT,
    @argFullText NVARCHAR(512),
    @argInResponseTo NVARCHAR(80),
    @argMessageMessageId NVARCHAR(80),
    @argColor INT
AS
BEGIN
    INSERT INTO Messages (MessageId, UserId, AccountId, ProtocolSpecificId, CorrelationId,
    DateSent, DateReceived, DateFirstSaved, FromRecipient, SenderRecipient, Subject,
    Flags, FullText, InResponseTo, MessageMessageId, Color)
    VALUES (@argMessageId, @argUserId, @argAccountId, COALESCE(@argProtocolSpecificId, N''), COALESCE(@argCorrelationId, N''),
    @argDateSent, @argDateReceived, @argDateFirstSaved, COALESCE(@argFrom, N''), @argSender, COALESCE(@argSubject, N''),
    @argFlags, COALESCE(@argFullText, N''), COALESCE(@argInResponseTo, N''), COALESCE(@argMessageMessageId, N''), @argColor)
END

CREATE PROCEDURE [MessageUpdate]
    @argMessageId UNIQUEIDENTIFIER,
    @argAccountId UNIQUEIDENTIFIER,
    @argProtocolSpecificId NVARCHAR(255),
    @argCorrelationId NVARCHAR(255),
    @argDateSent DATETIME,
    @argDateReceived DATETIME,
    @argFrom NVARCHAR(4000),
    @argSender NVARCHAR(4000),
    @argSubject NVARCHAR(4000),
    @argFlags INT
AS
BEGIN
    UPDATE Messages
    SET AccountId = @argAccountId, ProtocolSpecificId = COALESCE(@argProtocolSpecificId, N''),
    CorrelationId = COALESCE(@argCorrelationId, N''), DateSent = @argDateSent, DateReceived = @argDateReceived,
    FromRecipient = COALESCE(@argFrom, N''), SenderRecipient = @argSender, Subject = COALESCE(@argSubject, N''),
    Flags = @argFlags
    WHERE MessageId = @argMessageId
END

CREATE PROCEDURE [MessageUpdateFlags]
    @argMessageId UNIQUEIDENTIFIER,
    @argFlags INT
AS
BEGIN
    UPDATE Messages
    SET Flags = @argFlags
    WHERE MessageId = @argMessageId
END

CREATE PROCEDURE [MessageUpdateThreading]
    @argMessageId UNIQUEIDENTIFIER,
    @argInResponseTo NVARCHAR(80),
    @argMessageMessageId NVARCHAR(80)
AS
BEGIN
    UPDATE Messages
    SET InResponseTo = COALESCE(@argInResponseTo, N''), MessageMessageId = COALESCE(@argMessageMessageId, N'')
    WHERE MessageId = @argMessageId
END

CREATE PROCEDURE [MessageUpdateColor]
    @argMessageId UNIQUEIDENTIFIER,
    @argColor INT
AS
BEGIN
    UPDATE Messages
    SET Color = @argColor
    WHERE MessageId = @argMessageId
END

CREATE PROCEDURE [MessageInsertRecipients]
    @argMessageRecipientId UNIQUEIDENTIFIER,
    @argMessageId UNIQUEIDENTIFIER,
    @argKind INT,
    @argRecipients NVARCHAR(4000)
AS
BEGIN
    INSERT INTO MessageRecipients (MessageRecipientId, MessageId, Kind, Recipients)
    VALUES (@argMessageRecipientId, @argMessageId, @argKind, COALESCE(@argRecipients, N''))
END

CREATE PROCEDURE [MessageInsertContent]
    @argMessageContentId UNIQUEIDENTIFIER,
    @argMessageId UNIQUEIDENTIFIER,
    @argContentType NVARCHAR(255),
    @argSize INT,
    @argData IMAGE
AS
BEGIN
    INSERT INTO MessageContents (MessageContentId, MessageId, ContentType, Size, Data)
    VALUES (@argMessageContentId, @argMessageId, COALESCE(@argContentType, N''), @argSize, @argData)
END

CREATE PROCEDURE [MessageInsertAttachment]
    @argMessageAttachmentId UNIQUEIDENTIFIER,
    @argMessageId UNIQUEIDENTIFIER,
    @argMimeType NVARCHAR(255),
    @argFileName NVARCHAR(255),
    @argSize INT,
    @argData IMAGE,
    @argContentDisposition TINYINT,
    @argContentId NVARCHAR(255)
AS
BEGIN
    INSERT INTO MessageAttachments (MessageAttachmentId, MessageId, MimeType, FileName, Size, Data, ContentDisposition, ContentId)
    VALUES (@argMessageAttachmentId, @argMessageId, COALESCE(@argMimeType, N''), COALESCE(@argFileName, N''), @argSize, @argData,
    @argContentDisposition, @argContentId)
END

CREATE PROCEDURE [MessageInsertHeader]
    @argMessageHeaderId UNIQUEIDENTIFIER,
    @argMessageId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argSize INT,
    @argData IMAGE
AS
BEGIN
    INSERT INTO MessageHeaders (MessageHeaderId, MessageId, Name, Size, Data)
    VALUES (@argMessageHeaderId, @argMessageId, @argName, @argSize, @argData)
END

CREATE PROCEDURE [MessageDeleteHeaders]
    @argMessageId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM MessageHeaders
    WHERE MessageId = @argMessageId
END

CREATE PROCEDURE [MessageDeleteAttachments]
    @argMessageId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM MessageAttachments
    WHERE MessageId = @argMessageId
END

CREATE PROCEDURE [MessageDeleteContents]
    @argMessageId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM MessageContents
    WHERE MessageId = @argMessageId
END

CREATE PROCEDURE [MessageDeleteRecipients]
    @argMessageId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM MessageRecipients
    WHERE MessageId = @argMessageId
END

CREATE PROCEDURE [MessageDelete]
    @argMessageId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM Messages
    WHERE MessageId = @argMessageId
END

CREATE PROCEDURE [ToggleTopicEventsReadStatus]
    @argMessageId UNIQUEIDENTIFIER,
    @argMessageState INT
AS
BEGIN
    UPDATE TopicEvents
    SET MessageState = @argMessageState
    WHERE SourceMessageId = @argMessageId
END

CREATE PROCEDURE [LoadMessageAttachment]
    @argMessageAttachmentId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT Size, Data
    FROM MessageAttachments
    WHERE MessageAttachmentId = @argMessageAttachmentId
END

CREATE PROCEDURE [LoadMessageAttachmentByMessageAndContentId]
    @argMessageId UNIQUEIDENTIFIER,
    @argAttachmentContentId NVARCHAR(255)
AS
BEGIN
    SELECT MessageAttachmentId, MimeType, FileName, Size, ContentDisposition, ContentId
    FROM MessageAttachments
    WHERE MessageId = @argMessageId AND ContentId = @argAttachmentContentId
END

CREATE PROCEDURE [LoadMessageAttachmentAndDataByMessageAndContentId]
    @argMessageId UNIQUEIDENTIFIER,
    @argAttachmentContentId NVARCHAR(255)
AS
BEGIN
    SELECT MessageAttachmentId, MimeType, FileName, Size, ContentDisposition, ContentId, Data
    FROM MessageAttachments
    WHERE MessageId = @argMessageId AND ContentId = @argAttachmentContentId
END

CREATE PROCEDURE [LoadFolderMessagesCore]
    @argUserId UNIQUEIDENTIFIER,
    @argFolderId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT Messages.MessageId, Messages.AccountId, Messages.ProtocolSpecificId, Messages.Flags,
    Messages.DateSent, Messages.DateReceived, Messages.DateFirstSaved, Messages.FromRecipient,
    Messages.SenderRecipient, Messages.Subject, Messages.CorrelationId, Messages.InResponseTo,
    Messages.MessageMessageId, Messages.Color
    FROM Messages
    INNER JOIN FolderItems ON FolderItems.ItemId = Messages.MessageId
    WHERE FolderItems.FolderId = @argFolderId AND Messages.UserId = @argUserId
END

CREATE PROCEDURE [LoadFolderMessagesRecipients]
    @argUserId UNIQUEIDENTIFIER,
    @argFolderId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT MessageRecipients.MessageId, MessageRecipients.MessageRecipientId, MessageRecipients.Kind,
    MessageRecipients.Recipients
    FROM MessageRecipients
    INNER JOIN Messages ON Messages.MessageId = MessageRecipients.MessageId
    INNER JOIN FolderItems ON FolderItems.ItemId = Messages.MessageId
    WHERE FolderItems.FolderId = @argFolderId AND Messages.UserId = @argUserId
END

CREATE PROCEDURE [LoadFolderMessagesAttachments]
    @argUserId UNIQUEIDENTIFIER,
    @argFolderId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT MessageAttachments.MessageId, MessageAttachments.MessageAttachmentId, MessageAttachments.MimeType,
    MessageAttachments.FileName, MessageAttachments.Size, MessageAttachments.ContentDisposition,
    MessageAttachments.ContentId
    FROM MessageAttachments
    INNER JOIN Messages ON Messages.MessageId = MessageAttachments.MessageId
    INNER JOIN FolderItems ON FolderItems.ItemId = Messages.MessageId
    WHERE FolderItems.FolderId = @argFolderId AND Messages.UserId = @argUserId
END

CREATE PROCEDURE [LoadFolderMessagesContents]
    @argUserId UNIQUEIDENTIFIER,
    @argFolderId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT MessageContents.MessageId, MessageContents.MessageContentId, MessageContents.ContentType,
    MessageContents.Size, MessageContents.Data
    FROM MessageContents
    INNER JOIN Messages ON Messages.MessageId = MessageContents.MessageId
    INNER JOIN FolderItems ON FolderItems.ItemId = Messages.MessageId
    WHERE FolderItems.FolderId = @argFolderId AND Messages.UserId = @argUserId
END

CREATE PROCEDURE [FoldersInsert]
    @argFolderId UNIQUEIDENTIFIER,
    @argUserId UNIQUEIDENTIFIER,
    @argFolderName NVARCHAR(255),
    @argFolderKind INT,
    @argDateCreated DATETIME
AS
BEGIN
    INSERT INTO Folders (FolderId, UserId, Name, Kind, DateCreated)
    VALUES (@argFolderId, @argUserId, @argFolderName, @argFolderKind, @argDateCreated)
END

CREATE PROCEDURE [FoldersUpdate]
    @argFolderId UNIQUEIDENTIFIER,
    @argUserId UNIQUEIDENTIFIER,
    @argFolderName NVARCHAR(255)
AS
BEGIN
    UPDATE Folders
    SET Name = @argFolderName
    WHERE FolderId = @argFolderId AND (Folders.UserId = @argUserId OR Folders.UserId = '00000000-0000-0000-0000-000000000000')
END

CREATE PROCEDURE [FoldersSelect]
    @argUserId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT Folders.FolderId, Folders.Name, Folders.DateCreated, Folders.Kind
    FROM Folders
    WHERE (Folders.UserId = @argUserId OR Folders.UserId = '00000000-0000-0000-0000-000000000000')
END

CREATE PROCEDURE [FolderHierarchySelect]
    @argUserId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT FolderHierarchy.ChildId, FolderHierarchy.ParentId
    FROM FolderHierarchy
    INNER JOIN Folders ON Folders.FolderId = FolderHierarchy.ChildId
    WHERE FolderHierarchy.Level = 1 AND (Folders.UserId = @argUserId OR Folders.UserId = '00000000-0000-0000-0000-000000000000')
END

CREATE PROCEDURE [FolderHierarchyInsert]
    @argId UNIQUEIDENTIFIER,
    @argChildId UNIQUEIDENTIFIER,
    @argParentId UNIQUEIDENTIFIER,
    @argLevel INT
AS
BEGIN
    INSERT INTO FolderHierarchy (FolderHierarchyId, ChildId, ParentId, Level)
    VALUES (@argId, @argChildId, @argParentId, @argLevel)
END

CREATE PROCEDURE [FolderHierarchyGetParents]
    @argFolderId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT ParentId, Level
    FROM FolderHierarchy
    WHERE ChildId = @argFolderId
END

CREATE PROCEDURE [FolderHierarchyDeleteParents]
    @argFolderId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM FolderHierarchy
    WHERE ChildId = @argFolderId AND Level > 0
END

CREATE PROCEDURE [FolderHierarchyDeleteChildren]
    @argFolderId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM FolderHierarchy
    WHERE ParentId = @argFolderId
END

CREATE PROCEDURE [FolderHierarchyDeleteParentsAndSelf]
    @argFolderId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM FolderHierarchy
    WHERE ChildId = @argFolderId
END

CREATE PROCEDURE [FolderItemInsert]
    @argFolderItemId UNIQUEIDENTIFIER,
    @argFolderId UNIQUEIDENTIFIER,
    @argItemId UNIQUEIDENTIFIER,
    @argItemKind INT
AS
BEGIN
    INSERT INTO FolderItems (FolderItemId, FolderId, ItemId, ItemKind)
    VALUES (@argFolderItemId, @argFolderId, @argItemId, @argItemKind)
END

CREATE PROCEDURE [FolderItemDelete]
    @argFolderId UNIQUEIDENTIFIER,
    @argItemId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM FolderItems
    WHERE FolderId = @argFolderId AND ItemId = @argItemId
END

CREATE PROCEDURE [FolderGetItems]
    @argFolderId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT ItemId, ItemKind
    FROM FolderItems
    WHERE FolderId = @argFolderId
END

CREATE PROCEDURE [FolderDeleteItems]
    @argFolderId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM FolderItems
    WHERE FolderId = @argFolderId
END

CREATE PROCEDURE [FolderDelete]
    @argFolderId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM Folders
    WHERE FolderId = @argFolderId
END

CREATE PROCEDURE [GetFolderAndSubFolderIds]
    @argUserId UNIQUEIDENTIFIER,
    @argParentId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT FolderHierarchy.ChildId
    FROM FolderHierarchy
    INNER JOIN Folders ON Folders.FolderId = FolderHierarchy.ChildId
    WHERE FolderHierarchy.ParentId = @argParentId AND (Folders.UserId = @argUserId OR Folders.UserId = '00000000-0000-0000-0000-000000000000')
END

CREATE PROCEDURE [ContactInsert]
    @argId UNIQUEIDENTIFIER,
    @argUserId UNIQUEIDENTIFIER
AS
BEGIN
    INSERT INTO Contacts (ContactId, UserId)
    VALUES (@argId, @argUserId)
END

CREATE PROCEDURE [ContactPersonalInfoInsert]
    @argId UNIQUEIDENTIFIER,
    @argContactId UNIQUEIDENTIFIER
AS
BEGIN
    INSERT INTO ContactPersonalInfo (PersonalInfoId, ContactId)
    VALUES (@argId, @argContactId)
END

CREATE PROCEDURE [ContactPersonalInfoUpdate]
    @argId UNIQUEIDENTIFIER,
    @argFileAs NVARCHAR(255),
    @argTitle NVARCHAR(15),
    @argFirst NVARCHAR(25),
    @argMiddle NVARCHAR(25),
    @argLast NVARCHAR(25),
    @argSuffix NVARCHAR(15),
    @argImageSize INT,
    @argImageData IMAGE,
    @argNotes NVARCHAR(1000)
AS
BEGIN
    UPDATE ContactPersonalInfo
    SET FileAs = COALESCE(@argFileAs, N''), Title = COALESCE(@argTitle, N''), FirstName = COALESCE(@argFirst, N''),
    MiddleName = COALESCE(@argMiddle, N''), LastName = COALESCE(@argLast, N''), Suffix = COALESCE(@argSuffix, N''),
    ImageSize = @argImageSize, ImageData = @argImageData, Notes = COALESCE(@argNotes, N'')
    WHERE PersonalInfoId = @argId
END

CREATE PROCEDURE [ContactPhoneInsert]
    @argId UNIQUEIDENTIFIER,
    @argContactId UNIQUEIDENTIFIER,
    @argPartType INT,
    @argIsPreferred INT
AS
BEGIN
    INSERT INTO ContactPhones (PhoneId, ContactId, PartType, IsPreferred)
    VALUES (@argId, @argContactId, @argPartType, @argIsPreferred)
END

CREATE PROCEDURE [ContactAddressInsert]
    @argId UNIQUEIDENTIFIER,
    @argContactId UNIQUEIDENTIFIER,
    @argPartType INT,
    @argIsPreferred INT
AS
BEGIN
    INSERT INTO ContactAddresses (AddressId, ContactId, PartType, IsPreferred)
    VALUES (@argId, @argContactId, @argPartType, @argIsPreferred)
END

CREATE PROCEDURE [ContactEmailInsert]
    @argId UNIQUEIDENTIFIER,
    @argContactId UNIQUEIDENTIFIER,
    @argPartType INT,
    @argIsPreferred INT
AS
BEGIN
    INSERT INTO ContactEmails (EmailId, ContactId, PartType, IsPreferred)
    VALUES (@argId, @argContactId, @argPartType, @argIsPreferred)
END

CREATE PROCEDURE [ContactImInsert]
    @argId UNIQUEIDENTIFIER,
    @argContactId UNIQUEIDENTIFIER,
    @argPartType INT,
    @argIsPreferred INT
AS
BEGIN
    INSERT INTO ContactIMs (ImId, ContactId, PartType, IsPreferred)
    VALUES (@argId, @argContactId, @argPartType, @argIsPreferred)
END

CREATE PROCEDURE [ContactLinkInsert]
    @argId UNIQUEIDENTIFIER,
    @argContactId UNIQUEIDENTIFIER,
    @argPartType INT,
    @argIsPreferred INT
AS
BEGIN
    INSERT INTO ContactLinks (LinkId, ContactId, PartType, IsPreferred)
    VALUES (@argId, @argContactId, @argPartType, @argIsPreferred)
END

CREATE PROCEDURE [ContactPhoneUpdate]
    @argId UNIQUEIDENTIFIER,
    @argIsPreferred INT,
    @argFlags INT,
    @argNumber NVARCHAR(100),
    @argDisplay NVARCHAR(255)
AS
BEGIN
    UPDATE ContactPhones
    SET IsPreferred = @argIsPreferred, PhoneFlags = @argFlags, PhoneNumber = COALESCE(@argNumber, N''),
    DisplayName = COALESCE(@argDisplay, N'')
    WHERE PhoneId = @argId
END

CREATE PROCEDURE [ContactAddressUpdate]
    @argId UNIQUEIDENTIFIER,
    @argIsPreferred INT,
    @argFlags INT,
    @argStreet NVARCHAR(255),
    @argCity NVARCHAR(100),
    @argState NVARCHAR(100),
    @argZip NVARCHAR(50),
    @argCountry NVARCHAR(100)
AS
BEGIN
    UPDATE ContactAddresses
    SET IsPreferred = @argIsPreferred, AddressFlags = @argFlags, Street = COALESCE(@argStreet, N''),
    City = COALESCE(@argCity, N''), State = COALESCE(@argState, N''), Zip = COALESCE(@argZip, N''),
    Country = COALESCE(@argCountry, N'')
    WHERE AddressId = @argId
END

CREATE PROCEDURE [ContactEmailUpdate]
    @argId UNIQUEIDENTIFIER,
    @argIsPreferred INT,
    @argSendFormat INT,
    @argEmail NVARCHAR(255),
    @argDisplay NVARCHAR(255)
AS
BEGIN
    UPDATE ContactEmails
    SET IsPreferred = @argIsPreferred, SendFormat = @argSendFormat, Email = COALESCE(@argEmail, N''),
    DisplayName = COALESCE(@argDisplay, N'')
    WHERE EmailId = @argId
END

CREATE PROCEDURE [ContactImUpdate]
    @argId UNIQUEIDENTIFIER,
    @argIsPreferred INT,
    @argKind INT,
    @argConnectId NVARCHAR(255),
    @argDisplay NVARCHAR(255)
AS
BEGIN
    UPDATE ContactIMs
    SET IsPreferred = @argIsPreferred, ImKind = @argKind, ImConnectId = COALESCE(@argConnectId, N''),
    DisplayName = COALESCE(@argDisplay, N'')
    WHERE ImId = @argId
END

CREATE PROCEDURE [ContactLinkUpdate]
    @argId UNIQUEIDENTIFIER,
    @argIsPreferred INT,
    @argKind INT,
    @argUrl NVARCHAR(4000),
    @argDisplay NVARCHAR(255)
AS
BEGIN
    UPDATE ContactLinks
    SET IsPreferred = @argIsPreferred, LinkKind = @argKind, LinkUrl = COALESCE(@argUrl, N''),
    DisplayName = COALESCE(@argDisplay, N'')
    WHERE LinkId = @argId
END

CREATE PROCEDURE [ContactDeleteAddresses]
    @argContactId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM ContactAddresses
    WHERE ContactId = @argContactId
END

CREATE PROCEDURE [ContactDeleteEmails]
    @argContactId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM ContactEmails
    WHERE ContactId = @argContactId
END

CREATE PROCEDURE [ContactDeleteIMs]
    @argContactId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM ContactIMs
    WHERE ContactId = @argContactId
END

CREATE PROCEDURE [ContactDeleteLinks]
    @argContactId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM ContactLinks
    WHERE ContactId = @argContactId
END

CREATE PROCEDURE [ContactDeletePhones]
    @argContactId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM ContactPhones
    WHERE ContactId = @argContactId
END

CREATE PROCEDURE [ContactDeletePersonalInfo]
    @argContactId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM ContactPersonalInfo
    WHERE ContactId = @argContactId
END

CREATE PROCEDURE [ContactDelete]
    @argContactId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM Contacts
    WHERE ContactId = @argContactId
END

CREATE PROCEDURE [SearchInsert]
    @argId UNIQUEIDENTIFIER,
    @argUserId UNIQUEIDENTIFIER,
    @argDisplayName NVARCHAR(255),
    @argProviderId UNIQUEIDENTIFIER,
    @argTemplateId UNIQUEIDENTIFIER,
    @argSystem INT,
    @argSearchFlags INT
AS
BEGIN
    INSERT INTO Searches (SearchId, UserId, DisplayName, ProviderId, TemplateId, [System], SearchFlags)
    VALUES (@argId, @argUserId, COALESCE(@argDisplayName, N''), @argProviderId, @argTemplateId, @argSystem, @argSearchFlags)
END

CREATE PROCEDURE [SearchUpdate]
    @argId UNIQUEIDENTIFIER,
    @argDisplayName NVARCHAR(255),
    @argSearchFlags INT
AS
BEGIN
    UPDATE Searches
    SET DisplayName = COALESCE(@argDisplayName, N''), SearchFlags = @argSearchFlags
    WHERE SearchId = @argId
END

CREATE PROCEDURE [SearchDataInsert]
    @argId UNIQUEIDENTIFIER,
    @argSearchId UNIQUEIDENTIFIER,
    @argCondId UNIQUEIDENTIFIER,
    @argFieldType INT,
    @argOptions INT,
    @argMatchType INT,
    @argValue1 NVARCHAR(4000),
    @argValue2 NVARCHAR(4000)
AS
BEGIN
    INSERT INTO SearchData (SearchDataId, SearchId, ConditionId, FieldType, Options, MatchType, Value1, Value2)
    VALUES (@argId, @argSearchId, @argCondId, @argFieldType, @argOptions, @argMatchType,
    COALESCE(@argValue1, N''), COALESCE(@argValue2, N''))
END

CREATE PROCEDURE [SearchDataUpdate]
    @argId UNIQUEIDENTIFIER,
    @argOptions INT,
    @argMatchType INT,
    @argValue1 NVARCHAR(4000),
    @argValue2 NVARCHAR(4000)
AS
BEGIN
    UPDATE SearchData
    SET Options = @argOptions, MatchType = @argMatchType, Value1 = COALESCE(@argValue1, N''), Value2 = COALESCE(@argValue2, N'')
    WHERE SearchDataId = @argId
END

CREATE PROCEDURE [SearchDataDelete]
    @argSearchId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM SearchData
    WHERE SearchId = @argSearchId
END

CREATE PROCEDURE [SearchDelete]
    @argId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM Searches
    WHERE SearchId = @argId
END

CREATE PROCEDURE [SearchesLoad]
    @argUserId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT SearchId, ProviderId, TemplateId, DisplayName, [System], SearchFlags
    FROM Searches
    WHERE UserId = @argUserId
END

CREATE PROCEDURE [SearchDataLoad]
    @argSearchId NVARCHAR(38)
AS
BEGIN
    SELECT SearchDataId, ConditionId, FieldType, Options, MatchType, Value1, Value2
    FROM SearchData
    WHERE SearchId = @argSearchId
END

CREATE PROCEDURE [CategoryInsert]
    @argId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argDesc NVARCHAR(4000),
    @argKeywords NVARCHAR(4000),
    @argUserId UNIQUEIDENTIFIER,
    @argImageSize INT,
    @argImageData IMAGE,
    @argDateCreated DATETIME,
    @argFlags INT
AS
BEGIN
    INSERT INTO Categories (CategoryId, UserId, Name, Description, Keywords, ImageSize, ImageData, DateCreated, Flags)
    VALUES (@argId, @argUserId, @argName, COALESCE(@argDesc, N''), COALESCE(@argKeywords, N''), @argImageSize, @argImageData,
    @argDateCreated, @argFlags)
END

CREATE PROCEDURE [CategoryUpdateCore]
    @argId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argDesc NVARCHAR(4000),
    @argKeywords NVARCHAR(4000)
AS
BEGIN
    UPDATE Categories
    SET Name = @argName, Description = COALESCE(@argDesc, N''), Keywords = COALESCE(@argKeywords, N'')
    WHERE CategoryId = @argId
END

CREATE PROCEDURE [CategoryUpdateFlags]
    @argId UNIQUEIDENTIFIER,
    @argFlags INT
AS
BEGIN
    UPDATE Categories
    SET Flags = @argFlags
    WHERE CategoryId = @argId
END

CREATE PROCEDURE [CategoryUpdateImage]
    @argId UNIQUEIDENTIFIER,
    @argImageSize INT,
    @argImageData IMAGE
AS
BEGIN
    UPDATE Categories
    SET ImageSize = @argImageSize, ImageData = @argImageData
    WHERE CategoryId = @argId
END

CREATE PROCEDURE [LoadCategories]
    @argUserId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT CategoryId, Name, Description, Keywords, ImageSize, ImageData, DateCreated, Flags
    FROM Categories
    WHERE UserId = @argUserId
END

CREATE PROCEDURE [TopicInsert]
    @argId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argDesc NVARCHAR(4000),
    @argIsRichTopic TINYINT,
    @argCategoryId UNIQUEIDENTIFIER,
    @argImageSize INT,
    @argImageData IMAGE,
    @argDateCreated DATETIME,
    @argFlags INT,
    @argContactId UNIQUEIDENTIFIER
AS
BEGIN
    INSERT INTO Topics (TopicId, CategoryId, Name, Description, IsRichTopic, ImageSize, ImageData, DateCreated, Flags, ContactId)
    VALUES (@argId, @argCategoryId, @argName, COALESCE(@argDesc, N''), @argIsRichTopic, @argImageSize, @argImageData,
    @argDateCreated, @argFlags, @argContactId)
END

CREATE PROCEDURE [TopicUpdateCore]
    @argId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argDesc NVARCHAR(4000),
    @argFlags INT,
    @argContactId UNIQUEIDENTIFIER
AS
BEGIN
    UPDATE Topics
    SET Name = @argName, Description = COALESCE(@argDesc, N''), Flags = @argFlags, ContactId = @argContactId
    WHERE TopicId = @argId
END

CREATE PROCEDURE [TopicUpdateFlags]
    @argId UNIQUEIDENTIFIER,
    @argFlags INT
AS
BEGIN
    UPDATE Topics
    SET Flags = @argFlags
    WHERE TopicId = @argId
END

CREATE PROCEDURE [TopicUpdateImage]
    @argId UNIQUEIDENTIFIER,
    @argImageSize INT,
    @argImageData IMAGE
AS
BEGIN
    UPDATE Topics
    SET ImageSize = @argImageSize, ImageData = @argImageData
    WHERE TopicId = @argId
END

CREATE PROCEDURE [TopicChangeOwner]
    @argTopicId UNIQUEIDENTIFIER,
    @argNewCategoryId UNIQUEIDENTIFIER
AS
BEGIN
    UPDATE Topics
    SET CategoryId = @argNewCategoryId
    WHERE TopicId = @argTopicId
END

CREATE PROCEDURE [TopicEventDescriptorInsert]
    @argId UNIQUEIDENTIFIER,
    @argTopicId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argDesc NVARCHAR(4000),
    @argType INT,
    @argImageSize INT,
    @argImageData IMAGE
AS
BEGIN
    INSERT INTO TopicEventDescriptors (TopicEventDescriptorId, TopicId, Name, Description, [Type], ImageSize, ImageData)
    VALUES (@argId, @argTopicId, COALESCE(@argName, N''), COALESCE(@argDesc, N''), @argType, @argImageSize, @argImageData)
END

CREATE PROCEDURE [TopicEventDescriptorDisableMessageDescriptor]
    @argId NVARCHAR(38)
AS
BEGIN
    UPDATE TopicEventDescriptors
    SET HasMessageDescriptor = 0
    WHERE TopicEventDescriptorId = @argId
END

CREATE PROCEDURE [TopicEventDescriptorUpdateMessageDescriptor]
    @argId NVARCHAR(38),
    @argMsgDescNameSource INT,
    @argMsgDescFields INT,
    @argMsgDescLines INT,
    @argMsgDescImgSizeUnread INT,
    @argMsgDescImgDataUnread IMAGE,
    @argMsgDescImgSizeRead INT,
    @argMsgDescImgDataRead IMAGE,
    @argMsgDescImgSizeSent INT,
    @argMsgDescImgDataSent IMAGE,
    @argMsgDescImgSizeReplied INT,
    @argMsgDescImgDataReplied IMAGE,
    @argMsgDescImgSizeFwd INT,
    @argMsgDescImgDataFwd IMAGE
AS
BEGIN
    UPDATE TopicEventDescriptors
    SET HasMessageDescriptor = 1, MsgDescNameSource = @argMsgDescNameSource, MsgDescFields = @argMsgDescFields,
    MsgDescLines = @argMsgDescLines,
    MsgDescImgSizeUnread = @argMsgDescImgSizeUnread, MsgDescImgDataUnread = @argMsgDescImgDataUnread,
    MsgDescImgSizeRead = @argMsgDescImgSizeRead, MsgDescImgDataRead = @argMsgDescImgDataRead,
    MsgDescImgSizeSent = @argMsgDescImgSizeSent, MsgDescImgDataSent = @argMsgDescImgDataSent,
    MsgDescImgSizeReplied = @argMsgDescImgSizeReplied, MsgDescImgDataReplied = @argMsgDescImgDataReplied,
    MsgDescImgSizeFwd = @argMsgDescImgSizeFwd, MsgDescImgDataFwd = @argMsgDescImgDataFwd
    WHERE TopicEventDescriptorId = @argId
END

CREATE PROCEDURE [TopicEventItemDescriptorInsert]
    @argId UNIQUEIDENTIFIER,
    @argEventDescriptorId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argDesc NVARCHAR(4000),
    @argImageSize INT,
    @argImageData IMAGE
AS
BEGIN
    INSERT INTO TopicEventItemDescriptors (TopicEventItemDescriptorId, TopicEventDescriptorId, Name, Description, ImageSize, ImageData)
    VALUES (@argId, @argEventDescriptorId, COALESCE(@argName, N''), COALESCE(@argDesc, N''), @argImageSize, @argImageData)
END

CREATE PROCEDURE [TopicEventItemFieldDescriptorInsert]
    @argEventItemDescriptorId UNIQUEIDENTIFIER,
    @argId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argDesc NVARCHAR(4000)
AS
BEGIN
    INSERT INTO TopicEventItemFieldDescriptors (TopicEventItemFieldDescriptorId, TopicEventItemDescriptorId, Name, Description)
    VALUES (@argId, @argEventItemDescriptorId, COALESCE(@argName, N''), COALESCE(@argDesc, N''))
END

CREATE PROCEDURE [EventItemDescriptorRulesDelete]
    @argId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM TopicEventItemRules
    WHERE TopicEventItemDescriptorId = @argId
END

CREATE PROCEDURE [RuleDelete]
    @argId NVARCHAR(38)
AS
BEGIN
    DELETE FROM Rules
    WHERE RuleId = @argId
END

CREATE PROCEDURE [RuleInsert]
    @argId UNIQUEIDENTIFIER,
    @argUserId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argUserDefined TINYINT,
    @argContentSize INT,
    @argContentData IMAGE
AS
BEGIN
    INSERT INTO Rules (RuleId, UserId, Name, IsUserDefined, ContentSize, ContentData)
    VALUES (@argId, @argUserId, COALESCE(@argName, N''), @argUserDefined, @argContentSize, @argContentData)
END

CREATE PROCEDURE [RuleUpdate]
    @argId UNIQUEIDENTIFIER,
    @argUserId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argUserDefined TINYINT,
    @argContentSize INT,
    @argContentData IMAGE
AS
BEGIN
    UPDATE Rules
    SET Name = COALESCE(@argName, N''), IsUserDefined = @argUserDefined, ContentSize = @argContentSize,
    ContentData = @argContentData
    WHERE RuleId = @argId
END

CREATE PROCEDURE [AssociateTopicEventItemDescriptorWithRule]
    @argId NVARCHAR(38),
    @argRuleId NVARCHAR(38),
    @argEventItemDescriptorId NVARCHAR(38)
AS
BEGIN
    INSERT INTO TopicEventItemRules (TopicEventItemRuleId, RuleId, TopicEventItemDescriptorId)
    VALUES (@argId, @argRuleId, @argEventItemDescriptorId)
END

CREATE PROCEDURE [LoadUserDefinedRules]
    @argUserId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT RuleId, ContentSize, ContentData
    FROM Rules
    WHERE UserId = @argUserId AND IsUserDefined = 1
END

CREATE PROCEDURE [TopicEventInsert]
    @argId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argDesc NVARCHAR(4000),
    @argTopicId UNIQUEIDENTIFIER,
    @argDescriptorId UNIQUEIDENTIFIER,
    @argGroupKey NVARCHAR(255),
    @argStartDate DATETIME,
    @argEndDate DATETIME,
    @argMessageState INT,
    @argSourceMessageId UNIQUEIDENTIFIER,
    @argEventFlags INT
AS
BEGIN
    INSERT INTO TopicEvents (TopicEventId, TopicEventDescriptorId, TopicId, Name, Description, GroupKey,
    StartDate, EndDate, MessageState, SourceMessageId, EventFlags)
    VALUES (@argId, @argDescriptorId, @argTopicId, @argName, COALESCE(@argDesc, N''), COALESCE(@argGroupKey, N''),
    @argStartDate, @argEndDate, @argMessageState, @argSourceMessageId, @argEventFlags)
END

CREATE PROCEDURE [TopicEventUpdateCore]
    @argId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argDesc NVARCHAR(4000),
    @argStartDate DATETIME,
    @argEndDate DATETIME
AS
BEGIN
    UPDATE TopicEvents
    SET Name = @argName, Description = COALESCE(@argDesc, N''), StartDate = @argStartDate, EndDate = @argEndDate
    WHERE TopicEventId = @argId
END

CREATE PROCEDURE [TopicEventUpdateMessageState]
    @argId UNIQUEIDENTIFIER,
    @argMessageState INT
AS
BEGIN
    UPDATE TopicEvents
    SET MessageState = @argMessageState
    WHERE TopicEventId = @argId
END

CREATE PROCEDURE [TopicEventItemInsert]
    @argId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argDesc NVARCHAR(4000),
    @argEventId UNIQUEIDENTIFIER,
    @argDescriptorId UNIQUEIDENTIFIER,
    @argGroupKey NVARCHAR(255),
    @argSourceMessageId UNIQUEIDENTIFIER,
    @argItemDate DATETIME
AS
BEGIN
    INSERT INTO TopicEventItems (TopicEventItemId, TopicEventItemDescriptorId, TopicEventId, Name, Description, GroupKey,
    SourceMessageId, ItemDate)
    VALUES (@argId, @argDescriptorId, @argEventId, @argName, COALESCE(@argDesc, N''), COALESCE(@argGroupKey, N''),
    @argSourceMessageId, @argItemDate)
END

CREATE PROCEDURE [TopicEventItemUpdateCore]
    @argId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argDesc NVARCHAR(4000),
    @argDate DATETIME
AS
BEGIN
    UPDATE TopicEventItems
    SET Name = @argName, Description = COALESCE(@argDesc, N''), ItemDate = @argDate
    WHERE TopicEventItemId = @argId
END

CREATE PROCEDURE [TopicEventItemFieldValuesDelete]
    @argTopicEventItemId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM TopicEventItemFieldValues
    WHERE TopicEventItemId = @argTopicEventItemId
END

CREATE PROCEDURE [TopicEventItemFieldValueInsert]
    @argId NVARCHAR(38),
    @argEventItemId NVARCHAR(38),
    @argDescriptorId NVARCHAR(38),
    @argValue NVARCHAR(4000),
    @argValueSize INT,
    @argValueData IMAGE
AS
BEGIN
    INSERT INTO TopicEventItemFieldValues (TopicEventItemFieldValueId, TopicEventItemFieldDescriptorId, TopicEventItemId,
    FieldValue, FieldValueSize, FieldValueData)
    VALUES (@argId, @argDescriptorId, @argEventItemId, @argValue, @argValueSize, @argValueData)
END

CREATE PROCEDURE [TopicDocumentEventInsert]
    @argId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argDesc NVARCHAR(4000),
    @argTopicId UNIQUEIDENTIFIER,
    @argFilePath NVARCHAR(1000),
    @argEventDate DATETIME,
    @argDocKind INT
AS
BEGIN
    INSERT INTO TopicDocumentEvents (TopicDocumentEventId, TopicId, Name, Description, FilePath, EventDate, DocumentKind)
    VALUES (@argId, @argTopicId, @argName, COALESCE(@argDesc, N''), COALESCE(@argFilePath, N''), @argEventDate, @argDocKind)
END

CREATE PROCEDURE [TopicEventsLoadIdsByGroupKey]
    @argUserId UNIQUEIDENTIFIER,
    @argGroupKey NVARCHAR(255)
AS
BEGIN
    SELECT TopicEvents.TopicEventId
    FROM TopicEvents
    INNER JOIN Topics ON Topics.TopicId = TopicEvents.TopicId
    INNER JOIN Categories ON Categories.CategoryId = Topics.CategoryId
    WHERE Categories.UserId = @argUserId AND TopicEvents.GroupKey = @argGroupKey
END

CREATE PROCEDURE [FolderLoad]
    @argFolderId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT FolderId, Name, DateCreated, Kind
    FROM Folders
    WHERE FolderId = @argFolderId
END

CREATE PROCEDURE [ContactLoadOwner]
    @argContactId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT UserId
    FROM Contacts
    WHERE ContactId = @argContactId
END

CREATE PROCEDURE [DocumentInsert]
    @argId UNIQUEIDENTIFIER,
    @argUserId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argMimeType NVARCHAR(255),
    @argDateCreated DATETIME
AS
BEGIN
    INSERT INTO Documents (DocumentId, UserId, Name, MimeType, DateCreated)
    VALUES (@argId, @argUserId, COALESCE(@argName, N''), COALESCE(@argMimeType, N''), @argDateCreated)
END

CREATE PROCEDURE [DocumentUpdate]
    @argId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argMimeType NVARCHAR(255),
    @argDateCreated DATETIME
AS
BEGIN
    UPDATE Documents
    SET Name = COALESCE(@argName, N''), MimeType = COALESCE(@argMimeType, N''), DateCreated = @argDateCreated
    WHERE DocumentId = @argId
END

CREATE PROCEDURE [DocumentDelete]
    @argId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM Documents
    WHERE DocumentId = @argId
END

CREATE PROCEDURE [DocumentsLoad]
    @argUserId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT DocumentId, Name, MimeType, DateCreated
    FROM Documents
    WHERE UserId = @argUserId
END

CREATE PROCEDURE [DocumentLoad]
    @argId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT DocumentId, Name, MimeType, DateCreated
    FROM Documents
    WHERE DocumentId = @argId
END

CREATE PROCEDURE [DataLinkInsert]
    @argId UNIQUEIDENTIFIER,
    @argUserId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argUri NVARCHAR(4000),
    @argDateCreated DATETIME
AS
BEGIN
    INSERT INTO DataLinks (DataLinkId, UserId, Name, Uri, DateCreated)
    VALUES (@argId, @argUserId, COALESCE(@argName, N''), COALESCE(@argUri, N''), @argDateCreated)
END

CREATE PROCEDURE [DataLinkUpdate]
    @argId UNIQUEIDENTIFIER,
    @argName NVARCHAR(255),
    @argUri NVARCHAR(4000),
    @argDateCreated DATETIME
AS
BEGIN
    UPDATE DataLinks
    SET Name = COALESCE(@argName, N''), Uri = COALESCE(@argUri, N''), DateCreated = @argDateCreated
    WHERE DataLinkId = @argId
END

CREATE PROCEDURE [DataLinkDelete]
    @argId UNIQUEIDENTIFIER
AS
BEGIN
    DELETE FROM DataLinks
    WHERE DataLinkId = @argId
END

CREATE PROCEDURE [DataLinksLoad]
    @argUserId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT DataLinkId, Name, Uri, DateCreated
    FROM DataLinks
    WHERE UserId = @argUserId
END

CREATE PROCEDURE [DataLinkLoad]
    @argId UNIQUEIDENTIFIER
AS
BEGIN
    SELECT DataLinkId, Name, Uri, DateCreated
    FROM DataLinks
    WHERE DataLinkId = @argId
END
