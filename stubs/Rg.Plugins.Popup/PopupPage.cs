// Stand-in for the Rg.Plugins.Popup package (served by no registry here): a popup is a
// ContentPage kept on PopupNavigation's own stack above the app's pages. Called members only.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>A page shown above the current page until it is popped.</summary>
    public class PopupPage : ContentPage
    {
        /// <summary>Runs once the popup is shown.</summary>
        protected virtual Task OnAppearingAnimationEndAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>Runs when the popup starts to close.</summary>
        protected virtual Task OnDisappearingAnimationBeginAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>True closes the popup when the area outside it is tapped.</summary>
        protected virtual bool OnBackgroundClicked()
        {
            return true;
        }

        internal Task AppearingAnimationEnd() => OnAppearingAnimationEndAsync();

        internal Task DisappearingAnimationBegin() => OnDisappearingAnimationBeginAsync();
    }
}
