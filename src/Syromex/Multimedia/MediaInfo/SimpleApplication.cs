/*
 * Supplies a message loop that needs no form, plus application paths and names computed once. Run
 * records its thread id and calls HandleMessage until the static terminated flag is set. Exit sets
 * that flag and also posts WM_QUIT, which wakes a loop blocked in WaitMessage; retrieving WM_QUIT
 * sets the flag as well. The path and name properties cache their first result in static fields.
 * The name properties and the version lookup share internalSyncObject as their lock, while the
 * path properties take no lock.
 */
namespace Syromex.Multimedia.MediaInfo
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    internal static class SimpleApplication
    {
        /// <summary>
        /// The flag is never reset, so calling Run again after termination returns at once.
        /// </summary>
        private static bool terminated;
        /// <summary>
        /// Stays zero until Run records it, so Exit can only target the loop thread once Run has
        /// started.
        /// </summary>
        private static int mainThreadId;
        /// <summary>
        /// Monitor is reentrant, so the nested locking of this object by CompanyName, ProductName,
        /// GetAppFileVersionInfo and GetAppMainType on one thread does not deadlock.
        /// </summary>
        private static object internalSyncObject = new object();
        private static string executablePath;
        private static string startupPath;
        private static string companyName;
        private static string productName;
        /// <summary>
        /// Held as object and cast back to FileVersionInfo on return.
        /// </summary>
        private static object appFileVersion;
        private static Type mainType;

        /// <summary>
        ///	Occurs when an untrapped thread exception is thrown.
        /// </summary>
        public static event ThreadExceptionEventHandler ThreadException;

        /// <summary>
        ///occurs when the application finishes processing and is about to enter the idle state.
        /// </summary>
        public static event EventHandler Idle;

        /// <summary>
        /// informs all message pumps that they must terminate,
        /// and then closes all application windows after the messages have been processed.
        /// </summary>
        /// <remarks>call Exit() method after a message processed.not immediately.</remarks>
        public static void Exit()
        {
            terminated = true;
            // Without this post, a loop blocked in WaitMessage would only see the flag after some
            // unrelated message arrived.
            NativeMethods.PostThreadMessage(mainThreadId, NativeMethods.WM_QUIT, 0, 0);
        }

        public static void HandleMessage()
        {
            NativeMethods.MSG NativeMSG = new NativeMethods.MSG();
            // PM_NOREMOVE leaves the message queued so its hwnd can be checked before choosing the
            // A or W retrieval.
            if (NativeMethods.PeekMessage(ref NativeMSG, NativeMethods.NullHandleRef, 0, 0, NativeMethods.PM_NOREMOVE))
            {
                // Thread messages have a zero hwnd, so they skip IsWindowUnicode and go through
                // the ANSI calls.
                bool bIsWindowUnicode = NativeMSG.hwnd != IntPtr.Zero && NativeMethods.IsWindowUnicode(new HandleRef(null, NativeMSG.hwnd));
                if (bIsWindowUnicode)
                {
                    // The zero filter range means any message number is accepted.
                    NativeMethods.GetMessageW(ref NativeMSG, NativeMethods.NullHandleRef, 0, 0);
                }
                else
                {
                    NativeMethods.GetMessageA(ref NativeMSG, NativeMethods.NullHandleRef, 0, 0);
                }
                // WM_QUIT is never dispatched; it only ends the loop through the terminated flag.
                if (NativeMSG.message != NativeMethods.WM_QUIT)
                {
                    // TranslateMessage posts character messages for key messages, so it must come
                    // before dispatch.
                    NativeMethods.TranslateMessage(ref NativeMSG);
                    if (bIsWindowUnicode)
                    {
                        NativeMethods.DispatchMessageW(ref NativeMSG);
                    }
                    else
                    {
                        NativeMethods.DispatchMessageA(ref NativeMSG);
                    }
                }
                else
                {
                    terminated = true;
                }
            }
            else
            {
                // Idle runs on the loop thread each time the queue is empty, and then WaitMessage
                // blocks until something arrives.
                OnIdle(EventArgs.Empty);
                NativeMethods.WaitMessage();
            }
        }

        /// <summary>
        /// begins running a standard application message loop on the current thread,
        /// without a form.
        /// </summary>
        public static void Run()
        {
            // The id must be recorded before looping so that Exit, called from any thread, posts
            // to this thread's queue.
            mainThreadId = NativeMethods.GetCurrentThreadId();
            while (!terminated)
            {
                HandleMessage();
            }
        }

        /// <summary>
        /// dispatch thread exception.
        /// normal, you MUST call this method form thread message loop.
        /// </summary>
        public static void OnThreadException(Exception e)
        {
            // Copying to a local keeps the delegate from turning null between the check and the
            // call; with no subscriber, the exception is dropped.
            ThreadExceptionEventHandler handler = ThreadException;
            if (handler != null)
            {
                handler(Thread.CurrentThread, new ThreadExceptionEventArgs(e));
            }
        }

        /// <summary>
        ///	raise Idle event.
        /// </summary>
        public static void OnIdle(EventArgs e)
        {
            EventHandler handler = Idle;
            if (handler != null)
            {
                handler(Thread.CurrentThread, e);
            }
        }

        internal static string UnsafeGetFullPath(string fileName)
        {
            string fullPath = fileName;
            FileIOPermission fileIOPermission = new FileIOPermission(PermissionState.None);
            fileIOPermission.AllFiles = FileIOPermissionAccess.PathDiscovery;
            // The assert lets Path.GetFullPath succeed for callers lacking path-discovery
            // permission; a relative name such as "a.exe" resolves against the current directory.
            fileIOPermission.Assert();
            try
            {
                fullPath = Path.GetFullPath(fileName);
            }
            finally
            {
                // Reverting in finally limits the assert to this call even when GetFullPath
                // throws, and such an exception still reaches the caller.
                FileIOPermission.RevertAssert();
            }
            return fullPath;
        }

        private static FileVersionInfo GetAppFileVersionInfo()
        {
            object obj;
            Monitor.Enter(obj = internalSyncObject);
            try
            {
                // Only the first call reads the version resource; later calls return the cached
                // object.
                if (appFileVersion == null)
                {
                    Type appMainType = GetAppMainType();
                    if (appMainType != null)
                    {
                        FileIOPermission fileIOPermission = new FileIOPermission(PermissionState.None);
                        fileIOPermission.AllFiles = FileIOPermissionAccess.Read | FileIOPermissionAccess.PathDiscovery;
                        fileIOPermission.Assert();
                        try
                        {
                            // Reads the version from the module that defines the entry point's
                            // type, which is the entry assembly's file.
                            appFileVersion = FileVersionInfo.GetVersionInfo(appMainType.Module.FullyQualifiedName);
                        }
                        finally
                        {
                            FileIOPermission.RevertAssert();
                        }
                    }
                    else
                    {
                        // With no entry assembly, the version comes from the executable path found
                        // through GetModuleFileName.
                        appFileVersion = FileVersionInfo.GetVersionInfo(ExecutablePath);
                    }
                }
            }
            finally
            {
                Monitor.Exit(obj);
            }
            return (FileVersionInfo)appFileVersion;
        }

        private static Type GetAppMainType()
        {
            object obj;
            Monitor.Enter(obj = internalSyncObject);
            try
            {
                if (mainType == null)
                {
                    Assembly assembly = Assembly.GetEntryAssembly();
                    if (assembly != null)
                    {
                        // ReflectedType of the entry method is the class holding Main, which is
                        // Program here. With no entry assembly, mainType stays null and is looked
                        // up again on every call.
                        mainType = assembly.EntryPoint.ReflectedType;
                    }
                }
            }
            finally
            {
                Monitor.Exit(obj);
            }
            return mainType;
        }

        /// <summary>
        /// gets current application startup path.
        /// </summary>
        public static string StartupPath
        {
            get
            {
                // The directory is cached, but the permission demand below runs on every call.
                if (startupPath == null)
                {
                    // 260 characters matches the classic Windows path limit; longer paths are
                    // truncated before the directory is taken.
                    StringBuilder moduleFileName = new StringBuilder(260);
                    NativeMethods.GetModuleFileName(NativeMethods.NullHandleRef, moduleFileName, moduleFileName.Capacity);
                    startupPath = Path.GetDirectoryName(moduleFileName.ToString());
                }
                new FileIOPermission(FileIOPermissionAccess.PathDiscovery, startupPath).Demand();
                return startupPath;
            }
        }

        /// <summary>
        /// Exucutable path and file name(fully).
        /// </summary>
        public static string ExecutablePath
        {
            get
            {
                if (executablePath == null)
                {
                    // A null entry assembly, as when unmanaged code hosts the runtime, falls back
                    // to the native module file name.
                    Assembly assembly = Assembly.GetEntryAssembly();
                    if (assembly == null)
                    {
                        StringBuilder moduleFileName = new StringBuilder(260);
                        NativeMethods.GetModuleFileName(NativeMethods.NullHandleRef, moduleFileName, moduleFileName.Capacity);
                        executablePath = UnsafeGetFullPath(moduleFileName.ToString());
                    }
                    else
                    {
                        string escapedCodeBase = assembly.EscapedCodeBase;
                        Uri uri = new Uri(escapedCodeBase);
                        if (uri.Scheme == Uri.UriSchemeFile)
                        {
                            executablePath = NativeMethods.GetLocalPath(escapedCodeBase);
                        }
                        else
                        {
                            executablePath = uri.ToString();
                        }
                    }
                }
                // The cached path is parsed again on each call, so that path discovery is demanded
                // only for file paths.
                Uri executableUri = new Uri(executablePath);
                if (executableUri.Scheme == System.Uri.UriSchemeFile)
                {
                    new FileIOPermission(FileIOPermissionAccess.PathDiscovery, executablePath).Demand();
                }
                return executablePath;
            }
        }

        /// <summary>
        /// gets current application main module's company name.
        /// </summary>
        public static string CompanyName
        {
            get
            {
                object obj;
                Monitor.Enter(obj = internalSyncObject);
                try
                {
                    if (companyName == null)
                    {
                        Assembly assembly = Assembly.GetEntryAssembly();
                        if (assembly != null)
                        {
                            object[] customAttributes = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                            if (customAttributes != null && customAttributes.Length > 0)
                            {
                                companyName = ((AssemblyCompanyAttribute)customAttributes[0]).Company;
                            }
                        }
                        // The fallbacks apply in order: AssemblyCompanyAttribute, then the trimmed
                        // file-version company, then the namespace, and finally ProductName.
                        if (companyName == null || companyName.Length == 0)
                        {
                            companyName = GetAppFileVersionInfo().CompanyName;
                            if (companyName != null)
                            {
                                companyName = companyName.Trim();
                            }
                        }
                        if (companyName == null || companyName.Length == 0)
                        {
                            Type appMainType = GetAppMainType();
                            if (appMainType != null)
                            {
                                string appNameSpace = appMainType.Namespace;
                                if (!string.IsNullOrEmpty(appNameSpace))
                                {
                                    int indexOf = appNameSpace.IndexOf(".");
                                    // The first namespace segment is used:
                                    // "Syromex.Multimedia.MediaInfo" gives "Syromex", and a
                                    // namespace without a dot is used whole.
                                    companyName = ((indexOf == -1) ? appNameSpace : appNameSpace.Substring(0, indexOf));
                                }
                                else
                                {
                                    // ProductName takes the same lock again on this thread, which
                                    // Monitor allows.
                                    companyName = ProductName;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(obj);
                }
                return companyName;
            }
        }

        /// <summary>
        /// gets current application main module's product name.
        /// </summary>
        public static string ProductName
        {
            get
            {
                object obj;
                Monitor.Enter(obj = internalSyncObject);
                try
                {
                    if (productName == null)
                    {
                        Assembly assembly = Assembly.GetEntryAssembly();
                        if (assembly != null)
                        {
                            object[] customAttributes = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                            if (customAttributes != null && customAttributes.Length > 0)
                            {
                                productName = ((AssemblyProductAttribute)customAttributes[0]).Product;
                            }
                        }
                        // The fallbacks mirror CompanyName: AssemblyProductAttribute, then the
                        // trimmed file-version product, then the namespace, and finally the main
                        // type's name.
                        if (productName == null || productName.Length == 0)
                        {
                            productName = GetAppFileVersionInfo().ProductName;
                            if (productName != null)
                            {
                                productName = productName.Trim();
                            }
                        }
                        if (productName == null || productName.Length == 0)
                        {
                            Type appMainType = GetAppMainType();
                            if (appMainType != null)
                            {
                                string appNameSpace = appMainType.Namespace;
                                if (!string.IsNullOrEmpty(appNameSpace))
                                {
                                    int startIndex = appNameSpace.LastIndexOf(".");
                                    // The last segment is used: "Syromex.Multimedia.MediaInfo"
                                    // gives "MediaInfo". A trailing dot, as in "Abc.", fails the
                                    // second test, so the whole namespace is kept instead of an
                                    // empty string.
                                    productName = ((startIndex != -1 && startIndex < appNameSpace.Length - 1) ? appNameSpace.Substring(startIndex + 1) : appNameSpace);
                                }
                                else
                                {
                                    // With no namespace, the main type's own name is used. If no
                                    // main type exists, productName stays null and is recomputed
                                    // on the next call.
                                    productName = appMainType.Name;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(obj);
                }
                return productName;
            }
        }
    }
}
