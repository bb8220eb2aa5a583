// Stands in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity and Platform: the activity loads the application (handing it the
// app link the activity was started for) and starts it, and what the app puts on the screen is shown: its pages appear and disappear,
// and each element gets the renderer registered for it.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Content;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        // An activity started for a link (one of its intent filters took it) hands the link to the application, as Forms does.
        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            Platform.Show(this, application);
            if (Intent?.Action == Intent.ActionView && !string.IsNullOrWhiteSpace(Intent.DataString))
                application.SendOnAppLinkRequestReceived(new System.Uri(Intent.DataString));
        }

        protected override void OnStart()
        {
            base.OnStart();
            Application.Current.SendStart();
        }

        // Back goes to the page on top: a modal page that does not handle it is closed; else the main page handles it or the activity finishes.
        public override void OnBackPressed()
        {
            var application = Application.Current;
            if (application.NavigationProxy.ModalStack.LastOrDefault() is Page modal)
            {
                if (!modal.SendBackButtonPressed())
                    application.MainPage.Navigation.PopModalAsync();
            }
            else if (!application.MainPage.SendBackButtonPressed())
                base.OnBackPressed();
        }
    }

    public static class Platform
    {
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        static Context context;
        static List<Page> shown = new List<Page>();
        static bool updatePending;

        public static IVisualElementRenderer GetRenderer(VisualElement element) => renderers.TryGetValue(element, out var renderer) ? renderer : null;

        internal static void Show(Context activity, Application application)
        {
            context = activity;
            shown = new List<Page>();
            updatePending = false;
            application.PropertyChanged += OnChanged;
            application.DescendantAdded += OnChanged;
            application.DescendantRemoved += OnChanged;
            application.ModalPushed += OnChanged;
            application.ModalPopped += OnChanged;
            OnChanged(application, null);
        }

        // A change shows on the screen once the main thread has finished the work that made it.
        static void OnChanged(object sender, object e)
        {
            if (updatePending)
                return;
            updatePending = true;
            Device.BeginInvokeOnMainThread(Update);
        }

        // On the screen: the top modal page, else the main page, and down from it each container's current page.
        static void Update()
        {
            updatePending = false;
            var application = Application.Current;
            var now = new List<Page>();
            for (var page = application.NavigationProxy.ModalStack.LastOrDefault() ?? application.MainPage; page != null;
                page = (page as IPageContainer<Page>)?.CurrentPage ?? (page as FlyoutPage)?.Detail)
                now.Add(page);
            if (now.Count > 0)
                Render(now[0]);
            foreach (var page in Enumerable.Reverse(shown).Except(now))
                page.SendDisappearing();
            foreach (var page in now.Except(shown))
                page.SendAppearing();
            shown = now;
        }

        static void Render(Element element)
        {
            if (element is VisualElement visual && !renderers.TryGetValue(visual, out _))
            {
                var type = Registrar.Registered.GetHandlerType(visual.GetType());
                var renderer = type == null ? null : (IVisualElementRenderer)System.Activator.CreateInstance(type, context);
                renderers.Add(visual, renderer);
                renderer?.SetElement(visual);
                visual.IsPlatformEnabled = true;
            }
            // A navigation page shows its current page only; the others got their renderers when they were shown.
            foreach (var child in ((IElementController)element).LogicalChildren)
                if (!(element is IPageContainer<Page> container && child is Page && child != container.CurrentPage))
                    Render(child);
        }
    }
}
