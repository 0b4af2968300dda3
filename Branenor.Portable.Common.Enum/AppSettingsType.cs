namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Key of an AppSettingsInfo row. A setting saved under one name and read under another is one value with both names.
    /// </summary>
    public enum AppSettingsType
    {
        SoundRemind = 1,
        Voice = SoundRemind,
        Sound = SoundRemind,
        ShockRemind = 2,
        Vibrate = ShockRemind,
        MailRemind = 3,
        NewMailRemind = MailRemind,
        OpenedDeviceLock = 4,
        OpenDeviceLock = OpenedDeviceLock,
        LOCKED = OpenedDeviceLock,
        Language = 5,
        CultureCode = Language,
        UserAgreement = 6,
        AgreenLegalterms = UserAgreement,
        Download = 7,
        BackgroundReflesh = 8,
        DownEncryptCertLastDate = 9,
        EncryptCertOperation = 10,
        HomePageAppWakeHRead = 11,
        LastRun = 12
    }
}
