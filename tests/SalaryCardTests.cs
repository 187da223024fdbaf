/*
 * Opens the salary card list, picks a month, and checks that the app hands the platform a PDF link
 * for that month. The test downloads that PDF and checks its content. Picking the same month again
 * must open the same link a second time.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using talviLor;
using Xamarin.Forms.Platform.Stand;
using Xunit;

namespace talviLor.Tests
{
    public class SalaryCardTests : Phone
    {
        [Fact]
        public async Task MonthOpensThatMonthsSalaryCard()
        {
            MainPage main = Login("rezaei", "1234");
            Tap(main, "BTSalaryCard");
            SalaryCardList months = Assert.IsType<SalaryCardList>(Shown);
            Assert.Equal(new[] { "1405/08", "1405/07" }, Rows<SalaryCardDates>(months).Select(m => m.CalculatedDate));

            Pick<SalaryCardDates>(months, m => m.CalculatedDate == "1405/08");
            Uri card = Assert.Single(Forms.OpenedUris);
            // The month 1405/08 appears without its slash in the file name.
            Assert.Equal("http://www.central-hospital.example/MIVAROWebAPI/temp/SalaryCard1405081.pdf", card.ToString());
            // The request goes through the default proxy set by ServerFixture, so the link's host
            // is answered by the local server.
            string pdf = await new HttpClient().GetStringAsync(card);
            Assert.StartsWith("%PDF", pdf);
            Assert.Contains("Net pay 472000000", pdf);

            Pick<SalaryCardDates>(months, m => m.CalculatedDate == "1405/08");
            // Both picks are recorded, so the second one opens the link again rather than being
            // ignored.
            Assert.Equal(new[] { card, card }, Forms.OpenedUris);
        }
    }
}
