/*
 * Displays a page bound to the injected view model and starts that model's asynchronous
 * initialization whenever the page appears.
 */
using AsyncAwaitBestPractices;
using Movieverse.ViewModels;

namespace Movieverse.Pages;

public partial class FullScreenImagePage : ContentPage
{
    FullScreenImagesViewModel vm;

    public FullScreenImagePage(FullScreenImagesViewModel viewModel)
    {
        vm = viewModel;
        BindingContext = viewModel;
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Not awaited, so the page can show before loading finishes; the call repeats on every
        // appearance.
        vm.InitAsync().SafeFireAndForget();
    }
}
