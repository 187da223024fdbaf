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
        public static DataTable ListFullFields(int ID)
        {
            try
            {
                return Utils.GetTable("MIVAROMobileReportFieldsList", "ReportID=" + ID.ToString());
            }
            catch (Exception)
            {
                return new DataTable();
            }
        }
        public static DataTable Listfull()
        {
             _dt = Utils.GetTable("MIVAROMobileReportList", "UserCode=" + Utils.UserCode);
              return _dt; 
        }
        public static string ReportName(int ID)
        {
            return _dt.Select("ID='" + ID.ToString() + "'")[0]["ReportName"].ToString();
        }
        public static int DateType(int ID)
        {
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
            return byte.Parse(_dt.Select("ID='" + ID.ToString() + "'")[0]["ParameterType"].ToString());
        }
    }
}
