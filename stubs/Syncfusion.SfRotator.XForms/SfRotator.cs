// Stand-in for Syncfusion's SfRotator (not served here): builds a view from ItemTemplate for each item of ItemsSource and shows the one at SelectedIndex; swiping and the strip are the renderer's.
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.SfRotator.XForms
{
    public enum NavigationDirection { Horizontal }
    public enum NavigationStripMode { Thumbnail }
    public enum NavigationStripPosition { Bottom }

    public class SfRotator : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfRotator),
            propertyChanged: (b, o, n) => ((SfRotator)b).Watch(o as INotifyCollectionChanged, n as INotifyCollectionChanged));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfRotator),
            propertyChanged: (b, o, n) => ((SfRotator)b).Refresh());
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfRotator), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfRotator)b).Select());
        public static readonly BindableProperty EnableAutoPlayProperty = BindableProperty.Create(nameof(EnableAutoPlay), typeof(bool), typeof(SfRotator), false);
        public static readonly BindableProperty EnableLoopingProperty = BindableProperty.Create(nameof(EnableLooping), typeof(bool), typeof(SfRotator), true);
        public static readonly BindableProperty NavigationDirectionProperty = BindableProperty.Create(nameof(NavigationDirection), typeof(NavigationDirection), typeof(SfRotator), NavigationDirection.Horizontal);
        public static readonly BindableProperty NavigationStripModeProperty = BindableProperty.Create(nameof(NavigationStripMode), typeof(NavigationStripMode), typeof(SfRotator), NavigationStripMode.Thumbnail);
        public static readonly BindableProperty NavigationStripPositionProperty = BindableProperty.Create(nameof(NavigationStripPosition), typeof(NavigationStripPosition), typeof(SfRotator), NavigationStripPosition.Bottom);

        readonly Grid items = new Grid();

        public SfRotator()
        {
            Content = items;
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public bool EnableAutoPlay { get => (bool)GetValue(EnableAutoPlayProperty); set => SetValue(EnableAutoPlayProperty, value); }
        public bool EnableLooping { get => (bool)GetValue(EnableLoopingProperty); set => SetValue(EnableLoopingProperty, value); }
        public NavigationDirection NavigationDirection { get => (NavigationDirection)GetValue(NavigationDirectionProperty); set => SetValue(NavigationDirectionProperty, value); }
        public NavigationStripMode NavigationStripMode { get => (NavigationStripMode)GetValue(NavigationStripModeProperty); set => SetValue(NavigationStripModeProperty, value); }
        public NavigationStripPosition NavigationStripPosition { get => (NavigationStripPosition)GetValue(NavigationStripPositionProperty); set => SetValue(NavigationStripPositionProperty, value); }

        void Watch(INotifyCollectionChanged old, INotifyCollectionChanged now)
        {
            if (old != null) old.CollectionChanged -= Changed;
            if (now != null) now.CollectionChanged += Changed;
            Refresh();
        }

        void Changed(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        void Refresh()
        {
            items.Children.Clear();
            if (ItemsSource != null)
                foreach (var item in ItemsSource)
                {
                    var content = ItemTemplate?.CreateContent();
                    var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
                    view.BindingContext = item;
                    items.Children.Add(view);
                }
            Select();
        }

        void Select()
        {
            for (int i = 0; i < items.Children.Count; i++)
                items.Children[i].IsVisible = i == SelectedIndex;
        }
    }
}
