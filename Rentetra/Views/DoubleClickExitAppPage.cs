/*
 * On Android, a first back press shows a prompt and a second one within about two seconds exits
 * the app through ILifeCycle. Pages that inherit this class get that behavior.
 */
using Xamarin.Forms;
using System.Threading.Tasks;
using Rentetra.Dependencies;
using Branenor.Portable.Res;

namespace Rentetra.Views
{
    /// <summary>
    /// 查询页面 按返回键 2次退出app
    /// 需要实现此功能的页面 请继承本画面类
    /// </summary>
    public class DoubleClickExitAppPage : ClearIOSBackButtonTitlePage
    {
        int BackButtonClickCount = 0;

        protected override bool OnBackButtonPressed()
        {
            //安卓按两次返回键 退出App
            if (Device.RuntimePlatform == Device.Android)
            {
                // Every press schedules its own reset to zero after 2000 ms, which closes the
                // window for the second press.
                Task.Delay(2000).ContinueWith((t) =>
                {
                    BackButtonClickCount = 0;
                });

                if (++BackButtonClickCount == 2)
                {
                    DependencyService.Get<ILifeCycle>().Exit();
                    return false;
                }
                else
                {
                    HUD.Instance.Show(AppResource.再按一次将会退出);
                }

                return true;
            }
            else
            {
                // Returning true consumes the press, so back never pops this page on other
                // platforms.
                return true;
            }        
        }
    }
}
