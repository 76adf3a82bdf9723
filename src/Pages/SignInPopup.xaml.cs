/*
 * Popup page that binds its XAML to the supplied settings view model.
 */
using Mopups.Pages;

namespace Movieverse.Pages;

public partial class SignInPopup : PopupPage
{
	public SignInPopup(ViewModels.SettingsViewModel viewModel)
	{
		InitializeComponent();

		BindingContext = viewModel;
	}
}
