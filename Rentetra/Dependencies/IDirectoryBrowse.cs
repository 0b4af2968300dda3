/*
 * Declares listing a directory's entries as attachment models, starting from a given model.
 */
using System.Collections.Generic;
using Branenor.Portable.MSModel;

namespace Rentetra.Dependencies
{
	public interface IDirectoryBrowse
	{
		List<AttachmentModel> GetCurrentDirectory(AttachmentModel attachmentModel);
	}
}
