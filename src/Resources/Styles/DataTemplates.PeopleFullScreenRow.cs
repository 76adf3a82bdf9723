/*
 * Builds a vertical stack holding a horizontally scrolling carousel whose items come from the
 * bound media list's Container and are drawn with this dictionary's PeopleFullScreenTemplate
 * resource.
 */
namespace __XamlGeneratedCode__ {
	using Microsoft.Maui.Controls;
	using Movieverse.Models;

	public partial class __Type36C0D64050AFF0F6 : global::Microsoft.Maui.Controls.ResourceDictionary
	{
		private sealed class MediaListCarouselTemplate
		{
			internal __Type36C0D64050AFF0F6 root;

			internal object LoadDataTemplate()
			{
				var __element = new CarouselView();
				__element.SetBinding(ItemsView.ItemsSourceProperty, new Binding(nameof(MediaList.Container)));
				__element.SetValue(CarouselView.ItemsLayoutProperty, new CarouselLayoutTypeConverter().ConvertFromInvariantString("HorizontalList"));
				// The root must be assigned before this call, because the template is looked up by
				// key in that dictionary when each view is built.
				__element.SetValue(ItemsView.ItemTemplateProperty, root["PeopleFullScreenTemplate"]);

				var __layout = new VerticalStackLayout();
				__layout.Children.Add(__element);
				return __layout;
			}
		}
	}
}
