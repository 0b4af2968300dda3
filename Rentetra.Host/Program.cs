using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Branenor.Portable.Common;
using FormsHost;
using Xamarin.Forms;

namespace Rentetra.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The phone heads set the screen size in device-independent units; here, a phone's.
            App.ScreenDipWidth = 360;
            App.ScreenDipHeight = 640;
            Start(() => new App(), Console.In, Console.Out);
            return 0;
        }

        /// <summary>
        /// Starts the app as the phone head did: the Forms host, the platform classes, the settings,
        /// then (on the main thread) the app and its OnStart, and the text screen until quit or end of input.
        /// </summary>
        public static void Start(Func<Application> createApp, TextReader input, TextWriter output)
        {
            FormsHost.Host.Init();
            RegisterPlatform();
            Setting.IsEncryption = HostSettings.IsEncryption;
            HostSettings.PointApiServersHere();
            TextScreen.AddRenderer<Rentetra.Views.MailDetailPage>(Renderers.MailDetailRenderer.Render);
            TextScreen.AddLongPress<Rentetra.Renderers.MyListView>((list, position) => list.OnLongPress(position));
            TextScreen.AddLongPress<Rentetra.Renderers.MyAttachmentsListView>((list, position) => list.OnLongPress(position));
            // The phone's tab renderer showed and hid the bottom tab bar; the screen prints the tabs always.
            TextScreen.AddRenderer<Rentetra.Views.BottomTabbedPage>(page =>
            {
                page.ShowBottomTab = page.HideBottomTab = () => { };
                return null;
            });
            TextScreen.AddRenderer<Rentetra.Views.WriteEmailPage>(Renderers.WriteEmailRenderer.Render);
            new TextScreen(input, output).Run(() => createApp().SendStart());
        }

        /// <summary>
        /// Registers every platform class of this assembly and of the device stand-ins that carries
        /// [assembly: Dependency(typeof(X))], as the phone heads' Forms.Init did.
        /// </summary>
        public static void RegisterPlatform()
        {
            var register = typeof(DependencyService).GetMethods(BindingFlags.Public | BindingFlags.Static)
                .First(m => m.Name == nameof(DependencyService.Register) && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 0);
            var assemblies = new[] { typeof(Program).Assembly, typeof(Rentetra.Devices.PermissionManager).Assembly };
            foreach (var attribute in assemblies.SelectMany(a => a.GetCustomAttributesData()).Where(a => a.AttributeType == typeof(DependencyAttribute)))
            {
                register.MakeGenericMethod((Type)attribute.ConstructorArguments[0].Value).Invoke(null, null);
            }
        }
    }
}
