/*
 * Welcome page that binds its view model and opens the disclaimer page.
 */
using Movieverse.ViewModels;

namespace Movieverse.Pages;

public partial class WelcomePage
{
    private readonly IntroScreenViewModel vm;
    
    public WelcomePage(IntroScreenViewModel viewModel)
    {
        InitializeComponent();
        // Stores the view model and makes it the binding source.
        BindingContext = this.vm = viewModel;
    }

    private async void Button_OnClicked(object sender, EventArgs e)
    {
        // Navigates by the DisclaimerPage route name with animation.
        await Shell.Current.GoToAsync(nameof(DisclaimerPage), true);
    }
}
