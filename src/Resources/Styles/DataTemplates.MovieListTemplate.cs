/*
 * Builds in code the visual tree for one movie card, used as an item template: a tappable poster
 * inside a border, followed by a two-row grid with a name and optional extra info. Each control
 * binds to the item's Image, Name and ExtraInfo. The tap command is taken from an ancestor view
 * model and receives the item itself. Styles and the converter are looked up by key, first in this
 * dictionary and then in the application's resources.
 */
using CommunityToolkit.Maui.Animations;
using CommunityToolkit.Maui.Behaviors;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Movieverse.ViewModels;

namespace Movieverse.Resources.Styles {
    public partial class DataTemplates : ResourceDictionary {

        private object LoadDataTemplate() {
            VerticalStackLayout cardLayout = new VerticalStackLayout();

            Border posterBorder = new Border();
            posterBorder.HeightRequest = 100.0;
            posterBorder.Margin = new Thickness(5.0, 0.0);
            posterBorder.Style = (Style)GetStaticResource("BorderCardView");
            // The toolkit behavior plays a 50 ms fade to 0.3 opacity on the poster when it is
            // tapped.
            posterBorder.Behaviors.Add(new AnimationBehavior {
                AnimationType = new FadeAnimation { Opacity = 0.3, Length = 50u }
            });

            TapGestureRecognizer detailsTap = new TapGestureRecognizer();
            // The item's own binding context is the movie, so the command is found on the first
            // ancestor whose BindingContext is a BaseViewModel.
            detailsTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("GoToDetailsCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(BaseViewModel))));
            // The "." path passes the whole bound item as the command parameter.
            detailsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            posterBorder.GestureRecognizers.Add(detailsTap);

            Grid posterGrid = new Grid();
            posterGrid.RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto));

            Image posterImage = new Image();
            posterImage.Aspect = Aspect.AspectFit;
            posterImage.HeightRequest = 100.0;
            posterImage.SetBinding(Image.SourceProperty, new Binding("Image"));
            posterGrid.Children.Add(posterImage);

            posterBorder.Content = posterGrid;
            cardLayout.Children.Add(posterBorder);

            Grid infoGrid = new Grid();
            infoGrid.Margin = new Thickness(0.0, 5.0, 0.0, 20.0);
            infoGrid.RowSpacing = 5.0;
            infoGrid.WidthRequest = 120.0;
            infoGrid.RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto));

            Label nameLabel = new Label();
            nameLabel.MaxLines = 2;
            nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
            nameLabel.WidthRequest = 120.0;
            nameLabel.Style = (Style)GetStaticResource("SmallLabel");
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            infoGrid.Children.Add(nameLabel);

            Label extraInfoLabel = new Label();
            extraInfoLabel.MaxLines = 2;
            extraInfoLabel.LineBreakMode = LineBreakMode.TailTruncation;
            extraInfoLabel.WidthRequest = 120.0;
            // The name label sits in row 0 by default, so this places the extra info below it.
            Grid.SetRow(extraInfoLabel, 1);
            // Whether the label is visible depends on ExtraInfo, run through the converter stored
            // under that key.
            extraInfoLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("ExtraInfo", converter: (IValueConverter)GetStaticResource("StringNullOrEmptyBoolConverter")));
            extraInfoLabel.Style = (Style)GetStaticResource("ExtraInfoLabel");
            extraInfoLabel.SetBinding(Label.TextProperty, new Binding("ExtraInfo"));
            infoGrid.Children.Add(extraInfoLabel);

            cardLayout.Children.Add(infoGrid);
            return cardLayout;
        }

        /// <summary>
        /// Keys in this dictionary shadow application-wide keys. A missing key returns null, and
        /// callers cast that null as it is.
        /// </summary>
        private object GetStaticResource(string key) {
            if (TryGetValue(key, out object value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
