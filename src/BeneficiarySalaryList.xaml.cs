/*
 * Fills a list page with one row per record returned by Data.BeneficiarySalaryList for the given
 * filters, then a closing summary row. Each record's three amounts are cut to whole numbers and
 * added to running totals. Those totals fill the summary row, whose InsuranceName column carries
 * the record count instead of a name.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace talviLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BeneficiarySalaryList : ContentPage
    {
        public BeneficiarySalaryList(string FromDate, string ToDate, string BeneficiaryCode, string PatientType, string InsuranceType)
        {
            InitializeComponent();
            IMGBack.Source = ImageSource.FromResource("talviLor.Images.MIVAROReport.png");
            LBCaption.Text = Utils.UserCompleteName;
            List<VMBeneficiarySalaryList> lstList = new List<VMBeneficiarySalaryList>();
            // The query runs inside the constructor, so the page finishes building only after
            // every row is read and summed.
            DataTable _dt = Data.BeneficiarySalaryList(FromDate, ToDate, BeneficiaryCode, PatientType, InsuranceType);
            // The sums start at zero, so an empty table still gives a summary row of zeros with a
            // count of 0.
            long _TotalRate = 0; long _TaxRate = 0; long _FinalBeneficiaryRate = 0;
            foreach (DataRow _row in _dt.Rows)
            {
                VMBeneficiarySalaryList _item = new VMBeneficiarySalaryList();
                _item.CompleteName = _row["CompleteName"].ToString();
                _item.InquiryCode = _row["InquiryCode"].ToString();
                _item.ReleaseDate = _row["ReleaseDate"].ToString();
                _item.InsuranceName = _row["InsuranceName"].ToString();
                // A fraction, such as "1250000.00" or "12.5", is cut. An empty or null cell makes
                // decimal.Parse throw and the page fails to build.
                _item.TotalRate = (long)decimal.Parse(_row["TotalRate"].ToString(), CultureInfo.InvariantCulture);
                // The sums add these truncated values, so the total matches the rows shown; for
                // example, 10.6 and 20.7 show as 10 and 20 and total 30.
                _item.TaxRate = (long)decimal.Parse(_row["TaxRate"].ToString(), CultureInfo.InvariantCulture);
                _item.FinalBeneficiaryRate = (long)decimal.Parse(_row["FinalBeneficiaryRate"].ToString(), CultureInfo.InvariantCulture);
                _item.ServiceName = _row["ServiceName"].ToString();
                lstList.Add(_item);
                _TotalRate += _item.TotalRate;
                _TaxRate += _item.TaxRate;
                _FinalBeneficiaryRate += _item.FinalBeneficiaryRate;
            }
            // The summary row is appended after the loop, so it is the last item in the list.
            VMBeneficiarySalaryList _itemAvg = new VMBeneficiarySalaryList();
            _itemAvg.CompleteName = "مجموع";
            _itemAvg.InquiryCode = "----";
            _itemAvg.ReleaseDate = "----";
            _itemAvg.InsuranceName = _dt.Rows.Count.ToString();
            _itemAvg.TotalRate = _TotalRate;
            _itemAvg.TaxRate = _TaxRate;
            _itemAvg.FinalBeneficiaryRate = _FinalBeneficiaryRate;
            lstList.Add(_itemAvg);
            lstView.ItemsSource = lstList;
        }
    }
}
