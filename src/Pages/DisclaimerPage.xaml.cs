/*
 * Page whose button click navigates through Shell to the "CustomizePreferencesPage" route.
 */
namespace Movieverse.Pages;

public partial class DisclaimerPage
{
    public DisclaimerPage()
    {
        InitializeComponent();
    }

    private async void Button_OnClicked(object sender, EventArgs e)
    {
        // Passing true animates the navigation transition.
        await Shell.Current.GoToAsync("CustomizePreferencesPage", true);
    }
}
