/*
 * Declares events raised when the on-screen keyboard is shown or hidden.
 */
using System;
namespace Rentetra.Dependencies
{
    public interface IKeyboardService
    {
        event EventHandler KeyboardIsShown;

        event EventHandler KeyboardIsHidden;
    }
}
