/*
 * Wraps the IHUD platform service behind a shared Instance for showing messages, success and error
 * notices, progress and dismissal. Each display method either calls the service on the current
 * thread or, when isInvokeOnMainThread is true, queues the call with
 * Device.BeginInvokeOnMainThread and returns at once, so the message appears only after the caller
 * has moved on.
 */
using Xamarin.Forms;
namespace Rentetra.Dependencies {
    public class HUD {
        public static HUD Instance = new HUD ();

        public void Show (string msg, bool isInvokeOnMainThread = false)
        {
            if (!isInvokeOnMainThread)
            {
                DependencyService.Get<IHUD> ().Show (msg);

            }
            else
            {
                // The service is resolved inside the lambda, so both the lookup and the call run
                // on the main thread.
                Device.BeginInvokeOnMainThread(()=>{
                    DependencyService.Get<IHUD>().Show(msg);
                });

            }


        }
        /// <summary>
        /// Second defaults to 2 for success and error notices, while ShowErrorLong takes no
        /// duration at all.
        /// </summary>
        public void ShowSuccess (string msg, bool isInvokeOnMainThread = false, int second = 2)
        {
            if (!isInvokeOnMainThread)
            {
                DependencyService.Get<IHUD> ().ShowSuccess (msg, second);

            }
            else
            {
                Device.BeginInvokeOnMainThread (() =>
                {
                    DependencyService.Get<IHUD> ().ShowSuccess (msg, second);
                });

            }
        }
        public void ShowError (string msg, bool isInvokeOnMainThread = false, int second = 2)
        {
            if (!isInvokeOnMainThread)
            {
                DependencyService.Get<IHUD> ().ShowError (msg, second);

            }
            else
            {
                Device.BeginInvokeOnMainThread (() =>
                {
                    DependencyService.Get<IHUD> ().ShowError (msg, second);
                });

            }
        }
        public void ShowErrorLong (string msg, bool isInvokeOnMainThread = false)
        {
            if (!isInvokeOnMainThread)
            {
                DependencyService.Get<IHUD> ().ShowErrorLong (msg);

            }
            else
            {
                Device.BeginInvokeOnMainThread (() =>
                {
                    DependencyService.Get<IHUD> ().ShowErrorLong (msg);
                });

            }
        }
        /// <summary>
        /// Here second comes before isInvokeOnMainThread, unlike the other methods, so a positional
        /// call such as ShowProgress(msg, 0, true) is needed to reach the main-thread path; second
        /// defaults to 0.
        /// </summary>
        public void ShowProgress (string msg, int second = 0, bool isInvokeOnMainThread = false)
        {
            if (!isInvokeOnMainThread)
            {
                DependencyService.Get<IHUD> ().ShowProgress (msg, second);

            }
            else
            {
                Device.BeginInvokeOnMainThread (() =>
                {
                    DependencyService.Get<IHUD> ().ShowProgress (msg, second);
                });

            }
        }
        public void Dismiss (bool isInvokeOnMainThread = false)
        {

            if (!isInvokeOnMainThread)
            {
                DependencyService.Get<IHUD> ().Dismiss ();

            }
            else
            {
                Device.BeginInvokeOnMainThread (() =>
                {
                    DependencyService.Get<IHUD> ().Dismiss ();
                });

            }
        }

        /// <summary>
        /// No thread option: this always calls the service on the caller's thread.
        /// </summary>
        public void CloseKeyBord ()
        {
            DependencyService.Get<IHUD>().CloseKeyBord();
        }

    }
}
