/*
 * Marks the main page for reload, then makes the shell the root page.
 */
namespace Movieverse;

public class App : Application
{
    public App()
    {
        Globals.MainPageReloadRequired = true;
        MainPage = new AppShell();
    }
}
