/*
 * Declares a Frame subclass with no added members, so it behaves exactly like Frame.
 */
using Xamarin.Forms;

namespace Rentetra.Identity.Renderers
{
    public class CustomFrame : Frame
    {
        public CustomFrame()
        {
        }
    }
}
