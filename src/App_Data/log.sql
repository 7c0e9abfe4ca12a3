CREATE TABLE [Log] (
    [Id] uniqueidentifier NOT NULL PRIMARY KEY,
    [Title] nvarchar,
    [Body] nvarchar,
    [Type] nvarchar,
    [Result] bit NOT NULL,
    [Device] nvarchar,
    [User] int NOT NULL,
    [Time] datetime NOT NULL
);
