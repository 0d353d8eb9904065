/*
 * Hard-casts an object to ThreadExceptionEventHandler; other non-null types throw
 * InvalidCastException.
 */
using System;
using System.Threading;

#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class ThreadExceptionHandlerCast {
  internal static ThreadExceptionEventHandler Convert(object value) {
    return (ThreadExceptionEventHandler)value;
  }
}
}
