namespace Branenor.Portable.Model
{
    /// <summary>
    /// An in-app purchase receipt.
    /// </summary>
    public class AppleInAppPurchase : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
    }
}
