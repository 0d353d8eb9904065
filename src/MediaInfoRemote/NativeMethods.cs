/*
 * Declares the Win32 functions, constants and structures reached through P/Invoke: message peek,
 * get, translate and dispatch in both ANSI and Unicode forms, thread messaging, module file names,
 * version-resource queries, error mode and a COM stream over global memory. RemoteThread's message
 * loop and path properties call these. NullHandleRef, set in the static constructor, is passed
 * wherever a call takes a handle meaning none, such as the current thread's queue or the current
 * process module. WordHelper splits the 32-bit version fields of VS_FIXEDFILEINFO into their
 * 16-bit halves.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MediaInfoRemote {
  internal sealed class NativeMethods {
    /// <summary>
    /// PeekMessage removal options; PM_NOREMOVE lets ProcessMessage inspect a message before taking
    /// it with GetMessageA or GetMessageW.
    /// </summary>
    public const int PM_NOREMOVE = 0;

    public const int PM_NOYIELD = 2;

    public const int PM_REMOVE = 1;

    public const int WM_QUIT = 0x0012;

    /// <summary>
    /// Default HandleRef with a zero handle, passed as hWnd so message calls cover every window of
    /// the thread and to GetModuleFileName for the process executable.
    /// </summary>
    public static HandleRef NullHandleRef;

    [DllImport("user32.dll", ExactSpelling = true, 
      CharSet = CharSet.Auto)]
    public static extern bool IsWindowUnicode(HandleRef hWnd);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern bool GetMessage(
      [In, Out] ref MSG msg, HandleRef hWnd, int filterMin, int filterMax);

    [DllImport("user32.dll", ExactSpelling = true, 
      CharSet = CharSet.Ansi)]
    public static extern bool GetMessageA([In, Out] ref MSG msg, 
      HandleRef hWnd, int filterMin, int filterMax);

    [DllImport("user32.dll", ExactSpelling = true, 
      CharSet = CharSet.Unicode)]
    public static extern bool GetMessageW([In, Out] ref MSG msg, 
      HandleRef hWnd, int filterMin, int filterMax);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern bool PeekMessage([In, Out] ref MSG msg, HandleRef hWnd, 
      int filterMin, int filterMax, int remove);

    [DllImport("user32.dll", ExactSpelling = true, 
      CharSet = CharSet.Auto)]
    public static extern bool TranslateMessage([In, Out] ref MSG msg);

    [DllImport("user32.dll", ExactSpelling = true, 
      CharSet = CharSet.Auto)]
    public static extern void WaitMessage();

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr DispatchMessage([In] ref MSG msg);

    [DllImport("user32.dll", ExactSpelling = true, 
      CharSet = CharSet.Ansi)]
    public static extern IntPtr DispatchMessageA([In] ref MSG msg);

    [DllImport("user32.dll", ExactSpelling=true, CharSet = CharSet.Unicode)]
    public static extern IntPtr DispatchMessageW([In] ref MSG msg);
    
    [DllImport("user32.dll", ExactSpelling = true, 
      CharSet = CharSet.Auto)]
    public static extern void PostQuitMessage(int exitCode);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern bool PostThreadMessage(int threadId, int msg, int wParam, int lParam);

    [DllImport("kernel32.dll", ExactSpelling = true, 
      CharSet = CharSet.Auto)]
    public static extern int GetCurrentThreadId();

    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    public static extern int GetModuleFileName(HandleRef module, StringBuilder fileName, int size);

    /// <summary>
    /// With deleteOnRelease true the global memory is freed when the returned stream is released.
    /// </summary>
    [DllImport("ole32.dll", ExactSpelling = true)]
    public static extern int CreateStreamOnHGlobal(IntPtr hGlobal, 
      [MarshalAs(UnmanagedType.Bool)] bool deleteOnRelease, 
      [MarshalAs(UnmanagedType.Interface)]out System.Runtime.InteropServices.ComTypes.IStream stream);

    [DllImport("version.dll", CharSet = CharSet.Auto)]
    public static extern int VerLanguageName(int languageId, StringBuilder buffer, int size);

    [DllImport("version.dll", CharSet = CharSet.Auto)]
    public static extern bool VerQueryValue(HandleRef block, string subBlock, [In, Out] 
      ref IntPtr buffer, out int length);

    [DllImport("version.dll", CharSet = CharSet.Auto)]
    public static extern bool GetFileVersionInfo(string fileName, int handle, int length, HandleRef data);

    [DllImport("version.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern int GetFileVersionInfoSize(string fileName, out int handle);

    [DllImport("kernel32.dll")]
    public static extern int SetErrorMode(ErrorModes mode);

    /// <summary>
    /// Bit flags; combine them with | before passing to SetErrorMode.
    /// </summary>
    public enum ErrorModes {
      FailCriticalErrors = 1,

      NoGpFaultErrorBox = 2,

      NoOpenFileErrorBox = 0x8000,
    }
  
    /// <summary>
    /// Runs before first use of any static member, so NullHandleRef is ready for RemoteThread's
    /// first message call.
    /// </summary>
    static NativeMethods () {
      NullHandleRef = new HandleRef();
    }

    /// <summary>
    /// MSG structure used by Windows
    /// </summary>
    [Serializable]
    public struct MSG {
      public IntPtr hwnd;
      public int message;
      public IntPtr wParam;
      public IntPtr lParam;
      public int time;
      public int pt_x;
      public int pt_y;
    }

    public static string GetLocalPath(string uri) {
      Uri parsed = new Uri(uri);
      return parsed.LocalPath + parsed.Fragment;
    }

    /// <summary>
    /// Field order mirrors the Win32 fixed file info block so it can be marshaled from the pointer
    /// VerQueryValue returns.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class VS_FIXEDFILEINFO {
      public int dwSignature;
      public int dwStructVersion;
      /// <summary>
      /// Each MS/LS pair packs two 16-bit parts; 0x00010002 splits into 1 and 2 with WordHelper.
      /// </summary>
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

      public VS_FIXEDFILEINFO () {
      }
    };

    public static class WordHelper {
      /// <summary>
      /// The mask after the shift drops sign extension: -1 &gt;&gt; 16 stays -1, and &amp; 0xFFFF
      /// turns it into 0xFFFF.
      /// </summary>
      public static int HighWord(int value) {
        return (value >> 16) & 0xFFFF;
      }

      /// <summary>
      /// Keeps bits 0-15; 0x00030001 gives 1 here and 3 from HighWord.
      /// </summary>
      public static int LowWord(int value) {
        return value & 0xFFFF;
      }
    }
  }
}
