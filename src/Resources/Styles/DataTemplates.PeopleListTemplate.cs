/*
 * Builds the visual for one person entry in a list: a three-row grid holding a clipped image, a
 * name label and an extra-info label. Taps on the image are bound to commands on the nearest
 * ancestor binding context of type BaseViewModel, each passing the entry itself as the parameter.
 * Colours, styles and the converter are fetched by key from the running application's resources.
 */
namespace __XamlGeneratedCode__
{
    using CommunityToolkit.Maui.Animations;
    using CommunityToolkit.Maui.Behaviors;
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Controls.Shapes;
    using Microsoft.Maui.Graphics;
    using Movieverse.ViewModels;

    public partial class __Type36C0D64050AFF0F6 : ResourceDictionary
    {
        private sealed partial class PeopleListTemplateLoader
        {
            /// <summary>
            /// Each call builds a fresh, unshared element tree.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Row 0 is fixed at 120 to match the image's requested height; rows 1 and 2 size
                // to their labels.
                var grid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition(new GridLength(120d)),
                        new RowDefinition(GridLength.Auto),
                        new RowDefinition(GridLength.Auto)
                    }
                };

                var image = new Image
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 120d,
                    WidthRequest = 120d
                };
                // Resources missing from the application come back null, so no theme colour is
                // applied for them.
                image.SetAppTheme(VisualElement.BackgroundColorProperty, LookupResource("LightBackground"), LookupResource("DarkBackground"));
                image.SetBinding(Image.SourceProperty, "Image");
                // A 50-radius ellipse centred at (60, 50) on a 120 by 120 image spans x 10 to 110
                // and y 0 to 100, so the bottom 20 units are cut off.
                image.Clip = new EllipseGeometry
                {
                    RadiusX = 50d,
                    RadiusY = 50d,
                    Center = new Point(60d, 50d)
                };
                image.Behaviors.Add(new AnimationBehavior
                {
                    AnimationType = new FadeAnimation
                    {
                        Opacity = 0.3,
                        Length = 50u
                    }
                });

                var detailsTap = new TapGestureRecognizer();
                // The command is taken from the first ancestor whose binding context is a
                // BaseViewModel; "." passes this entry as the parameter.
                detailsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GoToDetailsCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(BaseViewModel))));
                detailsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                image.GestureRecognizers.Add(detailsTap);

                // A second recogniser on the same image requires two taps, so single and double
                // taps reach different commands.
                var showImageTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
                showImageTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ShowImageCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(BaseViewModel))));
                showImageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                image.GestureRecognizers.Add(showImageTap);

                grid.Children.Add(image);

                var nameLabel = new Label
                {
                    Margin = new Thickness(0d, 0d, 0d, 0d),
                    WidthRequest = 120d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = (Style)LookupResource("SmallLabel")
                };
                Grid.SetRow(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, "Name");
                grid.Children.Add(nameLabel);

                var extraInfoLabel = new Label
                {
                    Margin = new Thickness(0d, 0d, 0d, 10d),
                    WidthRequest = 120d,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(extraInfoLabel, 2);
                // Visibility follows the converter's output for ExtraInfo.
                extraInfoLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ExtraInfo",
                    converter: (IValueConverter)LookupResource("StringNullOrEmptyBoolConverter")));
                extraInfoLabel.Style = (Style)LookupResource("ExtraInfoLabel");
                extraInfoLabel.SetBinding(Label.TextProperty, "ExtraInfo");
                grid.Children.Add(extraInfoLabel);

                return grid;
            }

            /// <summary>
            /// Returns null when there is no current application or the key is absent; casting null
            /// to Style or IValueConverter does not throw.
            /// </summary>
            private static object LookupResource(string key)
            {
                object value = null;
                Application.Current?.Resources.TryGetValue(key, out value);
                return value;
            }
        }
    }
}
