using Xamarin.Forms;

namespace Rentetra.Dependencies
{
    public class UserDefinedTimer
    {
        /// <summary>
        /// NewInstance gives every caller its own timer object, each with its own interval.
        /// </summary>
        public static IUserDefinedTimer GetTimer ()
        {
            return DependencyService.Get<IUserDefinedTimer>(DependencyFetchTarget.NewInstance);
        }
    }
}
