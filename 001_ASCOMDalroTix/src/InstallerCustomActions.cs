using System.Collections.Generic;
using System.Threading;
using System.Configuration.Install;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using Optec;

namespace ASCOM.DalroTix
{
    /// <summary>
    /// Special class to carry out custom steps after the installer has run.
    /// This is pointed to by a setting in the setup project and is automatically
    /// called when the installer is run.
    /// </summary>
    [RunInstaller(true)]
    public class InstallerCustomActions : Installer
    {
        public override void Commit(System.Collections.IDictionary stateSaver)
        {
            base.Commit(stateSaver);

            // Runs this executable with /register once the install is committed; Process.Start
            // does not wait for it to finish.
            System.Diagnostics.Process.Start(Assembly.GetExecutingAssembly().Location, "/register");
        }

        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            System.Diagnostics.Process.Start(Assembly.GetExecutingAssembly().Location, "/unregister");
            // Unregistering runs in another process that is not awaited; the 3 s pause gives it
            // time before the base uninstall proceeds.
            Thread.Sleep(3000);
            base.Uninstall(savedState);
        }

    }
}
