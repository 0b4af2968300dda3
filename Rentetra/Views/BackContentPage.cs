/*
 * A page whose back navigation can be taken over by a CustomBackClicked subscriber; on iOS the
 * navigation bar's back button is hidden.
 */
using System;
using Xamarin.Forms;

namespace Rentetra.Views
{
    public class BackContentPage:ClearIOSBackButtonTitlePage
    {
        public BackContentPage()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasBackButton(this, false);
            }
        }

        public event EventHandler CustomBackClicked;
        public bool InvokeNavigationClick()
        {
            if (CustomBackClicked != null)
            {
                CustomBackClicked(this, EventArgs.Empty);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returning true cancels the default back navigation when a subscriber handled it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if(InvokeNavigationClick())
            {
                return true;
            }
            return base.OnBackButtonPressed();
        }
    }
}
