CREATE TABLE [tblInDoc] (
    [ID] INTEGER PRIMARY KEY,
    [docNr] nvarchar,
    [inDate] datetime,
    [userID] int,
    [source] nvarchar,
    [description] nvarchar,
    [cDate] datetime,
    [deleted] bit,
    [doceTypeId] int,
    [DocNumber] integer,
    [DocStore] int
);
CREATE TABLE [tblInGood] (
    [ID] INTEGER PRIMARY KEY,
    [goodID] int,
    [docID] int,
    [gCount] decimal,
    [deleted] bit,
    [cDate] datetime
);
CREATE TABLE [tblGood] (
    [ID] INTEGER PRIMARY KEY,
    [gName] nvarchar,
    [gUnit] nvarchar,
    [show] bit,
    [isDefault] bit,
    [minRequset] decimal,
    [cDate] datetime,
    [deleted] bit,
    [store] int
);
CREATE TABLE [tblReqGood] (
    [ID] INTEGER PRIMARY KEY,
    [goodID] int,
    [docID] int,
    [goodCode] nvarchar,
    [assignNr] decimal,
    [cDate] datetime,
    [deleted] bit,
    [goodDate] datetime,
    [barname] bit,
    [status] int,
    [GoodDescription] nvarchar,
    [Serial] nvarchar
);
CREATE TABLE [tblRequest] (
    [ID] INTEGER PRIMARY KEY,
    [docNr] nvarchar,
    [docDate] datetime,
    [officeID] int,
    [Description] nvarchar,
    [cDate] datetime,
    [deleted] bit,
    [applicatorID] int,
    [employeeID] nvarchar
);
