/*
 * Reads application settings rows and returns the one row whose ItemText matches a requested
 * settings type.
 */
using Branenor.Portable.Model;
using Branenor.Portable.Common;
using Branenor.Portable.Common.Enum;
using System.Linq.Expressions;

namespace Branenor.Portable.Business
{
    public class AppSettingsBLL : BaseBLL<AppSettingsInfo>
    {
        /// <summary>
        /// 获取邮箱配置信息
        /// </summary>
        public AppSettingsInfo GetBySettingType(AppSettingsType type)
        {
            return LogHelper.OperateT(() =>
            {
                // Compares ItemText with the enum value; what happens with no match or several
                // matches rests with _repository.Get.
                return _repository.Get<AppSettingsInfo>(r => r.ItemText == type);
            }, "AppSettings_GetBySettingType");
        }
    }
}
