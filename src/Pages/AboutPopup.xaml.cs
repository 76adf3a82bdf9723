/*
 * Popup page that shows data from the SettingsViewModel it receives as its binding context.
 */
using Movieverse.ViewModels;
using Mopups.Pages;

namespace Movieverse.Pages;

public partial class AboutPopup : PopupPage
{
    public AboutPopup(SettingsViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
