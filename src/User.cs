/*
 * Signs a user in against the web API and checks per-control permissions. Validate first logs the
 * attempt. It then sends the URL-encoded user name and password. When a user row comes back, it
 * sets the shared user fields in Utils that later requests read, and saves the customer and
 * credentials in the application properties. Any other reply throws. CheckSecurity asks the server
 * whether a user code may use a control code.
 */
using System;
using System.Data;
using Xamarin.Forms;
namespace talviLor
{
    public class User
    {
        public struct STUser
        {
            public string usercode;
            public string username;
            public string usercompletename;
            public bool ISValidate;
            public string userbeneficiarycode;
        };
        public static void Validate(int CustomerID, string CustomerName, string username, string password)
        {
            // The log call runs before the check, so failed attempts are logged too. LogData
            // catches its own errors.
            Utils.LogData(1, "Login " + username, username, "", CustomerName);
            DataTable dt = Utils.JsonStringToDataTable(Utils.JsonGetUrl(Utils.MIVAROUrl + "/api/mivaro/ValidateUser?username=" + System.Net.WebUtility.UrlEncode(username) + "&password=" + System.Net.WebUtility.UrlEncode(password)));
            STUser stUser;
            // A reply with no rows, or with only a single column, counts as a failed login.
            if ((dt.Rows.Count != 0) && (dt.Columns.Count != 1))
            {
                stUser.usercode = dt.Rows[0]["UserCode"].ToString();
                stUser.username = dt.Rows[0]["UserName"].ToString();
                stUser.usercompletename = dt.Rows[0]["UserCompleteName"].ToString();
                stUser.ISValidate = true;
                stUser.userbeneficiarycode = dt.Rows[0]["UserBeneficiaryCode"].ToString();
                // These static fields feed later requests; for example, Reports.Listfull and
                // SalaryCard send Utils.UserCode.
                Utils.UserCode = dt.Rows[0]["UserCode"].ToString();
                Utils.UserBeneficiaryCode = dt.Rows[0]["UserBeneficiaryCode"].ToString();
                Utils.UserName = stUser.username;
                Utils.UserCompleteName = dt.Rows[0]["UserCompleteName"].ToString();
                Application.Current.Properties["DefaultCustomerID"] = CustomerID;
                Application.Current.Properties["DefaultCustomerName"] = CustomerName;
                // The keys end in the customer ID, so each customer keeps its own saved name and
                // password. Utils.DefaultUserName and Utils.DefaultPassword read them back.
                Application.Current.Properties["DefaultUserName" + CustomerID.ToString()] = username;
                Application.Current.Properties["DefaultPassword" + CustomerID.ToString()] = password;
                Application.Current.SavePropertiesAsync();
            }
            else
            {
                // The message is fixed text, and callers receive it through the exception.
                throw new Exception("مشخصات کاربر اشتباه وارد شده است");
            }
        }
        public static bool CheckSecurity(string UserCode, string ControlCode)
        {
            string result = (string)Newtonsoft.Json.JsonConvert.DeserializeObject(Utils.JsonGetUrl(Utils.MIVAROUrl + "/api/mivaro/MIVAROMobileCheckSecurity?UserCode=" + UserCode + "&ControlCode=" + ControlCode));
            // The JSON reply is read as a string. Any value other than exactly "True" gives false.
            return result == "True";
        }
    }
}
