/*
 * Business-logic entry point for Apple in-app purchase records.
 */
using Branenor.Portable.Model;

namespace Branenor.Portable.Business
{
    public class AppleInAppPurchaseBLL : BaseBLL<AppleInAppPurchase>
    {

    }
}
