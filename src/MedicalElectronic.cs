/*
 * Fetches the current bedridden list for one beneficiary code through Utils.GetTable and returns
 * it as a DataTable.
 */
using System.Data;
namespace talviLor
{
    public class MedicalElectronic
    {
        public static DataTable ListFull(string BeneficiaryCode)
        {
            return Utils.GetTable("MIVAROMobileBedriddenCurrent", "BeneficiaryCode=" + BeneficiaryCode);
        }
    }
}
