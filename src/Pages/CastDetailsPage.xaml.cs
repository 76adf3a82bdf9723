/*
 * Page that shows cast details by binding to the CastDetailsViewModel passed in.
 */
using Movieverse.ViewModels;
using Microsoft.Maui.Graphics;

namespace Movieverse.Pages;

public partial class CastDetailsPage : ContentPage
{
	public CastDetailsPage(CastDetailsViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
	}
}
