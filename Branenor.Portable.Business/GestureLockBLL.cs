/*
 * Declares gesture lock business logic that adds nothing beyond BaseBLL.
 */
using Branenor.Portable.Model;

namespace Branenor.Portable.Business
{
    public class GestureLockBLL : BaseBLL<GestureLockInfo>
    {
    }
}
