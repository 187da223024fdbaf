using System;
using System.Data;
using System.Net;
using Xamarin.Forms;
namespace talviLor
{
    public class SalaryCardDates
    {
        public string CalculatedDate { get; set; }
    }
    public class SalaryCard
    {
        public SalaryCard()
        {
        }
        public static DataTable ListCalculatedDate()
        {
            return Utils.JsonStringToDataTable(Utils.JsonGetUrl(Utils.MIVAROUrl + "/api/mivaro/MIVAROMobileSalaryCardListCalculatedDate?UserCode=" + Utils.UserCode));
        }
        public static string SalaryCardAddress(string CalculatedDate)
        {
            string webAddress = (string)Newtonsoft.Json.JsonConvert.DeserializeObject(Utils.JsonGetUrl(Utils.MIVAROUrl + "/api/mivaro/MIVAROMobileSalaryCard?UserCode=" + Utils.UserCode + "&CalculatedDate=" + CalculatedDate));
            WebClient webClient = new WebClient();
            string path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string fileName = "SalaryCard" + CalculatedDate.ToString().Replace("/", "") + Utils.UserCode + ".pdf";
            string folderName = System.IO.Path.Combine(path, fileName);
            return Utils.MIVAROUrl + "temp/" + fileName;
        }
    }
}
