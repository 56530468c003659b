-- PriteMex task module: its four tables (SQL Server). The rest of the ERP's schema is not part of the module.
-- stubs/db/mariadb.sh loads this file into the MariaDB stand-in through a few sed rules.

CREATE TABLE dbo.ToDoTable (
    IdKey int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    LinkIDKey int NULL DEFAULT 0,
    SenderName nvarchar(50) NULL,
    RecName nvarchar(50) NULL,
    [DateTime] datetime NULL,
    Priority nvarchar(25) NULL,
    TargetDate datetime NULL,
    Notes ntext NULL,
    CompletedDate datetime NULL,
    CompletedNotes ntext NULL,
    [Type] nvarchar(50) NULL,
    TransNumber nvarchar(50) NULL,
    [Name] nvarchar(50) NULL,
    CustSupNum nchar(20) NULL,
    CompleteFlag bit NULL,
    Closed bit NULL,
    [New] bit NULL,
    Subject nvarchar(255) NULL,
    Recipients ntext NULL,
    Task bit NULL,
    Notice bit NULL,
    IsGroup bit NULL,
    [Group] nvarchar(255) NULL,
    Reminder bit NULL,
    ReminderInterval int NULL,
    LastReminded datetime NULL,
    PersonalNotes ntext NULL,
    ReminderStopped bit NULL,
    ReminderDateStart datetime NULL,
    ReminderDateEnd datetime NULL,
    Replied bit NULL,
    RepliedByRec bit NULL,
    RepliedBySender bit NULL,
    ReplyDate datetime NULL,
    ClosedByRec bit NULL,
    ClosedBySender bit NULL,
    [Status] int NULL,
    ResponseRequired bit NULL
);
GO
CREATE INDEX IX_ToDoTable_LinkIDKey ON dbo.ToDoTable (LinkIDKey);
CREATE INDEX IX_ToDoTable_SenderName ON dbo.ToDoTable (SenderName);
CREATE INDEX IX_ToDoTable_RecName ON dbo.ToDoTable (RecName);
CREATE INDEX IX_ToDoTable_CustSupNum ON dbo.ToDoTable (CustSupNum);
CREATE INDEX IX_ToDoTable_Type_TransNumber ON dbo.ToDoTable ([Type], TransNumber);
GO

-- The shared thread of a conversation: one row per LinkIdKey, newest entry first.
CREATE TABLE dbo.ToDoNotes (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    LinkIdKey int NOT NULL,
    Notes ntext NULL
);
GO
CREATE INDEX IX_ToDoNotes_LinkIdKey ON dbo.ToDoNotes (LinkIdKey);
GO

-- Files of a conversation (LinkIdKey = the conversation id).
CREATE TABLE dbo.ToDoAttachments (
    Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    LinkIdKey int NOT NULL,
    FileName nvarchar(255) NOT NULL,
    ContentType nvarchar(100) NULL,
    FileSize int NOT NULL,
    FileData varbinary(max) NULL,
    AddedBy nvarchar(50) NULL,
    AddedDate datetime NOT NULL DEFAULT (GETDATE())
);
GO
CREATE INDEX IX_ToDoAttachments_LinkIdKey ON dbo.ToDoAttachments (LinkIdKey);
GO

-- Saved and repeating task templates; [Repeat] holds the TaskRepeat name ('None', 'Daily', ...).
CREATE TABLE dbo.ToDoTemplates (
    Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NOT NULL,
    Owner nvarchar(50) NOT NULL,
    Shared bit NOT NULL DEFAULT 0,
    Recipients nvarchar(max) NULL,
    TaskCode nvarchar(50) NULL,
    Subject nvarchar(255) NULL,
    Notes nvarchar(max) NULL,
    ResponseRequired bit NOT NULL DEFAULT 0,
    DueInDays int NOT NULL DEFAULT 0,
    [Repeat] nvarchar(20) NOT NULL DEFAULT 'None',
    RepeatDay int NULL,
    NextRun datetime NULL,
    LastRun datetime NULL,
    Active bit NOT NULL DEFAULT 1
);
GO
