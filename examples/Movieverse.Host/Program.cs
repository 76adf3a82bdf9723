// Plays the phone for Movieverse: starts the app as MAUI's Android head would, then reads one input line at a time
// (a command, a tap, typing, a tab or the back button), waits until the screen's work is done and prints the screen.
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Mopups.Services;
using Movieverse;
using Movieverse.Models;

// Start clears the static popup stack and builds the app before the first screen is printed.
Phone.Start();
Console.WriteLine(Phone.Print());
// Reads until end of input; each line is one action, followed by a printout of the screen it
// leaves.
while (Console.ReadLine() is { } line)
{
    if (string.IsNullOrWhiteSpace(line))
        continue;
    try
    {
        Phone.Run(line.Trim());
    }
    catch (Exception e)
    {
        // Reflection and Wait wrap the real exception, so one level is unwrapped to show its
        // message.
        Console.WriteLine("ERROR: " + (e.InnerException ?? e).Message);
    }
    Console.WriteLine(Phone.Print());
}

public static class Phone
{
    /// <summary>
    /// Non-public members are included, so a page's private named elements and event handlers can
    /// be reached.
    /// </summary>
    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    public static void Start()
    {
        // MopupService.Instance is static and outlives the app, so popups left from an earlier
        // start are closed first.
        while (MopupService.Instance.PopupStack.Count > 0)
            MopupService.Instance.PopAsync().Wait();
        // Resolving IApplication constructs App, whose constructor installs the shell.
        MauiProgram.CreateMauiApp().Services.GetRequiredService<IApplication>();
        WaitIdle();
    }

    /// <summary>
    /// An open popup covers the page, so the topmost one counts as the screen.
    /// </summary>
    public static Page Screen => MopupService.Instance.PopupStack.LastOrDefault() ?? Shell.Current.CurrentPage;

    public static void Run(string line)
    {
        // The first word is the action and the rest is its argument, spaces included. Actions are
        // tried in order: back, tab, type, a view-model command named word plus "Command", then a
        // page method.
        var words = line.Split(' ', 2);
        var arg = words.Length > 1 ? words[1] : null;
        var page = Screen;
        var context = page.BindingContext;
        if (words[0] == "back")
        {
            // A popup closes first. A page that doesn't handle back is left by navigating one
            // level up.
            if (page is Mopups.Pages.PopupPage)
                MopupService.Instance.PopAsync().Wait();
            else if (!page.SendBackButtonPressed())
                Shell.Current.GoToAsync("..").Wait();
        }
        else if (words[0] == "tab")
        {
            // Tab names are routes, which are page type names from AppShell: "tab WatchlistPage".
            Shell.Current.GoToAsync("//" + arg).Wait();
        }
        else if (words[0] == "type")
        {
            // "type Field text": a picker selects the item equal to text, or index -1 if none
            // matches; any other element gets its Text set.
            var parts = arg.Split(' ', 2);
            var element = page.GetType().GetField(parts[0], Members)?.GetValue(page);
            if (element is Picker picker)
                picker.SelectedIndex = picker.Items.IndexOf(parts[1]);
            else
                ((dynamic)element).Text = parts[1];
        }
        else if (context?.GetType().GetProperty(words[0] + "Command")?.GetValue(context) is ICommand command)
        {
            command.Execute(Resolve(context, arg));
            (command as IAsyncRelayCommand)?.ExecutionTask?.Wait();
        }
        else
        {
            // Otherwise the word names an event handler. The sender is a checked RadioButton whose
            // Content is the argument. The second parameter's type decides the event args, which
            // are created without a constructor unless they are plain EventArgs.
            var handler = page.GetType().GetMethod(words[0], Members)
                          ?? throw new InvalidOperationException($"{page.GetType().Name} has no {words[0]}");
            var argsType = handler.GetParameters()[1].ParameterType;
            handler.Invoke(page, [new RadioButton { Content = arg, IsChecked = true },
                argsType == typeof(EventArgs) ? EventArgs.Empty : RuntimeHelpers.GetUninitializedObject(argsType)]);
        }
        WaitIdle();
    }

    // "Prop[i]" is the i-th item of a collection property, "Row[i][j]" item j of the i-th home row; else the text.
    static object Resolve(object context, string arg)
    {
        // "Row[1][3]" trims to "Row[1][3" and splits into Row, "1]", 3; trimming gives Row, 1, 3,
        // which is item 3 of row 1's Container.
        if (arg == null || !arg.EndsWith(']'))
            return arg;
        var parts = arg.TrimEnd(']').Split('[').Select(x => x.TrimEnd(']')).ToArray();
        if (parts[0] == "Row")
            return ((MediaList)((IList)Property(context, "MovieListsToDisplay"))[int.Parse(parts[1])]).Container[int.Parse(parts[2])];
        return ((IList)Property(context, parts[0]))[int.Parse(parts[1])];
    }

    static object Property(object target, string name) => target?.GetType().GetProperty(name)?.GetValue(target);

    public static void WaitIdle()
    {
        // Polls every 25 ms and returns after six quiet polls in a row (about 150 ms idle), or
        // after at most 600 polls (about 15 s).
        for (int i = 0, quiet = 0; i < 600 && quiet < 6; i++)
        {
            Thread.Sleep(25);
            quiet = Busy(Screen?.BindingContext) ? 0 : quiet + 1;
        }
    }

    static bool Busy(object context) =>
        context != null && (Property(context, "IsBusy") is true || context.GetType().GetProperties()
            .Any(p => typeof(IAsyncRelayCommand).IsAssignableFrom(p.PropertyType) && ((IAsyncRelayCommand)p.GetValue(context)).IsRunning));

    public static string Print()
    {
        var page = Screen;
        var screen = new StringBuilder($"== {page.GetType().Name}\n");
        var context = page.BindingContext;
        foreach (var property in context?.GetType().GetProperties() ?? [])
        {
            // Only properties declared in the app's assembly are printed, which drops MAUI
            // base-class properties; commands are skipped.
            if (property.DeclaringType.Assembly != typeof(MauiProgram).Assembly || typeof(ICommand).IsAssignableFrom(property.PropertyType))
                continue;
            var value = property.GetValue(context);
            // Each home row prints as one line: its title, then the names of the items in its
            // Container.
            if (property.Name == "MovieListsToDisplay")
                foreach (MediaList row in (IList)value)
                    screen.AppendLine($"{row.Title}: {string.Join(", ", row.Container.Select(Name))}");
            else if (value is IEnumerable items and not string)
                screen.AppendLine($"{property.Name}: {string.Join(", ", items.Cast<object>().Select(Name))}");
            else
                screen.AppendLine($"{property.Name}: {Name(value)}");
        }
        return screen.ToString();
    }

    static string Name(object item)
    {
        // The label is the first found of Name, name, Title and Image, else the item itself. A
        // Value property adds "=value", so Name Sort with Value 2 prints "Sort=2".
        var name = Property(item, "Name") ?? Property(item, "name") ?? Property(item, "Title") ?? Property(item, "Image") ?? item;
        return Property(item, "Value") is { } value ? $"{name}={value}" : name?.ToString();
    }
}
