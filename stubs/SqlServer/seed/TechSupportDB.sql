/* TechSupportDB: stands in for the maker's error-reporting database (Error.cs connects, by the ErrorReportConnectionString
   of AppSettings.xml, to Server=(local);Initial Catalog=TechSupportDB), which cannot be had. Not part of the POS product.
   Run inside the TechSupportDB database when it is first created. Every Error.WriteErrrorLog calls asp_ReportError_EXE. */
CREATE TABLE ErrorReports (Id uniqueidentifier NOT NULL PRIMARY KEY DEFAULT NEWID(), Version nvarchar(50) NOT NULL DEFAULT N'',
  ErrorNo int NOT NULL DEFAULT 0, Message nvarchar(max) NOT NULL DEFAULT N'', Store nvarchar(100) NOT NULL DEFAULT N'',
  Email nvarchar(255) NOT NULL DEFAULT N'', Phone nvarchar(30) NOT NULL DEFAULT N'', CreateDate datetime NOT NULL DEFAULT GETDATE());
GO
CREATE PROCEDURE asp_ReportError_EXE @version nvarchar(50) = N'', @errorno int = 0, @message nvarchar(max) = N'', @store nvarchar(100) = N'',
  @email nvarchar(255) = N'', @phone nvarchar(30) = N'' AS
  INSERT INTO ErrorReports (Id, Version, ErrorNo, Message, Store, Email, Phone, CreateDate)
  VALUES (NEWID(), @version, @errorno, @message, @store, @email, @phone, GETDATE());
GO
