/* TORVORIXOnline: stands in for the maker's online server database (Utility.RemoteConnectionString,
   Initial Catalog=TORVORIXOnline), which cannot be had. Not part of the POS product. Run inside the
   TORVORIXOnline database when it is first created. Procedures called by DataAccess.cs: spVersionLinkByType_Get,
   spCompany_Get, spBackupLogin_Get, spBackup_List, spVersionInformation_Get, spNewCompanyNotification_Process,
   spCompanyData_Update. */
CREATE TABLE VersionLinks (Id uniqueidentifier NOT NULL PRIMARY KEY DEFAULT NEWID(), Country nvarchar(10) NOT NULL DEFAULT N'US',
  Type nvarchar(50) NOT NULL DEFAULT N'', HasData bit NOT NULL DEFAULT 0, FilePath nvarchar(255) NOT NULL DEFAULT N'');
CREATE TABLE Versions (Id uniqueidentifier NOT NULL PRIMARY KEY DEFAULT NEWID(), Type nvarchar(50) NOT NULL DEFAULT N'',
  IsCurrent bit NOT NULL DEFAULT 1, VersionMajor int NOT NULL DEFAULT 0, VersionMinor int NOT NULL DEFAULT 0,
  VersionRevision int NOT NULL DEFAULT 0, VersionBuild int NOT NULL DEFAULT 0, ReleaseDate datetime NOT NULL DEFAULT GETDATE(),
  Description nvarchar(max) NOT NULL DEFAULT N'', DownloadLink nvarchar(255) NOT NULL DEFAULT N'');
CREATE TABLE Companies (Id uniqueidentifier NOT NULL PRIMARY KEY DEFAULT NEWID(), Name nvarchar(100) NOT NULL DEFAULT N'',
  Email nvarchar(255) NOT NULL DEFAULT N'', Phone nvarchar(30) NOT NULL DEFAULT N'', CreateDate datetime NOT NULL DEFAULT GETDATE());
CREATE TABLE CompanyData (Id uniqueidentifier NOT NULL PRIMARY KEY DEFAULT NEWID(), Company nvarchar(100) NOT NULL DEFAULT N'',
  Email nvarchar(255) NOT NULL DEFAULT N'', ProductKey nvarchar(255) NOT NULL DEFAULT N'', License nvarchar(max) NOT NULL DEFAULT N'',
  Registration nvarchar(max) NOT NULL DEFAULT N'', Version nvarchar(50) NOT NULL DEFAULT N'', UpdateDate datetime NOT NULL DEFAULT GETDATE());
CREATE TABLE BackupLogins (Id uniqueidentifier NOT NULL PRIMARY KEY DEFAULT NEWID(), Username nvarchar(255) NOT NULL UNIQUE,
  Password nvarchar(100) NOT NULL DEFAULT N'');
CREATE TABLE Backups (Id uniqueidentifier NOT NULL PRIMARY KEY DEFAULT NEWID(), Username nvarchar(255) NOT NULL DEFAULT N'',
  CreateDate datetime NOT NULL DEFAULT GETDATE(), Reference nvarchar(255) NOT NULL DEFAULT N'');
GO
/* Purchase link by edition ('full', 'kiosk', or '6.0.0.0' from a kiosk client); @Data = a licence file exists
   (a link for that licence state if there is one, else any link of the edition). */
CREATE PROCEDURE spVersionLinkByType_Get @Country nvarchar(10) = N'US', @Type nvarchar(50) = N'', @Data bit = 0 AS
  SELECT TOP 1 FilePath FROM VersionLinks WHERE Country = @Country AND Type = @Type AND (HasData = @Data
    OR NOT EXISTS (SELECT 1 FROM VersionLinks WHERE Country = @Country AND Type = @Type AND HasData = @Data))
GO
/* A row when a company is registered with this e-mail address. */
CREATE PROCEDURE spCompany_Get @Email nvarchar(255) = NULL AS
  SELECT TOP 1 Id, Name, Email, Phone, CreateDate FROM Companies WHERE Email = @Email
GO
/* A row when the online-backup login is valid. */
CREATE PROCEDURE spBackupLogin_Get @Username nvarchar(255) = N'', @Password nvarchar(100) = N'' AS
  SELECT Username FROM BackupLogins WHERE Username = @Username AND Password = @Password
GO
/* At most 5 backups (the client stores them in a string[5]), newest first; Reference = file name served by the backup service. */
CREATE PROCEDURE spBackup_List @Username nvarchar(255) = N'' AS
  SELECT TOP 5 CreateDate, Reference FROM Backups WHERE Username = @Username ORDER BY CreateDate DESC
GO
/* Newest current version of an edition ('Full-US', 'Kiosk-US', ...). */
CREATE PROCEDURE spVersionInformation_Get @Type nvarchar(50) = N'', @Current bit = 1 AS
  SELECT TOP 1 VersionMajor, VersionMinor, VersionRevision, VersionBuild, ReleaseDate, Description, DownloadLink FROM Versions
  WHERE Type = @Type AND IsCurrent = @Current
  ORDER BY VersionMajor DESC, VersionMinor DESC, VersionRevision DESC, VersionBuild DESC, ReleaseDate DESC
GO
/* A new installation registers its company (once per e-mail address). */
CREATE PROCEDURE spNewCompanyNotification_Process @Name nvarchar(100) = N'', @Email nvarchar(255) = N'', @Phone nvarchar(30) = N'' AS
  INSERT INTO Companies (Id, Name, Email, Phone, CreateDate) SELECT NEWID(), @Name, @Email, @Phone, GETDATE()
  WHERE NOT EXISTS (SELECT 1 FROM Companies WHERE Email = @Email)
GO
/* Installation record, one per product key. */
CREATE PROCEDURE spCompanyData_Update @Company nvarchar(100) = N'', @Email nvarchar(255) = N'', @ProductKey nvarchar(255) = N'',
  @License nvarchar(max) = N'', @Registration nvarchar(max) = N'', @Version nvarchar(50) = N'' AS
  UPDATE CompanyData SET Company = @Company, Email = @Email, License = @License, Registration = @Registration, Version = @Version,
    UpdateDate = GETDATE() WHERE ProductKey = @ProductKey;
  INSERT INTO CompanyData (Id, Company, Email, ProductKey, License, Registration, Version, UpdateDate)
  SELECT NEWID(), @Company, @Email, @ProductKey, @License, @Registration, @Version, GETDATE()
  WHERE NOT EXISTS (SELECT 1 FROM CompanyData WHERE ProductKey = @ProductKey);
GO
/* Seed rows: current version = the program's own 2.0.0.0 (no update offered), purchase links, one online-backup login. */
INSERT INTO Versions (Id, Type, IsCurrent, VersionMajor, VersionMinor, VersionRevision, VersionBuild, ReleaseDate, Description, DownloadLink)
  VALUES (NEWID(), N'Full-US', 1, 2, 0, 0, 0, '20240101', N'EZ Retail POS 2.0.0.0', N'http://127.0.0.1/download/EZRetailPOS-Full-2.0.0.0.exe');
INSERT INTO Versions (Id, Type, IsCurrent, VersionMajor, VersionMinor, VersionRevision, VersionBuild, ReleaseDate, Description, DownloadLink)
  VALUES (NEWID(), N'Kiosk-US', 1, 2, 0, 0, 0, '20240101', N'EZ Retail POS Kiosk 2.0.0.0', N'http://127.0.0.1/download/EZRetailPOS-Kiosk-2.0.0.0.exe');
INSERT INTO VersionLinks (Id, Country, Type, HasData, FilePath) VALUES (NEWID(), N'US', N'full', 0, N'http://127.0.0.1/purchase?edition=full');
INSERT INTO VersionLinks (Id, Country, Type, HasData, FilePath) VALUES (NEWID(), N'US', N'kiosk', 0, N'http://127.0.0.1/purchase?edition=kiosk');
INSERT INTO VersionLinks (Id, Country, Type, HasData, FilePath) VALUES (NEWID(), N'US', N'6.0.0.0', 0, N'http://127.0.0.1/purchase?edition=kiosk');
INSERT INTO BackupLogins (Id, Username, Password) VALUES (NEWID(), N'demo@example.com', N'demo');
INSERT INTO Backups (Id, Username, CreateDate, Reference) VALUES (NEWID(), N'demo@example.com', '20240115 10:00:00', N'backup1.ezef');
INSERT INTO Backups (Id, Username, CreateDate, Reference) VALUES (NEWID(), N'demo@example.com', '20240201 18:30:00', N'backup2.ezef');
