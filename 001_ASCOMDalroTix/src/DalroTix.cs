using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ASCOM.Utilities;

namespace ASCOM.DalroTix
{
    /// <summary>
    /// The local server, ASCOM.DalroTix.exe: "/register" and "/unregister" record or remove every
    /// served class in the ASCOM Profile; any other start runs the message loop until no served
    /// object is left.
    /// </summary>
    public static class DalroTix
    {
        private static int objectsInUse;
        private static ApplicationContext messageLoop;
        private static SynchronizationContext loopThread;

        [STAThread]
        public static void Main(string[] args)
        {
            switch (args.Length > 0 ? args[0] : string.Empty)
            {
                case "/register":
                    RegisterServedClasses(true);
                    return;
                case "/unregister":
                    RegisterServedClasses(false);
                    return;
            }

            messageLoop = new ApplicationContext();
            loopThread = new WindowsFormsSynchronizationContext();
            Application.Run(messageLoop);
        }

        public static void CountObject()
        {
            Interlocked.Increment(ref objectsInUse);
        }

        public static void UncountObject()
        {
            Interlocked.Decrement(ref objectsInUse);
        }

        /// <summary>
        /// Ends the message loop once no served object is left. The finalizer thread calls this, so
        /// the loop is ended on its own thread.
        /// </summary>
        public static void ExitIf()
        {
            if (objectsInUse <= 0)
            {
                loopThread?.Post(state => messageLoop.ExitThread(), null);
            }
        }

        /// <summary>Each class carrying ServedClassName, under its ProgId and its device type, the ProgId's last part.</summary>
        private static void RegisterServedClasses(bool register)
        {
            foreach (var type in Assembly.GetExecutingAssembly().GetTypes())
            {
                var served = type.GetCustomAttribute<ServedClassNameAttribute>();
                if (served == null)
                {
                    continue;
                }

                var progId = type.GetCustomAttribute<ProgIdAttribute>().Value;
                using (var profile = new Profile())
                {
                    profile.DeviceType = progId.Substring(progId.LastIndexOf('.') + 1);
                    if (register)
                    {
                        profile.Register(progId, served.DisplayName);
                    }
                    else
                    {
                        profile.Unregister(progId);
                    }
                }
            }
        }
    }
}
