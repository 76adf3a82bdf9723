/*
 * Shows one genre's movies: the injected view model becomes the binding context, and the title
 * label is rebuilt from its genre name whenever the page appears.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using static Microsoft.Maui.Controls.Grid;
using static Microsoft.Maui.Controls.Shapes.Path;
using Movieverse.ViewModels;

namespace Movieverse.Pages;

public partial class MoviesByGenrePage : ContentPage
{
    private readonly MoviesByGenreViewModel vm;

    public MoviesByGenrePage(MoviesByGenreViewModel viewModel)
    {
        InitializeComponent();
        this.vm = viewModel;
        BindingContext = viewModel;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Set here, not in the constructor, so each appearance shows the view model's current
        // genre.
        LblTitle.Text = vm.Genre.name + " Movies";
    }
}
