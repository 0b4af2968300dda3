/*
 * Declares app lifecycle controls for exit, restart, update check and version lookup.
 */
using System;
namespace Rentetra.Dependencies
{
    public interface ILifeCycle
    {
        void Exit();

        void Update(Boolean isShowCheckUpdate);

        String GetVersion();

        void ReStartApp();


    }
}
