/*
 * Runs a Win32 message loop on the calling thread and supplies process identity values taken from
 * the entry assembly. Run records the thread id and calls ProcessMessage until exitRequested is
 * set, either by ExitThread, which also posts WM_QUIT to that id, or by ProcessMessage meeting
 * WM_QUIT. On an empty queue ProcessMessage raises Idle and then blocks in WaitMessage, so an Idle
 * handler can call ExitThread. The path, company and product properties compute once and cache in
 * static fields, and the version, entry type, company and product lookups share syncRoot.
 */
#pragma warning disable 1591

namespace MediaInfoRemote {

using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Threading;

static class RemoteThread {
#pragma warning restore

  /// <summary>
  /// Only ever set to true in this class, so after the loop ends a second Run call returns at once.
  /// </summary>
  static bool exitRequested;
  /// <summary>
  /// If ExitThread runs before Run, the post goes to id 0 and reaches no thread, but the flag alone
  /// makes Run return at once.
  /// </summary>
  static int threadId;

  static string executablePath;
  static string startupPath;

  static string companyName;
  static string productName;

  /// <summary>
  /// Kept as object and cast back to FileVersionInfo in GetVersionInfo.
  /// </summary>
  static object versionInfo;

  static Type entryType;

  /// <summary>
  /// C# lock is reentrant, so CompanyName can call GetVersionInfo, GetEntryType and ProductName
  /// while already holding it.
  /// </summary>
  private static object syncRoot = new object();

  /// <summary>
  /// Occurs when the thread throws an untrapped exception.
  /// </summary>
  public static event ThreadExceptionEventHandler ThreadException;

  /// <summary>
  /// Occurs when the message queue of the thread is empty.
  /// </summary>
  public static event EventHandler Idle;

  /// <summary>
  /// Tells the thread to stop the message loop.
  /// </summary>
  public static void ExitThread() {
    // The posted WM_QUIT wakes a thread blocked in WaitMessage; the flag alone would leave it
    // waiting until another message arrived.
    exitRequested = true;
    NativeMethods.PostThreadMessage(threadId, NativeMethods.WM_QUIT, 0, 0);
  }

  /// <summary>
  /// Handles the next message in the queue of this thread.
  /// </summary>
  public static void ProcessMessage() {
    NativeMethods.MSG msg;
    msg = new NativeMethods.MSG();
    // Peeks without removing so the target window can choose the ANSI or Unicode GetMessage that
    // then takes the message.
    if (NativeMethods.PeekMessage(ref msg, NativeMethods.NullHandleRef, 
      0, 0, NativeMethods.PM_NOREMOVE)) {

      // Thread messages have no window, such as the WM_QUIT from ExitThread, and are handled with
      // the ANSI calls.
      bool unicode = (msg.hwnd != IntPtr.Zero)
        && NativeMethods.IsWindowUnicode(new HandleRef(null, msg.hwnd));

      if (unicode) 
        NativeMethods.GetMessageW(ref msg, NativeMethods.NullHandleRef, 
          0, 0);
      else
        NativeMethods.GetMessageA(ref msg, NativeMethods.NullHandleRef, 
          0, 0);

      // WM_QUIT is never dispatched; the flag ends Run's loop after this call.
      if (msg.message == NativeMethods.WM_QUIT)  {
        exitRequested = true;
        return;
      }

      // Turns key messages into character messages before dispatch, using the same A or W form
      // chosen above.
      NativeMethods.TranslateMessage(ref msg);
      if (unicode) NativeMethods.DispatchMessageW(ref msg);
      else NativeMethods.DispatchMessageA(ref msg);
    }
    else {
      // Idle runs before the wait, so a handler that calls ExitThread posts WM_QUIT and
      // WaitMessage returns at once.
      OnIdle(EventArgs.Empty);
      NativeMethods.WaitMessage();
    }
  }

  /// <summary>
  /// Starts the thread
  /// </summary>
  public static void Run() {
    // Must be recorded before the loop so ExitThread posts WM_QUIT to this thread's queue.
    threadId = NativeMethods.GetCurrentThreadId();
    while (!exitRequested) {
      ProcessMessage();
    }
  }

  /// <summary>
  /// Raises the event for an untrapped exception of the thread.
  /// </summary>
  public static void OnThreadException(Exception exception) {
    // The local copy keeps a handler removed on another thread between the null check and the call
    // from leaving null.
    ThreadExceptionEventHandler handler = ThreadException;
    if (handler != null) {
      handler(Thread.CurrentThread, new ThreadExceptionEventArgs(exception));
    }
  }

  /// <summary>
  /// Raises the event for an empty message queue.
  /// </summary>
  public static void OnIdle(System.EventArgs e) {
    EventHandler handler = Idle;
    if (handler != null) {
      handler(Thread.CurrentThread, e);
    }
  }

  /// <summary>
  /// Asserts path discovery for all files around Path.GetFullPath and reverts in finally; an
  /// exception from GetFullPath still propagates after the revert.
  /// </summary>
  internal static string GetFullPath(string path) {
    string fullPath = path;

    FileIOPermission permission = new FileIOPermission(PermissionState.None);
    permission.AllFiles = FileIOPermissionAccess.PathDiscovery;
    permission.Assert();
    try {
      fullPath = Path.GetFullPath(path);
    }
    finally {
      CodeAccessPermission.RevertAssert();
    }

    return fullPath;
  }

  /// <summary>
  /// Computed once under syncRoot. With an entry type, version data comes from that type's module
  /// file under an assert of Read and PathDiscovery; without one, from ExecutablePath.
  /// </summary>
  private static FileVersionInfo GetVersionInfo() {
    lock (syncRoot) {
      if (versionInfo == null) {
        Type type = GetEntryType();
        if (type != null) {
          FileIOPermission permission = new FileIOPermission(PermissionState.None);
          permission.AllFiles = FileIOPermissionAccess.Read 
            | FileIOPermissionAccess.PathDiscovery;
          permission.Assert();
          try {
            versionInfo = FileVersionInfo.GetVersionInfo(type.Module.FullyQualifiedName);
          }
          finally {
            CodeAccessPermission.RevertAssert();
          }
        }
        else {
          versionInfo = FileVersionInfo.GetVersionInfo(ExecutablePath);
        }
      }
    }
    return (FileVersionInfo) versionInfo;
  }

  private static Type GetEntryType() {
    lock (syncRoot) {
      if (entryType == null) {
        Assembly assembly = Assembly.GetEntryAssembly();
        if (assembly != null) {
          // ReflectedType of the entry point is the class that declares Main. A null result is not
          // cached, so each call repeats the lookup.
          entryType = assembly.EntryPoint.ReflectedType;
        }
      }
    }
    return entryType;
  }

  /// <summary>
  /// Gets the directory of the executable file that started the application.
  /// </summary>
  public static string StartupPath {
    get {
      // The check runs without a lock, so two threads may both compute it; they store the same
      // value.
      if (startupPath == null) {
        // 260 is the Win32 MAX_PATH; the returned length is not read. "C:\App\host.exe" gives
        // "C:\App".
        StringBuilder buffer = new StringBuilder(260);
        int length = NativeMethods.GetModuleFileName(NativeMethods.NullHandleRef, buffer, buffer.Capacity);
        startupPath = Path.GetDirectoryName(buffer.ToString());
      }
      // The demand runs on every call, including cached ones.
      new FileIOPermission(FileIOPermissionAccess.PathDiscovery, 
        startupPath).Demand();
      return startupPath;
    }
  }

  /// <summary>
  /// Gets the path for the executable file that started the application.
  /// </summary>
  public static string ExecutablePath {
    get {
      if (executablePath == null) {
        Assembly assembly = Assembly.GetEntryAssembly();
        // No managed entry assembly: the native process file name is resolved to a full path.
        if (assembly == null) {
          StringBuilder buffer = new StringBuilder(260);
          NativeMethods.GetModuleFileName(NativeMethods.NullHandleRef, 
            buffer, buffer.Capacity);
          executablePath = GetFullPath(buffer.ToString());
        }
        else {
          string codeBase = assembly.EscapedCodeBase;
          Uri codeBaseUri = new Uri(codeBase);
          // Only a code base whose scheme equals table entry 1 becomes a local path; any other
          // scheme keeps the escaped URI text.
          if (string.Equals(codeBaseUri.Scheme, StringTable.Get(1))) {
            executablePath = NativeMethods.GetLocalPath(codeBase);
          } else {
            executablePath = codeBaseUri.ToString();
          }
        }
      }
      Uri pathUri = new Uri(executablePath);
      // The demand applies under the same scheme check and runs on every call, cached or not.
      if (string.Equals(pathUri.Scheme, StringTable.Get(1))) {
        new FileIOPermission(FileIOPermissionAccess.PathDiscovery, executablePath).Demand();
      }
      return executablePath;
    }
  }

  /// <summary>
  /// Gets the company name associated with the executable file that 
  /// started the application.
  /// </summary>
  public static string CompanyName {
    // Fallback order: AssemblyCompanyAttribute, then trimmed version-info company, then the entry
    // type's namespace. An empty attribute value also falls through, and a null result is
    // recomputed on the next call.
    get {
      lock (syncRoot) {
        if (companyName == null) {
          Assembly assembly = Assembly.GetEntryAssembly();
          if (assembly != null) {
            object[] attributes = assembly.GetCustomAttributes(typeof(
              AssemblyCompanyAttribute), false);
            if (attributes != null) {
              if (attributes.Length > 0) {
                companyName = ((AssemblyCompanyAttribute)attributes[0]).Company;
              }
            }
          }
          if (companyName == null || companyName.Length == 0) {
            companyName = GetVersionInfo().CompanyName;
            if (companyName != null) {
              companyName = companyName.Trim();
            }
          }
          if (companyName == null || companyName.Length == 0) {
            Type type = GetEntryType();
            if (type != null) {
              string ns = type.Namespace;
              if (!string.IsNullOrEmpty(ns)) {
                // Takes the namespace up to the first table entry 10; if that appears at index 4,
                // the first four characters are kept.
                int index = ns.IndexOf(StringTable.Get(10));
                if (index != -1) {
                  companyName = ns.Substring(0, index);
                }
                else {
                  companyName = ns;
                }
              }
              else {
                // Empty namespace falls back to ProductName, which takes syncRoot again while it
                // is already held.
                companyName = ProductName;
              }
            }
          }
        }
      }
      return companyName;
    }
  }

  /// <summary>
  /// Gets the product name associated with the executable that started 
  /// the application.
  /// </summary>
  public static string ProductName {
    // Same fallback chain as CompanyName but from AssemblyProductAttribute and version-info
    // product name, ending with the entry type's name.
    get {
      lock (syncRoot) {
        if (productName == null) {
          Assembly assembly = Assembly.GetEntryAssembly();
          if (assembly != null) {
            object[] attributes = assembly.GetCustomAttributes(typeof(
              AssemblyProductAttribute), false);
            if (attributes != null) {
              if (attributes.Length > 0) {
                productName = ((AssemblyProductAttribute)attributes[0]).Product;
              }
            }
          }
          if (productName == null || productName.Length == 0) {
            productName = GetVersionInfo().ProductName;
            if (productName != null) {
              productName = productName.Trim();
            }
          }
          if (productName == null || productName.Length == 0) {
            Type type = GetEntryType();
            if (type != null) {
              string ns = type.Namespace;
              if (!string.IsNullOrEmpty(ns)) {
                int index = ns.LastIndexOf(StringTable.Get(10));
                // Requires text after the separator: for a 10-character namespace with the last
                // separator at 6, characters 7 to 9 are taken; a trailing separator keeps the
                // whole namespace.
                if ((index != -1) && (index < (ns.Length - 1))) {
                  productName = ns.Substring(index + 1);
                }
                else {
                  productName = ns;
                }
              }
              else {
                productName = type.Name;
              }
            }
          }
        }
      }
      return productName;
    }
  }
}
}
