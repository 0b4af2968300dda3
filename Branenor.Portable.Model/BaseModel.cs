/*
 * Abstract empty base class; every model shown here except ValidateSuite derives from it.
 */
namespace Branenor.Portable.Model
{
    public abstract class BaseModel
    {
    }
}
