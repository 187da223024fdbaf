/*
 * Caches the report list and answers per-report settings from that cache. Listfull must run first:
 * it loads the current user's reports into the static _dt. Each getter from ReportName on selects
 * the row whose ID matches and reads one column. Those getters throw if _dt is still null or no
 * row matches. DateRange turns a report's DateType into a from/to pair built from the server's
 * current date. The static Current* fields are shared slots for the report being shown.
 */
using System;
using System.Data;
namespace talviLor
{
    public class Reports
    {
        public static int CurrentReportID;
        public static string CurrentFromDate;
        public static string CurrentToDate;
        public static string CurrentChildReportFieldValue;
        public static string CurrentText;
        public static string CurrentParamterType;
        static DataTable _dt;
        public Reports()
        {
        }
        /// <summary>
        /// The report's date range from its DateType, as { from, to }; ChartPage and ReportPage send it.
        /// </summary>
        public static string[] DateRange(int ReportID)
        {
            // Any DateType other than 1 to 4 leaves both ends as "-".
            string fromdate ="-";
            string todate = "-";
            // Type 1 runs from day 01 of the current month to today. Each DateType call repeats
            // the row lookup, and each CurrentDate call is a separate server request.
            if (Reports.DateType(ReportID) == 1)
            {
                string cur = Utils.CurrentDate();
                fromdate = cur.Substring(0, 8) + "01";
                todate = cur;
            }
            if (Reports.DateType(ReportID) == 2)
            {
                // Type 2 runs from day 01 to day 31 of the month before the current one, as text.
                string pre = DateUtils.PreviousMonth(Utils.CurrentDate());
                fromdate = pre.Substring(0, 8) + "01";
                todate = pre.Substring(0, 8) + "31";
            }
            if (Reports.DateType(ReportID) == 3)
            {
                // Type 3 runs from day 01 of month 01 of the current year to today.
                string cur = Utils.CurrentDate();
                fromdate = cur.Substring(0, 4) + "/01/01";
                todate = cur;
            }
            if (Reports.DateType(ReportID) == 4)
            {
                // Type 4 uses today as both ends.
                fromdate = todate = Utils.CurrentDate();
            }
            return new string[] { fromdate, todate };
        }
        public static DataTable ListFullFields(int ID)
        {
            try
            {
                // A failed request or parse yields an empty table with no columns instead of an
                // exception.
                return Utils.GetTable("MIVAROMobileReportFieldsList", "ReportID=" + ID.ToString());
            }
            catch (Exception)
            {
                return new DataTable();
            }
        }
        public static DataTable Listfull()
        {
             // Each call replaces the cache. The list is filtered by the user code that
             // User.Validate stores in Utils.
             _dt = Utils.GetTable("MIVAROMobileReportList", "UserCode=" + Utils.UserCode);
              return _dt; 
        }
        public static string ReportName(int ID)
        {
            // The filter quotes the ID, so the ID column is matched as text. [0] throws
            // IndexOutOfRangeException when no row matches.
            return _dt.Select("ID='" + ID.ToString() + "'")[0]["ReportName"].ToString();
        }
        public static int DateType(int ID)
        {
            // int.Parse throws on an empty or non-numeric cell, as do the byte parse and the bool
            // parses further down.
            return int.Parse(_dt.Select("ID='" + ID.ToString() + "'")[0]["DateType"].ToString());
        }
        public static int ReportType(int ID)
        {
            return int.Parse(_dt.Select("ID='" + ID.ToString() + "'")[0]["ReportType"].ToString());
        }
        public static string ChartColor(int ID)
        {
            return _dt.Select("ID='" + ID.ToString() + "'")[0]["ChartColor"].ToString();
        }
        public static int ChildReportID(int ID)
        {
            // An empty cell means no child report and is read as 0.
            string val = _dt.Select("ID='" + ID.ToString() + "'")[0]["ChildReportID"].ToString();
            if (val == "")
            {
                val = "0";
            }
            return int.Parse(val);
        }
        public static string ChildReportFieldKey(int ID)
        {
            return _dt.Select("ID='" + ID.ToString() + "'")[0]["ChildReportFieldKey"].ToString();
        }
        public static string SummeryField(int ID)
        {
            return _dt.Select("ID='" + ID.ToString() + "'")[0]["SummeryField"].ToString();
        }

        public static string RowHeight(int ID)
        {
            return _dt.Select("ID='" + ID.ToString() + "'")[0]["RowHeight"].ToString();
        }
        public static string CurrencyField(int ID)
        {
            return _dt.Select("ID='" + ID.ToString() + "'")[0]["CurrencyField"].ToString();
        }
        public static bool ISLandscape(int ID)
        {
            // bool.Parse accepts only "True" or "False" text in any letter case, so the column
            // must hold that form.
            return bool.Parse(_dt.Select("ID='" + ID.ToString() + "'")[0]["ISLandscape"].ToString());
        }
        public static bool ISHideHeader(int ID)
        {
            return bool.Parse(_dt.Select("ID='" + ID.ToString() + "'")[0]["ISHideHeader"].ToString());
        }
        public static bool ISHideBackground(int ID)
        {
            return bool.Parse(_dt.Select("ID='" + ID.ToString() + "'")[0]["ISHideBackground"].ToString());
        }
        public static byte ParameterType(int ID)
        {
            // byte.Parse limits the value to 0 through 255 and throws outside that range.
            return byte.Parse(_dt.Select("ID='" + ID.ToString() + "'")[0]["ParameterType"].ToString());
        }
    }
}
