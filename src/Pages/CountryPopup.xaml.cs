/*
 * Popup for picking a region: tapping a radio button stores its text in Globals.Region, broadcasts
 * it as a ChangeRegionMessage through the weak messenger, and then closes the popup with
 * animation.
 */
using CommunityToolkit.Mvvm.Messaging;
using Movieverse.ViewModels;
using Mopups.Pages;
using Mopups.Services;
namespace Movieverse.Pages;

public partial class CountryPopup : PopupPage
{
	public CountryPopup(SettingsViewModel viewModel)
	{
		InitializeComponent();

        BindingContext = viewModel;

    }

    /// <summary>
    /// Holds the last tapped button, so the next tap can uncheck it before checking the new one.
    /// </summary>
    RadioButton _prevRadioButton;
    async void Section_Tapped(object sender, TappedEventArgs e)
    {
        if(_prevRadioButton is not null)
        {
            _prevRadioButton.IsChecked =false;
        }
        var rb = sender as RadioButton;
        if (rb is not null)
        {
           rb.IsChecked = true;
           var country = rb.Content.ToString();
            Globals.Region = country;

            WeakReferenceMessenger.Default.Send(new ChangeRegionMessage(country));
           await MopupService.Instance.PopAsync(true);
        }
        _prevRadioButton = rb;
    }
}

public class Country : BindableObject
{
    public string Name { get; set; }
    public Country SelectedCountry { get; set; }
    public bool Selected { get; set; }

}
