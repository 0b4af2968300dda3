/*
 * Request for the User/QueryStatus service carrying a query model.
 */
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request
{
    public class StatusQueryRequest : BaseRequest<StatusQueryResponse>
    {
        public StatusQueryRequest() : base("User", "QueryStatus")
        {

        }

        /// <summary>
        /// Model
        /// </summary>
        public Model.QueryStatusModel model { get; set; }

        /// <summary>
        /// Adds no checks of its own; only the random value is validated, not the model.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
        }
    }
}
