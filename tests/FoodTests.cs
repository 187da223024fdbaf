/*
 * Walks the meal-order flow: a meal is chosen on an action sheet, then a ward and a patient.
 * Dishes are then picked for each menu slot through a modal picker page, and the menu is saved.
 * After saving, the stored order is read straight from the server's SQLite database. The test then
 * checks that a second order for the same patient and day is refused, and that reopening the ward
 * builds a new page. The action-sheet answer has to be queued in Forms.ActionSheetChoices before
 * the tap that shows the sheet.
 */
using System.Linq;
using Microsoft.Data.Sqlite;
using talviLor;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Stand;
using Xunit;

namespace talviLor.Tests
{
    public class FoodTests : Phone
    {
        FoodGetMenuAddToList OpenPicker(FoodGetMenu menu, string button)
        {
            Tap(menu, button);
            return Assert.IsType<FoodGetMenuAddToList>(Shown);
        }

        static void Add(FoodGetMenuAddToList picker, string dish)
        {
            // Selecting a dish in lstViewAll only marks it; BTAddToList moves it into the picker's
            // chosen dishes.
            Pick<VMFood>(picker, f => f.FoodName == dish, "lstViewAll");
            Tap(picker, "BTAddToList");
        }

        FoodBedriddenCurrent OpenWard(MainPage main)
        {
            // The answer is queued first so that the action sheet shown by the BTFood tap takes it
            // as the chosen meal.
            Forms.ActionSheetChoices.Enqueue("ناهار");
            Tap(main, "BTFood");
            Pick<VMPart>(Assert.IsType<FoodPart>(Shown), p => p.PartName == "داخلی");
            return Assert.IsType<FoodBedriddenCurrent>(Shown);
        }

        [Fact]
        public void LunchOrderIsSavedOnceADay()
        {
            MainPage main = Login("rezaei", "1234");
            FoodBedriddenCurrent patients = OpenWard(main);
            Assert.Equal("انتخاب بيمار", patients.FindByName<Label>("LBCaption").Text);
            Assert.Equal(new[] { "14050901", "14050902" }, Rows<VMBedriddenCurrent>(patients).Select(p => p.ReferralCode));
            // The first patient's cell labels in order: bed, first name, last name, diagnosis and
            // doctor.
            Assert.Equal(new[] { "تخت 1", "رضا", "کامرانی", "دیابت نوع دو", "دکتر علی رضایی" }, Cell(patients, 0));
            Pick<VMBedriddenCurrent>(patients, p => p.ReferralCode == "14050901");
            FoodGetMenu menu = Assert.IsType<FoodGetMenu>(Shown);
            Assert.Equal("وعده ناهار", menu.FindByName<Label>("LBCaption").Text);
            Assert.Equal("14050901", menu.FindByName<Label>("LBPatientInfo").Text);

            FoodGetMenuAddToList picker = OpenPicker(menu, "BTPatientFoodCode");
            Assert.Equal(new[] { "چلو مرغ", "چلو کباب", "سوپ جو" }, Rows<VMFood>(picker, "lstViewAll").Select(f => f.FoodName));
            // Typing alone filters the dish list, with no search button, leaving only the dishes
            // whose names contain the text.
            Type(picker, "TBSearch", "چلو");
            Assert.Equal(new[] { "چلو مرغ", "چلو کباب" }, Rows<VMFood>(picker, "lstViewAll").Select(f => f.FoodName));
            Add(picker, "چلو کباب");
            Add(picker, "چلو مرغ");
            // The patient slot accepts a single dish, so the second add raises this alert and only
            // the first dish is kept, as the button text below shows.
            Assert.Equal("فقط قادر به انتخاب يك آيتم مي باشيد", LastAlert);
            Tap(picker, "BTSave");
            Assert.Same(menu, Shown);
            Assert.Equal("چلو کباب ", menu.FindByName<Button>("BTPatientFoodCode").Text);

            picker = OpenPicker(menu, "BTCompanionCode");
            // The companion slot accepts several dishes, shown in the order added, each followed
            // by a space.
            Add(picker, "چلو خورش قیمه");
            Add(picker, "زرشک پلو");
            Tap(picker, "BTSave");
            Assert.Equal("چلو خورش قیمه زرشک پلو ", menu.FindByName<Button>("BTCompanionCode").Text);

            picker = OpenPicker(menu, "BTCompanionCode");
            Add(picker, "عدس پلو");
            // Closing a picker without BTSave discards its additions, so the companion button
            // keeps its saved dishes and the starter button keeps its default text.
            picker.Navigation.PopModalAsync();
            picker = OpenPicker(menu, "BTStarter");
            Add(picker, "سالاد");
            picker.Navigation.PopModalAsync();
            Assert.Equal("چلو خورش قیمه زرشک پلو ", menu.FindByName<Button>("BTCompanionCode").Text);
            Assert.Equal("انتخاب غذا", menu.FindByName<Button>("BTStarter").Text);

            Tap(menu, "BTSave");
            Assert.Equal("ثبت منو با موفقیت انجام شد", LastAlert);
            Assert.Same(patients, Shown);
            // The query runs under a lock on the server's database object, so it does not overlap
            // other code that takes the same lock.
            lock (ServerFixture.Api.Database)
            {
                SqliteCommand command = ServerFixture.Api.Database.CreateCommand();
                command.CommandText = @"SELECT PatientFoodCode || ' ' || PatientSpecialFoodCode || ' ' || ComradeFoodCode || ' ' || ComradeSpecialFoodCode || ' ' || StarterFoodCode
                    FROM FoodOrder WHERE ReferralCode = @ReferralCode AND FoodType = @FoodType";
                command.Parameters.AddWithValue("@ReferralCode", "14050901");
                command.Parameters.AddWithValue("@FoodType", 2);
                // The stored slots are joined with spaces: one patient dish, the two companion
                // dishes as a comma list, and -1 for each slot left unchosen.
                Assert.Equal("12 -1 16,17 -1 -1", command.ExecuteScalar());
            }

            main.Navigation.PopToRootAsync();
            patients = OpenWard(main);
            Pick<VMBedriddenCurrent>(patients, p => p.ReferralCode == "14050901");
            // Each of the two picks raises the once-a-day alert and leaves the list shown, so
            // exactly two such alerts are counted.
            Pick<VMBedriddenCurrent>(patients, p => p.ReferralCode == "14050901");
            Assert.Equal(2, Forms.Alerts.Count(alert => alert == "منوی این وعده برای بیمار امروز ثبت شده است"));
            Assert.Same(patients, Shown);

            // Going back and picking the ward again must build a new patient list page.
            patients.Navigation.PopAsync();
            Pick<VMPart>(Assert.IsType<FoodPart>(Shown), p => p.PartName == "داخلی");
            Assert.NotSame(patients, Assert.IsType<FoodBedriddenCurrent>(Shown));
        }
    }
}
