/*
 * Wires views to view models through an Autofac container. RegisterDependencies must run first: it
 * builds the container with every view model as a new-instance-per-resolve registration and the
 * services as shared instances or, for a few, per-resolve types, choosing mock or real
 * implementations from Constants.UseMockServices. Setting the AutoWireViewModel attached property
 * on a view then triggers a handler that maps the view's type name to a view model type in the
 * same assembly, resolves it from the container and makes it the view's BindingContext. Resolve<T>
 * gives other code access to the same container.
 */
using System;
using System.Globalization;
using System.Reflection;
using Autofac;
using Xamarin.Forms;
using TelneTra.Services;
using TelneTra.Models;

namespace TelneTra.ViewModels
{
    public static class ViewModelLocator
    {

        /// <summary>
        /// Attached property that defaults to false; a change of its value, such as setting it to
        /// true on a view, calls OnAutoWireViewModelChanged.
        /// </summary>
        public static readonly BindableProperty AutoWireViewModelProperty =
            BindableProperty.CreateAttached("AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), default(bool), propertyChanged: OnAutoWireViewModelChanged);

        /// <summary>
        /// The XAML loader looks up this Get/Set pair by name to read and write the attached
        /// property.
        /// </summary>
        public static bool GetAutoWireViewModel(BindableObject bindable)
        {
            // Unboxes the stored value; views that never set it read the default, false.
            return (bool)bindable.GetValue(ViewModelLocator.AutoWireViewModelProperty);
        }

        public static void SetAutoWireViewModel(BindableObject bindable, bool value)
        {
            bindable.SetValue(ViewModelLocator.AutoWireViewModelProperty, value);
        }

        /// <summary>
        /// Null until RegisterDependencies runs; Resolve and the auto-wire handler both dereference
        /// it, so they need that call first.
        /// </summary>
        static IContainer _container;

        public static T Resolve<T>()
        {
            return _container.Resolve<T>();
        }

        /// <summary>
        /// Each call starts a new ContainerBuilder, so the built container always holds exactly the
        /// full set of registrations below.
        /// </summary>
        public static void RegisterDependencies()
        {
            // Autofac registrations without a lifetime call are per-dependency, so each view model
            // below is created anew on every resolve and each view gets its own instance.
            var builder = new ContainerBuilder();

            // Concrete types are registered as themselves, which is what the handler's
            // Resolve(viewModelType) needs; a view model missing from this list makes that Resolve
            // throw.
            builder.RegisterType<TelneTra.ViewModels.MenuViewModel>();
            builder.RegisterType<TelneTra.ViewModels.LoaderNoBackgroundViewModel>();
            builder.RegisterType<TelneTra.ViewModels.DashboardRefreshViewModel>();
            builder.RegisterType<TelneTra.ViewModels.DashboardViewModel>();
            builder.RegisterType<TelneTra.ViewModels.DashboardUnauthViewModel>();
            builder.RegisterType<TelneTra.ViewModels.DashboardBillSummaryViewModel>();
            builder.RegisterType<TelneTra.ViewModels.DashboardEnergyTipsViewModel>();
            builder.RegisterType<TelneTra.ViewModels.DashboardSolarViewModel>();
            builder.RegisterType<TelneTra.ViewModels.DashboardUnbilledUsageCostViewModel>();
            builder.RegisterType<TelneTra.ViewModels.DashboardUnauthOutageViewModel>();
            builder.RegisterType<TelneTra.ViewModels.DashboardOutageViewModel>();
            builder.RegisterType<TelneTra.ViewModels.DashboardContactViewModel>();
            builder.RegisterType<TelneTra.ViewModels.DashboardUnauthContactViewModel>();
            builder.RegisterType<TelneTra.ViewModels.DashboardFeedbackViewModel>();
            builder.RegisterType<TelneTra.ViewModels.DashboardUnauthBillViewModel>();
            builder.RegisterType<TelneTra.ViewModels.DashboardUnauthSignInViewModel>();

            builder.RegisterType<SignInViewModel>();
            builder.RegisterType<SignInNotVerifiedViewModel>();
            builder.RegisterType<SignInAccountCleanupViewModel>();
            // Its constructor needs an ICustomerAccountService, which Autofac supplies from the
            // service registrations further down.
            builder.RegisterType<SignInLegitCodeViewModel>();
            builder.RegisterType<SignInWebViewModel>();

            builder.RegisterType<MainPageViewModel>();
            builder.RegisterType<PaymentAuthenticatedViewModel>();
            builder.RegisterType<PaymentAuthenticatedWebViewModel>();
            builder.RegisterType<PaymentUnauthenticatedViewModel>();
            builder.RegisterType<PaymentAutopayViewModel>();
            builder.RegisterType<PaymentAutopayScheduledViewModel>();
            builder.RegisterType<PaymentHistoryViewModel>();
            builder.RegisterType<PaymentScheduledViewModel>();
            builder.RegisterType<PaymentUnauthenticatedConfirmationViewModel>();
            builder.RegisterType<PaymentUnauthenticatedVerifyViewModel>();
            builder.RegisterType<PaymentDoNotAcceptViewModel>();
            builder.RegisterType<PaymentWalletViewModel>();
            builder.RegisterType<PaymentArrangementsViewModel>();
            builder.RegisterType<PaymentInstallmentsViewModel>();
            builder.RegisterType<PaymentInstallmentsDetailViewModel>();
            builder.RegisterType<PaymentInstallmentsHistoryViewModel>();
            builder.RegisterType<PaymentInstallmentsCurrentHistoryViewModel>();
            builder.RegisterType<PaymentInstallmentsConfirmationViewModel>();
            builder.RegisterType<MinimumPaymentViewModel>();
            builder.RegisterType<MinimumPaymentConfirmationViewModel>();
            builder.RegisterType<PaymentDeferralsViewModel>();
            builder.RegisterType<PaymentDeferralsConfirmationViewModel>();

            builder.RegisterType<NativePaymentSelectPaymentMethodsViewModel>();
            builder.RegisterType<NativePaymentAddPaymentMethodViewModel>();
            builder.RegisterType<NativePaymentEditPaymentMethodViewModel>();
            builder.RegisterType<NativePaymentConfirmationViewModel>();
            builder.RegisterType<NativePaymentGuestConfirmationViewModel>();
            builder.RegisterType<NativePaymentGuestFailureViewModel>();
            builder.RegisterType<NativePaymentAmountViewModel>();
            builder.RegisterType<NativePaymentDateViewModel>();
            builder.RegisterType<NativePaymentHistoryViewModel>();
            builder.RegisterType<NativePaymentFailureViewModel>();
            builder.RegisterType<NativePaymentDetailsViewModel>();
            builder.RegisterType<NativeAutopayViewModel>();
            builder.RegisterType<NativeAutopaySetupViewModel>();
            builder.RegisterType<NativeAutopaySetAmountViewModel>();
            builder.RegisterType<NativeAutopayScheduleViewModel>();
            builder.RegisterType<NativeAutopayConfirmationViewModel>();
            builder.RegisterType<NativeAutopayFailureViewModel>();
            builder.RegisterType<NativeWalletViewModel>();
            builder.RegisterType<NativeAutopayManageViewModel>();
            builder.RegisterType<NativeEFTScheduledViewModel>();
            builder.RegisterType<NativeAutopayCancelViewModel>();
            builder.RegisterType<NativeAutopayEditConfirmationViewModel>();
            builder.RegisterType<NativePaymentEditConfirmationViewModel>();
            builder.RegisterType<NativePaymentCancelConfirmationViewModel>();
            builder.RegisterType<PaymentsFailureViewModel>();

            builder.RegisterType<OutageMapViewModel>();
            builder.RegisterType<OutageContactViewModel>();
            builder.RegisterType<OutageReportAuthenticatedViewModel>();
            builder.RegisterType<OutageReportUnauthenticatedViewModel>();
            builder.RegisterType<OutageReportVerifyViewModel>();
            builder.RegisterType<OutageReportConfirmationViewModel>();

            builder.RegisterType<SelectAccountViewModel>();
            builder.RegisterType<ProfileUpdateViewModel>();
            builder.RegisterType<ProfileUpdateConfirmationViewModel>();
            builder.RegisterType<PreferencesViewModel>();
            builder.RegisterType<ContactViewModel>();
            builder.RegisterType<SettingsViewModel>();
            builder.RegisterType<UsageViewModel>();

            builder.RegisterType<ChartsViewModel>();
            builder.RegisterType<TODTipsViewModel>();
            builder.RegisterType<TODRatesViewModel>();
            builder.RegisterType<FixedRateViewModel>();
            builder.RegisterType<OpowerChartsViewModel>();

            builder.RegisterType<RegistrationAccountViewModel>();
            builder.RegisterType<RegistrationConfidentialityCodeViewModel>();
            builder.RegisterType<RegistrationCreateUserViewModel>();
            builder.RegisterType<RegistrationConfirmationViewModel>();
            builder.RegisterType<PasswordRecoveryViewModel>();
            builder.RegisterType<PasswordRecoveryConfirmationViewModel>();
            builder.RegisterType<TourViewModel>();
            builder.RegisterType<PrivacyPolicyViewModel>();
            builder.RegisterType<ErrorViewModel>();
            builder.RegisterType<EndOfLifeViewModel>();
            builder.RegisterType<DowntimeViewModel>();

            builder.RegisterType<BillSummaryViewModel>();
            builder.RegisterType<BillHistoryViewModel>();
            builder.RegisterType<BillDetailViewModel>();
            builder.RegisterType<BillPdfViewModel>();
            builder.RegisterType<BillEnrollPaperlessViewModel>();
            builder.RegisterType<BillManagePaperlessViewModel>();
            builder.RegisterType<FeedbackViewModel>();
            builder.RegisterType<DigitalBillViewModel>();

            builder.RegisterType<ElectricityChargesViewModel>();
            builder.RegisterType<BudgetBillingViewModel>();
            builder.RegisterType<RecentActivityViewModel>();
            builder.RegisterType<OtherChargesViewModel>();

            builder.RegisterType<OptionalProgramsViewModel>();
            builder.RegisterType<PaperlessEnrollViewModel>();
            builder.RegisterType<PaperlessConfirmationViewModel>();
            builder.RegisterType<PaperlessErrorViewModel>();

            builder.RegisterType<RegistrationCreateUsernameViewModel>();
            builder.RegisterType<RegistrationCreatePasswordViewModel>();

            // Register my services
            builder.RegisterType<NavigationService>()
                   .As<INavigationService>()
                   .SingleInstance();

            // NavigationService above is one shared instance for the whole container, so every
            // view model gets the same navigation state; DialogService and AvailabilityService are
            // per-dependency.
            builder.RegisterType<DialogService>()
                   .As<IDialogService>();

            builder.RegisterType<AvailabilityService>()
                   .As<IAvailabilityService>();


            // Constants.UseMockServices picks the service set; both branches register the same
            // nine interfaces, so consumers resolve them the same way in either mode.
            if (Constants.UseMockServices)
            {
                // RegisterInstance hands Autofac an object built here, so each mock exists once
                // and is shared by every resolve.
                _ = builder.RegisterInstance(new IdentityMockService()).As<IIdentityService>();
                _ = builder.RegisterInstance(new ProfileMockService()).As<IProfileService>();
                _ = builder.RegisterInstance(new CustomerAccountMockService()).As<ICustomerAccountService>();
                _ = builder.RegisterInstance(new RegistrationMockService()).As<IRegistrationService>();
                _ = builder.RegisterInstance(new OutageMockService()).As<IOutageService>();
                _ = builder.RegisterInstance(new DigitalBillMockService()).As<IDigitalBillService>();
                _ = builder.RegisterInstance(new PaymentMockService()).As<IPaymentService>();
                _ = builder.RegisterInstance(new PreferenceMockService()).As<IPreferenceService>();
                _ = builder.RegisterInstance(new FeedbackMockService()).As<IFeedbackService>();
            }
            else
            {
                // SingleInstance makes Autofac build the service on first resolve and reuse it
                // afterward.
                builder.RegisterType<IdentityService>()
                    .As<IIdentityService>()
                    .SingleInstance();

                builder.RegisterType<ProfileService>()
                    .As<IProfileService>()
                    .SingleInstance();

                // This one has no SingleInstance, so, unlike the mock branch, every resolve, such
                // as each new SignInLegitCodeViewModel, gets its own CustomerAccountService.
                builder.RegisterType<CustomerAccountService>()
                    .As<ICustomerAccountService>();

                builder.RegisterType<RegistrationService>()
                    .As<IRegistrationService>()
                    .SingleInstance();

                builder.RegisterType<OutageService>()
                    .As<IOutageService>()
                    .SingleInstance();

                builder.RegisterType<DigitalBillService>()
                    .As<IDigitalBillService>()
                    .SingleInstance();

                builder.RegisterType<PaymentService>()
                    .As<IPaymentService>()
                    .SingleInstance();

                builder.RegisterType<PreferenceService>()
                    .As<IPreferenceService>()
                    .SingleInstance();

                // FeedbackService is constructed right here, while RegisterDependencies runs,
                // rather than on first resolve.
                _ = builder.RegisterInstance(new FeedbackService()).As<IFeedbackService>();
            }


            // A repeated call disposes the previous container first, which also disposes the
            // disposable components it owns; objects resolved earlier still hold their old
            // references.
            if (_container != null)
                _container.Dispose();

            // Only after this assignment can Resolve and the auto-wire handler succeed.
            _container = builder.Build();
        }

        /// <summary>
        /// Handler for binding attached property value is next
        /// </summary>
        private static void OnAutoWireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Objects that are not Elements are skipped without error.
            var element = bindable as Element;
            if (element == null)
            {
                return;
            }

            var viewType = element.GetType();
            // Maps the view's full name into the view model namespace; every ".Views." occurrence
            // is replaced, so TelneTra.Views.SettingsView becomes
            // TelneTra.ViewModels.SettingsView.
            var viewName = viewType.FullName.Replace(".Views.", ".ViewModels.");
            // The assembly's full name makes Type.GetType search the view's own assembly, so the
            // view and its view model must live in the same assembly.
            var viewAssemblyName = viewType.GetTypeInfo().Assembly.FullName;
            // Appending "Model" turns ...SettingsView into ...SettingsViewModel and yields an
            // assembly-qualified name; invariant culture keeps the formatting independent of
            // device locale.
            var viewModelName = string.Format(CultureInfo.InvariantCulture, "{0}Model, {1}", viewName, viewAssemblyName);

            var viewModelType = Type.GetType(viewModelName);
            // With no matching type the view keeps whatever BindingContext it had, and no error is
            // raised.
            if (viewModelType == null)
            {
                return;
            }

            // The type must also be registered above or Autofac throws here; a per-dependency view
            // model is created fresh each time this handler runs.
            var viewModel = _container.Resolve(viewModelType);
            // Setting BindingContext lets the view's bindings pick up the view model's properties
            // and commands.
            element.BindingContext = viewModel;
        }

    }
}
