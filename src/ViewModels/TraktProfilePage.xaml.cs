/*
 * Shows a Trakt profile page whose bindings resolve against the injected settings view model.
 */
using Microsoft.Maui.Controls;
using Movieverse.ViewModels;
namespace Movieverse.ViewModels;
public partial class TraktProfilePage : ContentPage
{
    public TraktProfilePage(SettingsViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
