/*
 * Declares one platform hook with no arguments and no result.
 */
namespace Rentetra.Dependencies
{
    /// <summary>
    /// 关于页给中国安全产品评级协会打分
    /// </summary>
    public interface IAboutRemark
    {
        void GiveRemark();
    }
}
