-- Updates a Jaldeto database from version 1.1 to 1.2: parameters get the systematic share of
-- their uncertainty (SysUncertPercent) and the factor of the share that does not shrink with the
-- length of the period (UncertFactor). Plant documents fill both from the parameter template when
-- they are loaded.
ALTER TABLE Param ADD SysUncertPercent float NULL, UncertFactor float NULL
GO
UPDATE SysVars SET SValue = '2' WHERE Name = 'DBVerMinor'
GO
