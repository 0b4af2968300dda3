/*
 * Offers a shared Instance whose GiveRemark hands the call to the IAboutRemark implementation
 * resolved through DependencyService.
 */
using Xamarin.Forms;

namespace Rentetra.Dependencies
{
    public class AboutRemark : IAboutRemark
    {
        public static AboutRemark Instance = new AboutRemark();
        public void GiveRemark()
        {
            DependencyService.Get<IAboutRemark>().GiveRemark();
        }
    }
}
