/*
 * Runs an executable that serves media information and thumbnails through a COM class, and keeps a
 * small Windows message loop running while it does. Main sets process error modes and moves the
 * current directory to the executable's folder. Only when one of two command-line switches is
 * present does it register JaltaNorWoWClass, start an idle monitor whose timeout calls
 * Application.ExitThreadCore, and block in Application.Run, which pumps messages until WM_QUIT
 * arrives. JaltaNorWoWClass tries WsMedia-based readers first and a CWOExtractor fallback second,
 * turning exceptions into a null result plus a trace line. Switch names, a URI scheme and similar
 * strings come from StringTable, which loads its bytes once from a manifest resource through
 * ResourceReader; the TRACE define keeps the Trace calls in this file compiled in.
 */
#define TRACE

namespace A
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.Versioning;
    using System.Security;
    using System.Security.Permissions;
    using System.Text;
    using System.Threading;
    using Syromex.Multimedia;
    using Syromex.Multimedia.MediaInfo;

    /// <summary>
    /// Process-wide state: a one-thread message pump that Run drives and that _exitCalled stops,
    /// plus lazily cached values for the executable path, startup path, company name and product
    /// name.
    /// </summary>
    internal static class Application
    {
        /// <summary>
        /// Set by Run and used by ExitThreadCore as the target of PostThreadMessage; it stays zero
        /// until Run has been called.
        /// </summary>
        private static int _mainThreadId;
        private static string _executablePath;
        private static string _startupPath;
        private static string _companyName;
        private static string _productName;
        /// <summary>
        /// Held as object and cast back through FileVersionInfoConverter; it is filled once under
        /// currentAssemblyInfoSyncObject by GetCurrentFileVersionInfo.
        /// </summary>
        private static object _fileVersionInfo;
        /// <summary>
        /// Lock taken by GetCurrentFileVersionInfo, CurrentAssemblyEntryPoint, CompanyName and
        /// ProductName around their lazy fills; StartupPath and ExecutablePath do not take it.
        /// </summary>
        private static object currentAssemblyInfoSyncObject = new object();
        /// <summary>
        /// Ends the loop in Run. It is set either by ExitThreadCore or by DoEvents when it pulls
        /// WM_QUIT off the queue.
        /// </summary>
        private static bool _exitCalled;
        private static Type _currentAssemblyInfoType;
        /// <summary>
        /// Backing delegate for ThreadException; its accessors replace it with
        /// Interlocked.CompareExchange instead of a lock.
        /// </summary>
        private static ThreadExceptionEventHandler _threadExceptionEvent;
        private static EventHandler _idleEvent;

        /// <summary>
        /// Setting the flag alone would not wake a thread parked in WaitMessage inside DoEvents, so
        /// WM_QUIT is also posted to the thread recorded by Run. The pump then wakes, reads WM_QUIT
        /// and sees the flag. If this runs before Run, the flag is already true and Run returns at
        /// once.
        /// </summary>
        public static void ExitThreadCore()
        {
            _exitCalled = true;
            NativeMethods.PostThreadMessage(_mainThreadId, NativeMethods.WM_QUIT, 0, 0);
        }

        /// <summary>
        /// Handles at most one message per call. When the queue is empty it raises Idle and then
        /// blocks in WaitMessage until something new is queued, so Run's loop does not spin.
        /// </summary>
        public static void DoEvents()
        {
            NativeMethods.MSG msgMem = new NativeMethods.MSG();
            // PeekMessage with PM_NOREMOVE only checks the queue. The message is then taken by the
            // W or A variant that matches the target window, so its text parameters are marshaled
            // in the window's own character set. Thread messages have no window and go through the
            // A variants.
            if (NativeMethods.PeekMessage(ref msgMem, NativeMethods.NullHandleRef, 0, 0, NativeMethods.PM_NOREMOVE))
            {
                // A message without a window skips the IsWindowUnicode call and takes the A path.
                bool isWindowUnicode = PointerComparer.AreNotEqual(msgMem.hwnd, IntPtr.Zero) && NativeMethods.IsWindowUnicode(new HandleRef(null, msgMem.hwnd));
                if (isWindowUnicode)
                {
                    NativeMethods.GetMessageW(ref msgMem, NativeMethods.NullHandleRef, 0, 0);
                }
                else
                {
                    NativeMethods.GetMessageA(ref msgMem, NativeMethods.NullHandleRef, 0, 0);
                }

                // WM_QUIT is never translated or dispatched; it only raises _exitCalled so that
                // Run's loop ends after this call.
                if (msgMem.message != NativeMethods.WM_QUIT)
                {
                    // TranslateMessage runs before dispatch so that key messages also produce the
                    // character messages the window expects.
                    NativeMethods.TranslateMessage(ref msgMem);
                    if (isWindowUnicode)
                        NativeMethods.DispatchMessageW(ref msgMem);
                    else NativeMethods.DispatchMessageA(ref msgMem);
                }
                else
                {
                    _exitCalled = true;
                }
            }
            else
            {
                OnIdle(EventArgs.Empty);
                NativeMethods.WaitMessage();
            }
        }

        /// <summary>
        /// Records the calling thread as the one ExitThreadCore posts to, then pumps with DoEvents
        /// until _exitCalled is true. Call it on the thread whose queue should be pumped.
        /// </summary>
        public static void Run()
        {
            _mainThreadId = NativeMethods.GetCurrentThreadId();
            while (!_exitCalled)
            {
                DoEvents();
            }
        }

        /// <summary>
        /// Copies the delegate into a local first, so a concurrent remove cannot null the field
        /// between the check and the call. Handlers receive the current thread as sender.
        /// </summary>
        public static void OnThreadException(Exception t)
        {
            ThreadExceptionEventHandler handler1 = _threadExceptionEvent;
            if (handler1 != null)
            {
                handler1(Thread.CurrentThread, new ThreadExceptionEventArgs(t));
            }
        }

        public static void OnIdle(EventArgs e)
        {
            EventHandler handler1 = _idleEvent;
            if (handler1 != null)
            {
                handler1(Thread.CurrentThread, e);
            }
        }

        /// <summary>
        /// The PathDiscovery assert is scoped to the Path.GetFullPath call, and the finally reverts
        /// it even when that call throws. An exception still propagates, so the initial copy of
        /// path is never returned on failure.
        /// </summary>
        internal static string GetFullPath(string path)
        {
            string str = path;
            FileIOPermission perms = new FileIOPermission(PermissionState.None);
            perms.AllFiles = FileIOPermissionAccess.PathDiscovery;
            perms.Assert();
            try
            {
                str = System.IO.Path.GetFullPath(path);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }

            return str;
        }

        /// <summary>
        /// Reads the version resource of the module that declares the entry point, or of
        /// ExecutablePath when there is no entry assembly. The first result is cached under the
        /// lock, and every later call returns it. The assert grants read and path-discovery rights
        /// only for the GetVersionInfo call.
        /// </summary>
        private static FileVersionInfo GetCurrentFileVersionInfo()
        {
            lock (currentAssemblyInfoSyncObject)
            {
                if (_fileVersionInfo == null)
                {
                    Type entryType = CurrentAssemblyEntryPoint;
                    if (entryType != null)
                    {
                        FileIOPermission perms = 
                            new FileIOPermission(PermissionState.None);
                        perms.AllFiles = FileIOPermissionAccess.Read | FileIOPermissionAccess.PathDiscovery;

                        perms.Assert();
                        try
                        {
                            _fileVersionInfo = FileVersionInfo.GetVersionInfo(entryType.Module.FullyQualifiedName);
                        }
                        finally
                        {
                            CodeAccessPermission.RevertAssert();
                        }
                    }
                    else
                    {
                        _fileVersionInfo = FileVersionInfo.GetVersionInfo(ExecutablePath);
                    }
                }
            }

            return FileVersionInfoConverter.Convert(_fileVersionInfo);
        }

        /// <summary>
        /// The type declaring the entry assembly's entry method. When Assembly.GetEntryAssembly
        /// returns null, nothing is cached, so the lookup repeats on each call.
        /// </summary>
        private static Type CurrentAssemblyEntryPoint
        {
            get
            {
                lock (currentAssemblyInfoSyncObject)
                {
                    if (_currentAssemblyInfoType == null)
                    {
                        Assembly entryAssembly = Assembly.GetEntryAssembly();
                        if (entryAssembly != null)
                        {
                            _currentAssemblyInfoType = entryAssembly.EntryPoint.ReflectedType;
                        }
                    }
                }

                return _currentAssemblyInfoType;
            }
        }

        /// <summary>
        /// Directory of the process module's file name, since the null module handle selects the
        /// executable. A 260-character buffer is used, and the PathDiscovery demand runs on every
        /// access, including cached ones.
        /// </summary>
        public static string StartupPath
        {
            get
            {
                if (_startupPath == null)
                {
                    StringBuilder sb = new StringBuilder(260);
                    NativeMethods.GetModuleFileName(NativeMethods.NullHandleRef, sb, sb.Capacity);

                    _startupPath = System.IO.Path.GetDirectoryName(sb.ToString());
                }


                new FileIOPermission(FileIOPermissionAccess.PathDiscovery, _startupPath).Demand();

                return _startupPath;
            }
        }

        /// <summary>
        /// Prefers the entry assembly's code base. When its scheme equals StringTable entry 1, the
        /// path is rebuilt by GetLocalPath; otherwise the URI text is kept. Without an entry
        /// assembly, the module file name is expanded through GetFullPath. The result is cached
        /// without locking, and the PathDiscovery demand runs on each access, but only for that
        /// same scheme.
        /// </summary>
        public static string ExecutablePath
        {
            get
            {
                if (_executablePath == null)
                {
                    Assembly currentEntry = Assembly.GetEntryAssembly();
                    if (currentEntry != null)
                    {
                        string codeBase = currentEntry.EscapedCodeBase;
                        Uri uri = new Uri(codeBase);
                        if (StringEqualityHelper.AreEqual(uri.Scheme, StringTable.Get(1)))
                        {
                            _executablePath = NativeMethods.GetLocalPath(codeBase);
                        }
                        else
                        {
                            _executablePath = uri.ToString();
                        }
                    }
                    else
                    {
                        StringBuilder sb = new StringBuilder(260);
                        NativeMethods.GetModuleFileName(NativeMethods.NullHandleRef, sb, sb.Capacity);
                        _executablePath = GetFullPath(sb.ToString());
                    }
                }

                Uri uri2 = new Uri(_executablePath);
                if (StringEqualityHelper.AreEqual(uri2.Scheme, StringTable.Get(1)))
                {
                    new FileIOPermission(FileIOPermissionAccess.PathDiscovery, _executablePath).Demand();
                }

                return _executablePath;
            }
        }

        /// <summary>
        /// Fallback chain: AssemblyCompanyAttribute, then the trimmed CompanyName from the file
        /// version info, then the namespace text before the first occurrence of StringTable entry
        /// 10, then ProductName when the namespace is empty. If IndexOf returns 3, the first three
        /// characters are kept. A non-null result, even an empty one, is cached and not recomputed.
        /// </summary>
        public static string CompanyName
        {
            get
            {
                lock (currentAssemblyInfoSyncObject)
                {
                    if (_companyName == null)
                    {
                        Assembly entryAssembly = Assembly.GetEntryAssembly();
                        if (entryAssembly != null)
                        {
                            object[] attributes = entryAssembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                            if (attributes != null && attributes.Length > 0)
                            {
                                _companyName = ((AssemblyCompanyAttribute)attributes[0]).Company;
                            }
                        }

                        if (_companyName == null || _companyName.Length == 0)
                        {
                            _companyName = GetCurrentFileVersionInfo().CompanyName;
                            if (_companyName != null)
                            {
                                _companyName = _companyName.Trim();
                            }
                        }

                        if (_companyName == null || _companyName.Length == 0)
                        {
                            Type entryPoint = CurrentAssemblyEntryPoint;
                            if (entryPoint != null)
                            {
                                string nameSpace = entryPoint.Namespace;
                                if (!string.IsNullOrEmpty(nameSpace))
                                {
                                    int finalDotIndex = nameSpace.IndexOf(StringTable.Get(10));
                                    if (finalDotIndex != -1)
                                    {
                                        _companyName = nameSpace.Substring(0, finalDotIndex);
                                    }
                                    else
                                    {
                                        _companyName = nameSpace;
                                    }
                                }
                                else
                                {
                                    // ProductName takes the same lock. Monitor locks are
                                    // re-entrant on one thread, so this nested call does not
                                    // block.
                                    _companyName = ProductName;
                                }
                            }
                        }
                    }
                }

                return _companyName;
            }
        }

        /// <summary>
        /// Fallback chain: AssemblyProductAttribute, then the trimmed ProductName from the file
        /// version info, then the namespace text after the last occurrence of StringTable entry 10,
        /// then the entry type's name. For a 10-character namespace where LastIndexOf returns 6,
        /// characters 7 to 9 are kept. When the match sits at index 9, the last position, the whole
        /// namespace is used so the result is not empty.
        /// </summary>
        public static string ProductName
        {
            get
            {
                lock (currentAssemblyInfoSyncObject)
                {
                    if (_productName == null)
                    {
                        Assembly entryAssembly = Assembly.GetEntryAssembly();
                        if (entryAssembly != null)
                        {
                            object[] attributes = entryAssembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                            if (attributes != null && attributes.Length > 0)
                            {
                                _productName = ((AssemblyProductAttribute)attributes[0]).Product;
                            }
                        }

                        if (_productName == null || _productName.Length == 0)
                        {
                            _productName = GetCurrentFileVersionInfo().ProductName;
                            if (_productName != null)
                            {
                                _productName = _productName.Trim();
                            }
                        }

                        if (_productName == null || _productName.Length == 0)
                        {
                            Type entryPoint = CurrentAssemblyEntryPoint;
                            if (entryPoint != null)
                            {
                                string nameSpace = entryPoint.Namespace;
                                if (!string.IsNullOrEmpty(nameSpace))
                                {
                                    int finalDotIndex = nameSpace.LastIndexOf(StringTable.Get(10));
                                    if (finalDotIndex != -1)
                                    {
                                        if (finalDotIndex < nameSpace.Length - 1)
                                        {
                                            _productName = nameSpace.Substring(finalDotIndex + 1);
                                        }
                                        else
                                        {
                                            _productName = nameSpace;
                                        }
                                    }
                                    else
                                    {
                                        _productName = nameSpace;
                                    }
                                }
                                else
                                {
                                    _productName = entryPoint.Name;
                                }
                            }
                        }
                    }
                }

                return _productName;
            }
        }

        /// <summary>
        /// Lock-free subscribe. The change is built from a snapshot and published only if the field
        /// still holds that snapshot; otherwise the loop retries with the value another thread
        /// stored. The remove accessor follows the same pattern with Delegate.Remove.
        /// </summary>
        public static event ThreadExceptionEventHandler ThreadException
        {
            add
            {
                ThreadExceptionEventHandler handler1 = _threadExceptionEvent;
                ThreadExceptionEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ThreadExceptionEventHandler handler3 = 
                        (ThreadExceptionEventHandler)System.Delegate.Combine(handler2, value);

                    handler1 = Interlocked.CompareExchange(ref _threadExceptionEvent, handler3, handler1);
                }
                while ((object)handler1 != (object)handler2);
            }

            remove
            {
                ThreadExceptionEventHandler handler1 = _threadExceptionEvent;
                ThreadExceptionEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ThreadExceptionEventHandler handler3 = 
                        (ThreadExceptionEventHandler)System.Delegate.Remove(handler2, value);

                    handler1 = Interlocked.CompareExchange(ref _threadExceptionEvent, handler3, handler1);
                }
                while ((object)handler1 != (object)handler2);
            }
        }

        /// <summary>
        /// Same compare-exchange retry as ThreadException, applied to the handlers that DoEvents
        /// raises when the queue is empty.
        /// </summary>
        public static event EventHandler Idle
        {
            add
            {
                EventHandler handler1 = _idleEvent;
                EventHandler handler2;
                do
                {
                    handler2 = handler1;
                    EventHandler handler3 = (EventHandler)Delegate.Combine(handler2, value);
                    handler1 = Interlocked.CompareExchange(ref _idleEvent, handler3, handler1);
                }
                while ((object)handler1 != (object)handler2);
            }

            remove
            {
                EventHandler handler1 = _idleEvent;
                EventHandler handler2;
                do
                {
                    handler2 = handler1;
                    EventHandler handler3 = (EventHandler)Delegate.Remove(handler2, value);
                    handler1 = Interlocked.CompareExchange(ref _idleEvent, handler3, handler1);
                }
                while ((object)handler1 != (object)handler2);
            }
        }
    }

    /// <summary>
    /// Its constructor ignores the string argument, so the attribute carries no data at run time.
    /// </summary>
    internal class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }

    public static class MediaInfoFactory
    {
        #region Methods (1)

        // Static methods 

        public static IRemoteMediaInfo CreateMediaInfoInstance()
        {
            // PlatformID values below Unix are the Win32 family. There the COM
            // RemoteMediaInfoClass is used; on Unix and later values, logging is initialised with
            // an empty string and the managed JaltaNorWoWClass is created in process.
            if (System.Environment.OSVersion.Platform < PlatformID.Unix)
            {
                return RemoteMediaInfoConverter.Convert(new RemoteMediaInfoClass());
            }

            MediaInfoLog.Init(string.Empty);
            return new JaltaNorWoWClass();
        }

        #endregion Methods
    }

    /// <summary>
    /// COM-visible class with no generated class interface, so clients reach it through
    /// IRemoteMediaInfo. Each public method catches its own exceptions and returns null, so a COM
    /// caller gets no exception back.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ProgId("Syromex.Multimedia.RemoteMediaInfo2")]
    [Guid("C108C50F-2202-4D8E-963C-A2D8134E3B4E")]
    public class JaltaNorWoWClass : OutOfProcessExplorer, IRemoteMediaInfo
    {
        #region Methods (7)

        // Public methods 

        public static bool RegisterExeClass()
        {
            // Reflection on the running method yields its declaring type, JaltaNorWoWClass, which
            // is registered as a multiple-use class object so one server process can serve several
            // clients.
            MethodBase CurrentMethod = MethodInfo.GetCurrentMethod();
            Type CurrentType = CurrentMethod.DeclaringType;
            return RegisterExeClass(CurrentType, RegistrationConnectionType.MultipleUse);
        }

        // Private methods

        private Bitmap CreateBitmap(string fileName, int width, int height, DecodeModel decModel, ref double startTime)
        {
            // The reader is disposed when the bitmap is returned, so the bitmap must not depend on
            // it. The reader may move startTime through the ref argument.
            using (WsMediaFileReader reader = new WsMediaFileReader(fileName, new Size(width, height), decModel))
            {
                return reader.GetThumbnailBitmap(ref startTime);
            }

        }

        /// <summary>
        /// Delegates to the stream overload with no stream, so the file name alone identifies the
        /// media.
        /// </summary>
        public RemoteThumbSetting GetThumbnail(string fileName, int width, int height, DecodeModel decModel, ref double startTime)
        {
            return GetThumbnail(fileName, null, width, height, decModel, ref startTime);
        }

        /// <summary>
        /// On platform IDs of Unix and above, all work goes to the stream-based CreateBitmap.
        /// Otherwise WsMediaFileReader is tried first; if it yields no bitmap, CWOExtractor reads
        /// either pSource's first stream or the file, with StringTable entry 13 as the thumbnail
        /// argument. Any exception is traced and turned into null, and null is also returned when
        /// neither source yields an image.
        /// </summary>
        public RemoteThumbSetting GetThumbnail(string fileName, IJaltaNorStream pSource, int width, int height, DecodeModel decModel, ref double startTime)
        {
            try
            {
                if (System.Environment.OSVersion.Platform >= PlatformID.Unix)
                {
                    return CreateBitmap(fileName, pSource, width, height, decModel, ref startTime);
                }

                using (WsMediaFileReader reader = new WsMediaFileReader(fileName, pSource, new Size(width, height), decModel, (VideoThumbSrvSetting)null, (VideoThumbSrvSetting)null))
                {
                    using (Bitmap bmp = reader.GetThumbnailBitmap(ref startTime))
                    {
                        if (bmp != null)
                        {
                            // The bitmap is disposed when the using block exits, so
                            // RemoteThumbBitmap.FromBitmap must take what it needs before
                            // returning.
                            return RemoteThumbBitmap.FromBitmap(bmp);
                        }

                    }

                }

                // The stream taken from pSource goes to TCHelper.ReleaseObject in the finally,
                // whether extraction succeeds or throws; when pSource is null it receives null.
                IStream stream = null;
                CWOExtractor.WOFileInfoExtractor info;
                try
                {
                    if (pSource != null)
                    {
                        stream = pSource.GetStream(0);
                        info = new CWOExtractor.WOFileInfoExtractor(stream);
                    }
                    else
                    {
                        info = new CWOExtractor.WOFileInfoExtractor(fileName);
                    }

                    using (info)
                    {
                        // BitmapConverter uses as, so a thumbnail that is not a Bitmap becomes
                        // null and the method falls through to return null.
                        using (Bitmap image = BitmapConverter.Convert(info.GetThumbnail(StringTable.Get(13))))
                        {
                            if (image != null)
                            {
                                using (image)
                                {
                                    return RemoteThumbBitmap.FromBitmap(image);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    TCHelper.ReleaseObject(stream);
                }

            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            return null;
        }

        //Public methods

        public MediaInfo GetMediaInfo(string fileName, MediaType fileType, DecodeModel decModel)
        {
            MediaInfoData info = null;
            try
            {

                WsMedia media = JaltaNorHelper.GetWsMedia(fileName, fileType, decModel);
                if (media != null)
                {

                    info = new MediaInfoData(media);
                    Marshal.FinalReleaseComObject(media);
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(StringConcatHelper.Concat(StringTable.Get(34), ex.Message));
                Trace.Write(ex.StackTrace);
            }

            return info;
        }

        /// <summary>
        /// Same as the file-name overload, except that the media is opened through source when one
        /// is given.
        /// </summary>
        public MediaInfo GetMediaInfo(string fileName, IJaltaNorStream source, MediaType fileType, DecodeModel decModel)
        {
            MediaInfoData info = null;
            try
            {

                WsMedia media = JaltaNorHelper.GetWsMedia(fileName, source, fileType, decModel);
                if (media != null)
                {

                    info = new MediaInfoData(media);
                    Marshal.FinalReleaseComObject(media);
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(StringConcatHelper.Concat(StringTable.Get(34), ex.Message));
                Trace.Write(ex.StackTrace);
            }

            return info;
        }

        // Private methods

        private RemoteThumbSetting CreateBitmap(string fileName, IJaltaNorStream source, int width, int height, DecodeModel decModel, ref double startTime)
        {
            try
            {
                VideoThumbSrvSetting setting = null;
                WsMedia media = JaltaNorHelper.GetWsMedia(fileName, source, MediaType.Unknown, decModel);

                if (media != null)
                {

                    MediaInfoData info = new MediaInfoData(media);
                    Marshal.FinalReleaseComObject(media);
                    VideoThumbSrvSetting serverSetting = new VideoThumbSrvSetting();
                    // ToServerSetting may leave setting null, which is why the size is applied
                    // only when it was filled.
                    info.ToServerSetting(ref setting, ref serverSetting);
                    if (setting != null)
                    {
                        setting.OutputWidth = width;
                        setting.OutputHeight = height;
                    }
                }

                RemoteThumbSetting remoteThumbSetting = JaltaNorHelper.GetWobrowserThumb(fileName, source, setting, decModel, startTime, true);

                if (remoteThumbSetting != null)
                {
                    return remoteThumbSetting;
                }

                IStream stream = null;
                CWOExtractor.WOFileInfoExtractor extractor;
                try
                {
                    if (source != null)
                    {
                        stream = source.GetStream(0);
                        extractor = new CWOExtractor.WOFileInfoExtractor(stream);
                    }
                    else
                    {
                        extractor = new CWOExtractor.WOFileInfoExtractor(fileName);
                    }

                    using (extractor)
                    {
                        using (Bitmap image = BitmapConverter.Convert(extractor.GetThumbnail(StringTable.Get(13))))
                        {
                            if (image != null)
                            {
                                using (image)
                                {
                                    return RemoteThumbBitmap.FromBitmap(image);
                                }
                            }

                        }

                    }

                }
                finally
                {
                    TCHelper.ReleaseObject(stream);
                }

            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            return null;
        }

        #endregion Methods
    }

    /// <summary>
    /// Win32 constants and P/Invoke declarations for the message pump, module paths, version
    /// resources and error modes. PM_* are the PeekMessage remove flags, and 0x12 is the WM_QUIT
    /// message number.
    /// </summary>
    internal sealed class NativeMethods
    {
        public const int PM_NOREMOVE = 0;
        public const int PM_NOYIELD = 2;
        public const int PM_REMOVE = 1;
        public const int WM_QUIT = 0x12;

        /// <summary>
        /// A HandleRef with no wrapper and a zero handle. As hWnd it selects messages for any
        /// window of the thread; as hModule it makes GetModuleFileName report the executable.
        /// </summary>
        public static HandleRef NullHandleRef;

        static NativeMethods()
        {
            HandleRef handle = default(HandleRef);
            HandleRefInitializer.Initialize(ref handle);
            NullHandleRef = handle;
        }

        /// <summary>
        /// Joins LocalPath and Fragment, so any part of the code base that Uri parsed as a fragment
        /// stays in the returned file path.
        /// </summary>
        public static string GetLocalPath(string codeBase)
        {
            Uri uri = new Uri(codeBase);
            return StringConcatHelper.Concat(uri.LocalPath, uri.Fragment);
        }

        #region Nested Classes (4)

        /// <summary>
        /// Mirrors the Win32 fixed version block field by field with sequential layout. Each MS/LS
        /// pair holds two 16-bit parts that Util can split; for example, dwFileVersionMS 0x00020005
        /// gives HIWORD 2 and LOWORD 5.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class VS_FIXEDFILEINFO
        {
            #region Fields (13)

            public int dwSignature;
            public int dwStrucVersion;
            public int dwFileVersionMS;
            public int dwFileVersionLS;
            public int dwProductVersionMS;
            public int dwProductVersionLS;
            public int dwFileFlagsMask;
            public int dwFileFlags;
            public int dwFileOS;
            public int dwFileType;
            public int dwFileSubtype;
            public int dwFileDateMS;
            public int dwFileDateLS;
            #endregion
        }

        public static class Util
        {
            #region Methods (2)

            // Static methods 

            public static int LOWORD(int n)
            {
                // Masks off everything above bit 15, so the result is always in 0..65535.
                return n & 0xffff;
            }

            public static int HIWORD(int n)
            {
                // The shift is arithmetic, so the mask is needed for negative inputs. For n = -1,
                // n >> 16 is still -1, and the mask turns it into 65535.
                return (n >> 0x10) & 0xffff;
            }

            #endregion Methods
        }

        /// <summary>
        /// Same field order as the Win32 MSG structure, with the point split into two ints;
        /// PeekMessage and GetMessage fill it by ref, and DoEvents reads hwnd and message from it.
        /// </summary>
        [Serializable]
        public struct MSG
        {
            public IntPtr hwnd;
            public int message;
            public IntPtr wParam;
            public IntPtr lParam;
            public int time;
            public int pt_x;
            public int pt_y;
        }

        /// <summary>
        /// SetErrorMode flags. Main combines all three so that critical errors, GP faults and
        /// open-file failures are not shown as system dialog boxes in this server process.
        /// </summary>
        public enum SEM : int
        {
            _SEM_FAILCRITICALERRORS = 1,
            _SEM_NOGPFAULTERRORBOX = 2,
            _SEM_NOOPENFILEERRORBOX = 32768,
        }


        #endregion Nested Classes

        #region Methods (21)

        // Public methods 

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern bool IsWindowUnicode(HandleRef hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetMessage([In, Out] ref MSG msg, HandleRef hWnd, int msgMin, int msgMax);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool PeekMessage([In, Out] ref MSG msg, HandleRef hWnd, int msgMin, int msgMax, int remove);

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern bool TranslateMessage([In, Out] ref MSG msg);

        /// <summary>
        /// ExactSpelling binds to the exact A or W export, and the CharSet fixes how text in the
        /// message is marshaled. DoEvents chooses between the two by IsWindowUnicode.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern bool GetMessageA([In, Out] ref MSG msg, HandleRef hWnd, int msgMin, int msgMax);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern bool GetMessageW([In, Out] ref MSG msg, HandleRef hWnd, int msgMin, int msgMax);

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern void PostQuitMessage(int exitCode);

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern void WaitMessage();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr DispatchMessage([In] ref MSG msg);

        [DllImport("user32.dll", CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern IntPtr DispatchMessageA([In] ref MSG msg);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern IntPtr DispatchMessageW([In] ref MSG msg);

        /// <summary>
        /// Posts to a thread's queue rather than to a window; ExitThreadCore uses it with the id
        /// recorded by Run.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool PostThreadMessage(int idThread, int msg, int wParam, int lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern int GetCurrentThreadId();

        /// <summary>
        /// Writes the module path into buffer, using at most length characters, and returns the
        /// number of characters copied; StartupPath and ExecutablePath pass a capacity of 260.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetModuleFileName(HandleRef hModule, StringBuilder buffer, int length);

        [DllImport("ole32.dll", ExactSpelling = true)]
        public static extern int CreateStreamOnHGlobal(IntPtr hGlobal, [MarshalAs(UnmanagedType.Bool)] bool fDeleteOnRelease, [MarshalAs(UnmanagedType.Interface)] out IStream stream);

        [DllImport("version.dll", CharSet = CharSet.Auto)]
        public static extern int VerLanguageName(int wLang, StringBuilder szLang, int wSize);

        [DllImport("version.dll", CharSet = CharSet.Auto)]
        public static extern bool VerQueryValue(HandleRef pBlock, string pSubBlock, [In, Out] ref IntPtr pBuffer, out int len);

        [DllImport("version.dll", CharSet = CharSet.Auto)]
        public static extern bool GetFileVersionInfo(string lptstrFilename, int dwHandleIgnored, int dwLen, HandleRef lpData);

        /// <summary>
        /// SetLastError makes Marshal.GetLastWin32Error meaningful after a zero return.
        /// </summary>
        [DllImport("version.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetFileVersionInfoSize(string lptstrFilename, out int lpdwHandle);

        /// <summary>
        /// Returns the previous error mode; Main ignores it.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int SetErrorMode(NativeMethods.SEM SEM);

        #endregion Methods
    }

    /// <summary>
    /// Read-only string pool. Data is loaded once when the type is first used, from a manifest
    /// resource whose name is Base64 text decoded at run time, and is passed through
    /// ResourceReader.Read.
    /// </summary>
    internal class StringTable
    {
        #region Properties (1)

        internal static readonly byte[] Data;


        #endregion Properties

        static StringTable()
        {
            if (Data == null)
            {
                string resourceName = ("V3NNZWRpYUluZm8k");
                byte[] bytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                Data = ResourceReader.Read(97L, s);
            }
        }

        #region Methods (1)

        // Static methods 

        internal static string Get(int index)
        {
            // index is a byte offset into Data, not an ordinal. A first byte with bit 7 clear is a
            // 7-bit length; bits 7 and 6 equal to 10 start a 2-byte big-endian 14-bit length; 11
            // starts a 4-byte 30-bit length. The length counts bytes of UTF-16LE text following
            // the prefix. For example, 0x81 0x02 gives (0x01 << 8) | 0x02 = 258 bytes, that is 129
            // characters starting at index + 2.
            int size = 0;

            if ((Data[index] & 0x80) == 0)
            {
                size = Data[index];
                index += 0x1;
            }
            else if ((Data[index] & 0x40) == 0)
            {
                size = (Data[index] & ~0x80) << 8;
                size |= Data[index + 1];
                index += 0x2;
            }
            else
            {
                size = (Data[index] & ~0xc0) << 24;
                size |= Data[index + 1] << 16;
                size |= Data[index + 2] << 8;
                size |= Data[index + 3];
                index += 0x4;
            }

            // A zero length yields the empty string without touching the bytes after the prefix.
            if (size < 1)
                return string.Empty;

            string externalDataString = Encoding.Unicode.GetString(Data, index, size);
            // Interning makes repeated reads of the same entry return one shared string instance.
            return string.Intern(externalDataString);
        }

        #endregion Methods
    }
    /// <summary>
    /// Entry point and command-line handling for the server process.
    /// </summary>
    internal static class Program
    {
        #region Methods (5)

        // Static methods 

        [MTAThread]
        private static void Main(string[] args)
        {
            // Set before any file or media work, so error dialogs are suppressed for the whole
            // process.
            NativeMethods.SetErrorMode(NativeMethods.SEM._SEM_FAILCRITICALERRORS | NativeMethods.SEM._SEM_NOGPFAULTERRORBOX | NativeMethods.SEM._SEM_NOOPENFILEERRORBOX);


            // The current directory becomes the executable's folder so relative paths resolve
            // there; the log is started in the same folder.
            string currentPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            System.Environment.CurrentDirectory = currentPath;
            MediaInfoLog.LogStart(currentPath);


            // The switch names come from StringTable entries 87 and 106. Without either switch,
            // Main only flushes the trace and exits, so no class is registered and no message loop
            // runs.
            if (HasSwitch(StringTable.Get(87)) || HasSwitch(StringTable.Get(106)))
            {
                // The timeout handler is attached before the monitor starts, so the first timeout
                // can end the loop through ExitThreadCore.
                IdleTimeoutMonitor.Timeout += new EventHandler(OnIdleTimeout);
                JaltaNorWoWClass.RegisterExeClass();
                IdleTimeoutMonitor.Start(60000);

                // This handler only traces the exception; it does not stop the process from
                // terminating.
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);

                // Blocks until ExitThreadCore runs or a WM_QUIT reaches this thread's queue.
                Application.Run();
            }

            // Writes any buffered trace output before the process exits.
            Trace.Flush();
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception; in that case nothing is logged.
            Exception ex = e.ExceptionObject as Exception;

            if (ex != null)
            {
                Trace.TraceError(ex.Message);
                Trace.Write(ex.StackTrace);

            }
        }

        /// <summary>
        /// Accepts either '-' or '/' as the prefix and compares without regard to case, so a name X
        /// matches both -x and /X.
        /// </summary>
        private static bool HasSwitch(string name)
        {
            char[] prefixes = CharArrayFactory.Create(2);
            prefixes[0] = '-';
            prefixes[1] = '/';
            return HasSwitch(name, prefixes, true);
        }

        /// <summary>
        /// Scans Environment.GetCommandLineArgs, whose first element is the program path; that
        /// element can match only if it begins with a prefix character. Empty arguments are skipped
        /// by the length check. Only the first character is stripped, so --name becomes -name and
        /// does not match name.
        /// </summary>
        private static bool HasSwitch(string name, char[] prefixes, bool ignoreCase)
        {
            List<char> prefixList = new List<char>(prefixes);
            string[] args = System.Environment.GetCommandLineArgs();
            foreach (string arg in args)
            {
                if (arg.Length > 0 && prefixList.IndexOf(arg[0]) >= 0)
                {
                    if (string.Compare(arg.Substring(1), name, ignoreCase) == 0)
                    {
                        return true;

                    }

                }

            }

            return false;
        }

        /// <summary>
        /// Bridges the idle monitor to the message loop: ending the pump lets Main return.
        /// </summary>
        private static void OnIdleTimeout(object sender, EventArgs e)
        {
            Application.ExitThreadCore();
        }

        #endregion Methods
    }

    /// <summary>
    /// Turns an embedded resource into plain bytes. The first byte holds inverted flags and the
    /// next three are skipped. Flag 0x02 means the data is DES-encrypted, with an 8-byte IV and an
    /// 8-byte key following the header. Flag 0x08 means the data, decrypted or not, is
    /// deflate-compressed.
    /// </summary>
    internal class ResourceReader
    {
        #region Fields (6)

        /// <summary>
        /// Serializes Read(Stream), because every decode writes into the same two static
        /// MemoryStreams.
        /// </summary>
        private static readonly object _lock;
        private static readonly int _maxDecompressedSize;
        private static readonly int _minCompressedSize;
        /// <summary>
        /// Shared output buffer for decryption; Decode resets Position to 0 before each use.
        /// </summary>
        private static readonly MemoryStream _msDecrypt;
        /// <summary>
        /// Shared output buffer for decompression; Decode resets Position to 0 before each use.
        /// </summary>
        private static readonly MemoryStream _msDecompress;
        private static readonly byte _reserved;

        #endregion Fields
        static ResourceReader()
        {
            _msDecrypt = null;
            _msDecompress = null;
            _maxDecompressedSize = int.MaxValue;
            _minCompressedSize = int.MinValue;
            _msDecrypt = new System.IO.MemoryStream(0);
            _msDecompress = new System.IO.MemoryStream(0);
            _lock = new object();
        }
        #region Methods (5)

        // Static methods 

        private static string GetAssemblyName(System.Reflection.Assembly assembly)
        {
            string name = assembly.FullName;
            int index = name.IndexOf(',');
            if (index >= 0)
                name = name.Substring(0, index);
            return name;
        }

        /// <summary>
        /// Finds the token text in either casing; 15 is the length of "PublicKeyToken=". A value
        /// starting with n (the text null) yields null. Otherwise 16 hex digits are parsed into a
        /// long, and the little-endian bytes from BitConverter are reversed, so "0123456789abcdef"
        /// becomes 01 23 45 67 89 ab cd ef on a little-endian machine. Any parsing failure returns
        /// null.
        /// </summary>
        private static byte[] GetPublicKeyToken(System.Reflection.Assembly assembly)
        {
            try
            {
                string name = assembly.FullName;
                int index = name.IndexOf("PublicKeyToken=");
                if (index < 0)
                {
                    index = name.IndexOf("publickeytoken=");
                }
                if (index < 0)
                    return null;
                index = index + 15;
                if (name[index] == 'n' || name[index] == 'N')
                    return null;
                string key = name.Substring(index, 16);
                long value = long.Parse(key, System.Globalization.NumberStyles.HexNumber);
                byte[] tokenArray = BitConverter.GetBytes(value);
                Array.Reverse(tokenArray);
                return tokenArray;
            }
            catch
            {

            }

            return null;
        }


        /// <summary>
        /// Runs Decode under _lock so that two callers cannot write into the shared buffers at the
        /// same time.
        /// </summary>
        internal static byte[] Read(Stream stream)
        {
            lock (_lock)
            {
                return Decode(97, stream);
            }
        }


        /// <summary>
        /// When the locked path throws HostProtectionException, the decode is retried without the
        /// lock. The retry reads the same stream from wherever the failed attempt left it.
        /// </summary>
        internal static byte[] Read(long p, Stream stream)
        {
            try
            {
                return Read(stream);

            }
            catch (System.Security.HostProtectionException)
            {
            }

            return Decode(97, stream);
        }


        internal static byte[] Decode(long rscid, Stream moduleStream)
        {
            Stream compressedStream = moduleStream;
            MemoryStream resultStream = null;

            // Only the low byte is meaningful after the complement. A first byte of 0xF5 becomes
            // 0x0A in the low byte, so both the 0x02 (decrypt) and 0x08 (decompress) branches run.
            ushort flags = (ushort)moduleStream.ReadByte();
            flags = (ushort)~flags;

            // Bytes 1 to 3 of the header are read and discarded, so the payload, or the IV, starts
            // at offset 4.
            for (int i = 1; i < 4; i++)
            {
                int reservedByte = moduleStream.ReadByte();
            }

            if ((flags & 0x02) != 0x00)
            {
                System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();

                byte[] iv = new byte[8];
                moduleStream.Read(iv, 0x00, 8);
                des.IV = iv;

                byte[] key = new byte[8];
                int keyLength = moduleStream.Read(key, 0x00, 8);
                bool zeroKey = true;
                foreach (byte b in key)
                {
                    if (b != 0x00)
                    {
                        zeroKey = false;
                        break;
                    }
                }
                // When all eight key bytes are zero, the key is taken from the executing
                // assembly's public key token instead.
                if (zeroKey)
                    key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                des.Key = key;

                if (_msDecrypt == null)
                {
                    if (_maxDecompressedSize == int.MaxValue)
                    {
                        _msDecrypt.Capacity = (int)moduleStream.Length;
                    }
                    else
                    {
                        _msDecrypt.Capacity = _maxDecompressedSize;
                    }
                }
                _msDecrypt.Position = 0;

                System.Security.Cryptography.ICryptoTransform transform =
                    des.CreateDecryptor();
                int blockSize = transform.InputBlockSize;
                int outputBlockSize = transform.OutputBlockSize;
                byte[] byteArray = new byte[transform.OutputBlockSize];
                byte[] inputBuffer = new byte[transform.InputBlockSize];

                // Whole blocks go through TransformBlock only while more than one block remains,
                // so the last block always reaches TransformFinalBlock, which handles the padding.
                // With DES's 8-byte blocks and a 44-byte stream, the 20-byte header and IV/key
                // leave 24 bytes: two blocks go through the loop and the last 8 through the final
                // call.
                int pos = (int)moduleStream.Position;
                while (pos + blockSize < moduleStream.Length)
                {
                    moduleStream.Read(inputBuffer, 0, blockSize);
                    int outBytes = transform.TransformBlock(inputBuffer, 0x00, blockSize, byteArray, 0x00);
                    _msDecrypt.Write(byteArray, 0, outBytes);
                    pos += blockSize;
                }
                int read = moduleStream.Read(inputBuffer, 0x00, (int)(moduleStream.Length - pos));
                byteArray = transform.TransformFinalBlock(inputBuffer, 0x00, (int)(moduleStream.Length - pos));
                _msDecrypt.Write(byteArray, 0, byteArray.Length);

                // The decrypted buffer becomes both the input for decompression and the result
                // when no decompression follows.
                compressedStream = _msDecrypt;
                compressedStream.Position = 0;
                resultStream = _msDecrypt;
            }

            if ((flags & 0x08) != 0x00)
            {
                try
                {
                    if (_msDecompress == null)
                    {
                        if (_minCompressedSize == int.MinValue)
                        {
                            _msDecompress.Capacity = (int)compressedStream.Length * 2;
                        }
                        else
                        {
                            _msDecompress.Capacity = _minCompressedSize;
                        }
                    }
                    _msDecompress.Position = 0;

                    System.IO.Compression.DeflateStream gzStream =
                        new System.IO.Compression.DeflateStream(compressedStream,
                        System.IO.Compression.CompressionMode.Decompress);
                    // Reads 1000-byte chunks and stops at the first read that returns fewer than
                    // 1000 bytes.
                    int BufferLength = 1000;
                    byte[] bytes = new byte[BufferLength];
                    int numBytesRead;
                    do
                    {
                        numBytesRead = gzStream.Read(bytes, 0, BufferLength);
                        if (numBytesRead > 0)
                        {
                            _msDecompress.Write(bytes, 0, numBytesRead);
                        }
                    } while (numBytesRead >= BufferLength);
                    // Set only after the loop completes, so if decompression throws, the result
                    // falls back to the decrypted bytes, or to the rest of moduleStream when
                    // nothing was decrypted.
                    resultStream = _msDecompress;
                }
                catch (Exception)
                {

                }


            }

            // ToArray copies the buffer up to its Length, so the caller gets its own array rather
            // than the shared stream.
            if (resultStream != null)
            {
                return resultStream.ToArray();
            }

            // With neither flag set, the bytes after the 4-byte header are returned unchanged.
            byte[] buffer = new byte[(int)(moduleStream.Length - moduleStream.Position)];
            moduleStream.Read(buffer, 0, buffer.Length);
            return buffer;
        }

        #endregion Methods
    }
    /// <summary>
    /// Uses string ==, which is an ordinal and case-sensitive comparison where null equals only
    /// null.
    /// </summary>
    internal sealed class StringEqualityHelper
    {
        #region Methods (1)

        // Static methods 

        internal static bool AreEqual(string value, string strA)
        {
            return (value == strA);
        }

        #endregion Methods
    }
    /// <summary>
    /// A direct cast: null gives null, and any other type throws InvalidCastException.
    /// </summary>
    internal sealed class FileVersionInfoConverter
    {
        #region Methods (1)

        // Static methods 

        internal static FileVersionInfo Convert(object _obj)
        {
            return (FileVersionInfo)_obj;
        }

        #endregion Methods
    }
    internal sealed class PointerComparer
    {
        #region Methods (1)

        // Static methods 

        internal static bool AreNotEqual(IntPtr left, IntPtr right)
        {
            return (left != right);
        }

        #endregion Methods
    }
    /// <summary>
    /// A direct cast: null gives null, and an object of another type throws InvalidCastException.
    /// </summary>
    internal sealed class RemoteMediaInfoConverter
    {
        #region Methods (1)

        // Static methods 

        internal static RemoteMediaInfo Convert(object _obj)
        {
            return (RemoteMediaInfo)_obj;
        }

        #endregion Methods
    }
    /// <summary>
    /// String concatenation treats a null operand as empty, so GetLocalPath works when Fragment is
    /// empty.
    /// </summary>
    internal sealed class StringConcatHelper
    {
        #region Methods (1)

        // Static methods 

        internal static string Concat(string s1, string s2)
        {
            return (s1 + s2);
        }

        #endregion Methods
    }
    /// <summary>
    /// Uses as, so null or a non-Bitmap object both give null instead of throwing.
    /// </summary>
    internal sealed class BitmapConverter
    {
        #region Methods (1)

        // Static methods 

        internal static Bitmap Convert(object _obj)
        {
            return (_obj as Bitmap);
        }

        #endregion Methods
    }
    internal sealed class HandleRefInitializer
    {
        #region Methods (1)

        // Static methods 

        internal static void Initialize(ref HandleRef handle)
        {
            handle = default(HandleRef);
        }

        #endregion Methods
    }
    /// <summary>
    /// Converts the array length through uint to UIntPtr; a null array throws
    /// NullReferenceException.
    /// </summary>
    internal sealed class ArrayLengthHelper
    {
        #region Methods (1)

        // Static methods 

        internal static UIntPtr GetLength(string[] values)
        {
            return (UIntPtr)(uint)values.Length;
        }

        #endregion Methods
    }
    internal sealed class CharArrayFactory
    {
        #region Methods (1)

        // Static methods 

        internal static char[] Create(int count)
        {
            return new char[count];
        }

        #endregion Methods
    }
}
