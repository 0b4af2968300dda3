/*
 * Checks an account's identity status on the server and, when action is needed, shows a dialog
 * that leads to the matching identity page. CheckIdentityStatus blocks concurrent checks of the
 * same account through a static list shared by all instances, fetches the result on a background
 * task and routes it. A free-grant result without IdentityInfo goes to the free-grant dialog once
 * per FreeID; otherwise the level and admin flag pick a handler. The handlers fill the prompt and
 * button text through ref parameters, and a non-empty prompt is shown on the main thread.
 */
using System;
using System.Text.RegularExpressions;
using Branenor.Portable.Res;
using Rentetra.SDK.Model.Identity;
using Rentetra.SDK.Model;
using Rentetra.SDK.Enum.Identity;
using Xamarin.Forms;
using Branenor.Portable.Business;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rentetra.Dependencies;
using Rentetra.SDK.Enum;
using IdentityStandard = Rentetra.SDK.Enum.CertLevel;
using Rentetra.Helper;
using Rentetra.Identity.Views;

namespace Rentetra.Identity.Helper
{
	public class IdentityMsgHelper
	{
		private static readonly object lockObj = new object();
		/// <summary>
		/// Accounts whose check is in progress; read and changed only under lockObj.
		/// </summary>
		private static readonly List<string> AccountsBeChecking = new List<string>();

		#region prompt_msg

		 string tips_SubmitPicWithPerson = AppResource.您_申请的个人_认证材料审核不通过_请重新上传;
		 string tips_RejectWithPerson = AppResource.您_申请的单位_认证材料审核不通过_请重新上传;
		 string tips_SubmitPicWithOrg = AppResource.您_已在密信官网申请_单位认证_请拍照上传相关证明材料提交审核;
		 string tips_SubmitPicWithOrgLeader = AppResource.您单位_已在密信申请V_单位认证_您只需拍照上传个人手持证件照片_通过审核后即可免费领取V4高管签名证书;
		 string tips_SubmitPicWithOrgStaff = AppResource.您单位_已在密信申请_单位认证_您只需拍照上传个人手持证件照片;
		 string tips_RejectWithStaff = AppResource.您申请的_员工单位认证_审核不通过_请重新拍照上传;

		#endregion

		/// <summary>
		/// Runs the blocking service call on the thread pool so the awaiting caller is not held
		/// while it waits.
		/// </summary>
		private async  Task<IdentityGetResult> GetIdentityStatus(string mailAccount)
		{
			return await Task.Run(() =>
			{
				return Branenor.Server.Service.Identity.IdentityService.GetIdentity(mailAccount);
			});
		}


		/// <summary>
		/// Null or empty accounts are ignored. A second call for an account already being checked
		/// returns at once without waiting for the first. Any exception from the fetch or the
		/// handling is swallowed, so the removal below still runs and the account can be checked
		/// again.
		/// </summary>
		public async Task CheckIdentityStatus(string mailAccount)
		{
			if (string.IsNullOrEmpty(mailAccount))
			{
				return;
			}

			lock (lockObj)
			{
				if (AccountsBeChecking.Contains(mailAccount))
				{
					return;
				}
				AccountsBeChecking.Add(mailAccount);
			}

			try
			{
				var identityGetResult = await GetIdentityStatus(mailAccount);	
				CheckGetResult(mailAccount, identityGetResult);
			}
			catch (Exception)
			{
			}

			lock (lockObj)
			{
				if (AccountsBeChecking.Contains(mailAccount)){
					AccountsBeChecking.Remove(mailAccount);
				}
			}
		}

		private void CheckGetResult(string mailAccount, IdentityGetResult result)
		{
			if (result == null || result.Status != IdentityGetStatus.Success)
			{
				return;
			}

			// Levels without IdentityInfo mark an unclaimed free grant; each FreeID triggers the
			// dialog only the first time HasExist sees it.
			if (result.Levels != null && result.Levels.Count > 0 && result.IdentityInfo == null)
			{
				if (IdentityFreeHelper.HasExist(mailAccount, result))
				{
					return;
				}

				var freeModel = IdentityFreeHelper.GenerateFreeModel(mailAccount, result);
				HandleIdentityFreeInfo(freeModel, result);
				return;
			}

			if (result.IdentityInfo == null)
			{
				return;
			}

			CheckIdentityInfo(mailAccount, result);
		}

		/// <summary>
		/// The matched sub-record's Email must equal the account being checked. Because mailAccount
		/// is non-empty here, a passed check also means that sub-record is non-null. Levels other
		/// than 2, 3 and 4 leave the prompt empty, so no dialog appears.
		/// </summary>
		private void CheckIdentityInfo(string mailAccount, IdentityGetResult identityGetResult)
		{
			var identityInfo = identityGetResult.IdentityInfo;
			
			string promptMsg = string.Empty;
			string confirmName = AppResource.确定;

			if (identityInfo.Level == (int)IdentityStandard.V2)
			{
				if (identityInfo.ApplicantInfo?.Email != mailAccount)
				{
					return;
				}

				HandleIndvIdentityInfo(identityInfo, ref confirmName, ref promptMsg);
			}
			else if (identityInfo.Level == (int)IdentityStandard.V3 || identityInfo.Level == (int)IdentityStandard.V4)
			{
				if (identityInfo.IsAdmin) // 管理员
				{
					if (identityInfo.ApplicantInfo?.Email != mailAccount)
					{
						return;
					}

					HandleOrgAdminIdentityInfo(identityInfo, ref confirmName, ref promptMsg);
				}
				else // 员工
				{
					if (identityInfo.StaffInfo?.Email != mailAccount)
					{
						return;
					}

					HandleOrgEmployeeIdentityInfo(identityInfo, ref confirmName, ref promptMsg);			
				}
			}		

			if (!String.IsNullOrEmpty(promptMsg))
			{
				ShowPromptMsg(promptMsg, confirmName, identityGetResult);
			}
		}

		/// <summary>
		/// Only two states set a prompt: requesting with info filled but nothing uploaded, and
		/// rejected. When either part is all ideographs, the name is last name then first name with
		/// no space; otherwise it is first name, space, last name, e.g. "Ann" and "Lee" give "Ann
		/// Lee".
		/// </summary>
		private bool HandleIndvIdentityInfo(IdentityInfo identityInfo, ref string confirmName, ref string promptMsg)
		{
			if (identityInfo.ApplicantInfo?.Status == ValidStatus.Requesting.ToString())
			{
				if (identityInfo.IsFillInfo && !identityInfo.IsUpload)
				{
					bool isFirstNameChina = ChinaYesOrNo(identityInfo.ApplicantInfo.FirstName);
					bool isLastNameChina = ChinaYesOrNo(identityInfo.ApplicantInfo.LastName);
					string name = string.Empty;
					if (isFirstNameChina || isLastNameChina)
					{
						name = identityInfo.ApplicantInfo.LastName + identityInfo.ApplicantInfo.FirstName;
					}
					else
					{
						name = identityInfo.ApplicantInfo.FirstName + " " + identityInfo.ApplicantInfo.LastName;
					}
			
					promptMsg = String.Format(AppResource.您已申请个人认证_请拍照上传相关证明材料, name);
					confirmName = AppResource.立即拍照上传;
				}
			}
			else if (identityInfo.ApplicantInfo?.Status == ValidStatus.Rejected.ToString())
			{
				bool isFirstNameChina = ChinaYesOrNo(identityInfo.ApplicantInfo.FirstName);
				bool isLastNameChina = ChinaYesOrNo(identityInfo.ApplicantInfo.LastName);
				string name = string.Empty;
				if (isFirstNameChina || isLastNameChina)
				{
					name = identityInfo.ApplicantInfo.LastName + identityInfo.ApplicantInfo.FirstName;
				}
				else
				{
					name = identityInfo.ApplicantInfo.FirstName + " " + identityInfo.ApplicantInfo.LastName;
				}
				promptMsg = String.Format(tips_SubmitPicWithPerson, identityInfo.CreateTime, name);
			}

			return true;
		}

		/// <summary>
		/// ApplicantInfo is used directly because CheckIdentityInfo has already matched its Email.
		/// Requesting and rejected prompt only when a CaptureBizFile picture exists and its Status
		/// is not 1. A Closed applicant record goes to the employee handler when there is no
		/// employee list, or the list is uploaded, and StaffInfo exists.
		/// </summary>
		private bool HandleOrgAdminIdentityInfo(IdentityInfo identityInfo, ref string confirmName, ref string promptMsg)
		{
			if (identityInfo.ApplicantInfo.Status == ValidStatus.Requesting.ToString()) // 申请单位认证
			{
				if (identityInfo.Piclist != null && identityInfo.Piclist.Count > 0)
				{
					PicModel picModel = identityInfo.Piclist.FirstOrDefault(t => t.PicType == PicType.CaptureBizFile);
					if (picModel != null && picModel.Status != 1)
					{
						promptMsg = String.Format(tips_SubmitPicWithOrg, identityInfo.CreateTime, identityInfo.OrgInfo.OrgName);
						confirmName =AppResource.立即拍照上传;
					}
				}
			}
			else if (identityInfo.ApplicantInfo.Status == ValidStatus.Rejected.ToString()) // 单位认证驳回
			{
				if (identityInfo.Piclist != null && identityInfo.Piclist.Count > 0)
				{
					PicModel picModel = identityInfo.Piclist.FirstOrDefault(t => t.PicType == PicType.CaptureBizFile);
					if (picModel != null && picModel.Status != 1)
					{
						promptMsg = String.Format(tips_RejectWithPerson, identityInfo.CreateTime, identityInfo.OrgInfo.OrgName);
						confirmName = AppResource.立即拍照上传;
					}
				}
			}
			else if (identityInfo.ApplicantInfo.Status == ValidStatus.Closed.ToString())
			{
				if (!identityInfo.HasEmployeeList || identityInfo.IsUploadEmployeeList) // 无员工或已经上传
				{					
					if (identityInfo.StaffInfo != null)
					{					
						HandleOrgEmployeeIdentityInfo(identityInfo, ref confirmName, ref promptMsg);				
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Prompts only paid "VStaffU" staff whose organisation is Closed and whose own record is
		/// still requesting. The picture check may set a prompt first. When live check applies (not
		/// the Google Play package, CanLiveCheck, country "cn" in any case, an all-ideograph name
		/// and an IdCard of 15 or 18 characters), the prompt is reset and set again only if
		/// IsLiveCheck is false. E.g. a pending picture with IsLiveCheck true ends with no prompt.
		/// </summary>
		private bool HandleOrgEmployeeIdentityInfo(IdentityInfo identityInfo, ref string confirmName, ref string promptMsg)
		{
			if (!identityInfo.IsPay)
			{
				return false;
			}

			if (identityInfo.StaffInfo.CardType == "VStaffU")
			{				
				if (identityInfo.OrgInfo.Status == ValidStatus.Closed.ToString())
				{
					if (identityInfo.StaffInfo.Status != ValidStatus.Requesting.ToString())
					{
						return false;
					}

					if (identityInfo.Piclist != null && identityInfo.Piclist.Count > 0)
					{
						var picModel = identityInfo.Piclist.FirstOrDefault(t => t.PicType == PicType.CaptureCertFile);

						if (picModel != null && picModel.Status != 1)
						{					
							promptMsg = AppResource.已申请单位员工认证_请提交个人身份证明材料;
							confirmName = AppResource.立即拍照上传;
						}
					}

					if (!AppPackageInfo.IsGooglePlayPackage())
					{
						if (identityInfo.StaffInfo.CanLiveCheck)
						{
							if ("CN".ToLowerInvariant() == identityInfo.StaffInfo.CountryCode?.ToLowerInvariant())
							{
								if (IdentityDetailHelper.IsChinese(identityInfo.StaffInfo.FirstName + identityInfo.StaffInfo.LastName))
								{
									if (identityInfo.StaffInfo.IdCard?.Length == 18 || identityInfo.StaffInfo.IdCard?.Length == 15)
									{
										promptMsg = string.Empty;
										if (!identityInfo.IsLiveCheck)
										{
											promptMsg = AppResource.已申请单位员工认证_请提交个人身份证明材料;
											confirmName = AppResource.立即拍照上传;
										}
									}
								}
							}
						}											
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Levels is non-null here because the caller requires at least one level. Level 2 alone
		/// gives the personal label, 3 or 4 alone the unit label, both kinds the general label, and
		/// none of them an empty one. Accepting the dialog pushes the detail page onto whichever
		/// page is current at that moment.
		/// </summary>
		private void HandleIdentityFreeInfo(IdentityFreeModel freeInfo, IdentityGetResult result)
		{
			// 赠送，弹窗提示

			string standard = string.Empty;
			if (freeInfo.Levels.Contains((int)IdentityStandard.V2))
			{
				standard = AppResource.个人认证;
			}
			if (freeInfo.Levels.Contains((int)IdentityStandard.V3) || freeInfo.Levels.Contains((int)IdentityStandard.V4))
			{
				if (String.IsNullOrEmpty(standard))
				{
					standard = AppResource.单位认证;
				}
				else
				{
					standard = AppResource.身份认证;
				}
			}

			string promptMsg = String.Format(AppResource.您已获得免费领取密信_认证资格_年_补充信息即可领取, standard, freeInfo.Year);

			System.Action goToIdentityDetailPage = (() =>
				{
					var curPage = PageNavigationHelper.GetCurrentPage();
					PageNavigationHelper.PushAsync(new IdentityDetailPage(0, false, null), curPage.Navigation);
				});

			Device.BeginInvokeOnMainThread(() =>
				{
					CustomAlertDialog.Instance.ShowCustomDialog(null, goToIdentityDetailPage, null,
						AppResource.立即补充, AppResource.确定, AppResource.取消, promptMsg, false);
				});		
		}



		/// <summary>
		/// The action reads the current page when the button is pressed, not when the dialog is
		/// built. Levels 3 and 4 open V3ShowIdentityPage and level 2 opens V2ShowIdentityPage.
		/// </summary>
		private void ShowPromptMsg(string message, string confirm, IdentityGetResult identityGetResult)
		{	
			System.Action goUpdatePage = (() =>
				{
					var curPage = PageNavigationHelper.GetCurrentPage();

					var identityInfo = identityGetResult.IdentityInfo;
					if (identityInfo.Level == (int)IdentityStandard.V3 || identityInfo.Level == (int)IdentityStandard.V4)
					{
						PageNavigationHelper.PushAsync(new V3ShowIdentityPage(identityGetResult), curPage.Navigation);
					}

					if (identityInfo.Level == (int)IdentityStandard.V2)
					{
						PageNavigationHelper.PushAsync(new V2ShowIdentityPage(identityGetResult), curPage.Navigation);
					}
				});

			Device.BeginInvokeOnMainThread(() =>
				{
					CustomAlertDialog.Instance.ShowCustomDialog(null, goUpdatePage, null,
						AppResource.补充材料, confirm, AppResource.取消, message, false);
				});
		}


		/// <summary>
		/// Unlike IdentityDetailHelper.IsChinese, nothing is stripped first, so a space or
		/// parenthesis makes the match fail. An empty string also fails because the pattern needs
		/// at least one character.
		/// </summary>
		private bool ChinaYesOrNo(string name)
		{			
			return new Regex(@"^[\u4e00-\u9fa5]+$").IsMatch(name);
		}

	}
}
