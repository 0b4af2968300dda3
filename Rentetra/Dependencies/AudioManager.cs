/*
 * Resolves the platform audio manager; isGlobal true returns one shared global instance, and false
 * creates a new instance on every call.
 */
using System;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Xamarin.Forms;

namespace Rentetra.Dependencies
{
	public class AudioManager
	{
		public static IAudioManager CreateInstance( Boolean isGlobal = false )
		{
			return DependencyService.Get<IAudioManager>( isGlobal?DependencyFetchTarget.GlobalInstance:DependencyFetchTarget.NewInstance );
		}
	}
}
