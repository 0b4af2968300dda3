/*
 * Validates a contact's nickname and mail address, returning false at the first failed rule and
 * true only if all pass.
 */
using System.Text.RegularExpressions;
using System.Text;

namespace Branenor.Portable.Helper
{
    public class ContactFieldCheckHelper
    {
		/// <summary>
		/// Matches UTF-16 surrogates, so nicknames with characters beyond the Basic Multilingual
		/// Plane, such as emoji, are rejected.
		/// </summary>
		protected static Regex Rg = new Regex("\\p{Cs}");

		public static bool BaseCheckNameAndAddress(string nickName, string mailAddress)
        {
			if (string.IsNullOrWhiteSpace (nickName))
				return false;

            if (Rg.IsMatch(nickName))
                return false;

			if(nickName.Length > ComConst.LengthLimitConst.Length64)
				return false;

			if (string.IsNullOrEmpty (mailAddress))
				return false;

			if (Encoding.UTF8.GetBytes (mailAddress).Length > ComConst.LengthLimitConst.Length244)
				return false;

            if (!StringFormatHelper.IsEmailAddress(mailAddress))
                return false;

            return true;
        }

    }
}
