namespace Movieverse;

public partial class App : Application
{
    public App()
    {
        Globals.MainPageReloadRequired = true;
        MainPage = new AppShell();
    }
}
