/*
 * Business-logic entry point for identity application records.
 */
using Branenor.Portable.DataAccess;
using Branenor.Portable.Model;

namespace Branenor.Portable.Business
{
    public class ApplyIdentityBLL : BaseBLL<ApplyIdentityInfo>
    {
    }
}
