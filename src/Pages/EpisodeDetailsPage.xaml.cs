/*
 * Code-behind for an episode details page that receives its view model by constructor injection.
 * It uses that view model's series id and the global region to open a themoviedb.org watch page in
 * the system browser.
 */
using System;
using System.Runtime.ExceptionServices;
using AsyncAwaitBestPractices;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Movieverse.Models;
using Movieverse.ViewModels;

namespace Movieverse.Pages;

public partial class EpisodeDetailsPage : ContentPage
{
    private readonly EpisodeDetailsViewModel _viewModel;

    public EpisodeDetailsPage(EpisodeDetailsViewModel viewModel)
    {
        InitializeComponent();

        // The same instance backs the XAML bindings and the click handler, so both see the same
        // state.
        BindingContext = _viewModel = viewModel;
    }

    
    
    private void BtnBookmark_OnClicked(object sender, EventArgs e)
    {
        
    }
    
    private void BtnHistory_OnClicked(object sender, EventArgs e)
    {
        
    }


    private void Button_OnClicked(object sender, EventArgs e)
    {
        try
        {
            var uri = new Uri($"https://www.themoviedb.org/tv/{_viewModel.EpPageParams.SeriesId}/watch?locale={Globals.Reg}");
            // The open is not awaited, so this catch only sees synchronous failures, such as
            // building the Uri.
            Browser.Default.OpenAsync(uri, BrowserLaunchMode.SystemPreferred).
                SafeFireAndForget();
        }
        catch (Exception ex)
        {
            return;
        }
    }

    
}
