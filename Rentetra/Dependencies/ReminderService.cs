/*
 * Static pass-throughs to the IReminderService platform service for setting a reminder, clearing
 * the app icon badge and cancelling a reminder.
 */
using System;
using Xamarin.Forms;

namespace Rentetra.Dependencies
{

    public class ReminderService
    {
        public static void Remind(int Id, DateTime dateTime, string title, string message)
        {
            DependencyService.Get<IReminderService>().Remind(Id,dateTime, title, message );
        }
		public static void ClearIconBadgeNumber()
		{
			DependencyService.Get<IReminderService>().ClearIconBadgeNumber();
		}
        /// <summary>
        /// Takes the same Id that was given to Remind.
        /// </summary>
        public static void RemindCancel(int Id)
        {
            DependencyService.Get<IReminderService>().RemindCancel(Id);
        }
    }
}
