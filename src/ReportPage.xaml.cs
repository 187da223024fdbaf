using System;
using System.Collections.Generic;
using System.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace talviLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportPage : ContentPage
    {
        /// <summary>
        /// The tabular report: its fields in order as Field01 to Field09, a caption row unless the
        /// report hides it, and a total row where the report names a summary field. An empty
        /// FromDate takes the range of the report's DateType; a child report gets its parent's.
        /// </summary>
        public ReportPage(int ReportID, string FromDate, string ToDate, string ChildReportFieldValue)
        {
            InitializeComponent();
            IMGBack.Source = ImageSource.FromResource("talviLor.Images.MIVAROReport.png");
            IMGBack.IsVisible = !Reports.ISHideBackground(ReportID);
            this.Title = Reports.ReportName(ReportID);
            LBCaption.Text = this.Title;
            if (Reports.RowHeight(ReportID) != "")
            {
                lstView.RowHeight = int.Parse(Reports.RowHeight(ReportID));
            }
            if (FromDate == "")
            {
                string[] range = Reports.DateRange(ReportID);
                FromDate = range[0];
                ToDate = range[1];
            }
            DataTable dt = Utils.GetTable("MIVAROMobileRunReport", "ReportID=" + ReportID.ToString() + "&FromDate=" + FromDate + "&ToDate=" + ToDate + "&ChildReportFieldValue=" + ChildReportFieldValue);
            DataTable fields = Reports.ListFullFields(ReportID);
            string currencyField = Reports.CurrencyField(ReportID);
            string summaryField = Reports.SummeryField(ReportID);
            string key = Reports.ChildReportFieldKey(ReportID);
            int count = Math.Min(fields.Rows.Count, 9);

            List<VMReportTemplate> lstList = new List<VMReportTemplate>();
            long total = 0;
            foreach (DataRow row in dt.Rows)
            {
                // Only data rows get a ChildValue, so a tap on the caption or total row opens nothing.
                VMReportTemplate item = new VMReportTemplate();
                item.ChildValue = key == "" ? "" : row[key].ToString();
                for (int i = 0; i < count; i++)
                {
                    string name = fields.Rows[i]["FieldName"].ToString();
                    SetField(item, i, name == currencyField ? Utils.ToCurrency(row[name].ToString()) : row[name].ToString());
                }
                if (summaryField != "")
                {
                    // Cut as ToCurrency cuts it, so the total adds up the amounts shown.
                    total += (long)decimal.Parse(row[summaryField].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                }
                lstList.Add(item);
            }

            VMReportTemplate header = new VMReportTemplate();
            VMReportTemplate summary = new VMReportTemplate();
            summary.Field01 = "مجموع";
            for (int i = 0; i < count; i++)
            {
                string name = fields.Rows[i]["FieldName"].ToString();
                SetField(header, i, fields.Rows[i]["FieldCaption"].ToString());
                if (name == summaryField)
                {
                    SetField(summary, i, name == currencyField ? Utils.ToCurrency(total.ToString()) : total.ToString());
                }
            }
            if (!Reports.ISHideHeader(ReportID))
            {
                lstList.Insert(0, header);
            }
            if (summaryField != "")
            {
                lstList.Add(summary);
            }
            lstView.ItemsSource = lstList;

            lstView.ItemSelected += (sender, e) =>
            {
                VMReportTemplate item = (VMReportTemplate)e.SelectedItem;
                if (item != null && item.ChildValue != null && Reports.ChildReportID(ReportID) != 0)
                {
                    Navigation.PushAsync(new ReportPage(Reports.ChildReportID(ReportID), FromDate, ToDate, item.ChildValue));
                }
                // Cleared after each tap, so the same row can be tapped again.
                if (item != null) { lstView.SelectedItem = null; }
            };
        }

        static void SetField(VMReportTemplate item, int index, string value)
        {
            typeof(VMReportTemplate).GetProperty("Field0" + (index + 1).ToString()).SetValue(item, value);
        }
    }
}
