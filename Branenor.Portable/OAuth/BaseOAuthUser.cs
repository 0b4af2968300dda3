namespace Branenor.Portable.OAuth
{
    /// <summary>
    /// The user profile a provider returns after sign-in; each provider has its own subclass.
    /// </summary>
    public abstract class BaseOAuthUser
    {
    }
}
