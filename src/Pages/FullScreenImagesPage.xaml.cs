/*
 * Shows a full-screen image view bound to its view model, starting the view model's initialization
 * without waiting each time the page appears.
 */
using AsyncAwaitBestPractices;
using Movieverse.ViewModels;

namespace Movieverse.Pages;

public partial class FullScreenImagesPage : ContentPage
{
    private readonly FullScreenImagesViewModel vm;
    public FullScreenImagesPage(FullScreenImagesViewModel viewModel)
    {
        this.BindingContext = vm = viewModel;
        this.InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Runs on every appearance, and the page renders while initialization continues in the
        // background.
        vm.InitAsync().SafeFireAndForget();
    }
}
