/*
 * Pulls public keys for the contacts of one mail account from a server, in timed batches.
 * StartPullPK sets the account, raises the pull flag and arms the shared timer. Each tick stops
 * the timer and checks the network. It then works on a background task: it loads the contacts that
 * still need keys, takes the next ten from a cursor, saves the returned keys, marks those
 * addresses as pulled and rearms the timer. StopPullPK stops the timer and lowers the flag, and
 * StartTimer checks that flag before arming.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Rentetra.Dependencies;
using Rentetra.Comm;

namespace Rentetra.Helper
{
    public class ContactCertPkHelper
    {
        private ContactBLL _bllContact;
        private IUserDefinedTimer _timer;
        private string _mailAccount;
        /// <summary>
        /// Contacts still needing a key, plus the cursor to the next batch in that list; both are
        /// reset once the list is empty or used up.
        /// </summary>
        private List<ContactInfo> _noPulledContacts;
        private int _index;
        private bool _pullFlag;
        /// <summary>
        /// True while a batch runs on the background task; StartPullPK leaves the list and timer
        /// alone then, because the running batch rearms the timer itself.
        /// </summary>
        private bool _isRunning;
        
        private static ContactCertPkHelper _instance;

        public static ContactCertPkHelper Instance
        {
            get { return _instance ?? (_instance = new ContactCertPkHelper()); }
        }

        public ContactCertPkHelper()
        {
            _bllContact = BusinessFactory.GetInstance<ContactBLL>();

            _timer = UserDefinedTimer.GetTimer();
            _timer.TimerElapsed += TimerElapsed;
        }

        public void StartPullPK(string mailAccount)
        {
            if (string.IsNullOrEmpty(mailAccount))
            {
                throw new ArgumentNullException("mailAccount");
            }
            // Cancels any pending tick before the account is switched.
            StopPullPK();
            _mailAccount = mailAccount;
            _pullFlag = true;

            if (!_isRunning)
            {
                _noPulledContacts = null;
                StartTimer(5);
            }
        }

        public void StopPullPK()
        {
            if (_timer != null)
            {
                _timer.StopTimer();
            }

            _pullFlag = false;
        }

        private void StartTimer(int second)
        {
            if (_timer == null)
            {
                _timer = UserDefinedTimer.GetTimer();
                _timer.TimerElapsed += TimerElapsed;
            }

            // Zero means the 30-second default, not an immediate tick.
            if (second == 0)
            { //default to 30 seconds
                second = 30;
            }

            // Without the flag the timer stays stopped, so a batch finishing after StopPullPK does
            // not restart polling.
            if (!_pullFlag)
                return;

            _timer.StartTimer((second * 1000));
        }

        private void TimerElapsed()
        {
            _timer.StopTimer();
            if (!CurrentApp.IsNetworkConnected)
            {
                StartTimer(60); // wait for 60s if network not connect
                return;
            }

            Task.Run(() =>
            {
                try
                {
                    _isRunning = true;

                    // The account is captured so the whole batch is flagged against the account it
                    // started for.
                    var account = _mailAccount;

                    if (_noPulledContacts == null || _noPulledContacts?.Count == 0)
                    {
                        _index = 0;
                        _noPulledContacts = _bllContact.NeedPullPublicKeyEmails(_mailAccount);
                    }

                    if (_noPulledContacts.Count == 0 || _noPulledContacts.Count <= _index)
                    {
                        _noPulledContacts.Clear();
                        _index = 0;
                        StartTimer(180); //wait 3 min to check contacts count again
                        return;
                    }

                    List<ContactInfo> list = new List<ContactInfo>();
                    list.AddRange(_noPulledContacts);
                    int startIndex = _index;
                    // Example: with 23 contacts and _index 20, 20+10 >= 23 gives count 23, so
                    // addresses 20–22 are sent and _index becomes 23; the next tick takes the
                    // exhausted branch and waits 180 s.
                    int count = 
                        _index + 10 >= list.Count?
                        list.Count
                        : _index + 10; //send 10 contacts address one time
                    var spitList = new List<string>();
                    for (int i = startIndex; i < count; i++)
                    {
                        spitList.Add(list[i].MailAddress);
                        _index = i + 1;
                    }

                    GetPKFromServer(spitList, account);
                    // If the account changed during the fetch, the list is cleared so the next
                    // tick reloads it for the new account.
                    if (account != _mailAccount)
                    { //if main account changed
                        _noPulledContacts.Clear();
                    }

                    StartTimer(5);
                }
                catch (Exception)
                {
                    StartTimer(60); // exception and wait for 1 min, maybe network not stable.
                }
                finally
                {
                    _isRunning = false;
                }
            });
        }

        private void GetPKFromServer(List<string> contactAddresses, string mailAccount)
        {
            try
            {
                // Any exception is swallowed here, so the caller rearms at 5 s rather than 60 s;
                // the cursor has already moved past this batch, so failed addresses are not
                // retried until the list is reloaded.
                var result = ServiceCertHelper.GetPEMbyEmailNew(contactAddresses, true);
                if (result == null)
                {
                    return;
                }

                if (result.status != 1)
                {
                    return;
                }

                if (result.data.Count != 0)
                {
                    foreach (var info in result.data)
                    {
                        CertHelper.SaveCertPKFromSever(info); //compare and save
                    }
                }

                // Every requested address is flagged once the status is 1, including those for
                // which no key came back.
                foreach (var address in contactAddresses)
                {
                    _bllContact.UpdateAutoPullFlag(mailAccount, address.ToLowerInvariant().Trim()); //update address auto pull status
                }
                
            }
            catch (Exception)
            {
            }
        }

       
    }
}
