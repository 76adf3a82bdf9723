/*
 * Shows a MAUI page whose XAML bindings resolve against the passed-in view model.
 */
namespace Movieverse.Pages {
  public partial class ItemsPage : Microsoft.Maui.Controls.ContentPage {
    public ItemsPage(Movieverse.ViewModels.ItemsViewModel viewModel) {
      InitializeComponent();
      BindingContext = viewModel;
    }
  }
}
