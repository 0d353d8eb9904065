/*
 * Declares Win32 and COM imports and a few helpers. The user32 calls let SimpleApplication peek,
 * fetch, translate and dispatch messages. The kernel32 calls give thread ids, module paths and the
 * error mode, and there is an ole32 stream factory. The version.dll queries come with their
 * fixed-info layout, and GetLocalPath turns a file URI into a local path. Apart from the constants
 * and the shared null handle, the class holds no state.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace Syromex.Multimedia.MediaInfo
{
    /// <summary>
    /// The runtime skips its stack walk for unmanaged-code permission when these imports are
    /// called.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal sealed class NativeMethods
    {
        //Message constants
        public const int PM_NOREMOVE = 0x0000;
        /// <summary>
        /// PM_NOYIELD is a flag to OR with PM_REMOVE or PM_NOREMOVE; HandleMessage passes
        /// PM_NOREMOVE alone.
        /// </summary>
        public const int PM_NOYIELD = 0x0002;
        public const int PM_REMOVE = 0x0001;
        /// <summary>
        /// SimpleApplication.Exit posts this message to the loop thread, and HandleMessage sets
        /// terminated when it retrieves it.
        /// </summary>
        public const int WM_QUIT = 0x0012;

        /// <summary>
        /// A zero handle used as the hWnd filter takes messages for every window and thread message
        /// of the calling thread; used as hModule, it names the process executable.
        /// </summary>
        public static HandleRef NullHandleRef = new HandleRef(null, IntPtr.Zero);

        //User32

        /// <devdoc>
        ///     The Win32 MSG structure, this is used to pass messages from the message queue
        ///     the dispatch function.
        /// </devdoc>
        [Serializable]
        public struct MSG
        {
            /// <summary>
            /// Field order and sizes must match the Win32 MSG layout because native code fills the
            /// struct by reference; the POINT member is flattened into pt_x and pt_y.
            /// </summary>
            public IntPtr hwnd;
            public int message;
            public IntPtr wParam;
            public IntPtr lParam;
            public int time;
            public int pt_x;
            public int pt_y;
        }

        /// <summary>
        /// HandleMessage uses this result to choose the W or A variants for fetching and
        /// dispatching a message.
        /// </summary>
        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = true, EntryPoint = "IsWindowUnicode")]
        public static extern bool IsWindowUnicode(HandleRef hWnd);

        /// <summary>
        /// With CharSet.Auto and no ExactSpelling, the runtime binds this to the A or W export for
        /// the platform.
        /// </summary>
        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "GetMessage")]
        public static extern bool GetMessage([In, Out] ref MSG msg, HandleRef hWnd, int uMsgFilterMin, int uMsgFilterMax);

        /// <summary>
        /// ExactSpelling binds straight to the named export, so HandleMessage controls which
        /// character set the message uses.
        /// </summary>
        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true, EntryPoint = "GetMessageA")]
        public static extern bool GetMessageA([In, Out] ref MSG msg, HandleRef hWnd, int uMsgFilterMin, int uMsgFilterMax);

        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true, EntryPoint = "GetMessageW")]
        public static extern bool GetMessageW([In, Out] ref MSG msg, HandleRef hWnd, int uMsgFilterMin, int uMsgFilterMax);

        /// <summary>
        /// The remove argument takes the PM_ flags; a true result means a message was waiting, and
        /// no wait happens.
        /// </summary>
        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "PeekMessage")]
        public static extern bool PeekMessage([In, Out] ref MSG msg, HandleRef hwnd, int msgMin, int msgMax, int remove);

        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = true, EntryPoint = "TranslateMessage")]
        public static extern bool TranslateMessage([In, Out] ref MSG msg);

        /// <summary>
        /// Blocks until a new message reaches the thread's queue, which is what stops Run from
        /// spinning when idle.
        /// </summary>
        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = true, EntryPoint = "WaitMessage")]
        public static extern void WaitMessage();

        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "DispatchMessage")]
        public static extern IntPtr DispatchMessage([In] ref MSG msg);

        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true, EntryPoint = "DispatchMessageA")]
        public static extern IntPtr DispatchMessageA([In] ref MSG msg);

        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true, EntryPoint = "DispatchMessageW")]
        public static extern IntPtr DispatchMessageW([In] ref MSG msg);

        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = true, EntryPoint = "PostQuitMessage")]
        public static extern void PostQuitMessage(int nExitCode);

        /// <summary>
        /// Posts by thread id, so Exit can reach the loop thread from any thread, including one
        /// that never ran Run.
        /// </summary>
        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "PostThreadMessage")]
        public static extern bool PostThreadMessage(int idThread, int Msg, int wParam, int lParam);

        //kernel32
        [DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = true, EntryPoint = "GetCurrentThreadId")]
        public static extern int GetCurrentThreadId();

        /// <summary>
        /// Returns the number of characters copied; a path longer than the buffer is truncated.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "GetModuleFileName")]
        public static extern int GetModuleFileName(HandleRef hModule, StringBuilder buffer, int length);


        /// <summary>
        /// A zero hglob makes ole32 allocate the memory itself, and fDeleteOnRelease true frees it
        /// when the stream is released; the HRESULT comes back as an int instead of throwing.
        /// </summary>
        [DllImport("ole32.dll", ExactSpelling = true)]
        public static extern int CreateStreamOnHGlobal(
        IntPtr hglob,
        [MarshalAs(UnmanagedType.Bool)] bool fDeleteOnRelease,
        [MarshalAs(UnmanagedType.Interface)] out IStream stm
        );

        // ----------------------------- version.dll import ------------------------------
        public static class Util
        {
            /// <summary>
            /// Splits a 32-bit value into its two 16-bit halves: for 0x00050002, HIWORD gives 5 and
            /// LOWORD gives 2.
            /// </summary>
            public static int HIWORD(int n)
            {
                // The mask matters because >> on an int copies the sign bit: for -1, HIWORD yields
                // 0xFFFF (65535), not -1.
                return (n >> 16) & 0xffff;
            }

            public static int LOWORD(int n)
            {
                return n & 0xffff;
            }
        }

        /// <summary>
        /// Thirteen ints (52 bytes) in the order of the Win32 struct; being a class, it can be
        /// filled from a pointer with Marshal.PtrToStructure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class VS_FIXEDFILEINFO
        {
            public int dwSignature;
            public int dwStructVersion;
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
        }

        [DllImport("version.dll", CharSet = CharSet.Auto)]
        public static extern int VerLanguageName(int langID, StringBuilder lpBuffer, int nSize);

        /// <summary>
        /// On success, lplpBuffer points inside pBlock, so the block must stay alive while the
        /// value is read.
        /// </summary>
        [DllImport("version.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern bool VerQueryValue(HandleRef pBlock, String lpSubBlock, ref IntPtr lplpBuffer, out int len);

        [DllImport("version.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern bool GetFileVersionInfo(String lptstrFilename, int dwHandle, int dwLen, HandleRef lpData);

        /// <summary>
        /// Gives the buffer size that GetFileVersionInfo needs, so it must be called first;
        /// SetLastError lets Marshal.GetLastWin32Error explain a zero result.
        /// </summary>
        [DllImport("version.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern int GetFileVersionInfoSize(String lptstrFilename, out int handle);

        //kernel32
        [DllImport("kernel32.dll")]
        public static extern int SetErrorMode(SEM uMode);

        /// <summary>
        /// The values match the Win32 SetErrorMode flags and can be combined, as Program.Main does;
        /// SetErrorMode returns the previous mode.
        /// </summary>
        public enum SEM
        {
            SEM_FAILCRITICALERRORS = 1,
            SEM_NOGPFAULTERRORBOX = 2,
            SEM_NOOPENFILEERRORBOX = 32768
        }

        /// <summary>
        /// Convert local filename by uri.
        /// </summary>
        public static string GetLocalPath(String fileName)
        {
            // A string that is not an absolute URI makes the Uri constructor throw
            // UriFormatException.
            Uri uval = new Uri(fileName);
            return uval.LocalPath + uval.Fragment;
        }
    }
}
