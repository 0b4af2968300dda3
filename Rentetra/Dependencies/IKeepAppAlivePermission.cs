namespace Rentetra.Dependencies
{
	/// <summary>
	/// Keep app alive permission.
	/// </summary>
	public interface IKeepAppAlivePermission
	{
		/// <summary>
		/// Open BackgroundRunning.
		/// </summary>
		void OpenBackgroundRunning();

		/// <summary>
		/// Show NotificationPage.
		/// </summary>
		void ShowNotificationPage();
	}
}
