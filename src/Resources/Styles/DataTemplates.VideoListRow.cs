/*
 * Builds a video section in code: a tappable header row with an accent bar, a bound title and an
 * arrow button, above a horizontally scrolling list bound to the item's Container. Tapping the
 * header and pressing the arrow both run GoToPageCommand from the nearest ancestor whose binding
 * context is a BaseViewModel, passing the item's Page. Colors, icons, the style, the converter and
 * the item template are looked up by key in the application-wide resources.
 */
namespace __XamlGeneratedCode__ {
    using CommunityToolkit.Maui.Animations;
    using CommunityToolkit.Maui.Behaviors;
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Graphics;
    using Movieverse.ViewModels;

    public partial class __Type36C0D64050AFF0F6 : global::Microsoft.Maui.Controls.ResourceDictionary {
        private sealed partial class VideoListRowTemplateLoader {
            internal object LoadDataTemplate() {
                // Yields null when there is no current Application or the key is absent, so the
                // casts below with as leave a missing style or template as null instead of
                // throwing.
                static object Resource(string key) =>
                    Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value) ? value : null;

                var sectionLayout = new VerticalStackLayout {
                    Margin = new Thickness(0, 0, 0, 20)
                };

                // Column 0 is a fixed 10 units for the accent bar, and the title and arrow columns
                // split the rest equally; for example, a 300-wide header minus 30 of horizontal
                // padding and 10 fixed leaves 130 for each star column.
                var header = new Grid {
                    ColumnDefinitions = {
                        new ColumnDefinition(new GridLength(10)),
                        new ColumnDefinition(GridLength.Star),
                        new ColumnDefinition(GridLength.Star)
                    },
                    Padding = new Thickness(10, 5, 20, 5),
                    RowDefinitions = {
                        new RowDefinition(new GridLength(40))
                    },
                    BackgroundColor = Colors.Transparent
                };
                // Fades the header to 0.3 opacity over 50 milliseconds as touch feedback.
                header.Behaviors.Add(new AnimationBehavior {
                    AnimationType = new FadeAnimation {
                        Opacity = 0.3,
                        Length = 50u
                    }
                });

                var headerTap = new TapGestureRecognizer();
                // The row's own binding context is the section item, so the command must be found
                // on an ancestor's view model rather than on the item.
                headerTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("GoToPageCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(BaseViewModel))));
                headerTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Page"));
                header.GestureRecognizers.Add(headerTap);

                var accentBar = new BoxView {
                    HorizontalOptions = LayoutOptions.Start
                };
                accentBar.SetAppTheme(VisualElement.BackgroundColorProperty, Resource("Accent"), Resource("AccentDark"));
                accentBar.WidthRequest = 3;
                // With no column set, the bar sits in column 0, 3 wide and aligned to the start of
                // that 10-wide column.
                header.Children.Add(accentBar);

                var titleLabel = new Label {
                    FontAttributes = FontAttributes.Bold
                };
                Grid.SetColumn(titleLabel, 1);
                titleLabel.SetAppTheme(Label.TextColorProperty, Resource("LabelText"), Resource("LabelTextDark"));
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
                titleLabel.Style = Resource("MediumLabel") as Style;
                titleLabel.VerticalOptions = LayoutOptions.Center;
                header.Children.Add(titleLabel);

                var openPageButton = new ImageButton();
                Grid.SetColumn(openPageButton, 2);
                // Visibility follows Page through the converter, so the arrow can hide for items
                // whose Page gives false.
                openPageButton.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Page", converter: Resource("StringNullOrEmptyBoolConverter") as IValueConverter));
                openPageButton.SetAppTheme(ImageButton.SourceProperty, Resource("IconArrowRight"), Resource("IconArrowRightDark"));
                openPageButton.SetBinding(ImageButton.CommandProperty,
                    new Binding("GoToPageCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(BaseViewModel))));
                openPageButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("Page"));
                openPageButton.HorizontalOptions = LayoutOptions.End;
                openPageButton.HeightRequest = 15;
                openPageButton.WidthRequest = 15;
                header.Children.Add(openPageButton);

                sectionLayout.Children.Add(header);

                var mediaCollection = new CollectionView();
                mediaCollection.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Container"));
                // This text shows when Container yields no items.
                mediaCollection.EmptyView = "No video";
                mediaCollection.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);
                // Each video is drawn with the shared VideoTemplate resource.
                mediaCollection.ItemTemplate = Resource("VideoTemplate") as DataTemplate;
                sectionLayout.Children.Add(mediaCollection);

                return sectionLayout;
            }
        }
    }
}
