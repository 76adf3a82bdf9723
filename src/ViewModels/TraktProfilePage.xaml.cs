using Microsoft.Maui.Controls;
using Movieverse.ViewModels;
using Plugin.MauiMtAdmob;
using Microsoft.Maui.Controls.Xaml;
namespace Movieverse.ViewModels;
public partial class TraktProfilePage : ContentPage
{
    public TraktProfilePage(SettingsViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
