/*
 * Builds a grouped list of reports from the table returned by Reports.Listfull and binds it to
 * lstView, leaving out any row whose ID appears as another row's ChildReportID. Choosing an item
 * opens ReportPage when Reports.ReportType returns 1 and ChartPage otherwise. Two seconds later
 * LoadData runs again and replaces the ItemsSource with a new collection. The nested cell class
 * lays out labels bound to GroupName and ReportName.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Linq;
using System.Collections.ObjectModel;

namespace talviLor
{
    public partial class MainDashboard : ContentPage
    {

        /// <summary>
        /// Each LoadData call replaces this with a new collection instead of clearing the old one.
        /// </summary>
        ObservableCollection<VMReportGroup> grouped { get; set; }

        public MainDashboard()
        {
            InitializeComponent();


            IMGBack.Source = ImageSource.FromResource("talviLor.Images.MIVAROReport.png");

            NavigationPage.SetHasNavigationBar(this, true);
            NavigationPage.SetHasBackButton(this, true);

            LoadData();

            // The list is rebuilt after navigation; a cleared (null) SelectedItem opens nothing.
            lstView.ItemSelected += (sender, e) => {
                var p = (VMReport)e.SelectedItem;
                if (p == null) { return; }
                pushpage(p.ID);
            };
        }

        private void LoadData()
        {
            grouped = new ObservableCollection<VMReportGroup>();
            Collection<string> _groups = new Collection<string>();

            DataTable _dt = Reports.Listfull();

            // The first pass collects every ChildReportID so those reports are not listed at the
            // top level. Blank values are skipped, and a non-numeric value makes int.Parse throw.
            List<int> _subreports = new List<int>();
            foreach (DataRow _dr in _dt.Rows)
            {
                if(_dr["ChildReportID"]!=null && _dr["ChildReportID"].ToString() != "")
                {
                    _subreports.Add(int.Parse(_dr["ChildReportID"].ToString()));

                }
            }

            // The second pass keeps distinct group names in the order they first appear, and that
            // order sets the order of groups in the list.
            foreach (DataRow _dr in _dt.Rows)
            {
                if (!_groups.Contains(_dr["ReportGroup"].ToString()))
                {
                    _groups.Add(_dr["ReportGroup"].ToString());
                }
            }

            foreach (string _groupName in _groups)
            {
                VMReportGroup _reportGroup = new VMReportGroup();
                _reportGroup.GroupName = _groupName;
                // Doubling single quotes keeps the filter expression valid: a group named A'B
                // becomes ReportGroup='A''B'.
                foreach (DataRow _dr in _dt.Select("ReportGroup='" + _groupName.Replace("'", "''") + "'"))
                {
                    // For example, if one row has ChildReportID 12, the row with ID 12 is left out
                    // here. A group whose rows are all subreports is still added, with no items.
                    if (!_subreports.Contains(int.Parse(_dr["ID"].ToString())))
                    {
                        _reportGroup.Add(new VMReport
                        {
                            ID = _dr["ID"].ToString(),
                            ReportName = _dr["ReportName"].ToString()
                        });
                    }

                }
                grouped.Add(_reportGroup);
            }

            lstView.ItemsSource = grouped;
        }

        public class cell : ViewCell
        {
            public cell()
            {
                var Group = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    TextColor = Color.Black
                };
                Group.SetBinding(Label.TextProperty, new Binding("GroupName"));

                var reportname = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    TextColor = Color.Black
                };
                reportname.SetBinding(Label.TextProperty, new Binding("ReportName"));


                var rcontent = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = {
                        Group,
                        reportname
                    },
                };
                var view = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = { rcontent },
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(10, 10, 10, 10)
                };

                View = view;
            }
        }

        async void pushpage(string ID)
        {
            // ID is the string copied from the table in LoadData, so it is parsed back to an int
            // for each call.
            if (Reports.ReportType(Int32.Parse(ID)) == 1)
            {
                Navigation.PushAsync(new ReportPage(Int32.Parse(ID),"","",""));
            }
            else
            {
                Navigation.PushAsync(new ChartPage(Int32.Parse(ID)));
            }
            // Neither PushAsync call is awaited, so this delay starts as soon as the push begins.
            // The list is then rebuilt while the new page is showing.
            await Task.Delay(2000);
            LoadData();
        }

    }
}
