/*
 * Drives the dashboard the way a user would: it logs in, taps the dashboard button, and then
 * checks three things. These are the grouped report list, a tabular report with its drill-down
 * child, and the chart reports. Each test starts a new app through Phone, and every helper here
 * reads the dashboard list named lstView, whose items are VMReportGroup collections of reports.
 * The chart test works out the date range the app should request from today's Persian date. It
 * then compares the chart's points with what the server returns for that same request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Syncfusion.SfChart.XForms;
using talviLor;
using Xamarin.Forms;
using Xunit;

namespace talviLor.Tests
{
    public class DashboardTests : Phone
    {
        /// <summary>
        /// The IsType assertion fails the test if any page other than the dashboard is shown after
        /// the tap.
        /// </summary>
        MainDashboard OpenDashboard()
        {
            Tap(Login("rezaei", "1234"), "BTDashboard");
            return Assert.IsType<MainDashboard>(Shown);
        }

        /// <summary>
        /// Each list item is a group that enumerates its own reports, so callers flatten the groups
        /// with SelectMany to reach every report.
        /// </summary>
        static IEnumerable<VMReportGroup> Groups(Page dashboard) => dashboard.FindByName<ListView>("lstView").ItemsSource.Cast<VMReportGroup>();

        static void Open(Page dashboard, string report)
        {
            // Setting SelectedItem is how a row tap is simulated; First throws when no report has
            // that name, so a misspelt name fails the test rather than selecting nothing.
            dashboard.FindByName<ListView>("lstView").SelectedItem = Groups(dashboard).SelectMany(g => g).First(r => r.ReportName == report);
        }

        [Fact]
        public void DashboardGroupsTheUsersReportsWithoutChildReports()
        {
            MainDashboard dashboard = OpenDashboard();

            // Group order and report order are both asserted, and the child report that the
            // tabular report opens must not appear in either group.
            Assert.Equal(new[] { "مالی", "بالینی" }, Groups(dashboard).Select(g => g.GroupName));
            Assert.Equal(new[] { "درآمد بخش ها", "درآمد روزانه" }, Groups(dashboard).First().Select(r => r.ReportName));
            Assert.Equal(new[] { "پذیرش ماه گذشته", "خدمات امروز", "همه پذیرش ها" }, Groups(dashboard).Last().Select(r => r.ReportName));
        }

        [Fact]
        public void TabularReportShowsCaptionsCurrencyAndTotalAndOpensItsChild()
        {
            MainDashboard dashboard = OpenDashboard();
            Open(dashboard, "درآمد بخش ها");
            ReportPage report = Assert.IsType<ReportPage>(Shown);

            Assert.Equal("درآمد بخش ها", report.FindByName<Label>("LBCaption").Text);
            Assert.Equal(70, report.FindByName<ListView>("lstView").RowHeight);
            // Each string is the labels of one row's cell joined by spaces: row 0 holds the
            // captions, rows 1 to 3 the departments, and row 4 the total. Empty labels leave runs
            // of spaces, such as the blank code and count on the total row. The total is
            // 12,500,000 + 84,500,000 + 9,800,000 = 106,800,000, grouped as in the invariant
            // culture.
            Assert.Equal(new[]
            {
                "بخش کد بخش تعداد درآمد     ",
                "داخلی 10 1 12,500,000     ",
                "جراحی 20 2 84,500,000     ",
                "اطفال 30 1 9,800,000     ",
                "مجموع   106,800,000     ",
            }, Enumerable.Range(0, 5).Select(row => string.Join(" ", Cell(report, row))));

            // Picking the caption row must leave the same page shown; only data rows drill down.
            Pick<VMReportTemplate>(report, r => r.Field01 == "بخش");
            Assert.Same(report, Shown);
            Pick<VMReportTemplate>(report, r => r.Field01 == "جراحی");
            ReportPage child = Assert.IsType<ReportPage>(Shown);
            Assert.Equal("پذیرش های بخش", child.Title);
            Assert.False(child.FindByName<Image>("IMGBack").IsVisible);
            Assert.Equal(new[] { "تاریخ", "بیمار", "مبلغ" }, Cell(child, 0).Take(3));
            // Skip(1) drops the caption row; the two admissions, 36,500,000 + 48,000,000, add up
            // to the 84,500,000 shown on the parent's surgery row.
            Assert.Equal(new[] { "حسین مرادی 36,500,000", "زهرا نوری 48,000,000" }, Rows<VMReportTemplate>(child).Skip(1).Select(r => r.Field02 + " " + r.Field03));

            // After going back, picking the same row must build a new child page with the same
            // title, not reshow the old one.
            child.Navigation.PopAsync();
            Pick<VMReportTemplate>(report, r => r.Field01 == "جراحی");
            Assert.Equal("پذیرش های بخش", Shown.Title);
            Assert.NotSame(child, Shown);
        }

        [Theory]
        [InlineData("درآمد روزانه", typeof(LineSeries), "year")]
        [InlineData("پذیرش ماه گذشته", typeof(ColumnSeries), "last month")]
        [InlineData("خدمات امروز", typeof(PieSeries), "today")]
        [InlineData("همه پذیرش ها", typeof(ColumnSeries), "none")]
        public void ChartShowsTheReportsRowsAndRange(string name, Type series, string range)
        {
            MainDashboard dashboard = OpenDashboard();
            Open(dashboard, name);
            SfChart chart = Assert.IsType<ChartPage>(Shown).FindByName<SfChart>("Chart1");

            string from = "-", to = "-";
            // For a Today of 1405/01/15 the month is 01, so the previous month is 1404/12; for
            // 1405/08/20 it is "1405/" plus 07, giving 1405/07.
            string previous = Today.Substring(5, 2) == "01" ? (int.Parse(Today.Substring(0, 4)) - 1) + "/12" : Today.Substring(0, 5) + (int.Parse(Today.Substring(5, 2)) - 1).ToString("00");
            if (range == "year") { from = Today.Substring(0, 4) + "/01/01"; to = Today; }
            // The expected last-month range always ends on day 31, whatever that month's length.
            if (range == "last month") { from = previous + "/01"; to = previous + "/31"; }
            if (range == "today") { from = to = Today; }
            // A report without a range shows only its name; the others append the from and to
            // dates.
            Assert.Equal(range == "none" ? name : name + " از تاريخ " + from + " تا تاريخ " + to, chart.Title.Text);

            ChartSeries shown = Assert.Single(chart.Series);
            Assert.IsType(series, shown);
            // The expected rows come straight from the server for the same report ID and dates,
            // with "-" sent for both dates when no range applies.
            DataTable expected = Utils.GetTable("MIVAROMobileRunReport", "ReportID=" + Groups(dashboard).SelectMany(g => g).First(r => r.ReportName == name).ID + "&FromDate=" + from + "&ToDate=" + to);
            Assert.NotEmpty(expected.Rows);
            // Only the first twelve server rows are charted, each row's first column becoming X
            // and its second Y.
            Assert.Equal(expected.Rows.Cast<DataRow>().Take(12).Select(r => r[0] + "=" + r[1]), shown.ItemsSource.Cast<ChartPage.ChartData>().Select(d => d.X + "=" + d.Y));
            if (shown is ColumnSeries column && name == "پذیرش ماه گذشته")
            {
                Assert.Equal(Color.FromHex("#2467EE"), column.Color);
            }
        }
    }
}
