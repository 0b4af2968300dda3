using Xamarin.Forms;

namespace Rentetra.Dependencies
{
    public class UserDefinedTimer
    {
        /// <summary>
        /// GlobalInstance means every caller shares one timer object.
        /// </summary>
        public static IUserDefinedTimer GetTimer ()
        {
            return DependencyService.Get<IUserDefinedTimer>(DependencyFetchTarget.GlobalInstance);
        }
    }
}
