// Stand-in for Syncfusion's SfCircularGauge (not served here): a view holding its headers and scales (ranges, pointers, ticks); drawing them is the renderer's.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.SfGauge.XForms
{
    public enum MarkerShape { InvertedTriangle }

    public class Header
    {
        public string Text { get; set; }
        public Point Position { get; set; }
        public Color ForegroundColor { get; set; }
        public double TextSize { get; set; }
    }

    public class Range
    {
        public double StartValue { get; set; }
        public double EndValue { get; set; }
        public Color Color { get; set; }
        public double Thickness { get; set; }
        public double Offset { get; set; }
    }

    public class MarkerPointer
    {
        public double Value { get; set; }
        public MarkerShape MarkerShape { get; set; }
        public double Offset { get; set; }
    }

    public class TickSettings
    {
        public double Offset { get; set; }
        public double Length { get; set; }
        public double Thickness { get; set; }
    }

    public class Scale
    {
        public double StartValue { get; set; }
        public double EndValue { get; set; }
        public double StartAngle { get; set; }
        public double SweepAngle { get; set; }
        public double Interval { get; set; }
        public double RimThickness { get; set; }
        public double RadiusFactor { get; set; }
        public double LabelOffset { get; set; }
        public double MinorTicksPerInterval { get; set; }
        public int NumberOfDecimalDigits { get; set; }
        public bool ShowLabels { get; set; } = true;
        public bool ShowTicks { get; set; } = true;
        public bool ShowRim { get; set; } = true;
        public Color RimColor { get; set; }
        public TickSettings MajorTickSettings { get; set; }
        public IList<Range> Ranges { get; } = new List<Range>();
        public IList<MarkerPointer> Pointers { get; } = new List<MarkerPointer>();
    }

    [ContentProperty(nameof(Scales))]
    public class SfCircularGauge : View
    {
        public IList<Header> Headers { get; } = new List<Header>();
        public IList<Scale> Scales { get; } = new List<Scale>();
    }
}
