/*
 * Shows a status panel for a view model's ViewModelStatus, choosing between an error state, an
 * empty-data state and a cleared default state. Setting Status rewires change tracking: the view
 * unhooks the old object's PropertyChanged, refreshes once, then hooks the new one, so any later
 * property change on the status triggers a refresh too. Each refresh runs on the main thread,
 * fills the badge image and two message labels from the bindable text properties, and decides
 * whether MessageLayout is visible. In the empty-data state, internal users can be offered a
 * button that opens user selection and starts impersonation.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Api.Users.Sdk.Models.Users;
using TalmeLix;
using TalmeLix.ViewModel;
using Xam.MVVM;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ViewModelStatusView : ContentView
	{
		/// <summary>
		/// Badge for any status whose IsSuccess is false, whatever the bound Image is.
		/// </summary>
		const string ErrorImage = "communication_alert_negative.png";
		/// <summary>
		/// Replaces the bound Image when an empty result comes from a FilterListViewModelStatus
		/// with active filters.
		/// </summary>
		const string NoFilteredDataImage = "representation_cant_find.png";

		/// <summary>
		/// Decides which error situations show the panel; see SetErrorStatus.
		/// </summary>
		public enum LocationType
		{
			Page = 0,
			ListView = 1,
		}

		public ViewModelStatusView()
		{
			InitializeComponent();
			// The click passes OnImpersonateUserSelected to the navigation service as a callback
			// that takes the selected User.
			btnImpersonateUser.Clicked += async (s, e) =>
			{
				await NavigationService.Instance.SelectImpersonateUserAsync(OnImpersonateUserSelected);
			};
		}

		/// <summary>
		/// The default is null, and OnStatusChanged ignores a null status, so binding null leaves
		/// the labels, badge and panel visibility as they were.
		/// </summary>
		public static readonly BindableProperty StatusProperty = BindableProperty.Create(
			nameof(Status), typeof(ViewModelStatus), typeof(ViewModelStatusView), default(ViewModelStatus),
			propertyChanged: OnStatusPropertyChanged);
		public ViewModelStatus Status
		{
			get { return (ViewModelStatus)GetValue(StatusProperty); }
			set { SetValue(StatusProperty, value); }
		}

		public static readonly BindableProperty ImpersonateImageProperty = BindableProperty.Create(
			nameof(ImpersonateImage), typeof(ImageSource), typeof(ViewModelStatusView), default(ImageSource));
		public ImageSource ImpersonateImage
		{
			get { return (ImageSource)GetValue(ImpersonateImageProperty); }
			set { SetValue(ImpersonateImageProperty, value); }
		}

		public static readonly BindableProperty ImageProperty = BindableProperty.Create(
			nameof(Image), typeof(ImageSource), typeof(ViewModelStatusView), default(ImageSource));
		public ImageSource Image
		{
			get { return (ImageSource)GetValue(ImageProperty); }
			set { SetValue(ImageProperty, value); }
		}

		/// <summary>
		/// Primary text in the error state; the secondary line comes from Status.ErrorMessage
		/// instead.
		/// </summary>
		public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create(
			nameof(ErrorMessage), typeof(string), typeof(ViewModelStatusView), string.Empty);
		public string ErrorMessage
		{
			get { return (string)GetValue(ErrorMessageProperty); }
			set { SetValue(ErrorMessageProperty, value); }
		}

		/// <summary>
		/// Overwrite the no-data texts only when ShowInternalUsersImpersonateButton is set and the
		/// current profile is internal.
		/// </summary>
		public static readonly BindableProperty PrimaryInternalUsersMessageProperty = BindableProperty.Create(
			nameof(PrimaryInternalUsersMessage), typeof(string), typeof(ViewModelStatusView), string.Empty);
		public string PrimaryInternalUsersMessage
		{
			get { return (string)GetValue(PrimaryInternalUsersMessageProperty); }
			set { SetValue(PrimaryInternalUsersMessageProperty, value); }
		}

		public static readonly BindableProperty SecondaryInternalUsersMessageProperty = BindableProperty.Create(
			nameof(SecondaryInternalUsersMessage), typeof(string), typeof(ViewModelStatusView), string.Empty);
		public string SecondaryInternalUsersMessage
		{
			get { return (string)GetValue(SecondaryInternalUsersMessageProperty); }
			set { SetValue(SecondaryInternalUsersMessageProperty, value); }
		}

		public static readonly BindableProperty PrimaryNoDataMessageProperty = BindableProperty.Create(
			nameof(PrimaryNoDataMessage), typeof(string), typeof(ViewModelStatusView), string.Empty);
		public string PrimaryNoDataMessage
		{
			get { return (string)GetValue(PrimaryNoDataMessageProperty); }
			set { SetValue(PrimaryNoDataMessageProperty, value); }
		}

		public static readonly BindableProperty SecondaryNoDataMessageProperty = BindableProperty.Create(
			nameof(SecondaryNoDataMessage), typeof(string), typeof(ViewModelStatusView), string.Empty);
		public string SecondaryNoDataMessage
		{
			get { return (string)GetValue(SecondaryNoDataMessageProperty); }
			set { SetValue(SecondaryNoDataMessageProperty, value); }
		}
		public static readonly BindableProperty PrimaryNoFilteredDataMessageProperty = BindableProperty.Create(
			nameof(PrimaryNoFilteredDataMessage), typeof(string), typeof(ViewModelStatusView), string.Empty);
		public string PrimaryNoFilteredDataMessage
		{
			get { return (string)GetValue(PrimaryNoFilteredDataMessageProperty); }
			set { SetValue(PrimaryNoFilteredDataMessageProperty, value); }
		}

		public static readonly BindableProperty SecondaryNoFilteredDataMessageProperty = BindableProperty.Create(
			nameof(SecondaryNoFilteredDataMessage), typeof(string), typeof(ViewModelStatusView), string.Empty);
		public string SecondaryNoFilteredDataMessage
		{
			get { return (string)GetValue(SecondaryNoFilteredDataMessageProperty); }
			set { SetValue(SecondaryNoFilteredDataMessageProperty, value); }
		}

		public static readonly BindableProperty LocationProperty = BindableProperty.Create(
			nameof(Location), typeof(LocationType), typeof(ViewModelStatusView), LocationType.Page);
		public LocationType Location
		{
			get { return (LocationType)GetValue(LocationProperty); }
			set { SetValue(LocationProperty, value); }
		}

		public static readonly BindableProperty ShowInternalUsersImpersonateButtonProperty = BindableProperty.Create(
			nameof(ShowInternalUsersImpersonateButton), typeof(bool), typeof(ViewModelStatusView), false);
		public bool ShowInternalUsersImpersonateButton
		{
			get { return (bool)GetValue(ShowInternalUsersImpersonateButtonProperty); }
			set { SetValue(ShowInternalUsersImpersonateButtonProperty, value); }
		}

		/// <summary>
		/// Returns false for a null user, a null or empty Id, or when StartImpersonationAsync
		/// reports failure; true only when impersonation started.
		/// </summary>
		async Task<bool> OnImpersonateUserSelected(User user)
		{
			if (!string.IsNullOrEmpty(user?.Id))
			{
				if (await NavigationService.Instance.StartImpersonationAsync(user.Id, user.FirstName, user.LastName))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The old status is unhooked before the new one is hooked, so a replaced status object no
		/// longer refreshes this view.
		/// </summary>
		private static void OnStatusPropertyChanged(BindableObject bindable, object o, object n)
		{
			if (bindable is ViewModelStatusView view)
			{
				if (o is INotifyPropertyChanged vmOld)
				{
					vmOld.PropertyChanged -= view.OnStatusPropertyChanged;
				}

				view.OnStatusChanged();

				if (n is INotifyPropertyChanged vmNew)
				{
					vmNew.PropertyChanged += view.OnStatusPropertyChanged;
				}
			}
		}

		/// <summary>
		/// Instance handler attached to the status's PropertyChanged; any property name causes a
		/// full refresh.
		/// </summary>
		void OnStatusPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnStatusChanged();
		}

		void OnStatusChanged()
		{
			// With no status there is nothing to decide, so the current display is kept.
			if (Status == null)
			{
				return;
			}

			// Label and image updates are marshalled to the main thread, since status changes may
			// be raised from other threads.
			Device.BeginInvokeOnMainThread(async () =>
			{
				bool visible = false;

				// A failed status shows the error state even if it also reports no data; the
				// no-data state needs IsLoaded as well, so an unloaded empty status falls through
				// to the cleared default state.
				if (!Status.IsSuccess)
				{
					visible = SetErrorStatus();
				}
				else if (Status.IsSuccess && Status.IsLoaded && Status.HasNoData)
				{
					visible = await SetNoDataStatusAsync();
				}
				else
				{
					visible = SetDefaultStatus();
				}

				// Also hides an error or no-data state whose bound texts are empty, which would
				// otherwise show only a badge.
				if (string.IsNullOrEmpty(PrimaryMessage.Text)
					&& string.IsNullOrEmpty(SecondaryMessage.Text))
				{
					// If there is no text then hide the container.
					visible = false;
				}

				MessageLayout.IsVisible = visible;
			});
		}

		private bool SetErrorStatus()
		{
			BadgeImage.Source = ErrorImage;
			PrimaryMessage.Text = ErrorMessage;
			SecondaryMessage.Text = Status.ErrorMessage;
			BadgeImage.IsVisible = true;

			// Page shows errors only when there is nothing to display, ListView only when items
			// exist; e.g. Location ListView with HasNoData true returns false, so the panel stays
			// hidden.
			return (Location == LocationType.Page && Status.HasNoData)
				|| (Location == LocationType.ListView && !Status.HasNoData);
		}

		private async Task ShowImpersonationButton()
		{
			// Only an internal profile changes the view; a null profile or any other user type
			// keeps the no-data texts and image already set.
			Profile profile = await ProfileService.Instance.GetProfileAsync();
			if (profile != null && profile.UserType == UserType.Internal)
			{
				PrimaryMessage.Text = PrimaryInternalUsersMessage;
				SecondaryMessage.Text = SecondaryInternalUsersMessage;
				btnImpersonateUser.IsVisible = true;
				BadgeImage.Source = ImpersonateImage;
				BadgeImage.IsVisible = true;
			}
		}

		private async Task<bool> SetNoDataStatusAsync()
		{
			// Only a FilterListViewModelStatus can report filters; any other status type counts as
			// unfiltered.
			var hasFilters = Status is FilterListViewModelStatus filterListViewModelStatus
				&& filterListViewModelStatus.HasFilters;

			BadgeImage.Source = hasFilters
				? NoFilteredDataImage
				: Image;

			PrimaryMessage.Text = hasFilters
				? PrimaryNoFilteredDataMessage
				: PrimaryNoDataMessage;
			SecondaryMessage.Text = hasFilters
				? SecondaryNoFilteredDataMessage
				: SecondaryNoDataMessage;
			// Runs after the no-data texts and image are set, so an internal profile can overwrite
			// them with the impersonation ones.
			if (this.ShowInternalUsersImpersonateButton == true)
			{
				await ShowImpersonationButton();
			}
			BadgeImage.IsVisible = true;

			// Always reports visible; OnStatusChanged still hides the panel if both labels end up
			// empty.
			return true;
		}

		private bool SetDefaultStatus()
		{
			// Clearing both labels also makes the emptiness check in OnStatusChanged yield hidden.
			BadgeImage.Source = null;
			BadgeImage.IsVisible = false;
			PrimaryMessage.Text = string.Empty;
			SecondaryMessage.Text = string.Empty;

			return false;
		}
	}
}
