/*
 * Regular-expression patterns for phone numbers, mobile numbers, email addresses and URLs, stored
 * as C# string literals, so each doubled backslash reaches the regex engine as one.
 */
namespace Branenor.Portable.ComConst
{
    public class RegexPatternConst
    {
        public const string Phone = "^(\\+\\d{1,4}\\-){0,1}(1[3|4|5|7|8][0-9]|400|800)\\d{8}|(\\+\\d{1,4}\\-){0,1}(\\d{1,4})[-](\\d{4,18})(\\-\\d{1,5})?$";
        public const string Mobile = "^(\\+\\d{1,4}\\-){0,1}(1[3|4|5|7|8][0-9]|400|800)\\d{8}$";
        public const string Email = "^[\\w-\\.\\+]{1,}(?:@(?!-))(?:(?:[a-zA-Z0-9-]*)(?:[a-zA-Z0-9](?!-))(?:\\.(?!-)))+[a-zA-Z]{1,}$";
        public const string Url = "^(((http|ftp|https)://)?)([\\w-]+\\.)+[\\w-]+(/[\\w- ./?%&=]*)?$";
    }
}
