/*
 * Validates contact data in two ways. CheckNameAndAddress and CheckFieldValue check a ContactInfo
 * as entered. They stop at the first bad field and, when isShowHub is true, show a message through
 * HUD. CheckField instead reads fields from a dictionary keyed by single letters, checks them
 * silently and copies accepted values into the ContactInfo. Both paths rewrite phone numbers to
 * digits only, keeping a leading "+" for each number. Most size limits count UTF-8 bytes, so
 * multibyte text reaches them sooner than its character count suggests.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Rentetra.Dependencies;

namespace Rentetra.Helper
{
	public class ContactCheckHelper : ContactFieldCheckHelper
	{
		/// <summary>
		/// Checks the name, then the mail address, and returns false at the first failure, so only
		/// one message is shown. Neither value is trimmed here. A name of only whitespace fails,
		/// but a mail of only spaces passes the empty check and is left to IsEmailAddress.
		/// </summary>
		public bool CheckNameAndAddress(string nickName, string mailAddress, bool isShowHub)
		{
			if (string.IsNullOrWhiteSpace(nickName) || Rg.IsMatch(nickName))
			{
				HUD.Instance.Show(AppResource.请输入正确的姓名, isShowHub);
				return false;
			}
			// The name limit counts UTF-16 characters, not bytes, unlike the mail limit below.
			if (nickName.Length > 64)
			{
				HUD.Instance.Show(AppResource.姓名长度超过限制, isShowHub);
				return false;
			}
			if (!KeyWordsFilterHelper.CheckKeyWords(nickName))
            {
				ShowErrorHub(AppResource.姓名包含违规内容, isShowHub);
				return false;
            }

			if (string.IsNullOrEmpty(mailAddress))
			{
				HUD.Instance.Show(AppResource.请填写邮箱, isShowHub);
				return false;
			}
            // 244 is a UTF-8 byte count: 82 three-byte characters make 246 bytes and fail, though
            // only 82 characters long.
            if (Encoding.UTF8.GetBytes(mailAddress).Length > 244)
			{
				HUD.Instance.Show(AppResource.邮箱长度超过限制, isShowHub);
				return false;
			}
			if (!StringFormatHelper.IsEmailAddress(mailAddress))
			{
				HUD.Instance.Show(AppResource.邮箱格式不正确, isShowHub);
				return false;
			}
			if (!KeyWordsFilterHelper.CheckKeyWords(mailAddress))
            {
				ShowErrorHub(AppResource.邮箱包含违规内容, isShowHub);
				return false;
            }
			return true;
		}

		/// <summary>
		/// Runs the name and mail checks first, then each optional field in turn, skipping null or
		/// empty ones. Values are trimmed only into locals for checking. The exception is the phone
		/// number, which is written back in normalized form before later fields are checked, so a
		/// false result can still leave PhoneNumber changed.
		/// </summary>
		public bool CheckFieldValue(ContactInfo contactInfo, bool isShowHub)
		{
			if (!CheckNameAndAddress(contactInfo.NickName, contactInfo.MailAddress, isShowHub))
				return false;

			var phone = contactInfo.PhoneNumber?.Trim();
			var company = contactInfo.Company?.Trim();
			var department = contactInfo.Department?.Trim();
			var job = contactInfo.Job?.Trim();
			var address = contactInfo.Address?.Trim();
			var zipcode = contactInfo.ZipCode?.Trim();
			var website = contactInfo.Website?.Trim();
			var personWebsite = contactInfo.PersonWebsite?.Trim();
			var remark = contactInfo.Remarks?.Trim();

			if (!string.IsNullOrEmpty(phone))
			{
				// Each ';'-separated number is reduced to its digits, e.g. "+86 138-0000;010 1234"
				// becomes "+861380000;0101234".
				var phs = phone.Split(';');
				var newPhone = string.Empty;
				foreach (var item in phs)
				{
					var isCurrCountry = item.StartsWith("+");
					// The pattern strips every non-digit, including spaces, dashes and the '+',
					// which is put back below from isCurrCountry.
					var newItem = Regex.Replace(item, @"[^\d]*", "");
					if (!StringFormatHelper.IsPhoneNumber(newItem))
					{
						ShowErrorHub(AppResource.电话号码格式不正确, isShowHub);
						return false;
					}
					// The 32-character limit applies to the item as typed, separators included,
					// not to the digits kept.
					if (item.Length > 32)
					{
						ShowErrorHub(AppResource.电话号码长度超过限制, isShowHub);
						return false;
					}
					if (isCurrCountry)
						newPhone += "+" + newItem + ";";
					else
						newPhone += newItem + ";";
				}
				// Removes the separator added after the last number.
				if (!string.IsNullOrEmpty(newPhone))
					newPhone = newPhone.TrimEnd(';');
				contactInfo.PhoneNumber = newPhone;
			}

			if (!string.IsNullOrEmpty(company))
			{
                if (Encoding.UTF8.GetBytes(company).Length > 244)
				{
					ShowErrorHub(AppResource.单位长度超过限制, isShowHub);
					return false;
				}
				if (Rg.IsMatch(company))
				{
					ShowErrorHub(AppResource.请输入正确的单位, isShowHub);
					return false;
				}
				if (!KeyWordsFilterHelper.CheckKeyWords(company))
                {
					ShowErrorHub(AppResource.单位名称包含违规内容, isShowHub);
					return false;
                }
            }

			if (!string.IsNullOrEmpty(department))
			{
                if (Encoding.UTF8.GetBytes(department).Length > 244)
				{
					ShowErrorHub(AppResource.部门长度超过限制, isShowHub);
					return false;
				}
				if (Rg.IsMatch(department))
				{
					ShowErrorHub(AppResource.请输入正确的部门, isShowHub);
					return false;
				}
				if (!KeyWordsFilterHelper.CheckKeyWords(department))
                {
					ShowErrorHub(AppResource.部门名称包含违规内容, isShowHub);
					return false;
                }
			}

			if (!string.IsNullOrEmpty(job))
			{
                if (Encoding.UTF8.GetBytes(job).Length > 244)
				{
					ShowErrorHub(AppResource.职务长度超过限制, isShowHub);
					return false;
				}
				if (Rg.IsMatch(job))
				{
					ShowErrorHub(AppResource.请输入正确的职务, isShowHub);
					return false;
				}
				if (!KeyWordsFilterHelper.CheckKeyWords(job))
                {
					ShowErrorHub(AppResource.职务名称包含违规内容, isShowHub);
					return false;
                }
			}

			if (!string.IsNullOrEmpty(address))
			{
                if (Encoding.UTF8.GetBytes(address).Length > 244)
				{
					ShowErrorHub(AppResource.通讯地址长度超过限制, isShowHub);
					return false;
				}
				if (Rg.IsMatch(address))
				{
					ShowErrorHub(AppResource.通讯地址有非法字符, isShowHub);
					return false;
				}
				if (!KeyWordsFilterHelper.CheckKeyWords(address))
                {
					ShowErrorHub(AppResource.通讯地址包含违规内容, isShowHub);
					return false;
                }
			}

			// Zip code and remarks are limited by character count, the other free-text fields by
			// UTF-8 bytes.
			if (!string.IsNullOrEmpty(zipcode))
			{
				if (zipcode.Length > 32)
				{
					ShowErrorHub(AppResource.邮编长度超过限制, isShowHub);
					return false;
				}
				if (Rg.IsMatch(zipcode))
				{
					ShowErrorHub(AppResource.邮编有非法字符, isShowHub);
					return false;
				}
				if (!KeyWordsFilterHelper.CheckKeyWords(zipcode))
                {
					ShowErrorHub(AppResource.邮编包含违规内容, isShowHub);
					return false;
                }
			}

			if (!string.IsNullOrEmpty(website))
			{
                if (Encoding.UTF8.GetBytes(website).Length > 244)
				{
					ShowErrorHub(AppResource.网址长度超过限制, isShowHub);
					return false;
				}
				// Website fields are checked with IsUrlFull instead of Rg.
				if (!StringFormatHelper.IsUrlFull(website))
				{
					ShowErrorHub(AppResource.网址有非法字符, isShowHub);
					return false;
				}
				if (!KeyWordsFilterHelper.CheckKeyWords(website))
                {
					ShowErrorHub(AppResource.单位网址包含违规内容, isShowHub);
					return false;
                }
			}

			if (!string.IsNullOrEmpty(personWebsite))
			{
                if (Encoding.UTF8.GetBytes(personWebsite).Length > 244)
				{
					ShowErrorHub(AppResource.网址长度超过限制, isShowHub);
					return false;
				}
				if (!StringFormatHelper.IsUrlFull(personWebsite))
				{
					ShowErrorHub(AppResource.网址有非法字符, isShowHub);
					return false;
				}
				if (!KeyWordsFilterHelper.CheckKeyWords(personWebsite))
                {
					ShowErrorHub(AppResource.个人网址包含违规内容, isShowHub);
					return false;
                }
			}

			if (!string.IsNullOrEmpty(remark))
			{
				if (remark.Length > 256)
				{
					ShowErrorHub(AppResource.备注长度超过限制, isShowHub);
					return false;
				}
				if (Rg.IsMatch(remark))
				{
					ShowErrorHub(AppResource.请输入正确的备注, isShowHub);
					return false;
				}
				if (!KeyWordsFilterHelper.CheckKeyWords(remark))
                {
					ShowErrorHub(AppResource.备注包含违规内容, isShowHub);
					return false;
                }
			}

			return true;
		}

		/// <summary>
		/// Messages appear only when isShowHub is true; otherwise callers get just the false
		/// result.
		/// </summary>
		void ShowErrorHub(string hubTxt, bool isShowHub)
		{
			if (isShowHub) {
				HUD.Instance.ShowError(hubTxt, false, 2);
			}
		}

		/// <summary>
		/// Applies fields from paramDict to contactsInfo: N name, E mail, P phone, C company, D
		/// department, T job, A address, Z zip code, and W and S the two websites. Only keys that
		/// are present are checked and assigned, so missing keys leave existing values. It shows no
		/// message and runs no keyword filter. It returns false at the first bad value, and fields
		/// earlier in the order may already have been assigned by then.
		/// </summary>
		public bool CheckField(ContactInfo contactsInfo, Dictionary<string, string> paramDict)
		{
			if (paramDict.ContainsKey("N"))
			{
				var nick = paramDict["N"];
				// Whitespace is tested before trimming, and the 64-character limit after it.
				if (string.IsNullOrWhiteSpace(nick) || Rg.IsMatch(nick))
					return false;
				nick = nick.Trim();
				if (nick.Length > 64)
					return false;
				contactsInfo.NickName = nick;
			}
			if (paramDict.ContainsKey("E"))
			{
				var email = paramDict["E"];
				if (string.IsNullOrEmpty(email))
					return false;
				email = email.Trim();
                if (Encoding.UTF8.GetBytes(email).Length > 244)
					return false;
				if (!StringFormatHelper.IsEmailAddress(email))
					return false;
				// The mail is stored lowercased with the invariant culture.
				contactsInfo.MailAddress = email.ToLowerInvariant().Trim();
			}
			if (paramDict.ContainsKey("P"))
			{
				var phone = paramDict["P"];
				// An empty P value is accepted and leaves PhoneNumber as it was.
				if (!string.IsNullOrEmpty(phone))
				{
					phone = phone.Trim();
					var phs = phone.Split(';');
					var newPhone = string.Empty;
					foreach (var item in phs)
					{
						var isCurrCountry = item.StartsWith("+");
						var newItem = Regex.Replace(item, @"[^\d]*", "");
						if (!StringFormatHelper.IsPhoneNumber(newItem))
							return false;
						if (item.Length > 32)
							return false;
						if (isCurrCountry)
							newPhone += "+" + newItem + ";";
						else
							newPhone += newItem + ";";
					}
					if (!string.IsNullOrEmpty(newPhone))
						newPhone = newPhone.TrimEnd(';');
					contactsInfo.PhoneNumber = newPhone;
				}
			}

			if (paramDict.ContainsKey("C"))
			{
				var company = paramDict["C"]?.Trim();
                if (Encoding.UTF8.GetBytes(company).Length > 244)
					return false;
				if (Rg.IsMatch(company))
					return false;
				contactsInfo.Company = company;
			}
			if (paramDict.ContainsKey("D"))
			{
				var department = paramDict["D"]?.Trim();
                if (Encoding.UTF8.GetBytes(department).Length > 244)
					return false;
				if (Rg.IsMatch(department))
					return false;
				contactsInfo.Department = department;
			}
			if (paramDict.ContainsKey("T"))
			{
				var job = paramDict["T"]?.Trim();
                if (Encoding.UTF8.GetBytes(job).Length > 244)
					return false;
				if (Rg.IsMatch(job))
					return false;
				contactsInfo.Job = job;
			}
			if (paramDict.ContainsKey("A"))
			{
				var address = paramDict["A"]?.Trim();
                // Address is limited to 128 bytes here, against 244 in CheckFieldValue.
                if (Encoding.UTF8.GetBytes(address).Length > 128)
					return false;
				if (Rg.IsMatch(address))
					return false;
				contactsInfo.Address = address;
			}
			if (paramDict.ContainsKey("Z"))
			{
				var zipcode = paramDict["Z"]?.Trim();
				if (zipcode.Length > 32)
					return false;
				if (Rg.IsMatch(zipcode))
					return false;
				contactsInfo.ZipCode = zipcode;
			}
			if (paramDict.ContainsKey("W"))
			{
				var website = paramDict["W"]?.Trim();
                if (Encoding.UTF8.GetBytes(website).Length > 244)
					return false;
				// Unlike CheckFieldValue, websites here are tested with Rg rather than IsUrlFull.
				if (Rg.IsMatch(website))
					return false;
				contactsInfo.Website = website;
			}
			if (paramDict.ContainsKey("S"))
			{
				var personWebsite = paramDict["S"]?.Trim();
                if (Encoding.UTF8.GetBytes(personWebsite).Length > 244)
					return false;
				if (Rg.IsMatch(personWebsite))
					return false;
				contactsInfo.PersonWebsite = personWebsite;
			}
			return true;
		}
	}
}
