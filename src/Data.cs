/*
 * Static wrappers, each of which builds one web API request and returns the JSON reply as a
 * DataTable through Utils.GetTable. GetTable joins the base address, the method name and the query
 * text. Some methods put their whole query into the method-name argument and pass an empty
 * parameter string. Others pass the query as the second argument, and GetTable prefixes it with
 * "?". Both styles produce the same URL shape. No method here keeps state or checks its inputs.
 */
using System.Data;
namespace talviLor
{
    public class Data
    {
        public  Data()
        {
        }
        public static DataTable DataComputationListfull()
        {
            // The method name carries no query, so the server receives a bare request with no
            // parameters.
            return Utils.GetTable("MIVAROMobileDataComputation", "");
        }
        public static DataTable MIVAROMobileDataComputationByDrugDefinitionID(string InventoryId, string Year, string DrugDefinitionID)
        {
            return Utils.GetTable("MIVAROMobileDataComputationByDrugDefinitionID?InventoryID=" + InventoryId + "&Year=" + Year + "&DrugDefinitionID=" + DrugDefinitionID, "");
        }
        public static DataTable DataComputationSearch(string InventoryId, string Year, string SearchText)
        {
            // Only the free search text is URL-encoded, so spaces or & in it reach the server as
            // one value. The inventory ID and the year are appended as they are.
            return Utils.GetTable("MIVAROMobileDataComputationSearch?InventoryID=" + InventoryId + "&Year=" + Year + "&SearchText=" + System.Net.WebUtility.UrlEncode(SearchText), "");
        }
        public static DataTable DataComputationSave(string InventoryID, string Year, string DrugDefinitionID, double FirstComputationQuantity, double SecondComputationQuantity, double FinalComputationQuantity)
        {
            // The three doubles go through ToString() with the device's current culture, so 12.5
            // is sent as "12.5" or as "12,5" depending on the culture. The reply is read back as a
            // table like any list call.
            return Utils.GetTable("MIVAROMobileDataComputationSave?InventoryId=" + InventoryID + "&Year=" + Year + "&DrugDefinitionID=" + DrugDefinitionID + "&FirstComputationQuantity=" + FirstComputationQuantity.ToString() + "&SecondComputationQuantity=" + SecondComputationQuantity.ToString() + "&FinalComputationQuantity=" + FinalComputationQuantity.ToString(), "");
        }
        public static DataTable ListfullPart(string FoodType)
        {
            return Utils.GetTable("MIVAROMobilePartList?FoodType=" + FoodType, "");
        }
        public static DataTable BeneficiarySalaryList(string FromDate, string ToDate, string BeneficiaryCode, string PatientType, string InsuranceType)
        {
            // The dates and codes are appended as the caller holds them. Whatever date form the
            // caller uses is the form the server receives.
            return Utils.GetTable("MIVAROMobileBeneficiarySalaryList?FromDate=" + FromDate + "&ToDate=" + ToDate + "&BeneficiaryCode=" + BeneficiaryCode + "&PatientType=" + PatientType + "&InsuranceType=" + InsuranceType, "");
        }
        public static DataTable BedriddenCurrent(string PartCode, string FoodType)
        {
            // Both parameters are joined with & here, and GetTable adds only the leading "?".
            return Utils.GetTable("MIVAROMobileBedriddenCurrentByPartCode", "PartCode=" + PartCode + "&FoodType=" + FoodType);
        }
        public static DataTable BeneficiaryBedriddenCurrent(string BeneficiaryCode)
        {
            return Utils.GetTable("MIVAROMobileBedriddenCurrentByBeneficiaryCode", "BeneficiaryCode=" + BeneficiaryCode);
        }
        public static DataTable PatientEHRLab(string ReferralCode)
        {
            return Utils.GetTable("MIVAROMobileBedriddenPatientEHRLabByReferralCode", "ReferralCode=" + ReferralCode);
        }
        public static DataTable FoodValidate(string foodtype, string ReferralCode)
        {
            return Utils.GetTable("MIVAROMobileValidateFood", "FoodType=" + foodtype + "&ReferralCode=" + ReferralCode);
        }
        public static DataTable FoodList(long FoodType, int ISSpecial, int ISStarter, int ISComrade, string ReferralCode)
        {
            // The long and int arguments become decimal digits. ISSpecial, ISStarter and ISComrade
            // therefore travel as numbers, not as true/false text.
            return Utils.GetTable("MIVAROMobileFoodList", "FoodType=" + FoodType.ToString() + "&ISSpecial=" + ISSpecial.ToString() + "&ISStarter=" + ISStarter.ToString() + "&ISComrade=" + ISComrade.ToString() + "&ReferralCode=" + ReferralCode);
        }
        public static DataTable FoodSave(string ReferralCode, string PatientFoodCode, string PatientSpecialFoodCode, string ComradeFoodCode, string ComradeSpecialFoodCode, string StarterCode, string FoodType)
        {
            // The StarterCode argument is sent under the query name StarterFoodCode, so the
            // server-side name differs from the C# parameter name.
            return Utils.GetTable("MIVAROMobileFoodSave", "ReferralCode=" + ReferralCode + "&PatientFoodCode=" + PatientFoodCode + "&PatientSpecialFoodCode=" + PatientSpecialFoodCode + "&ComradeFoodCode=" + ComradeFoodCode + "&ComradeSpecialFoodCode=" + ComradeSpecialFoodCode + "&StarterFoodCode=" + StarterCode + "&FoodType=" + FoodType);
        }
    }
}
