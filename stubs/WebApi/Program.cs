// Stand-in for the hospital's web API, which can't be had here: a small server over an in-memory
// SQLite database seeded from seed.sql beside it. The app asks <base>/api/<folder>/<Method>?<query>
// (through the HTTP proxy setting, so every fixed host reaches this one server); each method is a
// parameterised SQL query or statement below, its values taken from the query. Answers are tables
// as JSON arrays of flat objects, JSON strings, or a PDF file written from the rows and served at
// <base>temp/<file>.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace WebApi
{
    public static class Server
    {
        public static void Main()
        {
            Build("http://127.0.0.1:5080").Run();
        }

        public static WebApplication Build(string url)
        {
            Api api = new Api(Path.Combine(AppContext.BaseDirectory, "seed.sql"));
            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
            builder.WebHost.UseUrls(url);
            builder.Logging.ClearProviders();
            builder.Services.AddSingleton(api);
            WebApplication app = builder.Build();
            app.Run(api.Handle);
            return app;
        }
    }

    public class Api
    {
        // How a method answers: a table, a JSON string (its first cell), a report (its first cell is
        // the report's own SQL, run with the same query), or a PDF (the first row names the file,
        // each other row is a line of text) whose address is answered.
        const string Table = "table", Text = "string", Report = "report", Pdf = "pdf";

        // Current patients, with the columns that the ward's and the doctor's lists read.
        const string Bedridden = @"SELECT r.ReferralCode, r.FirstName, r.LastName, r.BedName, r.PatientDescription, b.BeneficiaryName
            FROM Referral r JOIN Beneficiary b ON b.BeneficiaryCode = r.BeneficiaryCode WHERE r.ISCurrent = 1";

        // A doctor's in-patients, asked under two method names.
        const string DoctorsPatients = Bedridden + " AND r.BeneficiaryCode = @BeneficiaryCode ORDER BY r.BedName";

        const string TodaysOrder = "SELECT 1 FROM FoodOrder WHERE ReferralCode = @ReferralCode AND FoodType = @FoodType AND OrderDate = PersianDate(0)";

        // The refusal where the patient's order for the meal is already saved today.
        const string FoodSaved = "SELECT 'منوی این وعده برای بیمار امروز ثبت شده است' AS Message WHERE EXISTS (" + TodaysOrder + ")";

        static readonly Dictionary<string, (string Answer, string Sql)> Methods = new Dictionary<string, (string, string)>(StringComparer.OrdinalIgnoreCase)
        {
            ["CurrentDate"] = (Text, "SELECT PersianDate(0)"),
            ["MIVAROMobileLogData"] = (Table, @"INSERT INTO LogData(LogType, LogCaption, MobileType, UserName, PageName, CustomerName, Version)
                VALUES (@LogType, @LogCaption, @MobileType, @UserName, @PageName, @CustomerName, @Version)"),
            ["MIVAROMobileCustomersWebServiceAddress"] = (Table, "SELECT ID, CustomerName, WebServiceAddress FROM Customer ORDER BY ID"),
            ["ValidateUser"] = (Table, @"SELECT UserCode, UserName, UserCompleteName, UserBeneficiaryCode FROM AppUser
                WHERE UserName = @username AND Password = @password"),
            ["MIVAROMobileCheckSecurity"] = (Text, @"SELECT CASE WHEN EXISTS (SELECT 1 FROM UserSecurity
                WHERE UserCode = @UserCode AND ControlCode = @ControlCode) THEN 'True' ELSE 'False' END"),
            ["MIVAROMobileSalaryCardListCalculatedDate"] = (Table, @"SELECT DISTINCT CalculatedDate FROM SalaryItem
                WHERE UserCode = @UserCode ORDER BY CalculatedDate DESC"),
            ["MIVAROMobileSalaryCard"] = (Pdf, @"SELECT 'SalaryCard' || replace(@CalculatedDate, '/', '') || @UserCode || '.pdf'
                UNION ALL SELECT 'Salary card ' || @CalculatedDate || ' user ' || UserCode || ' ' || UserName FROM AppUser WHERE UserCode = @UserCode
                UNION ALL SELECT * FROM (SELECT ItemCode || ' ' || (CASE WHEN ISDeduction = 1 THEN '-' ELSE '' END) || Amount FROM SalaryItem
                    WHERE UserCode = @UserCode AND CalculatedDate = @CalculatedDate ORDER BY ISDeduction, ItemCode)
                UNION ALL SELECT 'Net pay ' || SUM(CASE WHEN ISDeduction = 1 THEN -Amount ELSE Amount END) FROM SalaryItem
                    WHERE UserCode = @UserCode AND CalculatedDate = @CalculatedDate"),
            ["MIVAROMobileReportList"] = (Table, @"SELECT r.ID, r.ReportName, r.ReportGroup, r.ReportType, r.DateType, r.ChartColor, r.ChildReportID,
                r.ChildReportFieldKey, r.SummeryField, r.RowHeight, r.CurrencyField, r.ISLandscape, r.ISHideHeader, r.ISHideBackground, r.ParameterType
                FROM Report r JOIN ReportAccess a ON a.ReportID = r.ID WHERE a.UserCode = @UserCode ORDER BY r.ID"),
            ["MIVAROMobileReportFieldsList"] = (Table, "SELECT FieldName, FieldCaption FROM ReportField WHERE ReportID = @ReportID ORDER BY FieldOrder"),
            ["MIVAROMobileRunReport"] = (Report, "SELECT Sql FROM Report WHERE ID = @ReportID"),
            ["MIVAROMobilePartList"] = (Table, "SELECT PartCode, PartName FROM Part ORDER BY PartCode"),
            ["MIVAROMobileBedriddenCurrentByPartCode"] = (Table, Bedridden + " AND r.PartCode = @PartCode ORDER BY r.BedName"),
            ["MIVAROMobileValidateFood"] = (Table, FoodSaved),
            ["MIVAROMobileFoodList"] = (Table, @"SELECT FoodCode, FoodName FROM Food WHERE FoodType = @FoodType AND ISSpecial = @ISSpecial
                AND ISStarter = @ISStarter AND ISComrade = @ISComrade ORDER BY FoodCode"),
            ["MIVAROMobileFoodSave"] = (Table, FoodSaved + @";
                INSERT INTO FoodOrder SELECT @ReferralCode, @FoodType, PersianDate(0), @PatientFoodCode, @PatientSpecialFoodCode, @ComradeFoodCode,
                @ComradeSpecialFoodCode, @StarterFoodCode WHERE NOT EXISTS (" + TodaysOrder + ")"),
            ["MIVAROMobileBeneficiarySalaryList"] = (Table, @"SELECT CompleteName, InquiryCode, ReleaseDate, InsuranceName, TotalRate,
                TotalRate * 10 / 100 AS TaxRate, TotalRate - TotalRate * 10 / 100 AS FinalBeneficiaryRate, ServiceName FROM BeneficiaryService
                WHERE BeneficiaryCode = @BeneficiaryCode AND ReleaseDate BETWEEN @FromDate AND @ToDate
                AND (@PatientType = '2' OR PatientType = @PatientType) AND (@InsuranceType = '2' OR InsuranceType = @InsuranceType)
                ORDER BY ReleaseDate, InquiryCode"),
            ["MIVAROMobileBedriddenCurrentByBeneficiaryCode"] = (Table, DoctorsPatients),
            ["MIVAROMobileBedriddenCurrent"] = (Table, DoctorsPatients),
            ["MIVAROMobileBedriddenPatientEHRLabByReferralCode"] = (Table, @"SELECT l.ReceptionDate, l.ServiceName, l.Answer, l.NormalRange,
                r.PatientDescription FROM LabResult l JOIN Referral r ON r.ReferralCode = l.ReferralCode WHERE l.ReferralCode = @ReferralCode
                ORDER BY l.ReceptionDate"),
            ["MIVAROMobileDataComputation"] = (Table, "SELECT InventoryID, InventoryName, Year FROM Inventory ORDER BY InventoryID"),
            ["MIVAROMobileDataComputationSearch"] = (Table, @"SELECT d.DrugDefinitionId, d.DrugEnglishName,
                COALESCE(c.FirstComputationQuantity, 0) AS FirstComputationQuantity, COALESCE(c.SecondComputationQuantity, 0) AS SecondComputationQuantity,
                COALESCE(c.FinalComputationQuantity, 0) AS FinalComputationQuantity FROM Drug d LEFT JOIN DataComputation c
                ON c.InventoryID = d.InventoryID AND c.DrugDefinitionId = d.DrugDefinitionId AND c.Year = @Year
                WHERE d.InventoryID = @InventoryID AND d.DrugEnglishName LIKE '%' || @SearchText || '%' ORDER BY d.DrugEnglishName"),
            ["MIVAROMobileDataComputationByDrugDefinitionID"] = (Table, @"SELECT FirstComputationQuantity, SecondComputationQuantity,
                FinalComputationQuantity FROM DataComputation WHERE InventoryID = @InventoryID AND Year = @Year AND DrugDefinitionId = @DrugDefinitionID"),
            ["MIVAROMobileDataComputationSave"] = (Table, @"INSERT INTO DataComputation VALUES (@InventoryID, @Year, @DrugDefinitionID,
                @FirstComputationQuantity, @SecondComputationQuantity, @FinalComputationQuantity) ON CONFLICT (InventoryID, Year, DrugDefinitionId)
                DO UPDATE SET FirstComputationQuantity = excluded.FirstComputationQuantity,
                SecondComputationQuantity = excluded.SecondComputationQuantity, FinalComputationQuantity = excluded.FinalComputationQuantity"),
        };

        /// <summary>The database, kept for the life of the process; lock it to use it.</summary>
        public readonly SqliteConnection Database = new SqliteConnection("Data Source=:memory:");
        readonly string tempFolder = Directory.CreateTempSubdirectory("webapi-temp").FullName;

        public Api(string seedFile)
        {
            Database.Open();
            // PersianDate(days): the Persian date that many days from today, as yyyy/MM/dd.
            Database.CreateFunction("PersianDate", (long days) => PersianDate(DateTime.Today.AddDays(days)));
            using (SqliteCommand command = new SqliteCommand(File.ReadAllText(seedFile), Database))
            {
                command.ExecuteNonQuery();
            }
        }

        static string PersianDate(DateTime date)
        {
            PersianCalendar calendar = new PersianCalendar();
            return calendar.GetYear(date).ToString("0000") + "/" + calendar.GetMonth(date).ToString("00") + "/" + calendar.GetDayOfMonth(date).ToString("00");
        }

        public async Task Handle(HttpContext context)
        {
            string path = context.Request.Path.Value ?? "";
            string method = path.Substring(path.LastIndexOf('/') + 1);
            if (path.Contains("/temp/"))
            {
                string file = Path.Combine(tempFolder, method);
                if (!File.Exists(file))
                {
                    context.Response.StatusCode = 404;
                    return;
                }
                context.Response.ContentType = "application/pdf";
                await context.Response.SendFileAsync(file);
                return;
            }
            if (!Methods.TryGetValue(method, out var definition))
            {
                context.Response.StatusCode = 404;
                return;
            }
            string answer;
            lock (Database)
            {
                (List<string> columns, List<string[]> rows) = Run(definition.Sql, context.Request.Query);
                if (definition.Answer == Report)
                {
                    (columns, rows) = rows.Count == 0 ? (new List<string>(), rows) : Run(rows[0][0], context.Request.Query);
                }
                if (definition.Answer == Text)
                {
                    answer = JsonString(rows[0][0]);
                }
                else if (definition.Answer == Pdf)
                {
                    File.WriteAllBytes(Path.Combine(tempFolder, rows[0][0]), WritePdf(rows.Skip(1).Select(row => string.Join(" ", row))));
                    answer = JsonString(context.Request.Scheme + "://" + context.Request.Host + path.Substring(0, path.IndexOf("/api/")).TrimEnd('/') + "/temp/" + rows[0][0]);
                }
                else
                {
                    answer = JsonTable(columns, rows);
                }
            }
            context.Response.ContentType = "application/json; charset=utf-8";
            await context.Response.WriteAsync(answer);
        }

        /// <summary>
        /// Runs every statement of the SQL, each @Name bound to the query's value of that name (null
        /// where the query has none), and gives the first result that has columns.
        /// </summary>
        (List<string>, List<string[]>) Run(string sql, IQueryCollection query)
        {
            using (SqliteCommand command = new SqliteCommand(sql, Database))
            {
                foreach (string name in Regex.Matches(sql, @"@\w+").Select(m => m.Value).Distinct())
                {
                    string value = query[name.Substring(1)];
                    command.Parameters.AddWithValue(name, (object)value ?? DBNull.Value);
                }
                List<string> columns = null;
                List<string[]> rows = new List<string[]>();
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    do
                    {
                        if (columns != null || reader.FieldCount == 0)
                        {
                            continue;
                        }
                        columns = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToList();
                        while (reader.Read())
                        {
                            rows.Add(Enumerable.Range(0, reader.FieldCount).Select(i => reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture)).ToArray());
                        }
                    }
                    while (reader.NextResult());
                }
                return (columns ?? new List<string>(), rows);
            }
        }

        static string JsonString(string value) => "\"" + value + "\"";

        /// <summary>[{"Col":"value",...},...] without spaces; null stays null.</summary>
        static string JsonTable(List<string> columns, List<string[]> rows)
        {
            return "[" + string.Join(",", rows.Select(row => "{" + string.Join(",", columns.Select((column, i) => JsonString(column) + ":" + (row[i] == null ? "null" : JsonString(row[i])))) + "}")) + "]";
        }

        /// <summary>A one-page PDF that shows the lines in Helvetica.</summary>
        static byte[] WritePdf(IEnumerable<string> lines)
        {
            string text = "BT /F1 12 Tf 50 800 Td 16 TL " + string.Concat(lines.Select(line => "(" + line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj T* ")) + "ET";
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                "<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream",
            };
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("0000000000")).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
