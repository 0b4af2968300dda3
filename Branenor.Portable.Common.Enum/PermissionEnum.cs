/*
 * Names device permissions numbered 1 to 6 in order; zero is unnamed.
 */
namespace Branenor.Portable.Common.Enum
{
    public enum PermissionEnum
    {
        ReadPhoneState = 1,

        ReadExternalStorage,

        WriteExternalStorage,

        Camera,

        RecordAudio,

        Photo
    }
}
