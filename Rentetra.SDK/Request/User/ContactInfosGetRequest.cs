/*
 * Request for the User/GetContactInfos service. It names the account, a start time, skip and take
 * counts, and whether to include exchange groups.
 */
namespace Rentetra.SDK.Request.User
{
    public class ContactInfosGetRequest : BaseRequest<ContactInfosGetResponse>
    {
        public ContactInfosGetRequest() : base("User", "GetContactInfos")
        {
        }

        private string _email;

        /// <summary>
        /// 邮箱账号
        /// </summary>
        public string Email
        {
            get
            {
                // Null or empty values pass through unchanged; any other value is trimmed and
                // lower-cased on every read, so Validate sees the normalised form.
                return !string.IsNullOrEmpty(_email) ? _email.Trim().ToLower() : _email;
            }
            set
            {
                _email = value;
            }
        }

        /// <summary>
        ///  数据的起始时间
        /// </summary>
        public System.DateTime BeginTime { get; set; }

        /// <summary>
        /// 跳过的条目数量
        /// </summary>
        public int SkipNum { get; set; }

        /// <summary>
        /// 获取的条目数量
        /// </summary>
        public int TakeNum { get; set; }

        /// <summary>
        /// 是否查找往来群组
        /// </summary>
        public bool ExchangeGroup { get; set; }

        /// <summary>
        /// 模型验证
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            // Only the email is checked. BeginTime, SkipNum and TakeNum are not, and the two
            // counts stay 0 unless set.
            Validator.MatchEmail(nameof(Email), Email);
        }
    }
}
