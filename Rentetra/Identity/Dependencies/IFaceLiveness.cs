/*
 * Declares a face liveness check whose string result arrives through a callback.
 */
using System;

namespace Rentetra.Identity.Dependencies
{
	public interface IFaceLiveness
    {
        void Check(Action<string> callback);
    }
}
