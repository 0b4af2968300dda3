// Device stand-in: reminders. A reminder is shown on the text screen at its time; there is no icon badge.
using System;
using System.Collections.Generic;
using System.Threading;
using FormsHost;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Devices.ReminderService))]

namespace Rentetra.Devices
{
    public class ReminderService : IReminderService
    {
        private readonly Dictionary<int, Timer> _timers = new Dictionary<int, Timer>();

        public void Remind(int Id, DateTime dateTime, string title, string message)
        {
            RemindCancel(Id);
            var due = dateTime - DateTime.Now;
            lock (_timers)
                _timers[Id] = new Timer(_ => TextScreen.Notice("reminder: " + title + " - " + message), null, due < TimeSpan.Zero ? TimeSpan.Zero : due, Timeout.InfiniteTimeSpan);
        }

        public void RemindCancel(int Id)
        {
            lock (_timers)
            {
                if (_timers.TryGetValue(Id, out var timer))
                {
                    timer.Dispose();
                    _timers.Remove(Id);
                }
            }
        }

        public void ClearIconBadgeNumber()
        {
        }
    }
}
