/*
 * Turns an identity record's level and status fields into localized status text, action-link text
 * and a small HTML snippet for display. Each status getter reads the Status string of one
 * sub-record (ApplicantInfo, OrgInfo or StaffInfo) and maps it through a switch, with the
 * "requesting" case refined by payment and upload flags; an unlisted status yields an empty
 * string. GetHtmlString dispatches on Level to the V2 or V4 builder, which takes a name, tip and
 * link from those getters and passes them to GetHtmlForSee. The builders can clear the shared
 * _authStatusTip field, which changes every later snippet built by the same instance.
 */
using System;
using System.Text.RegularExpressions;
using Branenor.Portable.Res;
using Rentetra.SDK.Model.Identity;
using Rentetra.SDK.Model;
using Rentetra.SDK.Enum.Identity;
using Xamarin.Forms;
using Branenor.Portable.Business;

namespace Rentetra.Identity.Helper
{
	public class IdentityDetailHelper
	{
		/// <summary>
		/// Null when the helper is built from the IdentityInfo constructor; only the
		/// IdentityGetResult constructor fills it.
		/// </summary>
		public IdentityGetResult _identityGetResult { get; private set; }
		public IdentityInfo _identityInfo { get; private set; }

		/// <summary>
		/// Resource texts are read once when the instance is built; the failed and success texts
		/// are reused by all three status-tip getters for the rejected and valid cases.
		/// </summary>
		string _auditFailedStr = AppResource.已驳回;
		/// <summary>
		/// Prefix placed before the name in every HTML snippet. The builders overwrite it with an
		/// empty string when isDetail is true and nothing restores it, so the prefix stays empty
		/// for every later call on this instance.
		/// </summary>
		string _authStatusTip = AppResource.您当前账户的认证状态为_;

		string _auditSuccessStr = AppResource.已审核;

		/// <summary>
		/// Fixed labels returned by the three name getters; the name never depends on the identity
		/// data.
		/// </summary>
		string _vPersonalAuthStr = AppResource.个人认证;
		string _vUnitAuthStr = AppResource.单位认证;
		string _vUnitStaffAuthStr = AppResource.单位员工认证;

		/// <summary>
		/// Requires a non-null result; its IdentityInfo becomes the record that every other method
		/// reads.
		/// </summary>
		public IdentityDetailHelper(IdentityGetResult identityGetResult)
		{
			_identityGetResult = identityGetResult;
			_identityInfo = identityGetResult.IdentityInfo;
		}

		/// <summary>
		/// No method here reads _identityGetResult, so both constructors give the same behaviour.
		/// </summary>
		public IdentityDetailHelper(IdentityInfo identityInfo)
		{
			_identityInfo = identityInfo;
		}

		/// <summary>
		/// The IsAdmin flag; the V4 builder and the staff link getter use it to tell the applicant
		/// from other staff.
		/// </summary>
		public bool IsApplicant()
		{
			return _identityInfo.IsAdmin;
		}

		/// <summary>
		/// Compares against the literal "Closed", so OrgInfo must be non-null.
		/// </summary>
		public bool IsUnitCancel()
		{
			return _identityInfo.OrgInfo.Status == "Closed";
		}

		#region 状态

		/// <summary>
		/// Personal tip from ApplicantInfo.Status. For "requesting" the flags are checked in order:
		/// unpaid first, then paid but not uploaded, then paid and uploaded. Matching is exact and
		/// case-sensitive.
		/// </summary>
		public string GetV2StatusTip()
		{
			string status = _identityInfo.ApplicantInfo.Status;
			string statusTip = string.Empty;

			switch (status)
			{
				case "requesting":
					if (!_identityInfo.IsPay)
					{
						statusTip = AppResource.待支付;
					}
					else
					{
						if (!_identityInfo.IsUpload)
						{
							statusTip = AppResource.待补充认证资料;
						}
						else

						{
							statusTip = AppResource.待补充;
						}
					}
					break;
				case "pending":
					statusTip = AppResource.审核中;
					break;
				case "rejected":
					statusTip = _auditFailedStr;
					break;
				case "valid":
					statusTip = _auditSuccessStr;
					break;
				case "expired":
					statusTip = AppResource.已过期;
					break;
				case "Canceling":
					statusTip = AppResource.取消中;
					break;
				case "Closed":
					statusTip = AppResource.个人已取消认证;
					break;
			}
			return statusTip;
		}

		/// <summary>
		/// Same mapping for the organisation record. Only the texts for requesting-not-uploaded,
		/// Canceling and Closed differ from the personal version.
		/// </summary>
		public string GetUnitStatusTip()
		{
			string status = _identityInfo.OrgInfo.Status;
			string statusTip = string.Empty;

			switch (status)
			{
				case "requesting":
					if (!_identityInfo.IsPay)
					{
						statusTip = AppResource.待支付;
					}
					else
					{
						if (!_identityInfo.IsUpload)
						{
							statusTip = AppResource.待上传证明材料;
						}
						else

						{
							statusTip = AppResource.待补充;
						}
					}
					break;
				case "pending":
					statusTip = AppResource.审核中;
					break;
				case "rejected":
					statusTip = _auditFailedStr;

					break;
				case "valid":
					statusTip = _auditSuccessStr;

					break;
				case "expired":
					statusTip = AppResource.已过期;
					break;
				case "Canceling":
					statusTip = AppResource.单位取消认证中;
					break;
				case "Closed":
					statusTip = AppResource.单位已取消认证;
					break;
			}
			return statusTip;
		}

		/// <summary>
		/// Staff tip from StaffInfo.Status. In "requesting" with payment made, the tip is set only
		/// by a pending employee list or by card type "VStaffU"; any other card type returns an
		/// empty string. E.g. IsPay true, HasEmployeeList false and CardType "VStaffU" give the
		/// upload-personal-document text.
		/// </summary>
		public string GetUnitStaffStatusTip()
		{
			string status = _identityInfo.StaffInfo.Status;
			string statusTip = string.Empty;


			if (String.IsNullOrEmpty(statusTip))
			{
				switch (status)
				{
					case "requesting":
						if (!_identityInfo.IsPay)
						{
							statusTip = AppResource.待支付;
						}
						else
						{
							if (_identityInfo.HasEmployeeList && !_identityInfo.IsUploadEmployeeList)
							{
								if (IsApplicant())
								{
									statusTip = AppResource.查看详情;
								}
								else
								{
									statusTip = AppResource.查看详情; ;
								}
								// This break leaves the whole switch, so the card-type check below
								// is skipped.
								break;
							}

							if (_identityInfo.StaffInfo.CardType == "VStaffU")
							{
								statusTip = AppResource.待上传个人证件;
							}

						}
						break;
					case "pending":
						statusTip = AppResource.审核中;
						break;
					case "rejected":

						// Rejected staff with card type "VStaffU" get a re-upload prompt instead
						// of the generic rejected text.
						if (_identityInfo.StaffInfo.CardType == "VStaffU")
						{
							statusTip = AppResource.待重新上传个人证件;
						}
						else
						{
							statusTip = _auditFailedStr;
						}

						break;
					case "valid":
						statusTip = _auditSuccessStr;
						break;
					case "expired":
						statusTip = AppResource.已过期;
						break;
					case "Canceling":
						statusTip = AppResource.取消中;
						break;
					case "Closed":
						statusTip = AppResource.已取消认证;
						break;
				}
			}
			return statusTip;
		}

		#endregion

		#region 链接

		/// <summary>
		/// Link text paired with GetV2StatusTip; every listed status except requesting and rejected
		/// links to the details text.
		/// </summary>
		public string GetV2StatusLink()
		{
			string status = _identityInfo.ApplicantInfo.Status;
			string statusLink = string.Empty;

			switch (status)
			{
				case "requesting":
					if (!_identityInfo.IsPay)
					{
						statusLink = AppResource.请支付;
					}
					else if (_identityInfo.IsPay && !_identityInfo.IsUpload)
					{
						statusLink = AppResource.请补充认证资料;
					}
					else
					{
						statusLink = AppResource.查看详情;
					}
					break;
				case "pending":
					statusLink = AppResource.查看详情;
					break;
				case "rejected":
					statusLink = AppResource.请重新上传证明材料;
					break;
				case "valid":
					statusLink = AppResource.查看详情;
					break;
				case "expired":
					statusLink = AppResource.查看详情;
					break;
				case "Canceling":
					statusLink = AppResource.查看详情;
					break;
				case "Closed":
					statusLink = AppResource.查看详情;
					break;
			}
			return statusLink;
		}

		/// <summary>
		/// Same shape as the personal link, with the organisation upload text in the
		/// paid-but-not-uploaded case.
		/// </summary>
		public string GetUnitStatusLink()
		{
			string status = _identityInfo.OrgInfo.Status;
			string statusLink = string.Empty;

			switch (status)
			{
				case "requesting":
					if (!_identityInfo.IsPay)
					{
						statusLink = AppResource.请支付;
					}
					else if (_identityInfo.IsPay && !_identityInfo.IsUpload)
					{
						statusLink = AppResource.请上传证明材料;
					}
					else
					{
						statusLink = AppResource.查看详情;
					}
					break;
				case "pending":
					statusLink = AppResource.查看详情;
					break;
				case "rejected":
					statusLink = AppResource.请重新上传证明材料;
					break;
				case "valid":
					if (_identityInfo.HasEmployeeList && !_identityInfo.IsUploadEmployeeList)
					{
						statusLink = AppResource.查看详情;
					}
					else
					{
						statusLink = AppResource.查看详情;
					}
					break;
				case "expired":
					statusLink = AppResource.查看详情;
					break;
				case "Canceling":
					statusLink = AppResource.查看详情;
					break;
				case "Closed":
					statusLink = AppResource.查看详情;
					break;
			}
			return statusLink;
		}

		/// <summary>
		/// Staff link text. Paid requesting records with a pending employee list stop at the
		/// details text through the inner break; otherwise card type "VStaffU" gets the upload
		/// prompt and any other type the details text. Rejected records show the re-upload link
		/// only to the applicant.
		/// </summary>
		public string GetUnitStaffStatusLink()
		{
			string status = _identityInfo.StaffInfo.Status;
			string statusLink = string.Empty;

			if (String.IsNullOrEmpty(statusLink))
			{
				switch (status)
				{
					case "requesting":
						if (!_identityInfo.IsPay)
						{
							statusLink = AppResource.请支付;
						}
						else
						{
							if (_identityInfo.HasEmployeeList && !_identityInfo.IsUploadEmployeeList)
							{
								if (IsApplicant())
								{
									statusLink = AppResource.查看详情;
								}
								else
								{
									statusLink = AppResource.查看详情;
								}

								break;
							}

							if (_identityInfo.StaffInfo.CardType == "VStaffU")
							{
								statusLink = AppResource.待上传个人证件;
							}
							else
							{
								statusLink = AppResource.查看详情;
							}
						}

						break;
					case "pending":
						statusLink = AppResource.查看详情;
						break;
					case "rejected":
						if (IsApplicant())
						{
							statusLink = AppResource.请重新上传个人证件;
						}
						else
						{
							statusLink = AppResource.查看详情;
						}

						break;
					case "valid":
						statusLink = AppResource.查看详情;
						break;
					case "expired":
						statusLink = AppResource.查看详情;
						break;
					case "Canceling":
						statusLink = AppResource.查看详情;
						break;
					case "Closed":
						statusLink = AppResource.查看详情;
						break;
				}
			}
			return statusLink;
		}

		#endregion

		/// <summary>
		/// Level 2 uses the personal builder and levels 3 and 4 the unit builder; any other level
		/// returns an empty string. isDetail is not passed, so the prefix and link are kept.
		/// </summary>
		public string GetHtmlString(bool detailLink = true, bool isInUnit = true)
		{
			int level = _identityInfo.Level;
			switch (level)
			{
				case 2:
					return GetV2HtmlString(detailLink);
				case 3:
				case 4:
					return GetV4HtmlString(detailLink, isInUnit);
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// With isDetail set, the link and prefix are dropped and detailLink is forced off, so only
		/// the plain span form is produced.
		/// </summary>
		public string GetV2HtmlString(bool detailLink = true, bool isDetail = false)
		{
			string name = GetV2Name();
			string status = GetV2StatusTip();
			string link = GetV2StatusLink(); ;

			if (isDetail)
			{
				_authStatusTip = string.Empty;
				link = string.Empty;
				detailLink = false;
			}

			// Example: "<prompt>&nbsp;<personal name> (<status>),&nbsp;<a href="">link</a>". The
			// href is always empty here.
			return GetHtmlForSee(_authStatusTip, (string.Format("{0} ({1})", name, status)), link, "", detailLink);
		}

		/// <summary>
		/// Chooses which record drives the snippet. Outside a unit, and when the organisation is
		/// Expired, the organisation name, tip and link are used; when the organisation is Closed
		/// the staff record is used instead. In any other organisation state the organisation name
		/// and link are shown, but only the applicant sees the real tip and everyone else sees the
		/// fixed under-review text. OrgInfo.Status must equal the enum member name exactly to
		/// match.
		/// </summary>
		public string GetV4HtmlString(bool detailLink = true, bool isInUnit = true, bool isDetail = false)
		{
			// 非企业人员
			if (!isInUnit)
			{
				string name = GetV4UnitName();
				string status = GetUnitStatusTip();
				string link = GetUnitStatusLink();

				if (isDetail)
				{
					_authStatusTip = string.Empty;
					link = string.Empty;
					detailLink = false;
				}

				return GetHtmlForSee(_authStatusTip, (string.Format("{0} ({1})", name, status)), link, "", detailLink);
			}

			if (this._identityInfo.OrgInfo.Status == ValidStatus.Closed.ToString())
			{
				string name = GetV4UnitStaffName();
				string status = GetUnitStaffStatusTip();
				string link = GetUnitStaffStatusLink();

				if (isDetail)
				{
					_authStatusTip = string.Empty;
					link = string.Empty;
					detailLink = false;
				}

				return GetHtmlForSee(_authStatusTip, (string.Format("{0} ({1})", name, status)), link, "", detailLink);
			}
			else if (this._identityInfo.OrgInfo.Status == ValidStatus.Expired.ToString())
			{
				string name = GetV4UnitName();
				string status = GetUnitStatusTip();
				string link = GetUnitStatusLink();

				if (isDetail)
				{
					_authStatusTip = string.Empty;
					link = string.Empty;
					detailLink = false;
				}

				return GetHtmlForSee(_authStatusTip, (string.Format("{0} ({1})", name, status)), link, "", detailLink);
			}
			else
			{
				string name = GetV4UnitName();
				string status = string.Empty;
				if (IsApplicant())
				{
					status = GetUnitStatusTip();
				}
				else
				{
					status = AppResource.审核中;
				}
				string link = GetUnitStatusLink();
				
				if (isDetail)
				{
					_authStatusTip = string.Empty;
					link = string.Empty;
					detailLink = false;
				}

				return GetHtmlForSee(_authStatusTip, (string.Format("{0} ({1})", name, status)), link, "", detailLink);
			}
		}

		/// <summary>
		/// Wraps the two texts in a minimal UTF-8 HTML page with black text, 18px on iOS and 16px
		/// on every other platform. Without detailLink the body is
		/// "&lt;span&gt;text1&amp;nbsp;text2&lt;/span&gt;"; with it, ",&amp;nbsp;" and an anchor
		/// built from href and hrefText follow text2.
		/// </summary>
		private string GetHtmlForSee(string text1, string text2, string hrefText, string href, bool detailLink)
		{
			int fontSize = "iOS" == Device.RuntimePlatform ? 18 : 16;

			if (!detailLink)
			{
				return "<html>" +
					   "<head>" +
					   "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />" +
					   "</head>" +
					   "<body style=\"font-size:" + fontSize + "px;color:black\">" +
					   "<span>" + text1 + "&nbsp;" + text2 + "</span>" +
					   "</body>" +
					   "</html>";
			}

			return "<html>" +
				   "<head>" +
				   "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />" +
				   "</head>" +
				   "<body style=\"font-size:" + fontSize + "px;color:black\">" +
				   "<span>" + text1 + "&nbsp;" + text2 + ",&nbsp;<a href=\"" + href + "\">" + hrefText + "</a>" + "</span>" +
				   "</body>" +
				   "</html>";

		}


		#region 名

		public string GetV2Name()
		{
			return _vPersonalAuthStr;
		}

		public string GetV4UnitName()
		{
			return _vUnitAuthStr;
		}

		public string GetV4UnitStaffName()
		{
			return _vUnitStaffAuthStr;
		}

		/// <summary>
		/// True only when, after parentheses (ASCII and full-width) and spaces are stripped, at
		/// least one character remains and every remaining character lies in the CJK ideograph
		/// range U+4E00–U+9FA5. Null or empty input gives false. "()" strips to an empty string and
		/// also gives false, and any Latin letter makes the match fail.
		/// </summary>
		public static bool IsChinese(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return false;
			}
			name = RemoveInvalidChars(name);
			return new System.Text.RegularExpressions.Regex(@"^[\u4e00-\u9fa5]+$").IsMatch(name);
		}

		/// <summary>
		/// Each listed character is removed by its own Replace pass; none overlaps another, so the
		/// order of the passes does not matter.
		/// </summary>
		private static String RemoveInvalidChars(String str)
		{
			string[] charsArr = new[] { "(", ")", "（", "）", " " };
			foreach (string s in charsArr)
			{
				str = str.Replace(s, "");
			}
			return str;
		}



		#endregion

	}
}
