/*
 * Declares a single platform call that closes the app.
 */
namespace Rentetra.Dependencies
{
    public interface ICloseApplication
    {
        void CloseApp();
    }
}
