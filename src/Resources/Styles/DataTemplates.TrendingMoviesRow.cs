/*
 * Builds a trending-movies row as a two-row grid. The 450-unit top row holds a horizontally
 * swiping carousel, with a page indicator laid over its bottom centre. The 50-unit bottom row
 * holds an ad control. The carousel's items come from the Container property of the binding
 * context, and its item template and indicator colours come from application resources.
 */
namespace __XamlGeneratedCode__ {
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Graphics;
    using Movieverse.CustomControls;
    using Movieverse.Models;

    public partial class __Type36C0D64050AFF0F6 {

        private sealed partial class TrendingMoviesRowTemplateLoader {

            internal object LoadDataTemplate() {
                var rootGrid = new Grid();
                rootGrid.RowDefinitions = new RowDefinitionCollection(
                    new RowDefinition(new GridLength(450)),
                    new RowDefinition(new GridLength(50)));

                var indicatorView = new IndicatorView {
                    StyleId = "indicatorView",
                    Margin = new Thickness(10),
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.Center,
                    IndicatorColor = Colors.LightSlateGray,
                    IndicatorSize = 11
                };

                var carouselView = new CarouselView();
                carouselView.SetBinding(ItemsView.ItemsSourceProperty, new Binding(nameof(MediaList.Container)));
                // Linking the indicator to the carousel lets its dots follow the carousel's item
                // count and current position.
                carouselView.IndicatorView = indicatorView;
                carouselView.SetValue(ItemsView.ItemTemplateProperty, FindResource("TrendingMoviesTemplate"));
                carouselView.SetValue(CarouselView.ItemsLayoutProperty, new CarouselLayoutTypeConverter().ConvertFromInvariantString("HorizontalList"));
                rootGrid.Children.Add(carouselView);

                // Uses Primary under the light theme and PrimaryDark under the dark theme; a
                // missing or non-Color resource passes null.
                indicatorView.SetAppThemeColor(
                    IndicatorView.SelectedIndicatorColorProperty,
                    FindResource("Primary") as Color,
                    FindResource("PrimaryDark") as Color);
                // Both views sit in row 0; adding the indicator last draws it above the carousel.
                rootGrid.Children.Add(indicatorView);

                var admobControl = new AdmobControl();
                Grid.SetRow(admobControl, 1);
                rootGrid.Children.Add(admobControl);

                return rootGrid;
            }

            /// <summary>
            /// Searches only the application's resource dictionary, returning null when there is no
            /// current application or the key is absent.
            /// </summary>
            private static object FindResource(string key) {
                var resources = Application.Current?.Resources;
                if (resources != null && resources.TryGetValue(key, out var value)) {
                    return value;
                }
                return null;
            }
        }
    }
}
