using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace MediaInfoRemote {
static class RemoteHost {
  /// <summary>
  /// Handles an unhandled exception.
  /// </summary>
  private static void OnUnhandledException(object sender, 
    UnhandledExceptionEventArgs e) {
    Exception exception = 
      e.ExceptionObject as Exception;
    if (exception == null) return;
    Trace.TraceError(exception.Message);
    Trace.Write(exception.StackTrace);
  }
  
  /// <summary>
  /// Accepts '-' or '/' as the prefix and ignores case, so "/Embedding" and "-embedding" both
  /// match.
  /// </summary>
  private static bool HasSwitch(string name) {
    return HasSwitch(name, new char[] { '-', '/' }, true);
  }

  private static bool HasSwitch(string name, 
    char[] prefixes, bool ignoreCase) {
    List<char> prefixList = new List<char>(prefixes);
    foreach (string arg in Environment.GetCommandLineArgs()) {
      if (arg.Length > 0 && prefixList.IndexOf(arg[0]) >= 0) {
        if (String.Compare(arg.Substring(1), name, ignoreCase) == 0)
          return true;
      }
    }
    return false;
  }
  
  /// <summary>
  /// Called when the message queue of this thread is empty.
  /// </summary>
  private static void OnIdle(object sender, 
    EventArgs e) {
    // Ends the loop only once ComServer.RefCount drops to zero, so the process stays up while that
    // count is above zero.
    if (Syromex.COM.ComServer.RefCount == 0)
      RemoteThread.ExitThread();
  }
}
}
