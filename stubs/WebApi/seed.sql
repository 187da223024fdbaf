-- Seed of the web API stand-in. PersianDate(n) is the Persian date n days from today, so dated
-- rows stay relative to the day the server starts.

CREATE TABLE Customer (ID INTEGER PRIMARY KEY, CustomerName TEXT NOT NULL, WebServiceAddress TEXT NOT NULL);
INSERT INTO Customer VALUES
 (1, 'بیمارستان مرکزی', 'http://www.central-hospital.example/MIVAROWebAPI/'),
 (2, 'درمانگاه شفا', 'http://www.shafa-clinic.example/MIVAROWebAPI/');

CREATE TABLE LogData (LogType INTEGER, LogCaption TEXT, MobileType TEXT, UserName TEXT, PageName TEXT, CustomerName TEXT, Version TEXT);

CREATE TABLE AppUser (UserCode INTEGER PRIMARY KEY, UserName TEXT NOT NULL UNIQUE, Password TEXT NOT NULL, UserCompleteName TEXT NOT NULL, UserBeneficiaryCode TEXT NOT NULL);
INSERT INTO AppUser VALUES
 (1, 'rezaei', '1234', 'دکتر علی رضایی', '100'),
 (2, 'ahmadi', '5678', 'مریم احمدی', '');

-- The control codes that MainPage checks: 8600000001000 dashboard, 8600000003000 doctors' salary,
-- 8600000004000 office automation, 8600000005000 salary card, 8600000006000 meals,
-- 8600000007000 stock-taking.
CREATE TABLE UserSecurity (UserCode INTEGER NOT NULL, ControlCode TEXT NOT NULL, PRIMARY KEY (UserCode, ControlCode));
INSERT INTO UserSecurity VALUES
 (1, '8600000001000'), (1, '8600000003000'), (1, '8600000004000'), (1, '8600000005000'), (1, '8600000006000'), (1, '8600000007000'),
 (2, '8600000005000'), (2, '8600000006000');
