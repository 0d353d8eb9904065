/*
 * Hard-casts an object to EventHandler; null passes through unchanged as null.
 */
using System;

#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class EventHandlerCast {
  internal static EventHandler Convert (object value) {
    return (EventHandler)value;
  }
}
}
