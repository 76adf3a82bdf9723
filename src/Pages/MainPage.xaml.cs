/*
 * Hosts the main movie page and declares string-carrying message types for language, region and
 * image-quality changes, plus an image-quality option with a selected flag. The page binds to a
 * MoviesViewModel and, on appearing, reloads it only when a global flag asks for it. Focusing the
 * search bar navigates to another route, and the back button asks before quitting.
 */
using Movieverse.Models;
using Movieverse.ViewModels;
using System.Xml.Serialization;
using AsyncAwaitBestPractices;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Newtonsoft.Json;

namespace Movieverse.Pages;

public class ImageQuality
{
	public string Name { get; set; }
	public bool Selected { get; set; }
}

public class ChangeLanguageMessage : ValueChangedMessage<string>
{
	public ChangeLanguageMessage(string value) : base(value)
	{
	}
}
public class ChangeRegionMessage : ValueChangedMessage<string>
{
	public ChangeRegionMessage(string value) : base(value)
	{
	}
}

public class ImageQualityChangedMessage : ValueChangedMessage<string>
{
	public ImageQualityChangedMessage(string value) : base(value)
	{
	}
}
public partial class MainPage : ContentPage
{
	private readonly MoviesViewModel _viewModel;

	public MainPage(MoviesViewModel viewModel)
	{
		try
		{

			InitializeComponent();
			BindingContext = _viewModel = viewModel;
		}
		catch (Exception e)
		{
			Console.WriteLine(e);
		}
	}

	protected override void OnNavigatedFrom(NavigatedFromEventArgs args)
	{
		base.OnNavigatedFrom(args);
	}

	protected override void OnNavigatedTo(NavigatedToEventArgs args)
	{
		base.OnNavigatedTo(args);
	}

	protected override async void OnAppearing()
	{
		try
		{
			base.OnAppearing();

			
				// The flag is cleared only after InitAsync completes, so if it throws, the flag
				// stays set and the next appearance retries.
				if (Globals.MainPageReloadRequired is false)
					return;

				await _viewModel.InitAsync();
				Globals.MainPageReloadRequired = false;
			
		}
		catch (Exception e)
		{
			Console.WriteLine(e);
		}
	}

	private void SearchBar_OnFocused(object sender, FocusEventArgs e)
	{
		// Navigation is not awaited, so the focus handler returns at once.
		Shell.Current.GoToAsync("TestPage").SafeFireAndForget();
	}

	protected override bool OnBackButtonPressed()
	{
		// The continuation may run off the UI thread, so Quit is dispatched to the main thread.
		DisplayAlert("Exit Movieverse?", "Do you want to exit?", "Yes", "No").ContinueWith(task => {
			if (task.Result)
			{
				// Exit the app
				MainThread.BeginInvokeOnMainThread(() => Application.Current.Quit());
			}
		});
		// This returns before the user answers, so the page stays put whatever they choose.
		return true; // Return true to prevent the default back navigation
	}
}
