-- smartSMS database for SQL Server: every table and column that the program's SQL names.
-- Run it once with sqlcmd (see README). Where the program reads "select *" by position, the
-- column order below puts at each position what it reads there, so keep it.
-- Dates reach the server as month-first text ('3-15-2024'), so the login must use us_english
-- (DATEFORMAT mdy). Names are spelled with mixed case in the code, so the collation is
-- case-insensitive.

IF DB_ID(N'smartSMS') IS NULL
    CREATE DATABASE smartSMS COLLATE SQL_Latin1_General_CP1_CI_AS;
GO
USE smartSMS;
GO

-- Read at start, before log-in: position 2 is the latest version, 3 the forced-update version.
CREATE TABLE dbo.dcVersion (
    verId int IDENTITY(1,1) PRIMARY KEY,
    softName nvarchar(50) NOT NULL,
    latestVersion int NOT NULL,
    forcedVersion int NOT NULL
);

CREATE TABLE dbo.centres (
    cNameShort nvarchar(50) NOT NULL PRIMARY KEY,
    cNameFull nvarchar(200) NULL,
    cAddress nvarchar(300) NULL,
    centreCont1 nvarchar(50) NULL,
    centreCont2 nvarchar(50) NULL,
    website nvarchar(100) NULL,
    email nvarchar(100) NULL,
    feePrintStyle nvarchar(20) NULL,
    receiptPrint nvarchar(10) NULL,
    receiptCounter int NULL,
    smsBalance int NOT NULL DEFAULT 0,
    isSMSAllowed nvarchar(5) NULL,
    senderID nvarchar(20) NULL,
    centreNameforSms nvarchar(100) NULL
);

-- Positions 0 to 4 and 9 are read by log-in and Manage Users; spare1 to spare3 hold 6 to 8.
CREATE TABLE dbo.smsusers (
    uid int IDENTITY(1,1) PRIMARY KEY,
    uname nvarchar(50) NULL,
    upass nvarchar(100) NULL,
    uLocation nvarchar(50) NULL,
    uRights nvarchar(1000) NULL,
    uimage varbinary(max) NULL,
    spare1 nvarchar(50) NULL,
    spare2 nvarchar(50) NULL,
    spare3 nvarchar(50) NULL,
    departments nvarchar(1000) NULL
);

CREATE TABLE dbo.departments (
    did int IDENTITY(1,1) PRIMARY KEY,
    dname nvarchar(100) NULL,
    dLocation nvarchar(50) NULL
);

CREATE TABLE dbo.rooms (
    rid int IDENTITY(1,1) PRIMARY KEY,
    roomName nvarchar(50) NULL,
    stuCapacity int NOT NULL,
    type nvarchar(10) NULL,
    status nvarchar(10) NULL,
    rLocation nvarchar(50) NULL
);

-- A room that has batches cannot be deleted (Manage -> Class Rooms says so).
CREATE TABLE dbo.batches (
    bid int IDENTITY(1,1) PRIMARY KEY,
    rid int NULL REFERENCES dbo.rooms (rid),
    timing nvarchar(50) NULL,
    status nvarchar(10) NULL,
    bLocation nvarchar(50) NULL
);

-- Legacy: Manage -> Batches still deletes from it.
CREATE TABLE dbo.dcbatches (
    bid int NULL
);

-- Courses of admissions (Manage -> Courses, New Admission, Update Student).
CREATE TABLE dbo.courses (
    cid int IDENTITY(1,1) PRIMARY KEY,
    departid int NULL,
    cname nvarchar(50) NULL,
    cnamefull nvarchar(200) NULL,
    duration int NULL,
    durationtype nvarchar(10) NULL,
    regFee int NULL,
    fee int NULL,
    feemode nvarchar(10) NULL,
    status nvarchar(10) NULL,
    clocation nvarchar(50) NULL,
    examFee int NULL
);

-- Courses offered to enquiries (New Enquiry, Update Enquiry and the older course page).
CREATE TABLE dbo.dcCourses (
    cid int IDENTITY(1,1) PRIMARY KEY,
    cName nvarchar(50) NULL,
    fee int NULL,
    feemode nvarchar(10) NULL,
    duration int NULL,
    cLocation nvarchar(50) NULL,
    addFee int NULL,
    department nvarchar(100) NULL
);

-- Positions 0 to 14 are read by the enquiry form, Update Enquiry and New Admission.
CREATE TABLE dbo.enqTable (
    eid int IDENTITY(1,1) PRIMARY KEY,
    ename nvarchar(100) NULL,
    fname nvarchar(100) NULL,
    eAddress nvarchar(200) NULL,
    econt nvarchar(15) NULL,
    ecourse nvarchar(500) NULL,
    edate date NULL,
    eMedia nvarchar(20) NULL,
    interestLevel nvarchar(10) NULL,
    remarks nvarchar(max) NULL,
    eStatus nvarchar(10) NULL,
    eLocation nvarchar(50) NULL,
    enteryby nvarchar(50) NULL,
    nextFollowDate date NULL,
    enqMode nvarchar(20) NULL
);

CREATE TABLE dbo.enqFollowUps (
    fid int IDENTITY(1,1) PRIMARY KEY,
    eid int NULL,
    fremarks nvarchar(max) NULL,
    fdate date NULL,
    followBy nvarchar(50) NULL,
    fLocation nvarchar(50) NULL
);

-- Positions 0 to 44 are read by Update Student, the student form and Print Certificate.
-- spare1 and spare2 hold positions 24 and 34.
CREATE TABLE dbo.dcstudents (
    sid int IDENTITY(1,1) PRIMARY KEY,
    sname nvarchar(100) NULL,
    scourse nvarchar(100) NULL,
    svill nvarchar(200) NULL,
    scont nvarchar(15) NULL,
    fname nvarchar(100) NULL,
    mname nvarchar(100) NULL,
    dob date NULL,
    pcont nvarchar(15) NULL,
    email nvarchar(100) NULL,
    gender nvarchar(10) NULL,
    simage varbinary(max) NULL,
    postoffice nvarchar(100) NULL,
    tehsil nvarchar(100) NULL,
    dist nvarchar(100) NULL,
    category nvarchar(20) NULL,
    pin nvarchar(10) NULL,
    qualification nvarchar(100) NULL,
    doadd date NULL,
    dojoin date NULL,
    feemode nvarchar(10) NULL,
    fee int NULL,
    isalreadystudent nvarchar(5) NULL,
    status nvarchar(10) NULL,
    spare1 nvarchar(50) NULL,
    centre nvarchar(50) NULL,
    howmuchfee int NULL,
    howmanyfee int NULL,
    enteryBy nvarchar(50) NULL,
    regno int NULL,
    certiStatus nvarchar(20) NULL,
    state nvarchar(50) NULL,
    remarks nvarchar(max) NULL,
    adhar nvarchar(20) NULL,
    spare2 nvarchar(50) NULL,
    addfee int NULL,
    reff nvarchar(100) NULL,
    eid int NULL,
    oldsid int NULL,
    leaves int NOT NULL DEFAULT 0,
    department nvarchar(100) NULL,
    examFee int NULL,
    courseDuration int NULL,
    durationType nvarchar(10) NULL,
    batchID int NULL
);

-- Fees of students. No centre column: the dashboard joins it with dcstudents.centre unqualified.
CREATE TABLE dbo.edatafee (
    feeid int IDENTITY(1,1) PRIMARY KEY,
    stuid int NULL,
    amount int NULL,
    depositdate datetime NULL,
    receiptno nvarchar(50) NULL,
    entryby nvarchar(50) NULL,
    receiptType nvarchar(10) NULL
);

-- Direct (walk-in) fees: View Direct Fee reads the id at 0 and the amount at 6.
CREATE TABLE dbo.edatadirectfee (
    fid int IDENTITY(1,1) PRIMARY KEY,
    sname nvarchar(100) NULL,
    fname nvarchar(100) NULL,
    saddress nvarchar(200) NULL,
    purpose nvarchar(200) NULL,
    cont nvarchar(15) NULL,
    amount int NULL,
    flocation nvarchar(50) NULL,
    receiptno nvarchar(50) NULL,
    depositdate datetime NULL,
    entryby nvarchar(50) NULL
);

CREATE TABLE dbo.dcExpenses (
    eid int IDENTITY(1,1) PRIMARY KEY,
    ePurpose nvarchar(200) NULL,
    eAmount int NULL,
    eRemarks nvarchar(max) NULL,
    eMadeBy nvarchar(50) NULL,
    eLocation nvarchar(50) NULL,
    eDate date NULL
);

CREATE TABLE dbo.sentSMSlog (
    smsid int IDENTITY(1,1) PRIMARY KEY,
    smsText nvarchar(max) NULL,
    contact nvarchar(50) NULL,
    suser nvarchar(50) NULL,
    sLocation nvarchar(50) NULL,
    smsDate date NULL,
    howmanyreceivers int NULL,
    sndrid nvarchar(20) NULL,
    msgConsumed int NULL,
    origin nvarchar(50) NULL
);

-- Legacy fee table, read only by viewFormWindow.
CREATE TABLE dbo.dcFeeDeposited (
    feeid int IDENTITY(1,1) PRIMARY KEY,
    sId int NULL,
    sname nvarchar(100) NULL,
    NowDeposit int NULL,
    slipNo nvarchar(50) NULL,
    dateOfDeposit date NULL
);
GO

-- The row the program needs before anyone can log in: this build is version 22, with no newer
-- version and no forced update.
INSERT INTO dbo.dcVersion (softName, latestVersion, forcedVersion) VALUES (N'smartsms', 22, 22);
GO
