-- AlvoFen main database (dbEntities): every mapped table, then the reference rows the code's literals point to.
-- Each relationship the model maps, and a line's bill (Lading), is a foreign key (no cascade), but four columns the imports and exit documents
-- fill with ids no row holds: TblEntryDocument.[User] (-1) and DocumentType (0), TblVehicle.Office (9), TblPerson.OfficeDepartment (86),
-- and two that PollSave and AddMealUser fill: TblSurveyResponse.Restaurant (0 when none is chosen: restaurant 0 below), TblMealUser.Meal (0 to 5).
CREATE TABLE [TblAgent] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar,
    [Des] nvarchar,
    [Status] bit NOT NULL
);
CREATE TABLE [TblBed] (
    [Id] INTEGER PRIMARY KEY,
    [Room] int NOT NULL REFERENCES [TblRoom] ([Id]),
    [Number] int NOT NULL,
    [Status] tinyint NOT NULL REFERENCES [TblBedStatu] ([Id]),
    [Des] nvarchar
);
CREATE TABLE [TblBedStatu] (
    [Id] tinyint NOT NULL,
    [Title] nvarchar,
    [Des] nvarchar,
    [Color] nvarchar,
    PRIMARY KEY ([Id])
);
CREATE TABLE [TblBillOfLading] (
    [Id] INTEGER PRIMARY KEY,
    [Date] datetime NOT NULL,
    [ToPerson] int NOT NULL REFERENCES [TblPerson] ([Id]),
    [Office] int NOT NULL REFERENCES [TblOffice] ([Id]),
    [OfficeDepartment] int REFERENCES [TblOfficeDepartment] ([Id]),
    [ReqeustId] int NOT NULL,
    [Des] nvarchar,
    [User] int NOT NULL REFERENCES [TblUser] ([Id]),
    [Store] int NOT NULL REFERENCES [TblStore] ([Id]),
    [OldId] int,
    [Number] nvarchar,
    [RequestId] bigint,
    [OldPersoneli] nvarchar,
    [OldOfficeId] int,
    [Des2] nvarchar,
    [RequestDate] datetime,
    [Remove] bit NOT NULL,
    [OldApplicatorId] int,
    [IsCancel] bit NOT NULL,
    [Temp] bit NOT NULL,
    [Vehicle] int REFERENCES [TblVehicle] ([Id]),
    [MonthNumber] nvarchar,
    [YearNumber] nvarchar,
    [ThisNumber] int,
    [Carrier] nvarchar,
    [Lock] bit NOT NULL
);
CREATE TABLE [TblCategory1] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar
);
CREATE TABLE [TblCategory2] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar
);
CREATE TABLE [TblCompany] (
    [Id] tinyint NOT NULL,
    [Title] nvarchar,
    [Des] nvarchar,
    PRIMARY KEY ([Id])
);
CREATE TABLE [TblContract] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar,
    [Contractor] int NOT NULL REFERENCES [TblContractor] ([Id]),
    [Body] nvarchar,
    [StartDate] datetime NOT NULL,
    [EndDate] datetime NOT NULL,
    [Number] nvarchar,
    [Status] tinyint NOT NULL REFERENCES [TblContractStatu] ([Id]),
    [InitialQuota] int NOT NULL,
    [Amount] bigint NOT NULL,
    [RemainingQuota] int NOT NULL,
    [UsedQuota] int NOT NULL
);
CREATE TABLE [TblContractFood] (
    [Id] INTEGER PRIMARY KEY,
    [Food] int NOT NULL REFERENCES [TblFood] ([Id]),
    [Contract] int NOT NULL REFERENCES [TblContract] ([Id]),
    [InitialQuota] int NOT NULL,
    [UsedQuota] int NOT NULL,
    [RemainingQuota] int NOT NULL
);
CREATE TABLE [TblContractPriceSeriesFood] (
    [Id] INTEGER PRIMARY KEY,
    [ContractPriceSeries] int NOT NULL REFERENCES [TblContractPriceSery] ([Id]),
    [ContractFood] int NOT NULL REFERENCES [TblContractFood] ([Id]),
    [Price] int NOT NULL,
    [FreePrice] int NOT NULL
);
CREATE TABLE [TblContractPriceSery] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar,
    [Contract] int NOT NULL REFERENCES [TblContract] ([Id]),
    [FromDate] datetime NOT NULL,
    [Des] nvarchar,
    [CreateDate] datetime NOT NULL,
    [User] int NOT NULL REFERENCES [TblUser] ([Id]),
    [ToDate] datetime NOT NULL
);
CREATE TABLE [TblContractRestaurant] (
    [Id] INTEGER PRIMARY KEY,
    [Contract] int NOT NULL REFERENCES [TblContract] ([Id]),
    [Restaurant] int NOT NULL REFERENCES [TblRestaurant] ([Id])
);
CREATE TABLE [TblContractRestaurantCheckout] (
    [Id] INTEGER PRIMARY KEY,
    [Contract] int NOT NULL REFERENCES [TblContract] ([Id]),
    [Restaurant] int NOT NULL REFERENCES [TblRestaurant] ([Id]),
    [FromDate] datetime NOT NULL,
    [ToDate] datetime NOT NULL,
    [User] int NOT NULL REFERENCES [TblUser] ([Id]),
    [Date] datetime NOT NULL,
    [RemoveDate] datetime,
    [RemoveUser] int REFERENCES [TblUser] ([Id]),
    [Remove] bit NOT NULL,
    [PriceSery] int REFERENCES [TblContractPriceSery] ([Id])
);
CREATE TABLE [TblContractStatu] (
    [Id] tinyint NOT NULL,
    [Title] nvarchar,
    [Des] nvarchar,
    PRIMARY KEY ([Id])
);
CREATE TABLE [TblContractor] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar,
    [Des] nvarchar,
    [Status] tinyint NOT NULL
);
CREATE TABLE [TblDocumentType] (
    [Id] tinyint NOT NULL,
    [Name] nvarchar,
    [Des] nvarchar,
    PRIMARY KEY ([Id])
);
CREATE TABLE [TblEntryDocument] (
    [Id] INTEGER PRIMARY KEY,
    [Date] datetime NOT NULL,
    [RequestDate] datetime NOT NULL,
    [RequestId] nvarchar,
    [RequestReason] nvarchar,
    [Des] nvarchar,
    [DocumentType] tinyint NOT NULL,
    [Agents] int REFERENCES [TblAgent] ([Id]),
    [Store] int NOT NULL REFERENCES [TblStore] ([Id]),
    [FromStore] int REFERENCES [TblStore] ([Id]),
    [ToPerson] int REFERENCES [TblPerson] ([Id]),
    [FromPerson] int REFERENCES [TblPerson] ([Id]),
    [ToOffice] int REFERENCES [TblOffice] ([Id]),
    [FromOffice] int REFERENCES [TblOffice] ([Id]),
    [ToOfficeDepartment] int REFERENCES [TblOfficeDepartment] ([Id]),
    [FromOfficeDepartment] int REFERENCES [TblOfficeDepartment] ([Id]),
    [User] int NOT NULL,
    [Count] int NOT NULL,
    [Temp] bit NOT NULL,
    [Type] bit NOT NULL,
    [Remove] bit NOT NULL,
    [OldId] int,
    [OldUserId] int,
    [OldOfficeId] int,
    [OldApplicatorID] int,
    [OldEmployeeId] nvarchar
);
CREATE TABLE [TblEntryDocumentProduct] (
    [Id] INTEGER PRIMARY KEY,
    [EntryDocument] bigint NOT NULL REFERENCES [TblEntryDocument] ([Id]),
    [Product] bigint NOT NULL REFERENCES [TblProduct] ([Id]),
    [Code] nvarchar,
    [Remove] bit NOT NULL,
    [Exit] bit NOT NULL,
    [Count] decimal(18,2) NOT NULL,
    [Lading] bigint REFERENCES [TblBillOfLading] ([Id]),
    [Date] datetime NOT NULL,
    [OldId] int,
    [OldGoodDate] datetime,
    [OldBarname] bit,
    [OldStatus] int,
    [Des] nvarchar,
    [Status] int NOT NULL REFERENCES [TblProductStatu] ([Id]),
    [Expiration] datetime
);
CREATE TABLE [TblFood] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar,
    [Des] nvarchar,
    [Quota] float,
    [Category] int NOT NULL REFERENCES [TblFoodCategory] ([Id])
);
CREATE TABLE [TblFoodCategory] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar
);
CREATE TABLE [TblFoodReservation] (
    [Id] INTEGER PRIMARY KEY,
    [Person] int NOT NULL REFERENCES [TblPerson] ([Id]),
    [Food] int NOT NULL REFERENCES [TblFood] ([Id]),
    [Meal] int NOT NULL REFERENCES [TblMeal] ([Id]),
    [Date] datetime NOT NULL,
    [ItemNumber] int,
    [Restaurant] int NOT NULL REFERENCES [TblRestaurant] ([Id]),
    [Group] int NOT NULL REFERENCES [TblFoodReservationGroup] ([Id]),
    [Contract] int NOT NULL REFERENCES [TblContract] ([Id]),
    [Serving] bit NOT NULL,
    [Vehicle] int REFERENCES [TblVehicle] ([Id]),
    [Survey] bit NOT NULL,
    [Bed] int REFERENCES [TblBed] ([Id]),
    [Remove] bit NOT NULL,
    [Des] nvarchar,
    [BedUser] int REFERENCES [TblUser] ([Id])
);
CREATE TABLE [TblFoodReservationGroup] (
    [Id] INTEGER PRIMARY KEY,
    [User] int NOT NULL REFERENCES [TblUser] ([Id]),
    [AccountNumber] int NOT NULL REFERENCES [TblOfficeDepartmentAccountNumber] ([Id]),
    [Date] datetime NOT NULL,
    [Type] tinyint NOT NULL,
    [Temp] bit NOT NULL,
    [Remove] bit NOT NULL,
    [Confirm] bit NOT NULL,
    [Shift] int REFERENCES [TblFoodReservationShift] ([Id]),
    [Letter] int,
    [Des] nvarchar
);
CREATE TABLE [TblFoodReservationShift] (
    [Id] INTEGER PRIMARY KEY,
    [Department] int NOT NULL REFERENCES [TblOfficeDepartment] ([Id]),
    [StartDate] datetime NOT NULL,
    [EndDate] datetime NOT NULL,
    [RestCount] int NOT NULL,
    [Remove] bit NOT NULL
);
CREATE TABLE [TblFoodReservationShiftPerson] (
    [Id] INTEGER PRIMARY KEY,
    [Person] int NOT NULL REFERENCES [TblPerson] ([Id]),
    [Group] int NOT NULL REFERENCES [TblFoodReservationGroup] ([Id])
);
CREATE TABLE [TblFoodReservationStatu] (
    [Id] tinyint NOT NULL,
    [Title] nvarchar,
    [Next] nvarchar,
    PRIMARY KEY ([Id])
);
CREATE TABLE [TblFoodReservationStatusHistory] (
    [Id] uniqueidentifier NOT NULL,
    [Status] tinyint NOT NULL REFERENCES [TblFoodReservationStatu] ([Id]),
    [Time] datetime NOT NULL,
    [User] int NOT NULL,
    [Des] nvarchar,
    [Reservation] int NOT NULL REFERENCES [TblFoodReservation] ([Id]),
    PRIMARY KEY ([Id])
);
CREATE TABLE [TblLandingRemoveProduct] (
    [Id] INTEGER PRIMARY KEY,
    [EntryDocument] bigint NOT NULL REFERENCES [TblEntryDocument] ([Id]),
    [Product] bigint NOT NULL REFERENCES [TblProduct] ([Id]),
    [Code] nvarchar,
    [Remove] bit NOT NULL,
    [Exit] bit NOT NULL,
    [Count] decimal(18,2) NOT NULL,
    [Lading] bigint,
    [Date] datetime NOT NULL,
    [OldId] int,
    [OldGoodDate] datetime,
    [OldBarname] bit,
    [OldStatus] int,
    [Des] nvarchar,
    [Status] int NOT NULL REFERENCES [TblProductStatu] ([Id])
);
CREATE TABLE [TblManagement] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar,
    [Address] nvarchar,
    [Tel] nvarchar,
    [Body] nvarchar,
    [Boss] int,
    [Alternative] int,
    [Subsidiary] int NOT NULL REFERENCES [TblSubsidiary] ([Id])
);
CREATE TABLE [TblMeal] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar,
    [Status] bit NOT NULL,
    [ReservationEndDay] tinyint NOT NULL,
    [ReservationDefaultFoodDay] tinyint NOT NULL,
    [ActivationDate] datetime,
    [DeactivationDate] datetime,
    [StartTime] nvarchar,
    [EndTime] nvarchar,
    [ReservationEndTime] nvarchar,
    [ReservationDefaultFoodTime] nvarchar
);
CREATE TABLE [TblMealUser] (
    [Id] INTEGER PRIMARY KEY,
    [User] int NOT NULL REFERENCES [TblUser] ([Id]),
    [Meal] int NOT NULL
);
CREATE TABLE [TblOffice] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar,
    [Address] nvarchar,
    [Tel] nvarchar,
    [Body] nvarchar,
    [Management] int NOT NULL REFERENCES [TblManagement] ([Id]),
    [Boss] int,
    [Alternative] int
);
CREATE TABLE [TblOfficeDepartment] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar,
    [Office] int NOT NULL REFERENCES [TblOffice] ([Id]),
    [Address] nvarchar,
    [Tel] nvarchar,
    [Body] nvarchar,
    [Code] nvarchar,
    [Boss] int,
    [Alternative] int
);
CREATE TABLE [TblOfficeDepartmentAccountNumber] (
    [Id] INTEGER PRIMARY KEY,
    [OfficeDepartment] int NOT NULL REFERENCES [TblOfficeDepartment] ([Id]),
    [AccountNumber] nvarchar,
    [Title] nvarchar
);
CREATE TABLE [TblOfficeFoodQuota] (
    [Id] INTEGER PRIMARY KEY,
    [Office] int NOT NULL REFERENCES [TblOffice] ([Id]),
    [InitialQuota] int NOT NULL,
    [UsedQuota] int NOT NULL,
    [RemainingQuota] int NOT NULL,
    [StartDate] datetime NOT NULL,
    [EndDate] datetime NOT NULL
);
CREATE TABLE [TblOfficeRestaurant] (
    [Id] INTEGER PRIMARY KEY,
    [Office] int NOT NULL REFERENCES [TblOffice] ([Id]),
    [OfficeDepartment] int REFERENCES [TblOfficeDepartment] ([Id]),
    [Restaurant] int NOT NULL REFERENCES [TblRestaurant] ([Id])
);
CREATE TABLE [TblPerson] (
    [Id] INTEGER PRIMARY KEY,
    [Name] nvarchar,
    [Family] nvarchar,
    [NationalCode] nvarchar,
    [PersonnelCode] nvarchar,
    [FamilyRelationship] tinyint NOT NULL,
    [BirthDate] datetime NOT NULL,
    [OfficeDepartment] int NOT NULL,
    [Tel] nvarchar,
    [Mobile] nvarchar,
    [Mobile2] nvarchar,
    [Group] tinyint NOT NULL REFERENCES [TblPersonGroup] ([Id]),
    [Disable] bit NOT NULL,
    [Address] nvarchar,
    [Retierd] bit NOT NULL,
    [ShiftWorker] bit NOT NULL,
    [KodMeli] bit,
    [Des] nvarchar,
    [DayWorker] bit NOT NULL,
    [FoodReservAccess] bit NOT NULL
);
CREATE TABLE [TblPersonGroup] (
    [Id] tinyint NOT NULL,
    [Title] nvarchar,
    [Des] nvarchar,
    PRIMARY KEY ([Id])
);
CREATE TABLE [TblProduct] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar,
    [Category1] int NOT NULL REFERENCES [TblCategory1] ([Id]),
    [Category2] int NOT NULL REFERENCES [TblCategory2] ([Id]),
    [Unit] int NOT NULL REFERENCES [TblProductUnit] ([Id]),
    [Store] int NOT NULL REFERENCES [TblStore] ([Id]),
    [Shelflife] int,
    [Threshold] int NOT NULL,
    [Requestable] bit NOT NULL,
    [Repairable] bit NOT NULL,
    [Show] bit NOT NULL,
    [Remove] bit NOT NULL,
    [Des] nvarchar
);
CREATE TABLE [TblProductStatu] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar
);
CREATE TABLE [TblProductUnit] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar
);
CREATE TABLE [TblReport] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar,
    [Text] nvarchar
);
CREATE TABLE [TblRestaurant] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar,
    [Address] nvarchar,
    [Tel] nvarchar,
    [NumberOfRooms] int NOT NULL,
    [Status] tinyint NOT NULL,
    [Type] tinyint NOT NULL,
    [ConfirmReservation] bit NOT NULL
);
CREATE TABLE [TblRestaurantFoodProgram] (
    [Id] uniqueidentifier NOT NULL,
    [Food] int NOT NULL REFERENCES [TblFood] ([Id]),
    [Restaurant] int NOT NULL REFERENCES [TblRestaurant] ([Id]),
    [Meal] int NOT NULL REFERENCES [TblMeal] ([Id]),
    [Date] datetime NOT NULL,
    [UpdateId] nvarchar,
    [Default] bit NOT NULL,
    PRIMARY KEY ([Id])
);
CREATE TABLE [TblRestaurantUser] (
    [Id] INTEGER PRIMARY KEY,
    [User] int NOT NULL REFERENCES [TblUser] ([Id]),
    [Restaurant] int NOT NULL REFERENCES [TblRestaurant] ([Id])
);
CREATE TABLE [TblRole] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar,
    [Name] nvarchar,
    [Des] nvarchar,
    [Order] int NOT NULL,
    [Enable] bit NOT NULL
);
CREATE TABLE [TblRoom] (
    [Id] INTEGER PRIMARY KEY,
    [Restaurant] int NOT NULL REFERENCES [TblRestaurant] ([Id]),
    [Number] int NOT NULL,
    [Status] tinyint NOT NULL REFERENCES [TblRoomStatu] ([Id]),
    [Capacity] int NOT NULL,
    [Des] nvarchar,
    [Type] tinyint NOT NULL REFERENCES [TblRoomType] ([Id])
);
CREATE TABLE [TblRoomStatu] (
    [Id] tinyint NOT NULL,
    [Title] nvarchar,
    [Des] nvarchar,
    [Color] nvarchar,
    PRIMARY KEY ([Id])
);
CREATE TABLE [TblRoomType] (
    [Id] tinyint NOT NULL,
    [Title] nvarchar,
    [Des] nvarchar,
    PRIMARY KEY ([Id])
);
CREATE TABLE [TblStore] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar,
    [Des] nvarchar
);
CREATE TABLE [TblStoreUser] (
    [Id] INTEGER PRIMARY KEY,
    [User] int NOT NULL REFERENCES [TblUser] ([Id]),
    [Store] int NOT NULL REFERENCES [TblStore] ([Id])
);
CREATE TABLE [TblSubsidiary] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar,
    [Des] nvarchar,
    [Company] tinyint NOT NULL REFERENCES [TblCompany] ([Id])
);
CREATE TABLE [TblSurvey] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar,
    [Status] bit NOT NULL
);
CREATE TABLE [TblSurveyQuestion] (
    [Id] INTEGER PRIMARY KEY,
    [Survey] int NOT NULL REFERENCES [TblSurvey] ([Id]),
    [Title] nvarchar,
    [Necessary] bit NOT NULL,
    [Anatomical] bit NOT NULL,
    [Status] bit NOT NULL
);
CREATE TABLE [TblSurveyQuestionOption] (
    [Id] INTEGER PRIMARY KEY,
    [Question] int NOT NULL REFERENCES [TblSurveyQuestion] ([Id]),
    [Title] nvarchar,
    [Status] bit NOT NULL
);
CREATE TABLE [TblSurveyResponse] (
    [Id] INTEGER PRIMARY KEY,
    [User] int NOT NULL REFERENCES [TblUser] ([Id]),
    [Time] datetime NOT NULL,
    [Survey] int NOT NULL,
    [Question] int NOT NULL REFERENCES [TblSurveyQuestion] ([Id]),
    [Option] int REFERENCES [TblSurveyQuestionOption] ([Id]),
    [Answer] nvarchar,
    [FoodReservation] int REFERENCES [TblFoodReservation] ([Id]),
    [Restaurant] int NOT NULL,
    [Meal] int REFERENCES [TblMeal] ([Id]),
    [Date] datetime NOT NULL,
    [Food] int REFERENCES [TblFood] ([Id])
);
CREATE TABLE [TblTemp] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar,
    [NationalCode] nvarchar
);
CREATE TABLE [TblTemp2] (
    [Id] INTEGER PRIMARY KEY,
    [Shomare] nvarchar,
    [NoeKhodro] nvarchar,
    [Pelak] nvarchar,
    [EdareEstefade] nvarchar,
    [Rannade1] nvarchar,
    [KodMelli1] nvarchar,
    [Rannade2] nvarchar,
    [KodMelli2] nvarchar
);
CREATE TABLE [TblTemp3] (
    [Id] INTEGER PRIMARY KEY,
    [NationalCode] nvarchar,
    [PersonnelCode] nvarchar,
    [OfficeDepartment] int NOT NULL
);
CREATE TABLE [TblTest] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar
);
CREATE TABLE [TblUser] (
    [Id] INTEGER PRIMARY KEY,
    [UserName] nvarchar,
    [Password] nvarchar,
    [PasswordSalt] nvarchar,
    [Person] int NOT NULL REFERENCES [TblPerson] ([Id]),
    [ImportantMessage] bit NOT NULL,
    [Creator] int NOT NULL REFERENCES [TblUser] ([Id]),
    [Group] tinyint NOT NULL REFERENCES [TblUserGroup] ([Id]),
    [AccessTo] tinyint NOT NULL,
    [FoodReservationLock] bit NOT NULL,
    [LastTime] datetime NOT NULL,
    [LastIp] nvarchar,
    [LastSystem] nvarchar,
    [Des] nvarchar,
    [LastTimeLogout] datetime NOT NULL
);
CREATE TABLE [TblUserGroup] (
    [Id] tinyint NOT NULL,
    [Title] nvarchar,
    [Des] nvarchar,
    PRIMARY KEY ([Id])
);
CREATE TABLE [TblUserGroupRole] (
    [Id] INTEGER PRIMARY KEY,
    [Role] int NOT NULL REFERENCES [TblRole] ([Id]),
    [Group] tinyint NOT NULL REFERENCES [TblUserGroup] ([Id])
);
CREATE TABLE [TblUserMessage] (
    [Id] INTEGER PRIMARY KEY,
    [User] int NOT NULL REFERENCES [TblUser] ([Id]),
    [Title] nvarchar,
    [Body] nvarchar,
    [CreateDate] datetime NOT NULL,
    [Status] bit NOT NULL,
    [CreateUser] int NOT NULL REFERENCES [TblUser] ([Id]),
    [UserGroup] tinyint REFERENCES [TblUserGroup] ([Id])
);
CREATE TABLE [TblVehicle] (
    [Id] INTEGER PRIMARY KEY,
    [Title] nvarchar,
    [Plate] nvarchar,
    [Type] tinyint NOT NULL,
    [TypeText] nvarchar,
    [Capacity] int NOT NULL,
    [Enable] bit NOT NULL,
    [Des] nvarchar,
    [Office] int NOT NULL
);
CREATE TABLE [TblVehicleDriver] (
    [Id] INTEGER PRIMARY KEY,
    [Person] int NOT NULL REFERENCES [TblPerson] ([Id]),
    [Vehicle] int NOT NULL REFERENCES [TblVehicle] ([Id])
);
-- read by the travel-booking stand-in (not in the EF model)
CREATE TABLE [TblBookingRequestGroup] (
    [Id] INTEGER PRIMARY KEY,
    [Date] datetime NOT NULL,
    [Des] nvarchar,
    [Temp] bit NOT NULL,
    [BookingCode] tinyint NOT NULL,
    [Remove] bit NOT NULL,
    [Text1] nvarchar,
    [Text2] nvarchar,
    [Text3] nvarchar,
    [Text4] nvarchar,
    [Text5] nvarchar,
    [User] int NOT NULL
);

-- organisation
INSERT INTO TblCompany (Id, Title, Des) VALUES (1, 'شرکت نفت', '');
INSERT INTO TblSubsidiary (Id, Title, Des, Company) VALUES (1, 'شرکت اصلی', '', 1);
INSERT INTO TblManagement (Id, Title, Address, Tel, Body, Subsidiary) VALUES (1, 'مدیریت رفاه', '', '', '', 1);
INSERT INTO TblOffice (Id, Title, Address, Tel, Body, Management) VALUES (1, 'اداره رفاه', '', '', '', 1);
INSERT INTO TblOfficeDepartment (Id, Title, Office, Address, Tel, Body, Code) VALUES (1, 'واحد رفاه', 1, '', '', '', '1');
INSERT INTO TblPersonGroup (Id, Title, Des) VALUES (1, 'کارمند', ''), (4, 'قراردادی', ''), (5, 'پیمانکار', ''), (6, 'مهمان', ''), (8, 'راننده', '');
-- person -2: an unnamed person of a request by count
INSERT INTO TblPerson (Id, Name, Family, NationalCode, PersonnelCode, FamilyRelationship, BirthDate, OfficeDepartment, [Group], Disable, Retierd, ShiftWorker, DayWorker, FoodReservAccess)
VALUES (-2, 'نفر', 'بدون نام', NULL, NULL, 0, '2000-01-01 00:00:00', 1, 1, 0, 0, 0, 0, 1),
       (1, 'مدیر', 'سامانه', '0000000000', '1', 0, '1980-01-01 00:00:00', 1, 1, 0, 0, 0, 0, 1);

-- roles named in Authorize attributes, one group holding them all, one administrator (admin / admin)
INSERT INTO TblRole (Id, Title, Name, Des, [Order], Enable) VALUES
(161, 'درخواست غذای نوبتکار', 'Shift', '', 1, 1), (162, 'درخواست غذای اداره', 'Office', '', 2, 1), (163, 'درخواست غذا با نامه', 'Letter', '', 3, 1),
(200, 'اطلاعات سامانه', 'Info2', '', 4, 1), (206, 'آمار غذایی ادارات', 'Report3', '', 5, 1), (216, 'درخواست غذای با تأخیر', 'Delayed', '', 6, 1),
(218, 'آمار غذایی غیر نوبتکار', 'Report3_2', '', 7, 1), (219, 'کالاها', 'Products', '', 8, 1), (222, 'ایجاد کالا', 'ProductCreate', '', 9, 1),
(223, 'ویرایش کالا', 'ProductEdit', '', 10, 1), (224, 'حذف کالا', 'ProductDelete', '', 11, 1), (249, 'اسناد ورود', 'EntryDocuments', '', 12, 1),
(250, 'ایجاد سند ورود', 'EntryCreate', '', 13, 1), (253, 'ویرایش سند ورود', 'EntryEdit', '', 14, 1), (255, 'اسناد خروج', 'ExitDocuments', '', 15, 1),
(256, 'ایجاد سند خروج', 'ExitCreate', '', 16, 1), (257, 'ویرایش سند خروج', 'ExitEdit', '', 17, 1), (258, 'حذف سند ورود', 'EntryDelete', '', 18, 1),
(263, 'بارنامه ها', 'Ladings', '', 19, 1), (264, 'ایجاد بارنامه', 'LadingCreate', '', 20, 1), (265, 'ویرایش بارنامه', 'LadingEdit', '', 21, 1),
(266, 'حذف بارنامه', 'LadingDelete', '', 22, 1), (286, 'ثبت تسویه حساب', 'Checkout', '', 23, 1), (310, 'گزارش رویدادها', 'Logs', '', 24, 1),
(311, 'پیام های کاربران', 'UserMessages', '', 25, 1);
INSERT INTO TblUserGroup (Id, Title, Des) VALUES (1, 'مدیران سامانه', '');
INSERT INTO TblUserGroupRole (Role, [Group]) SELECT Id, 1 FROM TblRole;
INSERT INTO TblUser (Id, UserName, Password, PasswordSalt, Person, ImportantMessage, Creator, [Group], AccessTo, FoodReservationLock, LastTime, LastIp, LastSystem, Des, LastTimeLogout)
VALUES (1, 'admin', 'admin', '', 1, 0, 1, 1, 1, 0, '2024-01-01 00:00:00', '', '', '', '2024-01-01 00:00:00');

-- meals (0: lodging without food), foods 0 (no meal) and -1 (food declined), reservation status 6 (requested)
INSERT INTO TblMeal (Id, Title, Status, ReservationEndDay, ReservationDefaultFoodDay, StartTime, EndTime, ReservationEndTime, ReservationDefaultFoodTime) VALUES
(0, 'اسکان', 1, 1, 1, '00:00:00', '23:59:00', '12:00:00', '12:00:00'),
(1, 'صبحانه', 1, 1, 1, '06:00:00', '08:00:00', '12:00:00', '12:00:00'),
(2, 'ناهار', 1, 1, 1, '12:00:00', '14:00:00', '12:00:00', '12:00:00'),
(3, 'شام', 1, 1, 1, '19:00:00', '21:00:00', '12:00:00', '12:00:00');
INSERT INTO TblFoodCategory (Id, Title) VALUES (1, 'عمومی');
INSERT INTO TblFood (Id, Title, Des, Category) VALUES (0, 'بدون غذا', '', 1), (-1, 'انصراف از غذا', '', 1);
INSERT INTO TblFoodReservationStatu (Id, Title, Next) VALUES (6, 'ثبت درخواست', '');
-- contract -1: a reservation not yet tied to a contract
INSERT INTO TblContractStatu (Id, Title, Des) VALUES (1, 'فعال', ''), (2, 'غیرفعال', '');
INSERT INTO TblContractor (Id, Title, Des, Status) VALUES (-1, 'نامشخص', '', 1);
INSERT INTO TblContract (Id, Title, Contractor, Body, StartDate, EndDate, Number, Status, InitialQuota, Amount, RemainingQuota, UsedQuota)
VALUES (-1, 'بدون پیمان', -1, '', '2000-01-01 00:00:00', '2000-01-01 00:00:00', '', 2, 0, 0, 0, 0);

-- stores -2 (an office), -1 (a person), 0 (none); product status 1 (sound)
INSERT INTO TblStore (Id, Title, Des) VALUES (-2, 'اداره', ''), (-1, 'شخص', ''), (0, '-', '');
INSERT INTO TblProductStatu (Id, Title) VALUES (1, 'سالم');

-- welfare: restaurant 0 (none chosen; inactive), bed and room statuses, room types, the surveys the code names (1: a food reservation, Poll's 2, 4: travel);
-- one answer per user, survey, question, restaurant, meal and date (PollSave looks for "duplicate" in the refusal)
INSERT INTO TblRestaurant (Id, Title, NumberOfRooms, Status, Type, ConfirmReservation) VALUES (0, 'بدون رستوران', 0, 0, 1, 0);
INSERT INTO TblBedStatu (Id, Title, Des, Color) VALUES (1, 'آزاد', '', 'green'), (2, 'رزرو شده', '', 'blue'), (3, 'اشغال', '', 'red'),
(4, 'در حال نظافت', '', 'orange'), (5, 'در انتظار تحویل', '', 'yellow'), (6, 'در دست تعمیر', '', 'gray'), (7, 'غیرقابل استفاده', '', 'black');
INSERT INTO TblRoomStatu (Id, Title, Des, Color) VALUES (1, 'فعال', '', 'green'), (2, 'غیرفعال', '', 'gray'), (3, 'در دست تعمیر', '', 'orange');
INSERT INTO TblRoomType (Id, Title, Des) VALUES (1, 'یک تخته', ''), (2, 'دو تخته', ''), (3, 'سه تخته', ''), (4, 'سوئیت', '');
INSERT INTO TblSurvey (Id, Title, Status) VALUES (1, 'نظرسنجی غذای رزرو شده', 1), (2, 'نظرسنجی رستوران ها', 1), (4, 'نظرسنجی خدمات امور مسافرت', 1);
CREATE UNIQUE INDEX IX_TblSurveyResponse ON TblSurveyResponse ([User], Survey, Question, Restaurant, Meal, Date);
CREATE TRIGGER TblSurveyResponse_duplicate BEFORE INSERT ON TblSurveyResponse
WHEN EXISTS (SELECT 1 FROM TblSurveyResponse WHERE [User] = NEW.[User] AND Survey = NEW.Survey AND Question = NEW.Question
    AND Restaurant = NEW.Restaurant AND Meal IS NEW.Meal AND Date = NEW.Date)
BEGIN SELECT RAISE(ABORT, 'duplicate survey response'); END;

-- store: units, categories, entry document types, agents, stores 1 and 2 (both held by admin), product statuses
INSERT INTO TblProductUnit (Id, Title) VALUES (1, 'عدد'), (2, 'کیلوگرم'), (3, 'لیتر'), (4, 'متر'), (5, 'بسته');
INSERT INTO TblCategory1 (Id, Title) VALUES (1, 'مصرفی'), (2, 'اموال');
INSERT INTO TblCategory2 (Id, Title) VALUES (1, 'عمومی'), (2, 'اداری'), (3, 'فنی');
INSERT INTO TblDocumentType (Id, Name, Des) VALUES (1, 'خرید', ''), (2, 'برگشت از مصرف', ''), (3, 'انتقال بین انبارها', '');
INSERT INTO TblAgent (Id, Title, Des, Status) VALUES (1, 'کارپرداز', '', 1);
INSERT INTO TblStore (Id, Title, Des) VALUES (1, 'انبار مرکزی', ''), (2, 'انبار اموال', '');
INSERT INTO TblStoreUser (Id, [User], Store) VALUES (1, 1, 1), (2, 1, 2);
INSERT INTO TblProductStatu (Id, Title) VALUES (2, 'معیوب'), (3, 'اسقاط');
