global using System.Globalization;
global using CommunityToolkit.Mvvm.ComponentModel;
global using CommunityToolkit.Mvvm.Input;
global using Movieverse.Common;
global using Movieverse.Models;
global using Movieverse.Pages;
global using Movieverse.Services;
global using TMDbLib.Objects.General;
global using Movie = TMDbLib.Objects.Movies.Movie;
