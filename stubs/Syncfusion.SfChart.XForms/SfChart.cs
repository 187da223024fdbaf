// Stand-in for the chart control (Syncfusion.SfChart.XForms), which is not served here: just the
// types and members that ChartPage.xaml and ChartPage.xaml.cs use. It holds what it is given
// (series, items, titles, axes) and draws nothing.
using System.Collections;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    /// <summary>
    /// Keeps the values set on it and draws nothing, unlike Syncfusion's SfChart, which renders its
    /// series, axes and titles.
    /// </summary>
    public class SfChart : View
    {
        public ChartLegend Legend { get; set; }
        public ChartTitle Title { get; set; } = new ChartTitle();
        public ChartAxis PrimaryAxis { get; set; }
        public ChartAxis SecondaryAxis { get; set; }
        public ObservableCollection<ChartSeries> Series { get; } = new ObservableCollection<ChartSeries>();
    }

    public class ChartLegend
    {
    }

    public class ChartTitle
    {
        public string Text { get; set; }
    }

    public class ChartAxisTitle : ChartTitle
    {
    }

    public enum AxisLabelsIntersectAction
    {
        None,
        Hide,
        MultipleRows,
        Wrap
    }

    public class ChartAxis
    {
        public ChartAxisTitle Title { get; set; }
        public double LabelRotationAngle { get; set; }
        public AxisLabelsIntersectAction LabelsIntersectAction { get; set; }
    }

    public class CategoryAxis : ChartAxis
    {
    }

    public class NumericalAxis : ChartAxis
    {
    }

    public class ChartSeries
    {
        public string XBindingPath { get; set; }
        public string YBindingPath { get; set; }
        public IEnumerable ItemsSource { get; set; }
        public bool IsVisibleOnLegend { get; set; }
        public ChartDataMarker DataMarker { get; set; }
    }

    public class ColumnSeries : ChartSeries
    {
        public Color Color { get; set; }
    }

    public class PieSeries : ChartSeries
    {
        public bool EnableSmartLabels { get; set; }
    }

    public class LineSeries : ChartSeries
    {
    }

    public class ChartDataMarker
    {
        public bool ShowLabel { get; set; }
        public ChartDataMarkerLabelStyle LabelStyle { get; } = new ChartDataMarkerLabelStyle();
    }

    public class ChartDataMarkerLabelStyle
    {
        public Color TextColor { get; set; }
        public Color BorderColor { get; set; }
        public double BorderThickness { get; set; }
        public Color BackgroundColor { get; set; }
        public int Angle { get; set; }
        public Font Font { get; set; }
    }
}
