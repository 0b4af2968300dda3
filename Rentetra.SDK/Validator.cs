/*
 * Static argument checks used by request Validate methods. Each check returns silently on
 * acceptable input and otherwise throws ApiException, with a message built from ErrMsgParamMissing
 * or ErrMsgParamInvalid in which the caller's name fills {0}. Missing values throw with
 * ExceptionErrorCode.ParameterEmpty, or with code "100" from RequiredFields. Bad lengths use
 * ParameterLengthError, bad formats use the email, IP or domain codes, and range, list-size and
 * array checks use code "101". The Is methods are plain regex tests returning a bool, and the
 * email, IP and domain checks rely on them. Length, range and array checks let null through;
 * Required and the email, IP and domain checks do not.
 */
using Rentetra.SDK.Enum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Rentetra.SDK
{
    /// <summary>
    /// 数据验证类
    /// </summary>
    public sealed class Validator
    {
        /// <summary>
        /// 必须的验证-错误码
        /// </summary>
        public static string ErrCodeParamMissing { get; } = "100";

        /// <summary>
        /// 无效参数验证-错误码
        /// </summary>
        public static string ErrCodeParamInvalid { get; } = "101";

        /// <summary>
        /// 必须参数验证-错误信息
        /// </summary>
        public static string ErrMsgParamMissing { get; } = "client-error:Missing required arguments:{0}";

        /// <summary>
        /// 无效参数验证-错误信息
        /// </summary>
        public static string ErrMsgParamInvalid { get; } = "client-error:Invalid arguments:{0}";

        /// <summary>
        /// 必须的验证
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public static void Required(string name, object value)
        {
            // Null fails for any type.
            if (value == null)
            {
                throw new ApiException(ExceptionErrorCode.ParameterEmpty, string.Format(ErrMsgParamMissing, name));
            }
            // Only an exact string is then checked for emptiness. Other values, such as an empty
            // list, pass, so Required on a collection guards only against null.
            if (value.GetType() == typeof(string))
            {
                string s = value as string;
                if (string.IsNullOrEmpty(s))
                {
                    throw new ApiException(ExceptionErrorCode.ParameterEmpty, string.Format(ErrMsgParamMissing, name));
                }
            }
        }

        /// <summary>
        /// 检查多个联系人参数
        /// </summary>
        /// <param name="listContact"></param>
        /// <param name="listGroup"></param>
        /// <param name="listGroupMember"></param>
        public static void ValContact(List<Model.ContactInfoModel> listContact, List<Model.GroupInfoModel> listGroup, List<Model.GroupMemberInfoModel> listGroupMember)
        {
        }

        /// <summary>
        /// 验证对象中的参数
        /// </summary>
        /// <param name="value"></param>
        public static void RequiredFields(object value)
        {
            // The runtime type's short name becomes the message prefix, e.g. an empty Server on an
            // MXRecords is reported as "MXRecords.Server". A null value throws
            // NullReferenceException from GetType.
            Type t = value.GetType();
            RequiredFields(t.Name, value);
        }

        /// <summary>
        /// 验证对象中的参数
        /// </summary>
        /// <param name="value"></param>
        public static void RequiredFields(string name, object value)
        {
            Type t = value.GetType();

            // Every public property is read by reflection. The first one whose value is null, or
            // whose ToString is empty, stops the check with code "100". A non-string property is
            // therefore judged only by its text form.
            foreach (var property in t.GetProperties())
            {
                string propertyName = property.Name;
                object propertyValue = property.GetValue(value, null);

                if (propertyValue == null || string.IsNullOrEmpty(propertyValue.ToString()))
                {
                    throw new ApiException(ErrCodeParamMissing, string.Format(ErrMsgParamMissing, name + "." + propertyName));
                }
            }
        }

        /// <summary>
        /// 最大长度验证
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="maxLength"></param>
        public static void MaxLength(string name, string value, int maxLength)
        {
            // Null passes. For example, with maxLength 10 an 11-character string fails and a
            // 10-character one passes.
            if (value != null && value.Length > maxLength)
            {
                throw new ApiException(Enum.ExceptionErrorCode.ParameterLengthError, string.Format(ErrMsgParamInvalid, name));
            }
        }

        /// <summary>
        /// 最大列表数
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="maxSize"></param>
        public static void MaxListSize(string name, string value, int maxSize)
        {
            if (value != null)
            {
                // Counts comma-separated pieces. For example, "a,b,c" has 3 pieces and fails
                // maxSize 2; an empty string still counts as one piece.
                string[] arr = value.Split(',');
                if (arr != null && arr.Length > maxSize)
                {
                    throw new ApiException(ErrCodeParamInvalid, string.Format(ErrMsgParamInvalid, name));
                }
            }
        }

        /// <summary>
        /// 最短长度限制
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="minLength"></param>
        public static void MinLength(string name, string value, int minLength)
        {
            if (value != null && value.Length < minLength)
            {
                throw new ApiException(Enum.ExceptionErrorCode.ParameterLengthError, string.Format(ErrMsgParamInvalid, name));
            }
        }

        /// <summary>
        /// 数值最大限制
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="maxValue"></param>
        public static void MaxValue(string name, long? value, long maxValue)
        {
            // A null value passes.
            if (value == null) return;
            // Otherwise, with maxValue 100, a value of 101 fails and 100 passes.
            if (value > maxValue && value != null)
            {
                throw new ApiException(ErrCodeParamInvalid, string.Format(ErrMsgParamInvalid, name));
            }
        }

        /// <summary>
        /// 数值最小限制
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="minValue"></param>
        public static void MinValue(string name, long? value, long minValue)
        {
            // A lifted comparison with a null long? is false, so null passes here as well; e.g.
            // minValue 1 rejects 0 and accepts 1.
            if (value < minValue && value != null)
            {
                throw new ApiException(ErrCodeParamInvalid, string.Format(ErrMsgParamInvalid, name));
            }
        }

        /// <summary>
        /// 验证数组中的值
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="array"></param>
        public static void MatchArray(string name, string value, string[] array)
        {
            // A null value passes.
            if (value == null) return;
            // Membership uses default string equality, which is case-sensitive, so "Imap" is not
            // found in an array holding only "IMAP". A null array throws from Contains.
            if (!array.Contains(value))
            {
                throw new ApiException(ErrCodeParamInvalid, string.Format(ErrMsgParamInvalid, name));
            }
        }

        /// <summary>
        /// 匹配Email
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public static void MatchEmail(string name, string value)
        {
            // Null and empty count as missing and are reported before the format test, which would
            // otherwise receive null.
            if (string.IsNullOrEmpty(value)) throw new ApiException(ExceptionErrorCode.ParameterEmpty, string.Format(ErrMsgParamMissing, name));

            if (!IsEmail(value))
            {
                throw new ApiException(ExceptionErrorCode.EmailFormatError, string.Format(ErrMsgParamInvalid, name));
            }
        }

        /// <summary>
        /// 匹配多个Email
        /// </summary>
        /// <param name="name"></param>
        /// <param name="emails"></param>
        public static void MatchEmails(string name, IList<string> emails)
        {
            // An empty list counts as missing. Entries are then tested in order, and the first bad
            // address fails the whole list with EmailFormatError.
            if (emails.Count == 0) throw new ApiException(ExceptionErrorCode.ParameterEmpty, string.Format(ErrMsgParamMissing, name));

            foreach (string email in emails)
            {
                if (!IsEmail(email)) throw new ApiException(ExceptionErrorCode.EmailFormatError, string.Format(ErrMsgParamInvalid, name));
            }
        }

        /// <summary>
        /// 验证是否是Guid
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool MatchGuid(string name, string value)
        {
            bool isGuid = true;

            if (!isGuid)
            {
                throw new ApiException(ExceptionErrorCode.ParameterLengthError, string.Format(ErrMsgParamInvalid, name));
            }
            return isGuid;
        }

        /// <summary>
        /// 匹配IP
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public static void MatchIP(string name, string value)
        {
            // Emptiness is checked first, then the value must match IsIP's dotted-quad pattern.
            if (string.IsNullOrEmpty(value)) throw new ApiException(ExceptionErrorCode.ParameterEmpty, string.Format(ErrMsgParamMissing, name));

            if (!IsIP(value))
            {
                throw new ApiException(ExceptionErrorCode.IPFormatError, string.Format(ErrMsgParamInvalid, name));
            }
        }

        /// <summary>
        /// 匹配域名
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public static void MatchDomain(string name, string value)
        {
            // Emptiness is checked first, then the value must match IsDomain's label pattern.
            if (string.IsNullOrEmpty(value)) throw new ApiException(ExceptionErrorCode.ParameterEmpty, string.Format(ErrMsgParamMissing, name));

            if (!IsDomain(value))
            {
                throw new ApiException(ExceptionErrorCode.DomainFormatError, string.Format(ErrMsgParamInvalid, name));
            }
        }

        /// <summary>
        /// 是否Email
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsEmail(string value)
        {
            var r = new Regex(@"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
            return r.IsMatch(value);
        }

        /// <summary>
        /// 是否IP
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsIP(string value)
        {
            // Accepts four dot-separated numbers, each 0–255 with no leading zero. A part such as
            // "256" or "01" fails, and the anchors reject any surrounding text.
            var r = new Regex(@"^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$");
            return r.IsMatch(value);
        }

        /// <summary>
        /// 是否域名
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsDomain(string value)
        {
            // Needs two or more dot-separated labels, each 1–63 letters, digits or hyphens and not
            // starting with a hyphen. "a.b" passes, while a single label or "-a.b" fails.
            var r = new Regex(@"^[a-zA-Z0-9][-a-zA-Z0-9]{0,62}(\.[a-zA-Z0-9][-a-zA-Z0-9]{0,62})+$");
            return r.IsMatch(value);
        }

        /// <summary>
        /// 判断电话
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsPhoneNumber(string value)
        {
            // Only digits, '+' and '-' are allowed, and because of the * quantifier an empty
            // string also passes.
            var r = new Regex(@"^[0-9+-]*$");
            return r.IsMatch(value);
        }

        /// <summary>
        /// 判断表情
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsEmoji(string value)
        {
            // \p{Cs} matches a surrogate code unit. .NET strings store characters beyond the Basic
            // Multilingual Plane as surrogate pairs, so any such character, including emoji from
            // those planes, returns true.
            var r = new Regex(@"\p{Cs}");
            return r.IsMatch(value);
        }
    }
}
