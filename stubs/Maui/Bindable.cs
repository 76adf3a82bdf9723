// Stand-in for .NET MAUI's bindable-object base (value store, no binding engine), resources, templates, commands and event args.
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls;

public class BindableObject : INotifyPropertyChanged
{
    readonly Dictionary<BindableProperty, object> values = new();
    object bindingContext;

    public event PropertyChangedEventHandler PropertyChanged;

    public object BindingContext
    {
        get => bindingContext;
        set
        {
            // Only PropertyChanged is raised; MAUI also raises BindingContextChanged.
            if (ReferenceEquals(bindingContext, value))
            {
                return;
            }
            bindingContext = value;
            OnPropertyChanged();
        }
    }

    public object GetValue(BindableProperty property) => values.TryGetValue(property, out var value) ? value : property.DefaultValue;

    public void SetValue(BindableProperty property, object value)
    {
        value = property.Coerce(value);
        if (Equals(GetValue(property), value))
        {
            return;
        }
        values[property] = value;
        OnPropertyChanged(property.PropertyName);
    }

    // Bindings are the renderer's: nothing is recorded.
    public void SetBinding(BindableProperty targetProperty, BindingBase binding) { }

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}

public sealed class BindableProperty
{
    BindableProperty(string propertyName, Type returnType, object defaultValue)
    {
        PropertyName = propertyName;
        ReturnType = returnType;
        DefaultValue = defaultValue ?? (returnType.IsValueType ? Activator.CreateInstance(returnType) : null);
    }

    public string PropertyName { get; }

    public Type ReturnType { get; }

    public object DefaultValue { get; }

    /// <summary>
    /// declaringType is ignored, and MAUI's further parameters (binding mode, validateValue,
    /// propertyChanged and the rest) do not exist here, so SetValue only stores the value and
    /// raises PropertyChanged, with no validation or callback.
    /// </summary>
    public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null) =>
        new(propertyName, returnType, defaultValue);

    // An int given for a double (or uint) property is stored as the property's type, as MAUI converts it.
    internal object Coerce(object value) =>
        value is IConvertible && ReturnType.IsPrimitive && !ReturnType.IsInstanceOfType(value)
            ? Convert.ChangeType(value, ReturnType, CultureInfo.InvariantCulture)
            : value;
}

public enum BindingMode { Default }

public abstract class BindingBase { }

// Taken and dropped: there is no binding engine.
public sealed class Binding : BindingBase
{
    public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null,
        string stringFormat = null, object source = null)
    {
    }
}

public enum RelativeBindingSourceMode { FindAncestorBindingContext }

public sealed class RelativeBindingSource
{
    public RelativeBindingSource(RelativeBindingSourceMode mode, Type ancestorType = null) { }
}

public interface IValueConverter { }

public static class BindableObjectExtensions
{
    public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default,
        IValueConverter converter = null, string stringFormat = null) =>
        self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));
}

// The app calls these by this name (MAUI has them in BindableObjectExtensions); themes are the renderer's: nothing is recorded.
public static class AppThemeExtensions
{
    public static void SetAppThemeColor(this BindableObject self, BindableProperty targetProperty, Color light, Color dark) { }

    public static void SetAppTheme<T>(this BindableObject self, BindableProperty targetProperty, T light, T dark) { }
}

public class ResourceDictionary : Dictionary<string, object> { }

public sealed class Style
{
}

public class DataTemplate
{
    public DataTemplate() { }

    public DataTemplate(Type type)
    {
        Type = type;
    }

    internal Type Type { get; }

    // A template of a type is made through the app's services, so pages with view-model parameters work.
    public object CreateContent() => Type == null ? null : Routing.Create(Type);
}

public abstract class DataTemplateSelector : DataTemplate
{
    protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
}

public class Command : ICommand
{
    readonly Action<object> execute;
    readonly Func<object, bool> canExecute;

    public Command(Action execute) : this(_ => execute()) { }

    public Command(Action<object> execute, Func<object, bool> canExecute = null)
    {
        this.execute = execute;
        this.canExecute = canExecute;
    }

    /// <summary>
    /// Handlers are dropped, so the event never fires; MAUI's Command keeps them and raises it from
    /// ChangeCanExecute, which this class lacks.
    /// </summary>
    public event EventHandler CanExecuteChanged { add { } remove { } }

    public bool CanExecute(object parameter) => canExecute?.Invoke(parameter) ?? true;

    public void Execute(object parameter) => execute(parameter);
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class QueryPropertyAttribute(string name, string queryId) : Attribute
{
    public string Name { get; } = name;

    public string QueryId { get; } = queryId;
}

public class TappedEventArgs : EventArgs
{
}

/// <summary>
/// Carries no data here; MAUI's has OldTextValue and NewTextValue.
/// </summary>
public class TextChangedEventArgs : EventArgs
{
}

public class FocusEventArgs : EventArgs
{
}

/// <summary>
/// Empty here; MAUI's carries the new checked state as Value.
/// </summary>
public class CheckedChangedEventArgs : EventArgs
{
}

public sealed class NavigatedToEventArgs : EventArgs
{
}

public sealed class NavigatedFromEventArgs : EventArgs
{
}
