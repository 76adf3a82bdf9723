/*
 * Lets the user pick an image quality: a tap unchecks the previous radio button and checks the
 * tapped one, stores its text in Globals.ImageQuality, broadcasts it on the default messenger,
 * then closes the popup.
 */
using CommunityToolkit.Mvvm.Messaging;
using Mopups.Services;
using Movieverse.ViewModels;

namespace Movieverse.Pages;

public partial class ImageQualityPopup
{
    /// <summary>
    /// Last tapped button, kept so the next tap can uncheck it; null before the first tap.
    /// </summary>
    RadioButton? _prevRadioButton;
    public ImageQualityPopup(SettingsViewModel viewModel)
	{
		InitializeComponent();
	  BindingContext = viewModel;
	}
	
  async void Section_Tapped(object sender, TappedEventArgs e)
  {
    if (_prevRadioButton is not null)
    {
      _prevRadioButton.IsChecked = false;
    }
    var radioButton = sender as RadioButton;
    if (radioButton is not null)
    {
      radioButton.IsChecked = true;
      var imageQuality = radioButton.Content.ToString();
      Globals.ImageQuality = imageQuality;
      WeakReferenceMessenger.Default.Send(new ImageQualityChangedMessage(imageQuality));
      await MopupService.Instance.PopAsync();
    }
    _prevRadioButton = radioButton;
  }
}
