/*
 * Popup for picking a language: tapping a radio button stores its text in Globals.Language,
 * announces it as a ChangeLanguageMessage through the weak messenger, and then closes the popup
 * with animation.
 */
using CommunityToolkit.Mvvm.Messaging;
using Movieverse.ViewModels;
using Mopups.Pages;
using Mopups.Services;
namespace Movieverse.Pages;

public partial class LanguagePopup : PopupPage
{
	public LanguagePopup(SettingsViewModel viewModel)
	{
		InitializeComponent();

        BindingContext = viewModel;

    }

    RadioButton _prevRadioButton;
    async void Section_Tapped(object sender, TappedEventArgs e)
    {
        if(_prevRadioButton is not null)
        {
            _prevRadioButton.IsChecked =false;
        }
        // If the sender is not a RadioButton, nothing is stored or sent, and the remembered button
        // is cleared at the end.
        var rb = sender as RadioButton;
        if (rb is not null)
        {
           rb.IsChecked = true;
           var language = rb.Content.ToString();
            Globals.Language = language;

            WeakReferenceMessenger.Default.Send(new ChangeLanguageMessage(language));
           await MopupService.Instance.PopAsync(true);
        }
        _prevRadioButton = rb;
    }
}

public class Language : BindableObject
{
    public string Name { get; set; }
    public Language SelectedLanguage { get; set; }
    public bool Selected { get; set; }

}
