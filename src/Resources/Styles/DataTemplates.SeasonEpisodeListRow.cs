/*
 * Builds in code the view for one media list: a vertical stack holding a tappable header row above
 * a horizontal list of episodes. Each row binds to a MediaList item and reads its Title, Page and
 * Container. Tapping the header or its arrow runs GoToPageCommand on the nearest ancestor
 * BaseViewModel, passing Page. Colors, icons, styles, the converter and the item template all come
 * from application resources through FindResource.
 */
using CommunityToolkit.Maui.Animations;
using CommunityToolkit.Maui.Behaviors;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

using Movieverse.Models;
using Movieverse.ViewModels;

namespace Movieverse;

public partial class DataTemplates : ResourceDictionary
{
	private sealed partial class MediaListTemplateLoader
	{
		internal object LoadDataTemplate()
		{
			var container = new VerticalStackLayout();

			// Column 0 is a fixed 10 units for the accent bar. The title and the arrow split the
			// rest equally, in a single row 40 units high.
			var header = new Grid
			{
				ColumnDefinitions = new ColumnDefinitionCollection(
					new ColumnDefinition(new GridLength(10d)),
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(GridLength.Star)),
				Padding = new Thickness(10d, 5d, 20d, 5d),
				RowDefinitions = new RowDefinitionCollection(
					new RowDefinition(new GridLength(40d))),
				BackgroundColor = Colors.Transparent
			};

			// As tap feedback, the header fades to 0.3 opacity over 50 ms.
			header.Behaviors.Add(new AnimationBehavior
			{
				AnimationType = new FadeAnimation
				{
					Opacity = 0.3d,
					Length = 50u
				}
			});

			var headerTap = new TapGestureRecognizer();
			// The row's own binding context is the MediaList. The command is therefore taken from
			// the first ancestor whose binding context is a BaseViewModel.
			headerTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GoToPageCommand",
				source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(BaseViewModel))));
			headerTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(nameof(MediaList.Page)));
			header.GestureRecognizers.Add(headerTap);

			var accentBar = new BoxView
			{
				HorizontalOptions = LayoutOptions.Start
			};
			accentBar.SetAppTheme(VisualElement.BackgroundColorProperty, FindResource("Accent"), FindResource("AccentDark"));
			accentBar.WidthRequest = 3d;
			header.Children.Add(accentBar);

			var title = new Label
			{
				FontAttributes = FontAttributes.Bold
			};
			Grid.SetColumn(title, 1);
			title.SetAppTheme(Label.TextColorProperty, FindResource("LabelText"), FindResource("LabelTextDark"));
			title.SetBinding(Label.TextProperty, new Binding(nameof(MediaList.Title)));
			title.Style = (Style)FindResource("MediumLabel");
			title.VerticalOptions = LayoutOptions.Center;
			header.Children.Add(title);

			var arrow = new ImageButton();
			Grid.SetColumn(arrow, 2);
			// Visibility is the Page value run through the converter resource.
			arrow.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(MediaList.Page),
				converter: (IValueConverter)FindResource("StringNullOrEmptyBoolConverter")));
			arrow.SetAppTheme(ImageButton.SourceProperty, FindResource("IconArrowRight"), FindResource("IconArrowRightDark"));
			arrow.SetBinding(ImageButton.CommandProperty, new Binding("GoToPageCommand",
				source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(BaseViewModel))));
			arrow.SetBinding(ImageButton.CommandParameterProperty, new Binding(nameof(MediaList.Page)));
			arrow.HorizontalOptions = LayoutOptions.End;
			arrow.HeightRequest = 15d;
			arrow.WidthRequest = 15d;
			header.Children.Add(arrow);

			container.Children.Add(header);

			var episodes = new CollectionView();
			episodes.SetBinding(ItemsView.ItemsSourceProperty, new Binding(nameof(MediaList.Container)));
			// This text shows in place of the list when Container has no items.
			episodes.EmptyView = "No episode";
			episodes.ItemTemplate = (DataTemplate)FindResource("SeasonEpisodeTemplate");
			episodes.ItemsLayout = LinearItemsLayout.Horizontal;
			container.Children.Add(episodes);

			return container;
		}

		/// <summary>
		/// Returns null when no Application is running or the key is absent. The casts at the call
		/// sites then give null instead of throwing.
		/// </summary>
		private static object FindResource(string key)
		{
			return Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value) ? value : null;
		}
	}
}
