/*
 * Holds one image path, set from the navigation query key ImagePath, for a full-screen image view.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace Movieverse.ViewModels;

[QueryProperty(nameof(ImagePath), nameof(ImagePath))]
public partial class FullScreenImageViewModel : ObservableObject
{
    [ObservableProperty]
    public string imagePath;

    public FullScreenImageViewModel()
    {
    }
}
