/*
 * Shows the stored log entries in a list, each with its time as text and its content as detail,
 * and a scrollable label below that shows the full content of the tapped entry. A toolbar item
 * clears the logs along with the certificate-check data.
 */
using System.Collections.ObjectModel;
using Branenor.Portable.Business;
using Branenor.Portable.ComConst;
using Rentetra.Views;
using Branenor.Portable.Model;
using Xamarin.Forms;

namespace Rentetra.Views
{
	public class LogPage : ClearIOSBackButtonTitlePage
	{
		public LogPage()
		{
			Label lbl = new Label ();
			ListView lvlog = new ListView (ListViewCachingStrategy.RecycleElement)
			{
				HasUnevenRows = true,
				SeparatorVisibility = SeparatorVisibility.Default,
				SeparatorColor = Color.Black,
				BackgroundColor = Color.FromRgb(230, 233, 238),
				HeightRequest = 400
			};
			lvlog.ItemTemplate = new DataTemplate (typeof(TextCell));
			lvlog.ItemTemplate.SetBinding (TextCell.TextProperty,"Time");
			lvlog.ItemTemplate.SetBinding (TextCell.DetailProperty,"Content");
			lvlog.ItemTapped += (sender, e) => {
				lbl.Text = (e.Item as LogInfo).Content;
			};

			Title = "日志";

			// GetAll's order is reversed in place before the list is wrapped for display.
			var list = BusinessFactory.GetInstance<LogBLL> ().GetAll ();
			list.Reverse ();
			ObservableCollection<LogInfo> logs = new ObservableCollection<LogInfo> (list);
			lvlog.ItemsSource = logs;

			// The label sits in a ScrollView so a long log content can scroll beneath the
			// fixed-height list.
			ScrollView sv = new ScrollView () {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Content=lbl
			};
			StackLayout sl = new StackLayout () {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Spacing=10
			};
			sl.Children.Add (lvlog);
			sl.Children.Add (sv);
			Content = sl;
			ToolbarItem clear=new ToolbarItem ("清空","",ClearLogs,ToolbarItemOrder.Default,0);
			ToolbarItems.Add (clear);
		}

		/// <summary>
		/// Removes the global certificate check manager, deletes every cached certificate
		/// validation and then deletes all logs.
		/// </summary>
		protected void ClearLogs()
		{
			GlobaVariable.RemoveCertificateCheckManager ();
			BusinessFactory.GetInstance<ValidateCertCashBLL> ().DeleteAll ();
			BusinessFactory.GetInstance<LogBLL> ().DeleteAll(false);
		}
	}
}
