// Stand-in for Syncfusion's SfListView (not served here): shows each item of ItemsSource through ItemTemplate (the tapped one through SelectedItemTemplate); a tap raises ItemTapped with the item as ItemData.
using System;
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum AutoFitMode { Height }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object itemData) { ItemData = itemData; }

        public object ItemData { get; }
    }

    public class SfListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView),
            propertyChanged: (b, o, n) => ((SfListView)b).Watch(o as INotifyCollectionChanged, n as INotifyCollectionChanged));
        public static readonly BindableProperty ItemTemplateProperty = P<DataTemplate>(nameof(ItemTemplate));
        public static readonly BindableProperty SelectedItemTemplateProperty = P<DataTemplate>(nameof(SelectedItemTemplate));
        public static readonly BindableProperty AutoFitModeProperty = BindableProperty.Create(nameof(AutoFitMode), typeof(AutoFitMode), typeof(SfListView), AutoFitMode.Height);
        public static readonly BindableProperty IsScrollBarVisibleProperty = BindableProperty.Create(nameof(IsScrollBarVisible), typeof(bool), typeof(SfListView), true);

        object selected;

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplate SelectedItemTemplate { get => (DataTemplate)GetValue(SelectedItemTemplateProperty); set => SetValue(SelectedItemTemplateProperty, value); }
        public AutoFitMode AutoFitMode { get => (AutoFitMode)GetValue(AutoFitModeProperty); set => SetValue(AutoFitModeProperty, value); }
        public bool IsScrollBarVisible { get => (bool)GetValue(IsScrollBarVisibleProperty); set => SetValue(IsScrollBarVisibleProperty, value); }

        void Watch(INotifyCollectionChanged old, INotifyCollectionChanged now)
        {
            if (old != null) old.CollectionChanged -= Changed;
            if (now != null) now.CollectionChanged += Changed;
            Refresh();
        }

        void Changed(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        void Refresh()
        {
            var rows = new StackLayout { Spacing = 0 };
            if (ItemsSource != null)
                foreach (var item in ItemsSource)
                    rows.Children.Add(Row(item));
            Content = rows;
        }

        View Row(object item)
        {
            var content = (Equals(item, selected) && SelectedItemTemplate != null ? SelectedItemTemplate : ItemTemplate)?.CreateContent();
            var row = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
            row.BindingContext = item;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                selected = item;
                Refresh();
                ItemTapped?.Invoke(this, new ItemTappedEventArgs(item));
            };
            row.GestureRecognizers.Add(tap);
            return row;
        }

        static BindableProperty P<T>(string name) =>
            BindableProperty.Create(name, typeof(T), typeof(SfListView), propertyChanged: (b, o, n) => ((SfListView)b).Refresh());
    }
}
