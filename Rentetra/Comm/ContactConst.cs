/*
 * Holds short string keys, one per contact field, as compile-time constants.
 */
namespace Rentetra.Comm
{
    public class ContactConst
    {
        //E-mail
        public const string MailAddress = "E";
        public const string NickName = "N";
        //Since
        public const string Since = "Sin";


        /// <summary>
        /// All keys are distinct; reusing a value would make two fields indistinguishable wherever
        /// the key is compared.
        /// </summary>
        public const string PhoneNumber = "P";
        public const string Company = "C";
        public const string Department = "D";
        public const string Job = "T";
        public const string Address = "A";
        public const string ZipCode = "Z";
        public const string Website = "W";
        public const string PersonWebsite = "S";
    }
}
