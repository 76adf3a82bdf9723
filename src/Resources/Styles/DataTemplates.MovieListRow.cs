/*
 * Builds the visual tree for one row of a media list in code: a tappable header with an accent
 * bar, a bold title, up to two tag buttons and a "more" image button, then a horizontal list of
 * the row's media items. LoadDataTemplate creates new elements on each call and binds them to the
 * row's own data (Title, ExtraInfo1, ExtraInfo2, Page, Container). The navigation and paging
 * commands are bound to the nearest ancestor view models, which are found by type. Colors, styles,
 * the converter and the item template are looked up by key in the application resources through
 * FindStaticResource, so those keys must be registered before a row is built.
 */
using CommunityToolkit.Maui.Animations;
using CommunityToolkit.Maui.Behaviors;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace __XamlGeneratedCode__ {
    public partial class __Type36C0D64050AFF0F6 : global::Microsoft.Maui.Controls.ResourceDictionary {
        private sealed partial class MovieListRowTemplateLoader {
            /// <summary>
            /// Returns a new VerticalStackLayout each time. The header grid is added before the
            /// collection view, so the header sits above the scrolling items.
            /// </summary>
            internal object LoadDataTemplate() {
                var container = new VerticalStackLayout();

                var grid = new Grid();
                // The first column is a fixed 10 units wide and holds the accent bar; the star
                // column takes all remaining width.
                grid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollection(
                    new ColumnDefinition(new GridLength(10.0)),
                    new ColumnDefinition(GridLength.Star)));
                grid.SetValue(Layout.PaddingProperty, new Thickness(10.0, 5.0, 20.0, 5.0));
                // The single row is fixed at 40 units, which caps the header height.
                grid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollection(
                    new RowDefinition(new GridLength(40.0))));
                grid.SetValue(VisualElement.BackgroundColorProperty, Colors.Transparent);

                // The animation length is in milliseconds, so the fade to 0.3 opacity runs for 50
                // ms and gives quick feedback when the header is touched.
                var fadeAnimation = new FadeAnimation();
                fadeAnimation.SetValue(FadeAnimation.OpacityProperty, 0.3);
                fadeAnimation.SetValue(BaseAnimation<VisualElement>.LengthProperty, 50u);
                var animationBehavior = new AnimationBehavior();
                animationBehavior.SetValue(AnimationBehavior.AnimationTypeProperty, fadeAnimation);
                grid.Behaviors.Add(animationBehavior);

                var goToPageTapGestureRecognizer = new TapGestureRecognizer();
                // A relative source is needed because the row's binding context is the row item,
                // not a view model. The command is taken from the nearest ancestor whose binding
                // context is a BaseViewModel.
                goToPageTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GoToPageCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(global::Movieverse.ViewModels.BaseViewModel))));
                goToPageTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Page"));
                grid.GestureRecognizers.Add(goToPageTapGestureRecognizer);

                var border = new BoxView();
                border.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                // The light or dark color is picked from the current app theme. A missing key
                // yields null through the as cast.
                border.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    FindStaticResource("Accent") as Color,
                    FindStaticResource("AccentDark") as Color);
                border.SetValue(VisualElement.WidthRequestProperty, 3.0);
                grid.Children.Add(border);

                // The stack sits in the star column. Its children also set Grid.Column, but a
                // HorizontalStackLayout ignores that property and lays them out in the order they
                // were added, 5 units apart.
                var horizontalStackLayout = new HorizontalStackLayout();
                horizontalStackLayout.SetValue(StackBase.SpacingProperty, 5.0);
                horizontalStackLayout.SetValue(Grid.ColumnProperty, 1);

                var primaryTextLabel = new Label();
                primaryTextLabel.SetValue(Label.FontAttributesProperty, FontAttributes.Bold);
                primaryTextLabel.SetValue(Grid.ColumnProperty, 1);
                primaryTextLabel.SetAppThemeColor(Label.TextColorProperty,
                    FindStaticResource("LabelText") as Color,
                    FindStaticResource("LabelTextDark") as Color);
                primaryTextLabel.SetBinding(Label.TextProperty, new Binding("Title"));
                primaryTextLabel.SetValue(VisualElement.StyleProperty, FindStaticResource("MediumLabel"));
                primaryTextLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                horizontalStackLayout.Children.Add(primaryTextLabel);

                var extraInfo1Button = new Button();
                extraInfo1Button.SetValue(Grid.ColumnProperty, 2);
                // Visibility is driven by ExtraInfo1 through the converter, so the tag appears or
                // disappears along with its text. Which way the mapping goes is set by the
                // converter.
                extraInfo1Button.SetBinding(VisualElement.IsVisibleProperty, new Binding("ExtraInfo1",
                    converter: FindStaticResource("StringNullOrEmptyBoolConverter") as IValueConverter));
                extraInfo1Button.SetBinding(Button.TextProperty, new Binding("ExtraInfo1"));
                extraInfo1Button.SetValue(Button.FontSizeProperty, 12.0);
                extraInfo1Button.SetValue(VisualElement.StyleProperty, FindStaticResource("TagButton"));
                extraInfo1Button.SetValue(Button.CornerRadiusProperty, 30);
                horizontalStackLayout.Children.Add(extraInfo1Button);

                // Works like the first tag but is bound to ExtraInfo2, with explicit start and
                // center alignment.
                var extraInfo2Button = new Button();
                extraInfo2Button.SetValue(Grid.ColumnProperty, 3);
                extraInfo2Button.SetBinding(VisualElement.IsVisibleProperty, new Binding("ExtraInfo2",
                    converter: FindStaticResource("StringNullOrEmptyBoolConverter") as IValueConverter));
                extraInfo2Button.SetBinding(Button.TextProperty, new Binding("ExtraInfo2"));
                extraInfo2Button.SetValue(Button.FontSizeProperty, 12.0);
                extraInfo2Button.SetValue(VisualElement.StyleProperty, FindStaticResource("TagButton"));
                extraInfo2Button.SetValue(Button.CornerRadiusProperty, 30);
                extraInfo2Button.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                extraInfo2Button.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                horizontalStackLayout.Children.Add(extraInfo2Button);
                grid.Children.Add(horizontalStackLayout);

                var moreButton = new ImageButton();
                // Visibility depends on Page, the same value that both this button and the header
                // tap send to GoToPageCommand.
                moreButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("Page",
                    converter: FindStaticResource("StringNullOrEmptyBoolConverter") as IValueConverter));
                moreButton.SetValue(Grid.ColumnProperty, 3);
                // The image is loaded by file name from the app's platform image resources.
                moreButton.SetValue(ImageButton.SourceProperty, ImageSource.FromFile("more"));
                moreButton.SetBinding(ImageButton.CommandProperty, new Binding("GoToPageCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(global::Movieverse.ViewModels.BaseViewModel))));
                moreButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("Page"));
                moreButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
                moreButton.SetValue(VisualElement.HeightRequestProperty, 15.0);
                moreButton.SetValue(VisualElement.WidthRequestProperty, 15.0);
                grid.Children.Add(moreButton);
                container.Children.Add(grid);

                var mediaCollectionView = new CollectionView();
                mediaCollectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Container"));
                mediaCollectionView.SetValue(ItemsView.EmptyViewProperty, "No media");
                // The converter turns the string into a linear layout that scrolls horizontally.
                mediaCollectionView.SetValue(StructuredItemsView.ItemsLayoutProperty, new ItemsLayoutTypeConverter().ConvertFromInvariantString("HorizontalList"));
                // The shared template renders each item. If the key is missing, the items fall
                // back to the default rendering.
                mediaCollectionView.SetValue(ItemsView.ItemTemplateProperty, FindStaticResource("MovieListTemplate"));
                // With a threshold of 1, scrolling so that only one item is left beyond the
                // visible ones runs LoadMoreCommand. For example, with 20 items loaded, it runs
                // when item 19 comes into view.
                mediaCollectionView.SetValue(ItemsView.RemainingItemsThresholdProperty, 1);
                // The command is resolved on the nearest MoviesViewModel ancestor and receives
                // this row's Page, so the view model can tell which list should load more.
                mediaCollectionView.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, new Binding("LoadMoreCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(global::Movieverse.ViewModels.MoviesViewModel))));
                mediaCollectionView.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandParameterProperty, new Binding("Page"));
                container.Children.Add(mediaCollectionView);
                return container;
            }

            /// <summary>
            /// Returns null when there is no running application or the key is absent. Callers cast
            /// with as, so an entry of the wrong type also ends up as null instead of throwing.
            /// </summary>
            private static object FindStaticResource(string key) {
                var resources = Application.Current?.Resources;
                if (resources != null && resources.TryGetValue(key, out var value))
                    return value;
                return null;
            }
        }
    }
}
