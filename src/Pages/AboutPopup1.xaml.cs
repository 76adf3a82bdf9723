/*
 * Popup that binds to a given ReviewResult and can be dismissed by its button.
 */
using System;
using Movieverse.Models;
using Mopups.Pages;
using Mopups.Services;

namespace Movieverse.Pages;

public partial class AboutPopup1 : PopupPage
{
	public AboutPopup1(ReviewResult result)
	{
		InitializeComponent();
		BindingContext = result;
	}

	/// <summary>
	/// Closes every open popup, not just this one.
	/// </summary>
	private async void Button_OnClicked(object? sender, EventArgs e)
	{
		await MopupService.Instance.PopAllAsync();
	}
}
