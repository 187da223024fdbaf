/*
 * Plain view-model classes with public settable properties and no logic, used as item shapes for
 * lists and bindings. None of them raises change notifications, so a bound view shows the values
 * present when it reads them. VMReportGroup is an observable list of VMReport with a group name.
 * VMReportTemplate carries a report row as nine generic text columns plus ChildValue.
 */
using Xamarin.Forms;
namespace talviLor
{
    public class VMReportTemplate
    {
        /// <summary>
        /// The nine Field slots hold text only. This class does not fix which report column lands
        /// in which slot.
        /// </summary>
        public string Field01 { get; set; }
        public string Field02 { get; set; }
        public string Field03 { get; set; }
        public string Field04 { get; set; }
        public string Field05 { get; set; }
        public string Field06 { get; set; }
        public string Field07 { get; set; }
        public string Field08 { get; set; }
        public string Field09 { get; set; }
        public string ChildValue { get; set; }
    }
    public class VMReport
    {
        public string ID { get; set; }
        public string ReportName { get; set; }
    }
    public class VMCustomer
    {
        public string ID { get; set; }
        public string CustomerName { get; set; }
    }
    public class VMPart
    {
        public string PartCode { get; set; }
        public string PartName { get; set; }
    }
    public class VMInventory
    {
        /// <summary>
        /// InventoryID and Year pair up with the InventoryId and Year arguments that the Data
        /// computation calls take.
        /// </summary>
        public string InventoryID { get; set; }
        public string InventoryName { get; set; }
        public string Year { get; set; }
    }
    public class VMDrugDefinition
    {
        public string DrugDefinitionID { get; set; }
        public string DrugEnglishName { get; set; }
        /// <summary>
        /// These are doubles, matching the double arguments that Data.DataComputationSave sends.
        /// </summary>
        public double FirstComputationQuantity { get; set; }
        public double SecondComputationQuantity { get; set; }
        public double FinalComputationQuantity { get; set; }
    }
    public class VMFood
    {
        public string FoodName { get; set; }
        public string FoodCode { get; set; }
        /// <summary>
        /// ISChecked is a plain auto-property, so a bound check box does not see later assignments
        /// made from code.
        /// </summary>
        public bool ISChecked { get; set; }
    }
    public class VMBedriddenCurrent
    {
        /// <summary>
        /// ReferralCode is the key that the Data food, validation and lab calls take.
        /// </summary>
        public string ReferralCode { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string BedName { get; set; }
        public string PatientDescription { get; set; }
        public string BeneficiaryName { get; set; }
    }
    public class VMPatientEHRLab
    {
        public string ReceptionDate { get; set; }
        public string ServiceName { get; set; }
        public string Answer { get; set; }
        public string NormalRange { get; set; }
        public string PatientDescription { get; set; }
    }
    public class VMBeneficiarySalaryList
    {
        public string CompleteName { get; set; }
        public string InquiryCode { get; set; }
        public string ReleaseDate { get; set; }
        public string InsuranceName { get; set; }
        /// <summary>
        /// The three rates are long, so only whole amounts fit; Utils.ToCurrency can format them as
        /// grouped text.
        /// </summary>
        public long TotalRate { get; set; }
        public long TaxRate { get; set; }
        public long FinalBeneficiaryRate { get; set; }
        public string ServiceName { get; set; }
    }
    /// <summary>
    /// Inheriting ObservableCollection means adding or removing reports raises collection-changed
    /// events. GroupName itself raises none.
    /// </summary>
    public class VMReportGroup : System.Collections.ObjectModel.ObservableCollection<VMReport>
    {
        public string GroupName { get; set; }
    }
}
