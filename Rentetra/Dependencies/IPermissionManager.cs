namespace Rentetra.Dependencies
{
    /// <summary>
    /// Permission manager.
    /// </summary>
    public interface IPermissionManager
    {
        /// <summary>
        /// process CanReadPhoneState 
        /// </summary>
        /// <returns>if Android return true(no need to set premission)
        /// else return true (set premission and set premission succeed)</returns>
        bool CanReadPhoneState();

        /// <summary>
        /// process CanWriteExternalStorage 
        /// </summary>
        /// <returns>if Android return true(no need to set premission)
        /// else return true (set premission and set premission succeed)</returns>
        bool CanWriteExternalStorage();

        /// <summary>
        /// process CanAccessCamera 
        /// </summary>
        /// <returns>if Android return true(no need to set premission)
        /// else return true (set premission and set premission succeed)</returns>
        System.Threading.Tasks.Task<bool> CanAccessCamera();

        /// <summary>
        /// process CanAccessPhotos 
        /// </summary>
        /// <returns>if Android return true(no need to set premission)
        /// else return true (set premission and set premission succeed)</returns>
        bool CanAccessPhotos();

        /// <summary>
        /// Asynchronous photo access check that runs only on Android, next to the synchronous
        /// CanAccessPhotos.
        /// </summary>
        System.Threading.Tasks.Task<bool> CanAccessPhotosForAndroid();

        /// <summary>
        /// process CanAccessMicrophone 
        /// </summary>
        /// <returns>if Android return true(no need to set premission)
        /// else return true (set premission and set premission succeed)</returns>
        System.Threading.Tasks.Task<bool> CanAccessMicrophone();
    }
}
