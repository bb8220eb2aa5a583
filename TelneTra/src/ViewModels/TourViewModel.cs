/*
 * Runs the onboarding tour. Four image cards from application resources feed a carousel,
 * AdvanceTouringCards moves CarouselPosition forward, and FinalCard reports when the last card is
 * showing. SkipTour records that onboarding is complete, may set the notification permission
 * status on iOS, and closes the modally shown tour.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Xamarin.Forms;
using TelneTra.Services;
using System;

namespace TelneTra.ViewModels
{
	public class TourViewModel : BaseViewModel
	{
		private ObservableCollection<CarouselItem> _carouselItemsSource;
		private IManageNotificationService _manageNotificationService;
		private IManageOnboardingService _manageOnboardingService;
		private int _carouselPosition;

		public ObservableCollection<CarouselItem> CarouselItemsSource
		{
			get
			{
				return _carouselItemsSource;
			}
			set
			{
				_carouselItemsSource = value;
				RaisePropertyChanged(() => CarouselItemsSource);
				// FinalCard depends on both the items and the position, so both setters re-notify
				// it.
				RaisePropertyChanged(() => FinalCard);
			}
		}

		public int CarouselPosition
		{
			get
			{
				return _carouselPosition;
			}
			set
			{
				_carouselPosition = value;
				RaisePropertyChanged(() => CarouselPosition);
				RaisePropertyChanged(() => FinalCard);
			}
		}


		public bool FinalCard
		{
			get
			{
				// With the four cards built in the constructor, this is true only at position 3.
				if (CarouselPosition == CarouselItemsSource.Count - 1)
					return true;
				return false;
			}
		}

		public Command SkipTourCommand => new Command(()=> { SkipTour(); });

		public Command AdvanceTouringCardsCommand => new Command(() => { AdvanceTouringCards(); });

		public TourViewModel()
		{
			_manageNotificationService = DependencyService.Get<IManageNotificationService>(DependencyFetchTarget.GlobalInstance);
			_manageOnboardingService = DependencyService.Get<IManageOnboardingService>(DependencyFetchTarget.GlobalInstance);
			
			CarouselItemsSource = new ObservableCollection<CarouselItem>
				{
					new CarouselItem { ImageUri = Application.Current.Resources["TourCardDashboard"].ToString() },
					new CarouselItem { ImageUri = Application.Current.Resources["TourCardOutage"].ToString() },
					new CarouselItem { ImageUri = Application.Current.Resources["TourCardBilling"].ToString() },
					new CarouselItem { ImageUri = Application.Current.Resources["TourCardUsage"].ToString() }
				};
		}

    	public void SkipTour()
    	{
			// The completion flag is read before MarkTouringCardOnboardingComplete runs below. So
			// on iOS the permission status is set only when the tour had already been completed
			// once before.
			if(App.TouringCardOnboardingComplete && Device.RuntimePlatform == Device.iOS)
            {
				_manageNotificationService.SetPermissionStatus(true);
            }
			_manageOnboardingService.MarkTouringCardOnboardingComplete();
			// The tour has to be showing as a modal page. The pop is not awaited.
			navigationService.PopModalAsync();
		}

		public void AdvanceTouringCards()
		{
			// The position stops at the last card, where FinalCard is true.
			if (CarouselPosition < CarouselItemsSource.Count - 1)
				CarouselPosition++;
		}
	}

	public class CarouselItem
	{
		/// <summary>
		/// The resource strings from the constructor are assigned here through the implicit
		/// string-to-ImageSource conversion.
		/// </summary>
		public ImageSource ImageUri { get; set; }
	}
}
