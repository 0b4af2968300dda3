/*
 * Declares a delegate type that takes one double and returns nothing.
 */
using MimeKit;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Size = Xamarin.Forms.Size;
using Rentetra.Renderers;
namespace Rentetra.Renderers
{
    public delegate void GetEditorHieght(double edhieght);
}
