namespace Branenor.Portable.Common.Enum.Mobile
{
    /// <summary>
    /// Browse is 0, so a default value reads as Browse.
    /// </summary>
    public enum ContactsAction
    {
        //Entrance Function 
        Browse = 0,
        Select = 1,
        //QR Code Scanning Results
        AddChatUser=2
    };
}
