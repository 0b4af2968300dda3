/*
 * Rule save outcome: zero is success, then fail, parameter error and email error.
 */
namespace Rentetra.SDK.Model.Result
{
    public enum RuleSaveType
    {
        Success = 0,
        fail=1,
        ParameterError =2,
        EmailError =3 
    }
}
