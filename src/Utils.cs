/*
 * Shared static state and helpers for the app. Static fields hold the API base address, the
 * signed-in user and the customer list. GetTable builds a URL and hands it to JsonGetUrl, which
 * waits synchronously for an HTTP GET. JsonStringToDataTable then turns the flat JSON array reply
 * into a DataTable of text columns. Other helpers read saved defaults from the Forms application
 * properties, cache the customer address list in local SQLite once per server day, send log
 * events, and format amounts and Persian-calendar dates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
namespace talviLor
{
    public class BaseCustomerWebServiceAddress
    {
        /// <summary>
        /// ID is the primary key for the SQLite table that GetCustomerWebServiceAddress reads with
        /// Table&lt;T&gt;. The property names must match the columns it also creates by hand.
        /// </summary>
        [SQLite.PrimaryKey]
        public int ID { get; set; }
        public string CustomerName { get; set; }
        public string WebServiceAddress { get; set; }
   }
    public class Utils
    {
        /// <summary>
        /// MIVAROUrl is public and writable, and every request helper reads it at call time.
        /// DefaultMIVAROUrl is used only by LogData.
        /// </summary>
        public static string MIVAROUrl = "http://www.mobileservice.example/WebAPI/";
        public static string DefaultMIVAROUrl = "http://www.mobileservice.example/WebAPI/";
        public static string CurrentReferralCode = "";
        public static string UserCode="";
        public static string UserName="";
        public static string UserCompleteName="";
        public static string CustomerName = "";
        public static string Version = "";
        public static string UserBeneficiaryCode = "";
        /// <summary>
        /// Set to true by the first logging failure or the first customer-list failure. Nothing
        /// here clears it, so from then on LogData sends nothing for the rest of the run.
        /// </summary>
        public static bool ISDisabledMIVAROLogData = false;
        /// <summary>
        /// Holds the last table returned by GetCustomerWebServiceAddress, whether it came from the
        /// server or from the local cache.
        /// </summary>
        public static DataTable DTCustomer;
        public static string GenerateSecurityString(string ControlCode)
        {
            // ControlCode is embedded in a fixed message shown to users who lack access to a
            // control.
            return "شما دسترسي لازم به اين قسمت را نداريد جهت ورود كد دسترسي " + ControlCode + " را كنترل نمائيد";
        }
        public static int ShowAlert(ContentPage page, string title, string msg)
        {
            // The task from DisplayAlert is not awaited, so this returns -1 at once while the
            // alert is still open.
            page.DisplayAlert(title, msg, "خب");
            return -1;
        }
        public static int DefaultCustomerID()
        {
            // -1 means no saved customer, and a stored 0 is treated the same way. The cast below
            // expects the int that User.Validate stores.
            int CustomerID = -1;
            if (Application.Current.Properties.ContainsKey("DefaultCustomerID"))
            {
                CustomerID = (int)Application.Current.Properties["DefaultCustomerID"];
                if (CustomerID == 0)
                {
                    CustomerID = -1;
                }
            }
            return CustomerID;
        }
        public static string DefaultCustomerName()
        {
            string CustomerName = "";
            if (Application.Current.Properties.ContainsKey("DefaultCustomerName"))
            {
                CustomerName = (string)Application.Current.Properties["DefaultCustomerName"];
            }
            return CustomerName;
        }
        public static string ConvertKBDFA(string txt)
        {
            // Replaces Arabic yeh and kaf with their Persian forms, so text typed with either form
            // becomes the same string.
            txt = txt.Replace("ي", "ی");
            txt = txt.Replace("ك", "ک");
            return txt;
        }
        public static string LogData(int logtype, string logcaption, string username, string pagename, string customername)
        {
            // Logging is best effort: a failed request disables further logging instead of
            // reaching the caller, and the method always returns an empty string.
            if (!ISDisabledMIVAROLogData)
            {
                try
                {
                    // The request goes to the default address rather than MIVAROUrl, so logging
                    // reaches the same server whichever customer is selected.
                    JsonGetUrl(DefaultMIVAROUrl + "/api/mivaro/MIVAROMobileLogData?LogType=" + logtype.ToString() + "&LogCaption=" + System.Net.WebUtility.UrlEncode(logcaption) + "&MobileType=" + DeviceInfo.Platform.ToString() + "&UserName=" + System.Net.WebUtility.UrlEncode(username) + "&PageName=" + System.Net.WebUtility.UrlEncode(pagename) + "&CustomerName=" + System.Net.WebUtility.UrlEncode(customername) + "&Version=" + Version);
                }
                catch (Exception)
                {
                    ISDisabledMIVAROLogData = true;
                }
            }
            return "";
        }
        public static DataTable GetCustomerWebServiceAddress()
        {
            DataTable dt = new DataTable();
            bool ISError = false;
            // The cache database file lives in the app's documents folder.
            SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "MIVARO.db3"));
            try
            {
                // The list is downloaded at most once per server day. CurrentDate is itself a
                // request, so without network it throws and the catch below falls back to the
                // cache.
                if (LastCustomerListUpdateDate() != CurrentDate())
                {
                    dt = Utils.JsonStringToDataTable(Utils.JsonGetUrl(Utils.MIVAROUrl + "/api/mivaro/MIVAROMobileCustomersWebServiceAddress"));
                    // The first download creates the table; later downloads empty it first, so the
                    // new rows fully replace the old ones.
                    if (conn.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = 'BaseCustomerWebServiceAddress'") == 0)
                    {
                        conn.Execute("Create Table BaseCustomerWebServiceAddress(ID INTEGER PrimaryKey,CustomerName Text NOT NULL,WebServiceAddress Text NOT NULL)");
                    }
                    else
                    {
                        conn.Execute("Delete From BaseCustomerWebServiceAddress");
                    }
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Values are bound as parameters. A DBNull cell from the JSON parser turns
                        // into an empty string through ToString.
                        conn.Execute("Insert Into BaseCustomerWebServiceAddress(ID,CustomerName,WebServiceAddress) Values(?,?,?)", dr["ID"].ToString(), dr["CustomerName"]?.ToString(), dr["WebServiceAddress"]?.ToString());
                    }
                   // The date is stamped only after all rows are written, so a download that fails
                   // part-way is tried again on the next call.
                   Xamarin.Forms.Application.Current.Properties["LastCustomerListUpdateDate"] = CurrentDate();
                }
                else
                {
                    // The list was already refreshed today, so it is read from the cache instead
                    // of the network.
                    ISError = true;
                }
            }
            catch (Exception)
            {
                ISError = true;
                ISDisabledMIVAROLogData = true;
            }
            if (ISError)
            {
                // The fallback table has the same three text columns as a downloaded one, so
                // callers can treat both alike.
                dt = new DataTable();
                dt.Columns.Add("ID");
                dt.Columns.Add("CustomerName");
                dt.Columns.Add("WebServiceAddress");
                // On a first start without network the table was never made, so the list is empty.
                conn.CreateTable<BaseCustomerWebServiceAddress>();
                foreach (BaseCustomerWebServiceAddress s in conn.Table<BaseCustomerWebServiceAddress>())
                {
                    dt.Rows.Add(s.ID, s.CustomerName,s.WebServiceAddress);
                }
            }
            conn.Close();
            // Whichever path produced the table, it is kept in DTCustomer.
            DTCustomer = dt;
            return dt;
        }
        public static string LastCustomerListUpdateDate()
        {
            string val = "";
            if (Application.Current.Properties.ContainsKey("LastCustomerListUpdateDate"))
            {
                // Holds the server's current-date string from the last successful download, and is
                // compared as text.
                val = Application.Current.Properties["LastCustomerListUpdateDate"].ToString();
            }
            return val;
        }
        public static string DefaultUserName(int CustomerID)
        {
            string DefaultUserName = "";
            // The key carries the customer-ID suffix that User.Validate writes. A missing key
            // gives an empty string.
            if (Application.Current.Properties.ContainsKey("DefaultUserName" + CustomerID.ToString()))
            {
                DefaultUserName = Application.Current.Properties["DefaultUserName" + CustomerID.ToString()].ToString();
            }
            return DefaultUserName;
        }
        public static string DefaultPassword(int CustomerID)
        {
            string DefaultPassword = "";
            if (Application.Current.Properties.ContainsKey("DefaultPassword" + CustomerID.ToString()))
            {
                DefaultPassword = Application.Current.Properties["DefaultPassword" + CustomerID.ToString()].ToString();
            }
            return DefaultPassword;
        }
        public static DataTable GetTable(string MethodName, string Parameters)
        {
            // Parameters is query text without "?". An empty string adds nothing, so MethodName
            // may carry its own query instead.
            if (Parameters != "")
            {
                Parameters = "?" + Parameters;
            }
            return JsonStringToDataTable(JsonGetUrl(MIVAROUrl + "/api/mivaro/" + MethodName + Parameters));
        }
        /// <summary>
        /// ts is the timeout in milliseconds, so the default of 100000 is 100 seconds.
        /// </summary>
        public static string JsonGetUrl(string url, long ts = 100000)
        {
            HttpClient http;
            HttpClientHandler handler = new HttpClientHandler();
            // Any URL containing "HTTPS" anywhere, in any letter case, takes the handler path.
            if (url.ToUpper().LastIndexOf("HTTPS") != -1)
            {
                handler.ClientCertificateOptions = ClientCertificateOption.Manual;
                http = new HttpClient(handler);
            }
            else
            {
                http = new HttpClient();
            }
            http.DefaultRequestHeaders.Accept.Clear();
            http.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            http.Timeout = TimeSpan.FromMilliseconds(ts);
            // A new handler and client are made for each request, and both are disposed after it.
            using (handler)
            using (http)
            {
                // The body text is returned without any status-code check, so an error reply also
                // reaches the JSON parser as text.
                return http.GetAsync(url).Result.Content.ReadAsStringAsync().Result;
            }
        }
        public static string ToCurrency(string str)
        {
            string val;
            // An empty string formats as "0".
            if (str == "")
            {
                val = "0";
            }
            else
            {
                // A fraction, such as "1250000.00" or "12.5", is cut, as the text shows whole amounts.
                Int64 k = (Int64)decimal.Parse(str, CultureInfo.InvariantCulture);
                // The C format follows the current culture; $ is removed, then the text from the
                // last dot onward and any character other than a digit, dot or comma. With en-US,
                // "1234567.89" becomes 1234567, then "$1,234,567.00", then "1,234,567".
                val = String.Format("{0:C}", k).Replace("$", "");
                if (val.LastIndexOf('.') >= 0)
                {
                    val = val.Substring(0, val.LastIndexOf('.'));
                }
                string v = "";
                foreach (char c in val)
                {
                    if (Utils.IsNumber(c.ToString()) || c.ToString() == "." || c.ToString() == ",")
                    {
                        v += c.ToString();
                    }
                }
                val = v;
            }
            return val;
        }
        public static bool IsNumber(string value)
        {
            // An empty string counts as a number, since All is true when there are no characters.
            return value.All(Char.IsDigit);
        }
        public static string CurrentDate()
        {
            // The server returns a JSON string; leftover backslashes and quotes are stripped after
            // deserialising. Callers depend on the yyyy/MM/dd shape for their Substring positions.
            return ((string)Newtonsoft.Json.JsonConvert.DeserializeObject(JsonGetUrl(MIVAROUrl + "/api/mivaro/CurrentDate"))).Replace("\\", "").Replace("\"", "");
        }
        public static string PreviousMonth(string s)
        {
            string Year = s.Substring(0, 4);
            // Month 01 becomes 0 here and wraps to month 12 of the year before.
            int Month = int.Parse(s.Substring(5, 2)) - 1;
            int Year1 = int.Parse(Year);
            if (Month <= 0)
            {
                Month = 12;
                Year1--;
            }
            // The day is kept, but not past the end of the previous month (29 days in month 12 of most years).
            int Day = Math.Min(int.Parse(s.Substring(8, 2)), new PersianCalendar().GetDaysInMonth(Year1, Month));
            // The result keeps the yyyy/MM/dd shape, with month and day padded to two digits.
            return Year1.ToString() + "/" + Month.ToString().PadLeft(2, '0') + "/" + Day.ToString().PadLeft(2, '0');
        }
        public static DateTime GregorianDate(string s)
        {
            PersianCalendar persianCalendar = new PersianCalendar();
            // The text is read as year, month and day in the Persian calendar, and the resulting
            // DateTime is Gregorian. A month or day outside the Persian range throws
            // ArgumentOutOfRangeException.
            return new DateTime(int.Parse(s.Substring(0, 4)), int.Parse(s.Substring(5, 2)), int.Parse(s.Substring(8, 2)), persianCalendar);
        }
        public static DataTable JsonStringToDataTable(string jsonString)
        {
            DataTable dt = new DataTable();
            // All square brackets are removed, then the text is split into one piece per object at
            // each "},{" boundary.
            string[] jsonStringArray = System.Text.RegularExpressions.Regex.Split(jsonString.Replace("[", "").Replace("]", ""), "},{");
            List<string> ColumnsName = new List<string>();
            // Only a comma before the next quoted name ends a field, so a value may hold commas.
            foreach (string jSA in jsonStringArray)
            {
                string[] jsonStringData = System.Text.RegularExpressions.Regex.Split(jSA.Replace("{", "").Replace("}", ""), ",(?=\")");
                foreach (string ColumnsNameData in jsonStringData)
                {
                    try
                    {
                        int idx = ColumnsNameData.IndexOf(":");
                        // The name is the text before the first colon, minus its closing quote
                        // (idx - 1) and any quotes or backslashes, so "UserCode":"12" gives
                        // UserCode. Text with no colon, such as an empty reply, makes Substring
                        // throw, and the table comes back with no columns.
                        string ColumnsNameString = ColumnsNameData.Substring(0, idx - 1).Replace("\"", "").Replace("\\", "");
                        if (!ColumnsName.Contains(ColumnsNameString))
                        {
                            ColumnsName.Add(ColumnsNameString);
                        }
                    }
                    catch (Exception)
                    {
                        return dt;
                    }
                }
                // Only the first object defines the columns. A key first seen in a later object
                // has no column, and the catch below skips that field.
                break;
            }
            foreach (string AddColumnName in ColumnsName)
            {
                dt.Columns.Add(AddColumnName);
            }
            foreach (string jSA in jsonStringArray)
            {
                string[] RowData = System.Text.RegularExpressions.Regex.Split(jSA.Replace("{", "").Replace("}", ""), ",(?=\")");
                DataRow nr = dt.NewRow();
                foreach (string rowData in RowData)
                {
                    try
                    {
                        int idx = rowData.IndexOf(":");
                        string RowColumns = rowData.Substring(0, idx - 1).Replace("\"", "");
                        // The value is everything after the first colon with all quotes and
                        // backslashes removed, so numbers and strings both arrive as text.
                        string RowDataString = rowData.Substring(idx + 1).Replace("\"", "");
                        RowDataString = RowDataString.Replace("\\", "");
                        // A JSON null becomes DBNull. Every other value, including true, false and
                        // numbers, is stored as a string.
                        if (RowDataString != "null")
                        {
                            nr[RowColumns.Replace("\\", "")] = RowDataString.Replace("\\", "");
                        }
                        else
                        {
                            nr[RowColumns.Replace("\\", "")] = System.DBNull.Value;
                        }
                    }
                    catch (Exception)
                    {
                        // A field that cannot be split, or that has no matching column, is
                        // skipped, and the row is still added.
                        continue;
                    }
                }
                dt.Rows.Add(nr);
            }
            return dt;
        }
    }
}
