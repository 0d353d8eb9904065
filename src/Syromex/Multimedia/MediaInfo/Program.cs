/*
 * Runs the process as an out-of-process COM server. Main first sets the error mode and moves the
 * working directory next to the executable. Only when the process is started with an EMBEDDING or
 * AUTOMATION switch does it go further. It then registers RemoteMediaInfo, arranges to exit on the
 * last COM release and pumps messages through SimpleApplication until Exit ends the loop. Without
 * either switch, Main just flushes trace output and returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Permissions;
using System.IO;
using System.Security.AccessControl;

using Syromex.Multimedia;
using Syromex.COM;

namespace Syromex.Multimedia.MediaInfo
{
	static class Program
	{
		[MTAThread()]
		private static void Main(string[] args)
		{
			// These flags stop Windows from showing critical-error, fault and missing-file
			// dialogs, so failures come back to the process instead of waiting for a user.
			NativeMethods.SetErrorMode(NativeMethods.SEM.SEM_FAILCRITICALERRORS | NativeMethods.SEM.SEM_NOGPFAULTERRORBOX | NativeMethods.SEM.SEM_NOOPENFILEERRORBOX);

			string appDir = Path.GetDirectoryName(SimpleApplication.ExecutablePath);
			// Relative paths used later, including by the multimedia libraries, resolve against
			// the executable's folder and not the caller's.
			Environment.CurrentDirectory = appDir;
			MediaUtils.AppendMultimediaLibsEnvPath(appDir);

			if (FindSwitch("EMBEDDING") || FindSwitch("AUTOMATION"))
			{
				ComServer.LastRelease += delegate(object sender, EventArgs e)
											{
												// Check the reference count as the client might be passing the reference around.
												// Quit the service only when the last remaining object has been released.
												if (ComServer.RefCount == 0)
												{
                                                    SimpleApplication.Exit();
												}
											};

				RemoteMediaInfo.RegisterFactory();
				ComServer.Initialize(60000);

				// Exceptions that reach this handler are only traced; logging them does not keep
				// the process alive.
				AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

				SimpleApplication.Run();
			}

			Trace.Flush();
		}

		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			Exception ex = e.ExceptionObject as Exception;
			if (ex != null)
			{
				Trace.TraceError(ex.Message);
				Trace.Write(ex.StackTrace);
			}
		}

        private static bool FindSwitch(String Switch)
        {
            char[] chars = new char[2] { '-', '/' };

            return FindCmdLineSwitch(Switch, chars, true);
        }

        /// <summary>
        /// An argument matches when its first character is in chars and the rest equals Switch:
        /// "/Embedding" and "-EMBEDDING" match "EMBEDDING", but "--EMBEDDING" does not, since its
        /// rest is "-EMBEDDING".
        /// </summary>
        private static bool FindCmdLineSwitch(String Switch, char[] chars, bool ignoreCase)
        {
            List<char> charList = new List<char>(chars);

            // allow for embedded spaces
            String[] args = Environment.GetCommandLineArgs();

            // GetCommandLineArgs puts the program name at index 0, and it is tested like any other
            // argument.
            for (int i = 0; i < args.Length; ++i)
            {
                String s = args[i];

                // The length test guards s[0] against an empty argument.
                if (s.Length > 0
                    && -1 != (charList.IndexOf(s[0]))
                    && 0 == string.Compare(s.Substring(1), Switch, ignoreCase))
                {
                    return true;
                }
            }

            return false;
        }
	}
}
