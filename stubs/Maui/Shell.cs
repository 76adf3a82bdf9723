// Stand-in for .NET MAUI's Shell: items, tabs, routes and GoToAsync navigation with page events (no renderer).
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.Maui.Controls;

public class Shell : Page
{
    internal ShellItem currentItem;
    Page shown;
    bool started;

    public Shell()
    {
        Items = new ShellElements<ShellItem>(this);
    }

    public static Shell Current => Application.Current?.MainPage as Shell;

    public IList<ShellItem> Items { get; }

    public ShellItem CurrentItem
    {
        get => currentItem ?? Items.FirstOrDefault();
        set
        {
            currentItem = value;
            Refresh();
        }
    }

    // The top page of the current section's stack.
    public Page CurrentPage => CurrentItem?.CurrentItem?.TopPage;

    public Task GoToAsync(ShellNavigationState state) => GoToAsync(state, true, null);

    public Task GoToAsync(ShellNavigationState state, bool animate) => GoToAsync(state, animate, null);

    // "//Route": that ShellContent's tab at its root page; "Route": a registered route pushed; "..": back.
    public Task GoToAsync(ShellNavigationState state, bool animate, IDictionary<string, object> parameters)
    {
        // animate is ignored and the navigation is done before returning, so the task is already
        // complete, unlike MAUI, where it finishes when the navigation does.
        var location = state.Location.OriginalString;
        // Query strings are not split off: a part such as route?id=1 is looked up whole and ends
        // in RouteError, where MAUI turns ?key=value pairs into query parameters.
        var parts = location.Split('/', StringSplitOptions.RemoveEmptyEntries).ToList();
        if (location.StartsWith("//"))
        {
            // Only ShellContent routes, and only the first part, are matched; MAUI also resolves
            // routes set on ShellItem and ShellSection, as in //item/section/content.
            var content = Items.SelectMany(i => i.Items).SelectMany(s => s.Items).FirstOrDefault(c => parts.Count > 0 && c.Route == parts[0])
                ?? throw RouteError(location);
            var section = (ShellSection)content.Parent;
            section.currentItem = content;
            section.Pushed.Clear();
            ((ShellItem)section.Parent).currentItem = section;
            currentItem = (ShellItem)section.Parent;
            parts.RemoveAt(0);
        }
        if (parts.Any(p => p != ".." && Routing.Find(p) == null))
        {
            throw RouteError(location);
        }
        var stack = CurrentItem.CurrentItem;
        foreach (var part in parts)
        {
            if (part != "..")
            {
                stack.Pushed.Add((Page)Routing.Create(Routing.Find(part)));
            }
            else if (stack.Pushed.Count > 0)
            {
                stack.Pushed.RemoveAt(stack.Pushed.Count - 1);
            }
        }
        if (parameters != null)
        {
            // Only [QueryProperty] is honoured; a target implementing IQueryAttributable is not
            // called, unlike MAUI.
            ApplyQueryAttributes(stack.TopPage, parameters);
            ApplyQueryAttributes(stack.TopPage?.BindingContext, parameters);
        }
        Refresh();
        return Task.CompletedTask;
    }

    internal void Start()
    {
        started = true;
        Refresh();
    }

    internal void PopToRoot()
    {
        CurrentItem?.CurrentItem?.Pushed.Clear();
        Refresh();
    }

    // Shows the current page if it is not the one shown: the old one disappears, the new one loads (first time), appears, is navigated to.
    internal void Refresh()
    {
        var page = started ? CurrentPage : null;
        if (page == null || page == shown)
        {
            return;
        }
        var old = shown;
        shown = page;
        old?.SendDisappearing();
        old?.SendNavigatedFrom();
        if (shown == page)
        {
            page.SendLoaded();
        }
        if (shown == page)
        {
            page.SendAppearing();
        }
        if (shown == page)
        {
            page.SendNavigatedTo();
        }
    }

    static ArgumentException RouteError(string location) => new($"unable to figure out route for: {location}", "uri");

    // [QueryProperty(name, queryId)]: property `name` gets parameters[queryId].
    static void ApplyQueryAttributes(object target, IDictionary<string, object> parameters)
    {
        foreach (var query in target?.GetType().GetCustomAttributes<QueryPropertyAttribute>(true) ?? [])
        {
            if (parameters.TryGetValue(query.QueryId, out var value))
            {
                var property = target.GetType().GetProperties().First(p => p.Name == query.Name && p.CanWrite);
                property.SetValue(target, value);
            }
        }
    }
}

sealed class ShellElements<T>(Element owner) : Collection<T> where T : Element
{
    protected override void InsertItem(int index, T item)
    {
        item.Parent = owner;
        base.InsertItem(index, item);
    }
}

public class BaseShellItem : Element
{
    public string Route { get; set; }
}

public class ShellItem : BaseShellItem
{
    internal ShellSection currentItem;

    public ShellItem()
    {
        Items = new ShellElements<ShellSection>(this);
    }

    public IList<ShellSection> Items { get; }

    public ShellSection CurrentItem
    {
        get => currentItem ?? Items.FirstOrDefault();
        set
        {
            currentItem = value;
            (Parent as Shell)?.Refresh();
        }
    }

    public static implicit operator ShellItem(ShellSection shellSection)
    {
        if (shellSection.Parent is ShellItem item)
        {
            item.CurrentItem = shellSection;
            return item;
        }
        return new ShellItem { Items = { shellSection } };
    }

    public static implicit operator ShellItem(ShellContent shellContent) => (ShellSection)shellContent;
}

public class ShellSection : BaseShellItem
{
    internal ShellContent currentItem;
    internal readonly List<Page> Pushed = new();

    public ShellSection()
    {
        Items = new ShellElements<ShellContent>(this);
    }

    public IList<ShellContent> Items { get; }

    public ShellContent CurrentItem
    {
        get => currentItem ?? Items.FirstOrDefault();
        set
        {
            if (value != CurrentItem)
            {
                Pushed.Clear();
            }
            currentItem = value;
            (Parent?.Parent as Shell)?.Refresh();
        }
    }

    internal Page TopPage => Pushed.Count > 0 ? Pushed[^1] : CurrentItem?.Page;

    public static implicit operator ShellSection(ShellContent shellContent)
    {
        if (shellContent.Parent is ShellSection section)
        {
            section.CurrentItem = shellContent;
            return section;
        }
        return new ShellSection { Items = { shellContent } };
    }
}

public class ShellContent : BaseShellItem
{
    public DataTemplate ContentTemplate { get; set; }

    public object Content { get; set; }

    // Made once, when first shown, from ContentTemplate through the app's services.
    internal Page Page => Content as Page ?? (Page)(Content = ContentTemplate?.CreateContent());
}

public class TabBar : ShellItem { }

public class ShellNavigationState(string location)
{
    public Uri Location { get; } = new(location, UriKind.RelativeOrAbsolute);

    public static implicit operator ShellNavigationState(string location) => new(location);
}

public static class Routing
{
    static readonly ConcurrentDictionary<string, Type> routes = new();
    static readonly IServiceProvider noServices = new ServiceCollection().BuildServiceProvider();

    public static void RegisterRoute(string route, Type type) => routes[route] = type;

    internal static Type Find(string route) => routes.TryGetValue(route, out var type) ? type : null;

    // Pages and templates come from the app's services (IPlatformApplication.Current), as MAUI makes them.
    internal static object Create(Type type) => ActivatorUtilities.GetServiceOrCreateInstance(IPlatformApplication.Current?.Services ?? noServices, type);
}
