// Stand-in for .NET MAUI's controls and layouts: plain objects that keep their values and raise the events code subscribes to (no renderer).
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls;

public class Element : BindableObject
{
    public string StyleId { get; set; }

    public Element Parent { get; set; }
}

public abstract class Behavior : BindableObject { }

public class VisualElement : Element
{
    public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement));
    public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
    public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d);
    public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);
    public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(VisualElement));

    public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }

    public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }

    public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }

    public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }

    public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }

    /// <summary>
    /// This is a plain property here, unlike MAUI, where IsEnabled is backed by IsEnabledProperty
    /// and can be bound or styled.
    /// </summary>
    public bool IsEnabled { get; set; } = true;

    public bool IsLoaded { get; private set; }

    public Geometry Clip { get; set; }

    public IList<Behavior> Behaviors { get; } = new List<Behavior>();

    public event EventHandler Loaded;

    public event EventHandler<FocusEventArgs> Focused;

    /// <summary>
    /// In this stub, Focus only raises Focused and returns true. In MAUI, Focus asks the platform
    /// for focus and returns whether it was granted.
    /// </summary>
    public bool Focus()
    {
        Focused?.Invoke(this, new FocusEventArgs());
        return true;
    }

    // Loaded is raised the first time the element is shown.
    internal void SendLoaded()
    {
        if (IsLoaded)
        {
            return;
        }
        IsLoaded = true;
        Loaded?.Invoke(this, EventArgs.Empty);
    }
}

public readonly record struct LayoutOptions(LayoutAlignment Alignment, bool Expands)
{
    public static readonly LayoutOptions Start = new(LayoutAlignment.Start, false);
    public static readonly LayoutOptions Center = new(LayoutAlignment.Center, false);
    public static readonly LayoutOptions End = new(LayoutAlignment.End, false);
    public static readonly LayoutOptions Fill = new(LayoutAlignment.Fill, false);
}

public enum LayoutAlignment { Start, Center, End, Fill }

[Flags]
public enum FontAttributes { Bold = 1 }

public interface IGestureRecognizer { }

public class View : VisualElement, IView
{
    public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
    public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);

    public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }

    public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }

    public Thickness Margin { get; set; }

    public IList<IGestureRecognizer> GestureRecognizers { get; } = new List<IGestureRecognizer>();
}

public class Layout : View
{
    public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout));

    public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

    public IList<IView> Children { get; } = new List<IView>();
}

public class StackBase : Layout
{
    public static readonly BindableProperty SpacingProperty = BindableProperty.Create("Spacing", typeof(double), typeof(StackBase));
}

public class VerticalStackLayout : StackBase { }

public class HorizontalStackLayout : StackBase { }

public class Grid : Layout
{
    public static readonly BindableProperty ColumnDefinitionsProperty = BindableProperty.Create(nameof(ColumnDefinitions), typeof(ColumnDefinitionCollection), typeof(Grid));
    public static readonly BindableProperty RowDefinitionsProperty = BindableProperty.Create(nameof(RowDefinitions), typeof(RowDefinitionCollection), typeof(Grid));
    public static readonly BindableProperty ColumnProperty = BindableProperty.Create("Column", typeof(int), typeof(Grid));
    public static readonly BindableProperty RowProperty = BindableProperty.Create("Row", typeof(int), typeof(Grid));

    public Grid()
    {
        ColumnDefinitions = new ColumnDefinitionCollection();
        RowDefinitions = new RowDefinitionCollection();
    }

    public ColumnDefinitionCollection ColumnDefinitions { get => (ColumnDefinitionCollection)GetValue(ColumnDefinitionsProperty); set => SetValue(ColumnDefinitionsProperty, value); }

    public RowDefinitionCollection RowDefinitions { get => (RowDefinitionCollection)GetValue(RowDefinitionsProperty); set => SetValue(RowDefinitionsProperty, value); }

    public double RowSpacing { get; set; }

    public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);

    public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
}

public sealed class ColumnDefinition
{
    public ColumnDefinition() { }

    public ColumnDefinition(GridLength width)
    {
        Width = width;
    }

    public GridLength Width { get; set; } = GridLength.Star;
}

public sealed class RowDefinition
{
    public RowDefinition() { }

    public RowDefinition(GridLength height)
    {
        Height = height;
    }

    public GridLength Height { get; set; } = GridLength.Star;
}

public sealed class ColumnDefinitionCollection : List<ColumnDefinition>
{
    public ColumnDefinitionCollection() { }

    public ColumnDefinitionCollection(params ColumnDefinition[] definitions) : base(definitions) { }
}

public sealed class RowDefinitionCollection : List<RowDefinition>
{
    public RowDefinitionCollection() { }

    public RowDefinitionCollection(params RowDefinition[] definitions) : base(definitions) { }
}

public class ContentView : View
{
    /// <summary>
    /// Content is a plain property here, while in MAUI it is bindable through ContentProperty.
    /// </summary>
    public View Content { get; set; }
}

public class Border : View
{
    public View Content { get; set; }
}

public class BoxView : View { }

public abstract class ImageSource : Element
{
    /// <summary>
    /// The file argument is ignored and the result holds no file name, unlike MAUI, whose
    /// FileImageSource keeps the name in its File property.
    /// </summary>
    public static ImageSource FromFile(string file) => new FileImageSource();
}

public sealed class FileImageSource : ImageSource
{
}

/// <summary>
/// Unlike MAUI's Image, this stub has only SourceProperty and no Source property.
/// </summary>
public class Image : View
{
    public static readonly BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(ImageSource), typeof(Image));

    public Aspect Aspect { get; set; }
}

public class ImageButton : View
{
    public static readonly BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(ImageSource), typeof(ImageButton));
    public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(ImageButton));
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(ImageButton));
}

public class Label : View
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label));
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(Label));
    public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Label));

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

    public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }

    public int MaxLines { get; set; } = -1;

    public LineBreakMode LineBreakMode { get; set; } = LineBreakMode.WordWrap;

    public TextAlignment HorizontalTextAlignment { get; set; }
}

public class Button : View
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(Button));
    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create("FontSize", typeof(double), typeof(Button));
    public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create("CornerRadius", typeof(int), typeof(Button), -1);

    public event EventHandler Clicked;

    public void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
}

public class RadioButton : View
{
    bool isChecked;

    public object Content { get; set; }

    public bool IsChecked
    {
        get => isChecked;
        set
        {
            if (isChecked == value)
            {
                return;
            }
            isChecked = value;
            CheckedChanged?.Invoke(this, new CheckedChangedEventArgs());
        }
    }

    public event EventHandler<CheckedChangedEventArgs> CheckedChanged;
}

public class InputView : View
{
    string text;

    public string Text
    {
        get => text;
        set
        {
            if (text == value)
            {
                return;
            }
            text = value;
            TextChanged?.Invoke(this, new TextChangedEventArgs());
        }
    }

    public event EventHandler<TextChangedEventArgs> TextChanged;
}

public class Entry : InputView
{
}

// Items are the ItemsSource items as strings; SelectedItem and SelectedIndex are kept in step.
public class Picker : View
{
    IList itemsSource;
    int selectedIndex = -1;

    public IList<string> Items { get; } = new List<string>();

    public IList ItemsSource
    {
        get => itemsSource;
        set
        {
            itemsSource = value;
            Items.Clear();
            foreach (var item in value ?? Array.Empty<object>())
            {
                Items.Add(item?.ToString());
            }
            SelectedIndex = Math.Clamp(selectedIndex, -1, Items.Count - 1);
        }
    }

    public int SelectedIndex
    {
        get => selectedIndex;
        set
        {
            if (selectedIndex == value)
            {
                return;
            }
            selectedIndex = value;
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public object SelectedItem
    {
        get => selectedIndex < 0 ? null : itemsSource != null ? itemsSource[selectedIndex] : Items[selectedIndex];
        set => SelectedIndex = itemsSource != null ? itemsSource.IndexOf(value) : Items.IndexOf(value?.ToString());
    }

    public event EventHandler SelectedIndexChanged;
}

public class TapGestureRecognizer : Element, IGestureRecognizer
{
    public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(TapGestureRecognizer));
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(TapGestureRecognizer));
    public int NumberOfTapsRequired { get; set; } = 1;
}

public interface IItemsLayout { }

public enum ItemsLayoutOrientation { Vertical, Horizontal }

public class LinearItemsLayout : IItemsLayout
{
    public static readonly IItemsLayout Horizontal = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);

    /// <summary>
    /// The orientation argument is ignored here, while MAUI keeps it in the layout's Orientation
    /// property.
    /// </summary>
    public LinearItemsLayout(ItemsLayoutOrientation orientation) { }

    /// <summary>
    /// Only the text HorizontalList gives a horizontal layout, and any other value gives a vertical
    /// one. MAUI's converters also read VerticalList, and for CollectionView grid forms such as
    /// VerticalGrid, 2, and they throw on text they do not recognise.
    /// </summary>
    internal static LinearItemsLayout FromName(object name) =>
        new(name as string == "HorizontalList" ? ItemsLayoutOrientation.Horizontal : ItemsLayoutOrientation.Vertical);
}

public class ItemsLayoutTypeConverter : TypeConverter
{
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) => LinearItemsLayout.FromName(value);
}

public class CarouselLayoutTypeConverter : TypeConverter
{
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) => LinearItemsLayout.FromName(value);
}

public abstract class ItemsView : View
{
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(ItemsView));
    public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView));
    public static readonly BindableProperty EmptyViewProperty = BindableProperty.Create(nameof(EmptyView), typeof(object), typeof(ItemsView));
    public static readonly BindableProperty RemainingItemsThresholdProperty = BindableProperty.Create(nameof(RemainingItemsThreshold), typeof(int), typeof(ItemsView), -1);
    public static readonly BindableProperty RemainingItemsThresholdReachedCommandProperty = BindableProperty.Create("RemainingItemsThresholdReachedCommand", typeof(ICommand), typeof(ItemsView));
    public static readonly BindableProperty RemainingItemsThresholdReachedCommandParameterProperty = BindableProperty.Create("RemainingItemsThresholdReachedCommandParameter", typeof(object), typeof(ItemsView));

    public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

    public object EmptyView { get => GetValue(EmptyViewProperty); set => SetValue(EmptyViewProperty, value); }

    public int RemainingItemsThreshold { get => (int)GetValue(RemainingItemsThresholdProperty); set => SetValue(RemainingItemsThresholdProperty, value); }
}

public class StructuredItemsView : ItemsView
{
    public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create(nameof(ItemsLayout), typeof(IItemsLayout), typeof(StructuredItemsView));

    public IItemsLayout ItemsLayout { get => (IItemsLayout)GetValue(ItemsLayoutProperty); set => SetValue(ItemsLayoutProperty, value); }
}

public class CollectionView : StructuredItemsView { }

public class CarouselView : ItemsView
{
    public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create("ItemsLayout", typeof(LinearItemsLayout), typeof(CarouselView));

    public IndicatorView IndicatorView { get; set; }
}

public class IndicatorView : View
{
    public static readonly BindableProperty SelectedIndicatorColorProperty = BindableProperty.Create("SelectedIndicatorColor", typeof(Color), typeof(IndicatorView));

    public Color IndicatorColor { get; set; }

    public double IndicatorSize { get; set; } = 6;
}
