namespace Branenor.Portable.Business
{
    /// <summary>
    /// 业务逻辑类的基类，BusinessFactory 按类型保存其实例
    /// </summary>
    public abstract class BusinessBase
    {
    }
}
