/*
 * Builds one people-list row each time it is called: a tappable header with a bound title and an
 * arrow icon, stacked above a horizontal list of people that asks for more items as it nears its
 * end. Colors, icons, a style, a converter and the item template are looked up by key in the
 * current application's resources. The header tap and the arrow both run GoToPageCommand, taken
 * from the nearest ancestor whose binding context is a BaseViewModel, with the row's Page as the
 * parameter. Paging runs LoadMoreCommand from the nearest MoviesViewModel instead. The row's own
 * binding context must expose Title, Page and Container.
 */
namespace __XamlGeneratedCode__ {
    
    
    public partial class __Type36C0D64050AFF0F6 : global::Microsoft.Maui.Controls.ResourceDictionary {
        private sealed partial class PeopleListRowTemplateLoader {
            internal object LoadDataTemplate() {
                // Returns null, not an exception, when there is no current application or the key
                // is missing. The "as" casts at each call site also turn a value of the wrong type
                // into null, so any lookup can hand null to the property it sets.
                static object FindResource(string key) =>
                    global::Microsoft.Maui.Controls.Application.Current != null && global::Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue(key, out var value) ? value : null;

                global::Microsoft.Maui.Controls.VerticalStackLayout __StackLayout1 = new global::Microsoft.Maui.Controls.VerticalStackLayout();
                global::Microsoft.Maui.Controls.Grid __Grid1 = new global::Microsoft.Maui.Controls.Grid();
                // A 10-unit fixed column for the accent bar, then two Star columns that split what
                // is left equally. For example, a 300-wide grid minus 30 of horizontal padding
                // leaves 270: 10 go to column 0 and 130 to each of the other two.
                __Grid1.ColumnDefinitions = new global::Microsoft.Maui.Controls.ColumnDefinitionCollection {new global::Microsoft.Maui.Controls.ColumnDefinition{Width=new global::Microsoft.Maui.GridLength(10, global::Microsoft.Maui.GridUnitType.Absolute)}, new global::Microsoft.Maui.Controls.ColumnDefinition{Width=new global::Microsoft.Maui.GridLength(1, global::Microsoft.Maui.GridUnitType.Star)}, new global::Microsoft.Maui.Controls.ColumnDefinition{Width=new global::Microsoft.Maui.GridLength(1, global::Microsoft.Maui.GridUnitType.Star)}};
                __Grid1.Padding = new global::Microsoft.Maui.Thickness(10d, 5d, 20d, 5d);
                // A single row, fixed at 40 units high, so the header height does not depend on
                // the title's text.
                __Grid1.RowDefinitions = new global::Microsoft.Maui.Controls.RowDefinitionCollection {new global::Microsoft.Maui.Controls.RowDefinition{Height=new global::Microsoft.Maui.GridLength(40, global::Microsoft.Maui.GridUnitType.Absolute)}};
                __Grid1.BackgroundColor = global::Microsoft.Maui.Graphics.Colors.Transparent;
                global::CommunityToolkit.Maui.Animations.FadeAnimation 
                __FadeAnimation1 = new global::CommunityToolkit.Maui.Animations.FadeAnimation();
                // Fades the header to 30% opacity over 50 milliseconds. It is attached through an
                // AnimationBehavior on the grid to give visual feedback on the header.
                __FadeAnimation1.Opacity = 0.3;
                __FadeAnimation1.Length = 50;
                global::CommunityToolkit.Maui.Behaviors.AnimationBehavior 
                __AnimationBehavior1 = new global::CommunityToolkit.Maui.Behaviors.AnimationBehavior();
                __AnimationBehavior1.AnimationType = 
                __FadeAnimation1;
                __Grid1.Behaviors.Add(__AnimationBehavior1);
                global::Microsoft.Maui.Controls.TapGestureRecognizer __TapGestureRecognizer1 = new global::Microsoft.Maui.Controls.TapGestureRecognizer();
                // FindAncestorBindingContext walks up to the first element whose BindingContext is
                // a BaseViewModel, so the command comes from that view model rather than the row's
                // item. The parameter below still binds to the row's own Page.
                __TapGestureRecognizer1.SetBinding(global::Microsoft.Maui.Controls.TapGestureRecognizer.CommandProperty, new global::Microsoft.Maui.Controls.Binding("GoToPageCommand", source: new global::Microsoft.Maui.Controls.RelativeBindingSource(global::Microsoft.Maui.Controls.RelativeBindingSourceMode.FindAncestorBindingContext, typeof(global::Movieverse.ViewModels.BaseViewModel))));
                __TapGestureRecognizer1.SetBinding(global::Microsoft.Maui.Controls.TapGestureRecognizer.CommandParameterProperty, new global::Microsoft.Maui.Controls.Binding("Page"));
                __Grid1.GestureRecognizers.Add(__TapGestureRecognizer1);
                global::Microsoft.Maui.Controls.BoxView __BoxView1 = new global::Microsoft.Maui.Controls.BoxView();
                __BoxView1.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Start;
                // Uses Accent in the light theme and AccentDark in the dark theme. The bar is 3
                // wide and start-aligned inside the 10-wide first column.
                global::Microsoft.Maui.Controls.AppThemeExtensions.SetAppThemeColor(__BoxView1, global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, FindResource("Accent") as global::Microsoft.Maui.Graphics.Color, FindResource("AccentDark") as global::Microsoft.Maui.Graphics.Color);
                __BoxView1.WidthRequest = 3;
                __Grid1.Children.Add(__BoxView1);
                global::Microsoft.Maui.Controls.Label __Label1 = new global::Microsoft.Maui.Controls.Label();
                __Label1.FontAttributes = global::Microsoft.Maui.Controls.FontAttributes.Bold;
                global::Microsoft.Maui.Controls.Grid.SetColumn(__Label1, 1);
                global::Microsoft.Maui.Controls.AppThemeExtensions.SetAppThemeColor(__Label1, global::Microsoft.Maui.Controls.Label.TextColorProperty, FindResource("LabelText") as global::Microsoft.Maui.Graphics.Color, FindResource("LabelTextDark") as global::Microsoft.Maui.Graphics.Color);
                __Label1.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, new global::Microsoft.Maui.Controls.Binding("Title"));
                // Values set directly on the label, such as its bold weight and theme text color,
                // take precedence over this style's setters whatever the order of assignment.
                __Label1.Style = FindResource("MediumLabel") as global::Microsoft.Maui.Controls.Style;
                __Label1.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
                __Grid1.Children.Add(__Label1);
                global::Microsoft.Maui.Controls.ImageButton __ImageButton1 = new global::Microsoft.Maui.Controls.ImageButton();
                // The arrow is visible or hidden according to what StringNullOrEmptyBoolConverter
                // returns for Page.
                __ImageButton1.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, new global::Microsoft.Maui.Controls.Binding("Page", converter: FindResource("StringNullOrEmptyBoolConverter") as global::Microsoft.Maui.Controls.IValueConverter));
                global::Microsoft.Maui.Controls.Grid.SetColumn(__ImageButton1, 2);
                global::Microsoft.Maui.Controls.AppThemeExtensions.SetAppTheme(__ImageButton1, global::Microsoft.Maui.Controls.ImageButton.SourceProperty, FindResource("IconArrowRight"), FindResource("IconArrowRightDark"));
                // Uses the same command and parameter as the header tap, so tapping the arrow and
                // tapping the header lead to the same navigation.
                __ImageButton1.SetBinding(global::Microsoft.Maui.Controls.ImageButton.CommandProperty, new global::Microsoft.Maui.Controls.Binding("GoToPageCommand", source: new global::Microsoft.Maui.Controls.RelativeBindingSource(global::Microsoft.Maui.Controls.RelativeBindingSourceMode.FindAncestorBindingContext, typeof(global::Movieverse.ViewModels.BaseViewModel))));
                __ImageButton1.SetBinding(global::Microsoft.Maui.Controls.ImageButton.CommandParameterProperty, new global::Microsoft.Maui.Controls.Binding("Page"));
                __ImageButton1.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.End;
                __ImageButton1.HeightRequest = 15;
                __ImageButton1.WidthRequest = 15;
                __Grid1.Children.Add(__ImageButton1);
                __StackLayout1.Children.Add(__Grid1);
                global::Microsoft.Maui.Controls.CollectionView __CollectionView1 = new global::Microsoft.Maui.Controls.CollectionView();
                // Items come from Container. When it has no items, the string "No people" is shown
                // instead.
                __CollectionView1.SetBinding(global::Microsoft.Maui.Controls.ItemsView.ItemsSourceProperty, new global::Microsoft.Maui.Controls.Binding("Container"));
                __CollectionView1.EmptyView =  "No people";
                __CollectionView1.ItemsLayout = global::Microsoft.Maui.Controls.LinearItemsLayout.Horizontal;
                __CollectionView1.ItemTemplate = FindResource("PeopleListTemplate") as global::Microsoft.Maui.Controls.DataTemplate;
                // Fires the command once no more than one item is left past the last visible one.
                // With 20 items, that happens when index 18 comes into view.
                __CollectionView1.RemainingItemsThreshold = 1;
                // Resolved against a MoviesViewModel ancestor, not a BaseViewModel like the
                // navigation bindings, so loading more depends on the row sitting under that view
                // model.
                __CollectionView1.SetBinding(global::Microsoft.Maui.Controls.ItemsView.RemainingItemsThresholdReachedCommandProperty, new global::Microsoft.Maui.Controls.Binding("LoadMoreCommand", source: new global::Microsoft.Maui.Controls.RelativeBindingSource(global::Microsoft.Maui.Controls.RelativeBindingSourceMode.FindAncestorBindingContext, typeof(global::Movieverse.ViewModels.MoviesViewModel))));
                __CollectionView1.SetBinding(global::Microsoft.Maui.Controls.ItemsView.RemainingItemsThresholdReachedCommandParameterProperty, new global::Microsoft.Maui.Controls.Binding("Page"));
                __StackLayout1.Children.Add(__CollectionView1);
                // Every call builds and returns a new tree, so each data item gets its own
                // controls, bindings and behaviors.
                return __StackLayout1;
            }
        }
    }
}
