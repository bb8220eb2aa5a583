// Stand-in for Syncfusion's SfChart (not served here): a view holding its title, axes and series; each series binds its ItemsSource in the chart's binding context. Drawing is the renderer's.
using System.Collections;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public enum LabelContent { YValue }
    public enum DataMarkerType { InvertedTriangle }

    public class ChartTitle
    {
        public string Text { get; set; }
        public double FontSize { get; set; }
        public Color TextColor { get; set; }
    }

    public abstract class ChartAxis
    {
        public bool IsVisible { get; set; } = true;
        public bool ShowMajorGridLines { get; set; } = true;
    }

    public class CategoryAxis : ChartAxis
    {
    }

    public class NumericalAxis : ChartAxis
    {
        public bool ShowMinorGridLines { get; set; } = true;
    }

    public class ChartDataMarker
    {
        public LabelContent LabelContent { get; set; }
        public DataMarkerType MarkerType { get; set; }
    }

    public abstract class ChartSeries : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ChartSeries));

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string XBindingPath { get; set; }
        public string YBindingPath { get; set; }
        public Color Color { get; set; }
        public ChartDataMarker DataMarker { get; set; }
    }

    public class StackingBar100Series : ChartSeries
    {
    }

    [ContentProperty(nameof(Series))]
    public class SfChart : View
    {
        public SfChart()
        {
            Series.CollectionChanged += (s, e) => Inherit();
        }

        public ChartTitle Title { get; set; }
        public ChartAxis PrimaryAxis { get; set; }
        public ChartAxis SecondaryAxis { get; set; }
        public ObservableCollection<ChartSeries> Series { get; } = new ObservableCollection<ChartSeries>();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            Inherit();
        }

        void Inherit()
        {
            foreach (var series in Series)
                SetInheritedBindingContext(series, BindingContext);
        }
    }
}
