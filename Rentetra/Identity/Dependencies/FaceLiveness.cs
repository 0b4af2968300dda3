/*
 * Forwards a face liveness check to the platform IFaceLiveness service registered with
 * DependencyService.
 */
using System;
using Xamarin.Forms;

namespace Rentetra.Identity.Dependencies
{
    public static class FaceLiveness
    {
        public static void Check(Action<string> callback)
        {
            DependencyService.Get<IFaceLiveness>().Check(callback);
        }
    }
}
