/*
 * Data holder for the title, image and description of an intro screen.
 */
namespace Movieverse.Models
{
    public class IntroScreenModel
    {
        public string IntroTitle { get; set; }
        public string IntroImage { get; set; }
        public string IntroDescription { get; set; }
    }
}
