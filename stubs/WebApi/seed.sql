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
 (2, 'ahmadi', '5678', 'مریم احمدی', ''),
 (3, 'karimi', 'k&1+2#3%', 'دکتر سارا کریمی', '200');

-- The control codes that MainPage checks: 8600000001000 dashboard, 8600000002000 health record,
-- 8600000003000 doctors' salary, 8600000004000 office automation, 8600000005000 salary card,
-- 8600000006000 meals, 8600000007000 stock-taking.
CREATE TABLE UserSecurity (UserCode INTEGER NOT NULL, ControlCode TEXT NOT NULL, PRIMARY KEY (UserCode, ControlCode));
INSERT INTO UserSecurity VALUES
 (1, '8600000001000'), (1, '8600000002000'), (1, '8600000003000'), (1, '8600000004000'), (1, '8600000005000'), (1, '8600000006000'), (1, '8600000007000'),
 (2, '8600000005000'), (2, '8600000006000');

-- Salary rows: earnings and deductions (ISDeduction 1) of a month.
CREATE TABLE SalaryItem (UserCode INTEGER NOT NULL, CalculatedDate TEXT NOT NULL, ItemCode TEXT NOT NULL, ItemName TEXT NOT NULL, Amount INTEGER NOT NULL, ISDeduction INTEGER NOT NULL);
INSERT INTO SalaryItem VALUES
 (1, '1405/07', '101', 'حقوق پایه', 420000000, 0),
 (1, '1405/07', '102', 'فوق العاده', 95000000, 0),
 (1, '1405/07', '201', 'بیمه', 36000000, 1),
 (1, '1405/07', '202', 'مالیات', 41000000, 1),
 (1, '1405/08', '101', 'حقوق پایه', 420000000, 0),
 (1, '1405/08', '102', 'فوق العاده', 110000000, 0),
 (1, '1405/08', '103', 'اضافه کار', 25000000, 0),
 (1, '1405/08', '201', 'بیمه', 38000000, 1),
 (1, '1405/08', '202', 'مالیات', 45000000, 1),
 (2, '1405/06', '101', 'حقوق پایه', 210000000, 0),
 (2, '1405/06', '201', 'بیمه', 15000000, 1),
 (2, '1405/08', '101', 'حقوق پایه', 210000000, 0),
 (2, '1405/08', '103', 'اضافه کار', 30000000, 0),
 (2, '1405/08', '201', 'بیمه', 17000000, 1);

CREATE TABLE Part (PartCode INTEGER PRIMARY KEY, PartName TEXT NOT NULL);
INSERT INTO Part VALUES (10, 'داخلی'), (20, 'جراحی'), (30, 'اطفال');

-- The hospital's activity. Rows at day 0 fall in every range that ends today; the rows at minus
-- today's day of the month fall on the last day of last month.
CREATE TABLE Admission (AdmitDate TEXT NOT NULL, PartCode INTEGER NOT NULL, PatientName TEXT NOT NULL, Income INTEGER NOT NULL);
INSERT INTO Admission VALUES
 (PersianDate(0), 10, 'رضا کامرانی', 12500000),
 (PersianDate(0), 20, 'زهرا نوری', 48000000),
 (PersianDate(0), 20, 'حسین مرادی', 36500000.5),
 (PersianDate(0), 30, 'نازنین صالحی', 9800000),
 (PersianDate(-CAST(substr(PersianDate(0), 9, 2) AS INTEGER)), 10, 'مهدی طاهری', 15200000),
 (PersianDate(-CAST(substr(PersianDate(0), 9, 2) AS INTEGER)), 20, 'سمیه رحیمی', 51000000),
 (PersianDate(-CAST(substr(PersianDate(0), 9, 2) AS INTEGER) - 3), 20, 'امیر قاسمی', 27000000),
 (PersianDate(-400), 10, 'پرویز یزدانی', 7000000);

CREATE TABLE Service (ServiceDate TEXT NOT NULL, ServiceName TEXT NOT NULL, Amount INTEGER NOT NULL);
INSERT INTO Service VALUES
 (PersianDate(0), 'ویزیت', 3500000), (PersianDate(0), 'آزمایش خون', 1200000), (PersianDate(0), 'رادیولوژی', 2800000),
 (PersianDate(0), 'سونوگرافی', 4100000), (PersianDate(0), 'سی تی اسکن', 9500000), (PersianDate(0), 'ام آر آی', 14000000),
 (PersianDate(0), 'نوار قلب', 900000), (PersianDate(0), 'اکو', 5200000), (PersianDate(0), 'فیزیوتراپی', 1800000),
 (PersianDate(0), 'دندانپزشکی', 6300000), (PersianDate(0), 'تزریقات', 400000), (PersianDate(0), 'پانسمان', 600000),
 (PersianDate(0), 'آندوسکوپی', 8700000), (PersianDate(0), 'دیالیز', 7600000),
 (PersianDate(-CAST(substr(PersianDate(0), 9, 2) AS INTEGER)), 'ویزیت', 2900000);

-- The dashboard's reports. DateType: 0 none, 1 this month, 2 last month, 3 this year, 4 today.
-- ReportType: 1 table, 2 bar, 3 pie, 4 line. Sql runs with @FromDate, @ToDate ("-" for no range)
-- and @ChildReportFieldValue.
CREATE TABLE Report (ID INTEGER PRIMARY KEY, ReportName TEXT NOT NULL, ReportGroup TEXT NOT NULL, ReportType INTEGER NOT NULL, DateType INTEGER NOT NULL,
 ChartColor TEXT, ChildReportID INTEGER, ChildReportFieldKey TEXT, SummeryField TEXT, RowHeight TEXT, CurrencyField TEXT,
 ISLandscape TEXT NOT NULL, ISHideHeader TEXT NOT NULL, ISHideBackground TEXT NOT NULL, ParameterType INTEGER NOT NULL, Sql TEXT NOT NULL);
INSERT INTO Report VALUES
 (1, 'درآمد بخش ها', 'مالی', 1, 1, NULL, 2, 'PartCode', 'Income', '70', 'Income', 'False', 'False', 'False', 0,
  'SELECT p.PartName, p.PartCode, COUNT(*) AS AdmitCount, SUM(a.Income) AS Income FROM Admission a JOIN Part p ON p.PartCode = a.PartCode
   WHERE @FromDate = ''-'' OR a.AdmitDate BETWEEN @FromDate AND @ToDate GROUP BY p.PartCode, p.PartName ORDER BY p.PartCode'),
 (2, 'پذیرش های بخش', 'مالی', 1, 0, NULL, NULL, NULL, NULL, NULL, 'Income', 'False', 'False', 'True', 0,
  'SELECT AdmitDate, PatientName, Income FROM Admission WHERE PartCode = @ChildReportFieldValue
   AND (@FromDate = ''-'' OR AdmitDate BETWEEN @FromDate AND @ToDate) ORDER BY AdmitDate, PatientName'),
 (3, 'درآمد روزانه', 'مالی', 4, 3, NULL, NULL, NULL, NULL, NULL, NULL, 'False', 'False', 'False', 0,
  'SELECT ServiceDate, SUM(Amount) AS Amount FROM Service WHERE @FromDate = ''-'' OR ServiceDate BETWEEN @FromDate AND @ToDate GROUP BY ServiceDate ORDER BY ServiceDate'),
 (4, 'پذیرش ماه گذشته', 'بالینی', 2, 2, '#2467EE', NULL, NULL, NULL, NULL, NULL, 'False', 'False', 'False', 0,
  'SELECT p.PartName, COUNT(*) AS AdmitCount FROM Admission a JOIN Part p ON p.PartCode = a.PartCode
   WHERE @FromDate = ''-'' OR a.AdmitDate BETWEEN @FromDate AND @ToDate GROUP BY p.PartCode, p.PartName ORDER BY p.PartCode'),
 (5, 'خدمات امروز', 'بالینی', 3, 4, NULL, NULL, NULL, NULL, NULL, NULL, 'False', 'False', 'False', 0,
  'SELECT ServiceName, SUM(Amount) AS Amount FROM Service WHERE @FromDate = ''-'' OR ServiceDate BETWEEN @FromDate AND @ToDate GROUP BY ServiceName ORDER BY SUM(Amount) DESC'),
 (6, 'همه پذیرش ها', 'بالینی', 2, 0, NULL, NULL, NULL, NULL, NULL, NULL, 'False', 'False', 'False', 0,
  'SELECT p.PartName, COUNT(*) AS AdmitCount FROM Admission a JOIN Part p ON p.PartCode = a.PartCode WHERE @FromDate = ''-'' OR a.AdmitDate BETWEEN @FromDate AND @ToDate GROUP BY p.PartCode, p.PartName ORDER BY p.PartCode');

CREATE TABLE ReportField (ReportID INTEGER NOT NULL, FieldOrder INTEGER NOT NULL, FieldName TEXT NOT NULL, FieldCaption TEXT NOT NULL);
INSERT INTO ReportField VALUES
 (1, 1, 'PartName', 'بخش'), (1, 2, 'PartCode', 'کد بخش'), (1, 3, 'AdmitCount', 'تعداد'), (1, 4, 'Income', 'درآمد'),
 (2, 1, 'AdmitDate', 'تاریخ'), (2, 2, 'PatientName', 'بیمار'), (2, 3, 'Income', 'مبلغ');

CREATE TABLE ReportAccess (UserCode INTEGER NOT NULL, ReportID INTEGER NOT NULL);
INSERT INTO ReportAccess VALUES (1, 1), (1, 2), (1, 3), (1, 4), (1, 5), (1, 6), (2, 5);

CREATE TABLE Beneficiary (BeneficiaryCode TEXT PRIMARY KEY, BeneficiaryName TEXT NOT NULL);
INSERT INTO Beneficiary VALUES ('100', 'دکتر علی رضایی'), ('200', 'دکتر سارا کریمی');

-- Patients' referrals; ISCurrent 1 while the patient is in the ward.
CREATE TABLE Referral (ReferralCode TEXT PRIMARY KEY, FirstName TEXT NOT NULL, LastName TEXT NOT NULL, BedName TEXT NOT NULL,
 PatientDescription TEXT NOT NULL, PartCode INTEGER NOT NULL, BeneficiaryCode TEXT NOT NULL, ISCurrent INTEGER NOT NULL);
INSERT INTO Referral VALUES
 ('14050901', 'رضا', 'کامرانی', 'تخت 1', 'دیابت نوع دو', 10, '100', 1),
 ('14050902', 'فاطمه', 'حسینی', 'تخت 2', 'فشار خون بالا', 10, '200', 1),
 ('14050903', 'زهرا', 'نوری', 'تخت 5', 'پس از عمل آپاندیس', 20, '100', 1),
 ('14050904', 'حسین', 'مرادی', 'تخت 6', 'شکستگی ران', 20, '200', 1),
 ('14050905', 'نازنین', 'صالحی', 'تخت 9', 'عفونت ریه, تب بالا', 30, '100', 1),
 ('14050801', 'مهدی', 'طاهری', 'تخت 3', 'ترخیص شده', 10, '100', 0);

CREATE TABLE Food (FoodCode INTEGER PRIMARY KEY, FoodName TEXT NOT NULL, FoodType INTEGER NOT NULL, ISSpecial INTEGER NOT NULL, ISStarter INTEGER NOT NULL, ISComrade INTEGER NOT NULL);
INSERT INTO Food VALUES
 (1, 'نان و پنیر', 1, 0, 0, 0), (2, 'فرنی', 1, 1, 0, 0), (3, 'نان و پنیر همراه', 1, 0, 0, 1),
 (11, 'چلو مرغ', 2, 0, 0, 0), (12, 'چلو کباب', 2, 0, 0, 0), (13, 'سوپ جو', 2, 0, 0, 0),
 (14, 'مرغ آب پز', 2, 1, 0, 0), (15, 'پوره سیب زمینی', 2, 1, 0, 0),
 (16, 'چلو خورش قیمه', 2, 0, 0, 1), (17, 'زرشک پلو', 2, 0, 0, 1), (18, 'عدس پلو', 2, 0, 0, 1),
 (19, 'کته ساده', 2, 1, 0, 1), (20, 'سالاد', 2, 0, 1, 0), (21, 'ماست', 2, 0, 1, 0),
 (31, 'کوکو سبزی', 3, 0, 0, 0), (32, 'سوپ ساده', 3, 1, 0, 0), (33, 'کوکو سبزی همراه', 3, 0, 0, 1);

CREATE TABLE FoodOrder (ReferralCode TEXT NOT NULL, FoodType INTEGER NOT NULL, OrderDate TEXT NOT NULL, PatientFoodCode TEXT NOT NULL,
 PatientSpecialFoodCode TEXT NOT NULL, ComradeFoodCode TEXT NOT NULL, ComradeSpecialFoodCode TEXT NOT NULL, StarterFoodCode TEXT NOT NULL);

-- Doctors' services. PatientType 0 in-patient, 1 out-patient; InsuranceType 0 insured, 1 free.
CREATE TABLE BeneficiaryService (BeneficiaryCode TEXT NOT NULL, CompleteName TEXT NOT NULL, InquiryCode TEXT NOT NULL, ReleaseDate TEXT NOT NULL,
 InsuranceName TEXT NOT NULL, InsuranceType INTEGER NOT NULL, PatientType INTEGER NOT NULL, TotalRate INTEGER NOT NULL, ServiceName TEXT NOT NULL);
INSERT INTO BeneficiaryService VALUES
 ('100', 'رضا کامرانی', '7001', PersianDate(0), 'تامین اجتماعی', 0, 0, 4500000.5, 'ویزیت بستری'),
 ('100', 'زهرا نوری', '7002', PersianDate(0), 'آزاد', 1, 0, 18000000, 'عمل آپاندیس'),
 ('100', 'کیان امیری', '7003', PersianDate(0), 'سلامت', 0, 1, 1500000, 'ویزیت سرپایی'),
 ('100', 'لیلا فرهادی', '7004', PersianDate(0), 'آزاد', 1, 1, 2500000, 'مشاوره'),
 ('100', 'پرویز یزدانی', '7005', PersianDate(-400), 'تامین اجتماعی', 0, 0, 6000000, 'ویزیت بستری'),
 ('200', 'فاطمه حسینی', '7101', PersianDate(0), 'تامین اجتماعی', 0, 0, 3900000, 'ویزیت بستری'),
 ('200', 'حسین مرادی', '7102', PersianDate(0), 'آزاد', 1, 1, 2200000, 'ویزیت سرپایی');

CREATE TABLE LabResult (ReferralCode TEXT NOT NULL, ReceptionDate TEXT NOT NULL, ServiceName TEXT NOT NULL, Answer TEXT NOT NULL, NormalRange TEXT NOT NULL);
INSERT INTO LabResult VALUES
 ('14050901', PersianDate(-2), 'قند خون ناشتا', '182', '70-100'),
 ('14050901', PersianDate(-1), 'HbA1c', '8.1', '4-5.6'),
 ('14050901', PersianDate(0), 'کراتینین', '1.1', '0.6-1.3'),
 ('14050903', PersianDate(-1), 'شمارش گلبول سفید', '13200', '4000-11000'),
 ('14050902', PersianDate(0), 'پتاسیم', '4.2', '3.5-5.1');

CREATE TABLE Inventory (InventoryID INTEGER PRIMARY KEY, InventoryName TEXT NOT NULL, Year TEXT NOT NULL);
INSERT INTO Inventory VALUES (1, 'انبار دارویی', '1405'), (2, 'انبار تجهیزات', '1405');

CREATE TABLE Drug (InventoryID INTEGER NOT NULL, DrugDefinitionId INTEGER NOT NULL, DrugEnglishName TEXT NOT NULL, PRIMARY KEY (InventoryID, DrugDefinitionId));
INSERT INTO Drug VALUES
 (1, 501, 'Amoxicillin 500mg'), (1, 502, 'Acetaminophen 325mg'), (1, 503, 'Amlodipine 5mg'), (1, 504, 'Metformin 500mg'),
 (2, 601, 'Syringe 5ml'), (2, 602, 'Surgical Gloves');

CREATE TABLE DataComputation (InventoryID INTEGER NOT NULL, Year TEXT NOT NULL, DrugDefinitionId INTEGER NOT NULL, FirstComputationQuantity REAL NOT NULL,
 SecondComputationQuantity REAL NOT NULL, FinalComputationQuantity REAL NOT NULL, PRIMARY KEY (InventoryID, Year, DrugDefinitionId));
INSERT INTO DataComputation VALUES (1, '1405', 501, 120, 118, 119), (1, '1405', 503, 40, 40, 40);
