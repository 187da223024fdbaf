/*
 * Opens the doctor salary parameter page from the main menu and checks its default dates and
 * picker choices. It then checks the statement produced after switching the patient type. Finally
 * it checks that a from date of the wrong length keeps the user on the parameter page with an
 * alert.
 */
using System.Linq;
using talviLor;
using Xamarin.Forms;
using Xunit;

namespace talviLor.Tests
{
    public class DoctorSalaryTests : Phone
    {
        BeneficiarySalaryParameter OpenParameters()
        {
            Tap(Login("rezaei", "1234"), "BTBeneficiarySalary");
            return Assert.IsType<BeneficiarySalaryParameter>(Shown);
        }

        [Fact]
        public void StatementShowsTheDoctorsMatchingServicesAndTotal()
        {
            BeneficiarySalaryParameter parameters = OpenParameters();
            // Substring(0, 8) keeps "yyyy/MM/", so the default from date is the first of the
            // current Persian month, e.g. 1405/09/ plus 01.
            Assert.Equal(Today.Substring(0, 8) + "01", parameters.FindByName<Entry>("TBFromDate").Text);
            Assert.Equal(Today, parameters.FindByName<Entry>("TBToDate").Text);
            Assert.Equal(2, parameters.FindByName<Picker>("PCPatientType").SelectedIndex);
            Assert.Equal(2, parameters.FindByName<Picker>("PCInsuranceType").SelectedIndex);

            parameters.FindByName<Picker>("PCPatientType").SelectedIndex = 0;
            Tap(parameters, "BTShowReport");
            BeneficiarySalaryList statement = Assert.IsType<BeneficiarySalaryList>(Shown);
            // Totals: 4,500,000 + 18,000,000 = 22,500,000, and the deductions 450,000 + 1,800,000
            // = 2,250,000, leaving 20,250,000. The total row carries the row count 2 in the
            // insurance column and an empty service.
            Assert.Equal(new[]
            {
                "رضا کامرانی 7001 تامین اجتماعی ویزیت بستری 4500000 450000 4050000",
                "زهرا نوری 7002 آزاد عمل آپاندیس 18000000 1800000 16200000",
                "مجموع ---- 2  22500000 2250000 20250000",
            }, Rows<VMBeneficiarySalaryList>(statement).Select(r => string.Join(" ", r.CompleteName, r.InquiryCode, r.InsuranceName, r.ServiceName, r.TotalRate, r.TaxRate, r.FinalBeneficiaryRate)));
        }

        [Fact]
        public void DateOfWrongLengthOpensNothing()
        {
            BeneficiarySalaryParameter parameters = OpenParameters();
            // "1405/9/1" has eight characters instead of ten, so it fails the format check before
            // any request.
            Type(parameters, "TBFromDate", "1405/9/1");
            Tap(parameters, "BTShowReport");

            Assert.Equal("تاريخ را به فرمت ##/##/#### وارد نمائيد", LastAlert);
            Assert.Same(parameters, Shown);
        }
    }
}
