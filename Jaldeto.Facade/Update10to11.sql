-- Updates a Jaldeto database from version 1.0 to 1.1: parameters get a default uncertainty in
-- percent (DefUncertPercent, a fraction of the value).
ALTER TABLE Param ADD DefUncertPercent float NULL
GO
UPDATE SysVars SET SValue = '1' WHERE Name = 'DBVerMinor'
GO
