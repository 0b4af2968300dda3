namespace Rentetra.Comm
{
    public class DeviceLockConst
    {
        /// <summary>
        /// 设备锁 活动 秒数
        /// </summary>
        public const int DeviceLockActiveSecond = 60;

        /// <summary>
        /// 返回
        /// </summary>
        public static bool IsBack = false;
    }
}
