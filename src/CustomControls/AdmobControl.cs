/*
 * Wraps an ad banner view as a reusable content view.
 */
using Plugin.MauiMTAdmob.Controls;

namespace Movieverse.CustomControls;

public class AdmobControl : ContentView
{
    public AdmobControl()
    {
        Content = new MTAdView();
    }
}
