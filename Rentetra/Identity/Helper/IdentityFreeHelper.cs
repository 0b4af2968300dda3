/*
 * Builds a summary of a free identity grant from a server result, finds its level-2 entry, and
 * records grant IDs so that each grant is reported only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Branenor.Portable.Business;
using Rentetra.SDK.Enum.Identity;
using Rentetra.SDK.Model.Identity;
using Branenor.Portable.Model;
using Xamarin.Forms;
using Rentetra.Helper;
using Rentetra.Identity;
using Branenor.Portable.Res;
using Rentetra.Identity.Views;
using Rentetra.SDK.Model;
using IdentityStandard = Rentetra.SDK.Enum.CertLevel;
using Rentetra.Dependencies;


namespace Rentetra.Identity.Helper
{
	public class IdentityFreeModel
	{
		public string MailAccount { get; set; }

		public List<int> Levels { get; set; }

		public int Year { get; set; }

		public int FreeType { get; set; }

	}

	public class IdentityFreeHelper
	{
		/// <summary>
		/// With no levels the model comes back empty (null Levels, Year 0). Levels are sorted
		/// ascending, but Year comes from the first entry in server order; e.g. entries [level 4
		/// with year 3, level 2 with year 1] give Levels [2, 4] and Year 3.
		/// </summary>
		public static IdentityFreeModel GenerateFreeModel(string mailAccount, IdentityGetResult result)
		{
			IdentityFreeModel model = new IdentityFreeModel();

			if (result != null && result.Levels != null && result.Levels.Count > 0)
			{
				model.MailAccount = mailAccount;
				model.FreeType = (int)result.Type;
				model.Levels = result.Levels.OrderBy(l => l.Level).Select(l => l.Level).ToList();
				model.Year = result.Levels.First().Year;
			}

			return model;
		}

		public static FreeLevel GetV2FreeLevel(IdentityGetResult result)
		{
			FreeLevel freeLevel = null;
			if (result == null || result.Levels == null || result.Levels.Count == 0)
			{
				return freeLevel;
			}

			var v2Free = result.Levels.FirstOrDefault(l => l.Level == (int)IdentityStandard.V2);
			if (v2Free != null)
			{
				freeLevel = v2Free;
			}

			return freeLevel;
		}


		/// <summary>
		/// Checks and records in one call: an unknown FreeID is stored and false is returned, so
		/// the next call with the same FreeID returns true. The result must be non-null.
		/// </summary>
		public static bool HasExist(string mailAccount, IdentityGetResult result)
		{
			IdentityFreeBLL identityFreeBLL = BusinessFactory.GetInstance<IdentityFreeBLL>();

			if (identityFreeBLL.GetByFreeID(mailAccount, result.FreeID) != null)
			{
				return true;
			}

			identityFreeBLL.Add(new IdentityFreeInfo()
			{
				MailAccount = mailAccount,
				FreeID = result.FreeID,
				FreeType = (int)result.Type
			}, false);

			return false;
			
		}


	}



}
