using System;

namespace Rentetra.Dependencies
{
    /// <summary>
    /// Reminder service.
    /// </summary>
    public interface IReminderService
    {
        /// <summary>
        /// Remind the specified Id, dateTime, title and message.
        /// </summary>
        /// <param name="Id">Identifier.</param>
        /// <param name="dateTime">Date time.</param>
        /// <param name="title">Title.</param>
        /// <param name="message">Message.</param>
        void Remind(int Id, DateTime dateTime, string title, string message);

        /// <summary>
        /// 清空角标
        /// </summary>
        void ClearIconBadgeNumber();


        /// <summary>
        /// Remind cancel by the specified Id.
        /// </summary>
        /// <param name="Id">Identifier.</param>
        void RemindCancel(int Id);
    }


}
