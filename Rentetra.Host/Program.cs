using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Rentetra.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            RegisterPlatform();
            return 0;
        }

        /// <summary>
        /// Registers every platform class of this assembly that carries [assembly: Dependency(typeof(X))],
        /// as the phone heads' Forms.Init did.
        /// </summary>
        public static void RegisterPlatform()
        {
            var register = typeof(DependencyService).GetMethods(BindingFlags.Public | BindingFlags.Static)
                .First(m => m.Name == nameof(DependencyService.Register) && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 0);
            foreach (var attribute in typeof(Program).Assembly.GetCustomAttributesData().Where(a => a.AttributeType == typeof(DependencyAttribute)))
            {
                register.MakeGenericMethod((Type)attribute.ConstructorArguments[0].Value).Invoke(null, null);
            }
        }
    }
}
