/*
 * Page whose XAML binds to the view model passed to its constructor.
 */
using Movieverse.ViewModels;

namespace Movieverse.Pages;

public partial class TrailersPage
{
    private readonly TrailersViewModel1 _viewModel;

    public TrailersPage(TrailersViewModel1 viewModel)
    {
        InitializeComponent();

        // The same instance is kept in the field and used as binding context.
        BindingContext = _viewModel = viewModel;
    }
}
