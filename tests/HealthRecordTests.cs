/*
 * Logs in as a doctor, opens the BTEHR list of current in-patients, and checks which patients are
 * listed and what their cells show. It then opens one patient's lab results and checks that going
 * back and reopening builds a new lab page.
 */
using System.Linq;
using talviLor;
using Xamarin.Forms;
using Xunit;

namespace talviLor.Tests
{
    public class HealthRecordTests : Phone
    {
        [Fact]
        public void DoctorsInPatientOpensItsLabResults()
        {
            Tap(Login("rezaei", "1234"), "BTEHR");
            BeneficiaryBedriddenCurrent patients = Assert.IsType<BeneficiaryBedriddenCurrent>(Shown);
            Assert.Equal("دکتر علی رضایی", patients.FindByName<Label>("LBCaption").Text);
            // Only three referral codes are listed, so patients of other doctors, such as 14050902
            // seen on the meal ward list, are left out.
            Assert.Equal(new[] { "14050901", "14050903", "14050905" }, Rows<VMBedriddenCurrent>(patients).Select(p => p.ReferralCode));
            Assert.Equal(new[] { "تخت 5", "زهرا", "نوری", "پس از عمل آپاندیس", "دکتر علی رضایی" }, Cell(patients, 1));
            // A patient with two diagnoses shows both in the fourth label, joined by a comma and a
            // space.
            Assert.Equal("عفونت ریه, تب بالا", Cell(patients, 2)[3]);

            Pick<VMBedriddenCurrent>(patients, p => p.ReferralCode == "14050901");
            PatientEHRLab lab = Assert.IsType<PatientEHRLab>(Shown);
            Assert.Equal("دیابت نوع دو", lab.FindByName<Label>("LBPatientDescription").Text);
            Assert.Equal(new[] { "قند خون ناشتا", "HbA1c", "کراتینین" }, Rows<VMPatientEHRLab>(lab).Select(r => r.ServiceName));
            // Each lab cell holds the normal range, the result, the service name and today's date,
            // in that order.
            Assert.Equal(new[] { "0.6-1.3", "1.1", "کراتینین", Today }, Cell(lab, 2));

            lab.Navigation.PopAsync();
            Pick<VMBedriddenCurrent>(patients, p => p.ReferralCode == "14050901");
            Assert.NotSame(lab, Assert.IsType<PatientEHRLab>(Shown));
        }
    }
}
