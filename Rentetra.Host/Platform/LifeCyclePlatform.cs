using System;
using FormsHost;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.LifeCyclePlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// ILifeCycle of this machine: the version is the app assembly's; exit ends the text screen;
    /// there is no store to update from and no launcher to restart the app.
    /// </summary>
    public class LifeCyclePlatform : ILifeCycle
    {
        public void Exit()
        {
            FormsHost.Host.QuitRequested = true;
        }

        public void Update(bool isShowCheckUpdate)
        {
            if (isShowCheckUpdate)
                TextScreen.Notice("update: this machine runs the build it has");
        }

        public string GetVersion()
        {
            return typeof(Rentetra.Dependencies.ILifeCycle).Assembly.GetName().Version.ToString(3);
        }

        public void ReStartApp()
        {
            TextScreen.Notice("restart: start the host again");
            FormsHost.Host.QuitRequested = true;
        }
    }
}
