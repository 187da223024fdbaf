/*
 * Tests the inventory count page: opening a store, searching items, and selecting one so that its
 * previous counts appear as entry hints. It also covers saving new counts, and refusing a save
 * with no selected item or with a non-numeric count. A search needs both text in TBSearch and a
 * BTSearch tap, and its results fill lstViewAll.
 */
using System.Linq;
using talviLor;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Stand;
using Xunit;

namespace talviLor.Tests
{
    public class StockTakingTests : Phone
    {
        DataComputationSave OpenInventory()
        {
            Tap(Login("rezaei", "1234"), "BTInventoryQuantity");
            Pick<VMInventory>(Assert.IsType<DataComputationList>(Shown), i => i.InventoryName == "انبار دارویی");
            return Assert.IsType<DataComputationSave>(Shown);
        }

        static VMDrugDefinition[] Search(Page page, string text)
        {
            Type(page, "TBSearch", text);
            Tap(page, "BTSearch");
            return Rows<VMDrugDefinition>(page, "lstViewAll");
        }

        /// <summary>
        /// The entries are always in first, second, final order, which Hints and the count
        /// assertions rely on.
        /// </summary>
        static Entry[] Counts(Page page) => new[] { "TBFirstComputationQuantity", "TBSecondComputationQuantity", "TBFinalComputationQuantity" }.Select(e => page.FindByName<Entry>(e)).ToArray();

        static string[] Hints(Page page) => Counts(page).Select(e => e.Placeholder).ToArray();

        [Fact]
        public void PickedItemShowsItsCountsAndSavesNewOnes()
        {
            DataComputationSave page = OpenInventory();
            // "am" matches anywhere in the name and regardless of case, catching both
            // Acetaminophen and Amlodipine but not Metformin.
            Assert.Equal(new[] { "Acetaminophen 325mg", "Amlodipine 5mg", "Amoxicillin 500mg" }, Search(page, "am").Select(d => d.DrugEnglishName));

            // Picking a row only selects it; BTSelect loads the item into the count entries.
            Pick<VMDrugDefinition>(page, d => d.DrugEnglishName == "Acetaminophen 325mg", "lstViewAll");
            Tap(page, "BTSelect");
            // Only the first count is typed, and the other two are saved as 0.
            Type(page, "TBFirstComputationQuantity", "300");
            Tap(page, "BTSave");
            Assert.Equal("عمليات ثبت با موفقيت انجام شد", LastAlert);
            VMDrugDefinition counted = Search(page, "Acet").Single();
            Assert.Equal(new double[] { 300, 0, 0 }, new[] { counted.FirstComputationQuantity, counted.SecondComputationQuantity, counted.FinalComputationQuantity });

            Search(page, "Amlo");
            Pick<VMDrugDefinition>(page, d => d.DrugEnglishName == "Amlodipine 5mg", "lstViewAll");
            Tap(page, "BTSelect");
            // An item with stored counts shows each one as a previous-value hint, here 40 for all
            // three.
            Assert.Equal(new[] { "مقدار قبلي : 40", "مقدار قبلي : 40", "مقدار قبلي : 40" }, Hints(page));

            Type(page, "TBFirstComputationQuantity", "41");
            Type(page, "TBSecondComputationQuantity", "42.5");
            Type(page, "TBFinalComputationQuantity", "43");
            Tap(page, "BTSave");
            Assert.Equal("عمليات ثبت با موفقيت انجام شد", LastAlert);
            // The hints take the new values right after saving, without reselecting, with 42.5
            // written as in the invariant culture.
            Assert.Equal(new[] { "مقدار قبلي : 41", "مقدار قبلي : 42.5", "مقدار قبلي : 43" }, Hints(page));
            VMDrugDefinition saved = Search(page, "Amlo").Single();
            Assert.Equal(new[] { 41, 42.5, 43 }, new[] { saved.FirstComputationQuantity, saved.SecondComputationQuantity, saved.FinalComputationQuantity });

            // The 5 typed before selecting another item is cleared: an item with no stored counts
            // shows the default hints and empty entries.
            Type(page, "TBFirstComputationQuantity", "5");
            Search(page, "Metformin");
            Pick<VMDrugDefinition>(page, d => d.DrugEnglishName == "Metformin 500mg", "lstViewAll");
            Tap(page, "BTSelect");
            Assert.Equal(new[] { "شمارش اول", "شمارش دوم", "شمارش نهايي" }, Hints(page));
            Assert.All(Counts(page), e => Assert.Empty(e.Text));

            // Going back and reopening the store must build a new page.
            page.Navigation.PopAsync();
            Pick<VMInventory>(Assert.IsType<DataComputationList>(Shown), i => i.InventoryName == "انبار دارویی");
            Assert.NotSame(page, Assert.IsType<DataComputationSave>(Shown));
        }

        [Fact]
        public void SaveWithoutItemOrWithTextCountSavesNothing()
        {
            DataComputationSave page = OpenInventory();
            Tap(page, "BTSave");
            Assert.Equal("كالايي جهت ثبت انتخاب نكرده ايد", LastAlert);

            Search(page, "Metformin");
            Pick<VMDrugDefinition>(page, d => d.DrugEnglishName == "Metformin 500mg", "lstViewAll");
            Tap(page, "BTSelect");
            Type(page, "TBFirstComputationQuantity", "12");
            // A single non-numeric count blocks the whole save: the alert quotes the text, and the
            // first count stays 0 even though 12 was valid.
            Type(page, "TBSecondComputationQuantity", "دوازده");
            Type(page, "TBFinalComputationQuantity", "12");
            Tap(page, "BTSave");
            Assert.Contains("دوازده", LastAlert);
            Assert.Equal(0, Search(page, "Metformin").Single().FirstComputationQuantity);

            Forms.Alerts.Clear();
            // A search with every request refused raises exactly one alert and leaves the page
            // shown.
            Offline(() => Search(page, "Metformin"));
            Assert.Single(Forms.Alerts);
            Assert.Same(page, Shown);
        }
    }
}
