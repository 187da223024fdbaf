/*
 * Lists the dates for which salary cards exist for the signed-in user and builds the address of
 * one card's PDF. SalaryCardAddress first sends a request for the chosen date. It then returns a
 * URL under temp/ on the base address, whose file name combines the date without slashes and the
 * user code.
 */
using System.Data;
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
            // A date written as yyyy/MM/dd becomes yyyyMMdd, so user code 12 gives
            // SalaryCardyyyyMMdd12.pdf.
            string fileName = "SalaryCard" + CalculatedDate.Replace("/", "") + Utils.UserCode + ".pdf";
            return Utils.MIVAROUrl + "temp/" + fileName;
        }
    }
}
