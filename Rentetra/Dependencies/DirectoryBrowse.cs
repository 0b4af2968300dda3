/*
 * Asks the platform IDirectoryBrowse implementation for the attachment entries of the directory
 * described by the given AttachmentModel, and returns that list unchanged.
 */
using System.Collections.Generic;
using Branenor.Portable.MSModel;
using Branenor.Portable.ViewModel;
using Rentetra.Dependencies;
using Xamarin.Forms;
namespace Rentetra.Dependencies
{
    public static class DirectoryBrowse
    {
        public static List<AttachmentModel> GetCurrentDirectory(AttachmentModel attachmentModel)
        {
            return DependencyService.Get<IDirectoryBrowse>().GetCurrentDirectory(attachmentModel);
        }
    }
}
