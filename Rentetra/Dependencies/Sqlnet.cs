/*
 * Gets a SQLite.Net connection for the named database from the platform ISQLNet implementation.
 */
using System;
using SQLite.Net;
using Xamarin.Forms;

namespace Rentetra.Dependencies
{
	public class Sqlnet
	{
		public static SQLiteConnection GetConnection(String dbName)
		{
			return DependencyService.Get<ISQLNet>().GetConnection(dbName);
		}
	}
}
