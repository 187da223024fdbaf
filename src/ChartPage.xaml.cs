/*
 * Shows one report as a chart. It fetches the report's rows for its date range through
 * Utils.GetTable and copies at most the first twelve rows into ChartData points. It then adds one
 * Syncfusion series chosen by the report type, styles that series' data labels and the title and
 * axis, and binds the points to Chart1.Series[0] as the last step.
 */
using System;
using System.Linq;
using Syncfusion.SfChart.XForms;
using System.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace talviLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChartPage : ContentPage
    {
        int ReportID;
        public ChartPage (int reportid)
		{
			InitializeComponent ();
            ReportID = reportid;
            this.Title = Reports.ReportName(ReportID);

            string[] range = Reports.DateRange(ReportID);
            string fromdate = range[0];
            string todate = range[1];
            // The query string is built by concatenation, with the dates passed exactly as
            // Reports.DateRange returns them.
            DataTable dt = Utils.GetTable("MIVAROMobileRunReport", "ReportID=" + ReportID.ToString() + "&FromDate=" + fromdate + "&ToDate=" + todate);
            // Caps the point count at twelve: 20 rows give 12 points, 5 rows give 5.
            int rowcount = 12;
            if (dt.Rows.Count < 12)
            {
                rowcount = dt.Rows.Count;
            }
            ChartData[] p = new ChartData[rowcount];
            int i = 0;
            foreach (DataRowView dr in dt.DefaultView)
            {
                // Keeps the index inside the array of at most twelve slots; any rows past the
                // twelfth are skipped.
                if (i <= 11)
                {
                    p[i] = new ChartData();
                    p[i].X = dr[0].ToString();
                    // Column 1 is parsed as Int64 and stored in the double Y, so a non-integer or
                    // empty cell throws a FormatException.
                    p[i].Y = Int64.Parse(dr[1].ToString());
                    i++;
                }
            }

            // Report types 2, 3 and 4 select a column, pie or line series respectively.
            if (Reports.ReportType(ReportID) == 2)
            {
                // Bar Chart
                Syncfusion.SfChart.XForms.ColumnSeries columnSeries;
                columnSeries = new Syncfusion.SfChart.XForms.ColumnSeries();
                columnSeries.XBindingPath = "X";
                columnSeries.YBindingPath = "Y";
                // An empty color string keeps the series' default color.
                if (Reports.ChartColor(ReportID) != "")
                {
                    columnSeries.Color = Color.FromHex(Reports.ChartColor(ReportID));
                }
                Chart1.Series.Add(columnSeries);
            }

            if (Reports.ReportType(ReportID) == 3)
            {
                // Pie Chart
                Syncfusion.SfChart.XForms.PieSeries pieSeries;
                pieSeries= new Syncfusion.SfChart.XForms.PieSeries();
                pieSeries.XBindingPath = "X";
                pieSeries.YBindingPath = "Y";
                pieSeries.IsVisibleOnLegend = true;
                pieSeries.EnableSmartLabels = true;

                Chart1.Series.Add(pieSeries);
            }

            if (Reports.ReportType(ReportID) == 4)
            {
                Syncfusion.SfChart.XForms.LineSeries lineSeries;
                lineSeries = new Syncfusion.SfChart.XForms.LineSeries();
                lineSeries.XBindingPath = "X";
                lineSeries.YBindingPath = "Y";
                lineSeries.IsVisibleOnLegend = true;
                Chart1.Series.Add(lineSeries);

            }

            // Label styling goes on the series at index 0, the same series that receives the
            // points at the end.
            Chart1.Series[0].DataMarker = new ChartDataMarker();
            Chart1.Series[0].DataMarker.ShowLabel = true;
            Chart1.Series[0].DataMarker.LabelStyle.TextColor = Color.Black;
            Chart1.Series[0].DataMarker.LabelStyle.BorderColor = Color.Transparent;
            Chart1.Series[0].DataMarker.LabelStyle.BorderThickness = 2;
            Chart1.Series[0].DataMarker.LabelStyle.BackgroundColor = Color.Transparent;
            Chart1.Series[0].DataMarker.LabelStyle.Angle = 0;
            Chart1.Series[0].DataMarker.LabelStyle.Font = Font.SystemFontOfSize(16, FontAttributes.Italic);


            Chart1.Title.Text = Reports.ReportName(ReportID);
            // The dates are added to the title only when neither one is "-".
            if (fromdate != "-" && todate != "-")
            {
                Chart1.Title.Text += " از تاريخ " + fromdate + " تا تاريخ " + todate;
            }
            Chart1.PrimaryAxis.LabelRotationAngle = 90;
            Chart1.PrimaryAxis.LabelsIntersectAction = AxisLabelsIntersectAction.Wrap;


            // The points are bound only after the series and its styling are set up.
            Chart1.Series[0].ItemsSource = p;
        }

        /// <summary>
        /// The property names X and Y must match the XBindingPath and YBindingPath strings set on
        /// each series.
        /// </summary>
        public class ChartData
        {
            public string X { get; set; }
            public double Y { get; set; }
        }
    }
}
