/*
 * Asks the platform IMailGroupAccount to fetch all mail groups for a host and an account. Every
 * exception is swallowed, including the one from a missing implementation, so callers get no
 * failure signal.
 */
using System;
using Branenor.Portable.ViewModel;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Xamarin.Forms;

namespace Rentetra.Dependencies
{
    public static class MailGroupAccountDepenencies
    {
        public static void GetAllMailGroup(string host, string account, string passWord)
        {
            try
            {
                DependencyService.Get<IMailGroupAccount>().GetAllMailGroup(host, account, passWord);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
