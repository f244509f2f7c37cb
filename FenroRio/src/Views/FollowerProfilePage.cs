/*
 * Builds a follower's profile screen with a picture on top, a tappable e-mail line, a list of
 * phone numbers and a chat button, all bound to the view model's selected follower. The
 * constructor marks the view model busy and binds the page title. OnCreate then builds the whole
 * layout through GetCenterLayout.
 */
using Xamarin.Forms;
using FFImageLoading.Forms;
using Naylah.Xamarin.Controls.Customizations;
using FenroRio.ViewModels;
using Xamarin.Essentials;
using FenroRio.Helpers;
using FenroRio.Controls;
using FenroRio.Core.Data.DataModels;

namespace FenroRio.Views
{	
	class FollowerProfilePage : ContentPageDataBase<FollowerProfileViewModel>
	{
		public FollowerProfilePage() : base()
		{
			// The busy flag is set before OnCreate builds any view and is not cleared anywhere on
			// this page.
			Vm.IsBusy = true;

			this.SetBinding(TitleProperty, CreateBinding(vm => vm.PageTitle));
		}

		public override void OnCreate()
		{
			Content = GetCenterLayout();
		}

		View GetCenterLayout()
		{
			// Two rows are defined, but only the stack is ever added, without a row index, so it
			// lands in row 0, the star row.
			var screenGrid = new Grid()
			{
				RowDefinitions = new RowDefinitionCollection()
				{
					new RowDefinition(){ Height = GridLength.Star },
					new RowDefinition(){ Height = GridLength.Auto }
				}
			};


			var profileImageView = new CustomImage(Aspect.Fill){ HorizontalOptions = LayoutOptions.FillAndExpand };
			profileImageView.SetBinding(CachedImage.SourceProperty, CreateBinding(x => x.SelectedFollower.ImageUri));

			// Tapping the e-mail line runs OpenUriCommand. The bottom margin of 10 separates it
			// from the phone list below.
			var contactInformationView = PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
			{
				BindingValue = CreateBinding(x=>x.SelectedFollower.Email),
				IconUnicode = "\uF0E0",
				TapBehavior = new TapViewBehavior()
				{
					Command = Vm.OpenUriCommand
				},
				Margin = new Thickness(0, 0, 0, 10)
			});

			var listView = new ListView()
			{
				ItemTemplate = new DataTemplate(typeof(Controls.CustomCells.PhoneCell)),
				Margin = new Thickness(0, 0, 0, 10),
				HasUnevenRows = true
			};

			listView.SetBinding(ListView.ItemsSourceProperty, CreateBinding(x => x.PhoneList));
			// Because of the "as" cast, a tapped item that is not a Phone reaches OpenPhoneCommand
			// as null.
			listView.ItemTapped += (object sender, ItemTappedEventArgs i) => Vm.OpenPhoneCommand.Execute(i.Item as Phone);

			// The auto row sizes itself to the contact line, and the star row gives the phone list
			// the remaining height.
			var gridStackLayout = new Grid()
			{
				Padding = 10,
				RowDefinitions = new RowDefinitionCollection()
				{
					new RowDefinition(){ Height = GridLength.Auto },
					new RowDefinition(){ Height = GridLength.Star },
				}
			};

			gridStackLayout.Children.Add(contactInformationView, 0, 0);
			gridStackLayout.Children.Add(listView, 0, 1);

			var btnChat = new Button()
			{
				Text = "Conversar",
				WidthRequest = 150,
				FontSize = 16,
				HorizontalOptions = LayoutOptions.Center,
				BackgroundColor = App.Current.StyleKit.AccentColor,
				CornerRadius = 10,
				Command = Vm.OpenChatCommand,
				TextColor = App.Current.StyleKit.TextColorOfAccentColor
			};

			// The chat button is shown or hidden by BtnChatVisible, so the view model decides
			// whether chat is offered.
			btnChat.SetBinding(IsVisibleProperty, CreateBinding(x => x.BtnChatVisible));

			var stack = new StackLayout()
			{
				Spacing = 0,
				Children =
				{
					profileImageView,
					gridStackLayout,
					btnChat
				}
			};

			screenGrid.Children.Add(stack);
			return screenGrid;
		}
	}
}
