/*
 * Lets .NET code subscribe to a COM object's outgoing events by giving each handler its own sink
 * object, advised on one shared connection point. The constructor keeps the connection point
 * container. The first add_ call runs Init, which finds the connection point and creates the sink
 * list. Each add_ method advises a new _ISkypeEvents_SinkHelper, stores the returned cookie and
 * the handler in that helper's field for one event, and appends it to the list. Each remove_
 * method unadvises the first helper whose field for its event equals the handler, and tears the
 * shared state down when that helper was the last one. Every add_ and remove_ call runs under the
 * instance lock.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
namespace SKYPE4COMLib { 
	internal sealed partial class _ISkypeEvents_EventProvider : _ISkypeEvents_Event, IDisposable {
		/// <summary>
		/// Set once by the constructor from the caller's object. Init looks up the connection point
		/// through it again each time a handler is added after a full teardown.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds one _ISkypeEvents_SinkHelper per successful add_ call, in the order they were
		/// added, mixing helpers for all events. It is null before the first add and again after
		/// the last sink is removed, and every remove_ method checks for that before scanning.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null means no sink is advised. The add_ methods test it to decide whether Init must run,
		/// and the remove_ methods set it back to null after releasing it along with the last sink.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Called only from add_ methods while the instance lock is held and m_ConnectionPoint is
		/// null. A fresh list therefore replaces any earlier one rather than merging with it.
		/// </summary>
		private void Init()
		{
		    IConnectionPoint pCP = null;
		    // The Guid(byte[]) constructor needs exactly 16 bytes. The resulting identifier is
		    // what FindConnectionPoint looks up in the container.
		    Guid g = new Guid(new byte[] {0xDD,0xC,0xF9,0xF4,0x20,0xC6,0x18,0x41,0x94,0x5E,0xCA,0xA1,0xBB,0xEB,0xA4,0x35});
		    m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
		    m_ConnectionPoint =  (IConnectionPoint) pCP;
		    // The list is created only after the connection point has been found, so both fields
		    // become non-null together.
		    m_aEventSinkHelpers = new ArrayList();
		}
		/// <summary>
		/// Every call advises a separate sink, even for a delegate that was already added. Adding
		/// the same handler twice makes two sinks, which stay until remove_Command has been called
		/// twice.
		/// </summary>
		public void add_Command(_ISkypeEvents_CommandEventHandler handler) 
		{
		    // Every add_ and remove_ method takes this same lock on the instance, so changes to
		    // the list and runs of Init never interleave between threads.
		    Monitor.Enter(this);
		    try {
		        // True before the first add, and again after a remove_ call has torn everything
		        // down.
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        // Advise gives the helper to the COM object as an event sink and returns a cookie
		        // that names this one subscription. If Advise throws, the helper is neither stored
		        // nor counted.
		        m_ConnectionPoint.Advise(helper, out cookie);
		        // The cookie is kept on the helper because Unadvise in remove_Command needs
		        // exactly this value to detach this sink and no other.
		        helper.m_dwCookie = cookie;
		        // Only the Command field is set here. The remove_ methods for other events test
		        // their own field for null first, so they pass over this helper.
		        helper.m_CommandDelegate = handler;
		        // Appending only after Advise has succeeded keeps list entries and advised sinks
		        // one to one.
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Removing a handler that was never added, or calling this when no sink exists, changes
		/// nothing and raises no error.
		/// </summary>
		public void remove_Command(_ISkypeEvents_CommandEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           // len is the count before removal, so len == 1 below means the matched helper
		           // was the last sink. Example: with three helpers, removing one leaves two and
		           // keeps the connection point; with one helper, the connection point is
		           // released.
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               // Delegate Equals matches a delegate with the same target and method, so a
		               // newly created delegate for the same method on the same object removes the
		               // earlier subscription. Only the first match is removed.
		               if (helper.m_CommandDelegate != null && helper.m_CommandDelegate.Equals(handler)) {
		                   // The helper leaves the list before Unadvise runs. The local variable
		                   // still holds the cookie that the next line needs.
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   // Unadvise detaches this sink by its cookie, so the COM object stops
		                   // calling it.
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       // This drops the runtime callable wrapper's reference to the
		                       // connection point once no sink is left. Only the connection point
		                       // is released here, not the container.
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       // Clearing both fields restores the state before the first add, so
		                       // the next add_ call of any event runs Init again and gets a fresh
		                       // list.
		                       m_aEventSinkHelpers = null;
		                   }
		                   // The break is required because the list has just shrunk. Continuing up
		                   // to the old len would index past its end.
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// Same steps as add_Command, but the handler goes into m_ReplyDelegate. The new helper
		/// joins the one list shared by every event.
		/// </summary>
		public void add_Reply(_ISkypeEvents_ReplyEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        // The initial 0 is never read, because Advise always assigns the out argument.
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_ReplyDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Example: after add_Reply(a) and add_Error(b) the list holds two helpers. remove_Reply(a)
		/// sees len 2, unadvises the first helper and keeps the connection point for b's sink.
		/// </summary>
		public void remove_Reply(_ISkypeEvents_ReplyEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_ReplyDelegate != null && helper.m_ReplyDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// A delegate added here can only be taken away by remove_Error, because each remove_
		/// method compares just its own delegate field. Passing it to remove_Reply finds no match
		/// and does nothing.
		/// </summary>
		public void add_Error(_ISkypeEvents_ErrorEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_ErrorDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// The scan starts at index 0, so among duplicates the earliest added sink goes first.
		/// Example: adding a, c, a gives indices 0, 1, 2. One remove_Error(a) unadvises index 0,
		/// leaving c at index 0 and the second a at index 1.
		/// </summary>
		public void remove_Error(_ISkypeEvents_ErrorEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_ErrorDelegate != null && helper.m_ErrorDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// Monitor locks are re-entrant, so a thread that already holds this instance's lock can
		/// call this without blocking. Other threads wait until the holder's finally block releases
		/// it.
		/// </summary>
		public void add_AttachmentStatus(_ISkypeEvents_AttachmentStatusEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_AttachmentStatusDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// A null m_aEventSinkHelpers means nothing is advised, so the method returns without
		/// touching m_ConnectionPoint, which is also null in that state.
		/// </summary>
		public void remove_AttachmentStatus(_ISkypeEvents_AttachmentStatusEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_AttachmentStatusDelegate != null && helper.m_AttachmentStatusDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// When Init runs here, it replaces m_aEventSinkHelpers with a new empty list. Nothing is
		/// lost, because a null m_ConnectionPoint means no sinks remain advised.
		/// </summary>
		public void add_ConnectionStatus(_ISkypeEvents_ConnectionStatusEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_ConnectionStatusDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// RemoveAt comes before Unadvise. An exception from Unadvise therefore leaves the helper
		/// already out of the list and skips the teardown step, and the finally block still
		/// releases the lock.
		/// </summary>
		public void remove_ConnectionStatus(_ISkypeEvents_ConnectionStatusEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_ConnectionStatusDelegate != null && helper.m_ConnectionStatusDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// A null handler is accepted: a sink is still advised and stored, but its
		/// m_UserStatusDelegate stays null. remove_UserStatus passes over helpers whose field is
		/// null.
		/// </summary>
		public void add_UserStatus(_ISkypeEvents_UserStatusEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_UserStatusDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Equals on delegates compares the target object and method, and for multicast delegates
		/// the whole invocation list. The handler passed here must therefore equal the one that was
		/// added, not just share a method name.
		/// </summary>
		public void remove_UserStatus(_ISkypeEvents_UserStatusEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_UserStatusDelegate != null && helper.m_UserStatusDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// If Advise throws, the exception reaches the caller and nothing is appended. After a
		/// first-time Init the list stays empty while m_ConnectionPoint stays set.
		/// </summary>
		public void add_OnlineStatus(_ISkypeEvents_OnlineStatusEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_OnlineStatusDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Only one subscription is removed per call, even if several helpers hold an equal
		/// delegate. Call this once per matching add_OnlineStatus to detach them all.
		/// </summary>
		public void remove_OnlineStatus(_ISkypeEvents_OnlineStatusEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_OnlineStatusDelegate != null && helper.m_OnlineStatusDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// Every event type shares the one connection point found by Init. A call-status
		/// subscription differs from the others only in which of the helper's delegate fields is
		/// filled.
		/// </summary>
		public void add_CallStatus(_ISkypeEvents_CallStatusEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_CallStatusDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Teardown example: with a single helper holding a call-status handler, len is 1. After
		/// Unadvise the connection point wrapper is released, both fields become null, and the next
		/// add_ call of any event runs Init.
		/// </summary>
		public void remove_CallStatus(_ISkypeEvents_CallStatusEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_CallStatusDelegate != null && helper.m_CallStatusDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// The cookie and the delegate are both set on the helper before it enters the list, so any
		/// helper a remove_ method can reach already carries the cookie that Unadvise needs.
		/// </summary>
		public void add_CallHistory(_ISkypeEvents_CallHistoryEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_CallHistoryDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Every entry the add_ methods store is a _ISkypeEvents_SinkHelper, so the cast inside the
		/// loop matches what they append.
		/// </summary>
		public void remove_CallHistory(_ISkypeEvents_CallHistoryEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_CallHistoryDelegate != null && helper.m_CallHistoryDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// The instance lock is held across Init and Advise. Two threads adding handlers at once
		/// therefore cannot both see a null connection point and both run Init.
		/// </summary>
		public void add_Mute(_ISkypeEvents_MuteEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_MuteDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Calling this after every sink is gone does nothing in this method, because the null
		/// check on the list ends it at once.
		/// </summary>
		public void remove_Mute(_ISkypeEvents_MuteEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_MuteDelegate != null && helper.m_MuteDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// Each subscription costs one Advise call and one COM sink, so N handlers across any
		/// events mean N advised sinks and N list entries.
		/// </summary>
		public void add_MessageStatus(_ISkypeEvents_MessageStatusEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_MessageStatusDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// len is read once before the loop. The break right after RemoveAt is what keeps the loop
		/// from reading past the shortened list.
		/// </summary>
		public void remove_MessageStatus(_ISkypeEvents_MessageStatusEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_MessageStatusDelegate != null && helper.m_MessageStatusDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// Monitor.Enter runs before the try, so the finally block calls Monitor.Exit only once the
		/// lock is actually held.
		/// </summary>
		public void add_MessageHistory(_ISkypeEvents_MessageHistoryEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_MessageHistoryDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Release happens only when the matched helper was the only entry. If other helpers
		/// remain, for any event, the shared connection point stays live for them.
		/// </summary>
		public void remove_MessageHistory(_ISkypeEvents_MessageHistoryEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_MessageHistoryDelegate != null && helper.m_MessageHistoryDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// Adding after a full teardown looks up the connection point again through the stored
		/// container, so subscribing can start over any number of times.
		/// </summary>
		public void add_AutoAway(_ISkypeEvents_AutoAwayEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_AutoAwayDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Nothing is returned and no exception is thrown when no helper matches, so callers cannot
		/// tell from this method whether a subscription existed.
		/// </summary>
		public void remove_AutoAway(_ISkypeEvents_AutoAwayEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_AutoAwayDelegate != null && helper.m_AutoAwayDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// A new helper is created for every call and never shared, so its cookie and its single
		/// filled delegate field describe exactly one subscription.
		/// </summary>
		public void add_CallDtmfReceived(_ISkypeEvents_CallDtmfReceivedEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_CallDtmfReceivedDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Example: DTMF handlers x, y and z are added in that order. remove(y) sees len 3, matches
		/// at index 1, unadvises that sink and leaves x and z advised on the same connection point.
		/// </summary>
		public void remove_CallDtmfReceived(_ISkypeEvents_CallDtmfReceivedEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_CallDtmfReceivedDelegate != null && helper.m_CallDtmfReceivedDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// Exceptions from Init or Advise propagate to the caller. The finally block releases the
		/// lock either way, so later add_ and remove_ calls are not blocked.
		/// </summary>
		public void add_VoicemailStatus(_ISkypeEvents_VoicemailStatusEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_VoicemailStatusDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// m_dwCookie is read from the helper just taken out of the list. The connection point
		/// issues each Advise its own cookie, so Unadvise here detaches only that handler's sink.
		/// </summary>
		public void remove_VoicemailStatus(_ISkypeEvents_VoicemailStatusEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_VoicemailStatusDelegate != null && helper.m_VoicemailStatusDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// Application events are subscribed the same way as user or call events. This method fills
		/// m_ApplicationConnectingDelegate, the field that remove_ApplicationConnecting later
		/// compares.
		/// </summary>
		public void add_ApplicationConnecting(_ISkypeEvents_ApplicationConnectingEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_ApplicationConnectingDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// The null check on the helper's field comes first, so Equals is never called on a null
		/// delegate. Helpers made for other events are passed over this way.
		/// </summary>
		public void remove_ApplicationConnecting(_ISkypeEvents_ApplicationConnectingEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_ApplicationConnectingDelegate != null && helper.m_ApplicationConnectingDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// Advise, storing the cookie, storing the delegate and appending all happen under the
		/// lock, so no remove_ call can see a helper that is only half set up.
		/// </summary>
		public void add_ApplicationStreams(_ISkypeEvents_ApplicationStreamsEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_ApplicationStreamsDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// If handler is null, no helper matches: null fields are skipped, and a non-null field
		/// never equals null. The list is left unchanged.
		/// </summary>
		public void remove_ApplicationStreams(_ISkypeEvents_ApplicationStreamsEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_ApplicationStreamsDelegate != null && helper.m_ApplicationStreamsDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// m_aEventSinkHelpers is non-null whenever this returns normally, because either Init just
		/// created it or an earlier add already had.
		/// </summary>
		public void add_ApplicationDatagram(_ISkypeEvents_ApplicationDatagramEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_ApplicationDatagramDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Teardown is decided by the len == 1 test, not by checking the list afterwards. With len
		/// 1 the list is empty once RemoveAt has run.
		/// </summary>
		public void remove_ApplicationDatagram(_ISkypeEvents_ApplicationDatagramEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_ApplicationDatagramDelegate != null && helper.m_ApplicationDatagramDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// Adding the same handler through add_ApplicationSending and add_ApplicationReceiving
		/// creates two helpers, one per event. Each can be removed only by its matching remove_
		/// method.
		/// </summary>
		public void add_ApplicationSending(_ISkypeEvents_ApplicationSendingEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_ApplicationSendingDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Marshal.ReleaseComObject lowers the runtime callable wrapper's reference count. Setting
		/// m_ConnectionPoint to null right after keeps this code from calling into the released
		/// wrapper.
		/// </summary>
		public void remove_ApplicationSending(_ISkypeEvents_ApplicationSendingEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_ApplicationSendingDelegate != null && helper.m_ApplicationSendingDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// First call on a new provider: take the lock, Init finds the connection point and makes
		/// an empty list, Advise returns a cookie, the helper gets the cookie and handler, and the
		/// list count becomes 1.
		/// </summary>
		public void add_ApplicationReceiving(_ISkypeEvents_ApplicationReceivingEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_ApplicationReceivingDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Removal time grows with the number of helpers for all events combined, since the one
		/// list is scanned from the start on every call.
		/// </summary>
		public void remove_ApplicationReceiving(_ISkypeEvents_ApplicationReceivingEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_ApplicationReceivingDelegate != null && helper.m_ApplicationReceivingDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// If another thread is inside a remove_ method, this call waits on the instance lock. If
		/// that remove tore everything down, this call then runs Init anew.
		/// </summary>
		public void add_ContactsFocused(_ISkypeEvents_ContactsFocusedEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_ContactsFocusedDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Unadvise runs while the instance lock is held, so no add_ call can start a new Init
		/// between unadvising the last sink and releasing the connection point.
		/// </summary>
		public void remove_ContactsFocused(_ISkypeEvents_ContactsFocusedEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_ContactsFocusedDelegate != null && helper.m_ContactsFocusedDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// The group events for visible, expanded, users and deleted each have their own add/remove
		/// pair and delegate field. A handler must be removed through the same pair it was added
		/// with.
		/// </summary>
		public void add_GroupVisible(_ISkypeEvents_GroupVisibleEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_GroupVisibleDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Only m_GroupVisibleDelegate is compared. A GroupExpanded helper holding the very same
		/// delegate object is not touched here.
		/// </summary>
		public void remove_GroupVisible(_ISkypeEvents_GroupVisibleEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_GroupVisibleDelegate != null && helper.m_GroupVisibleDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// Each successful call grows m_aEventSinkHelpers by exactly one. Since the last teardown,
		/// the list count equals successful add_ calls minus successful remove_ calls.
		/// </summary>
		public void add_GroupExpanded(_ISkypeEvents_GroupExpandedEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_GroupExpandedDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Example: one GroupExpanded handler plus one UserMood handler give len 2. Removing the
		/// GroupExpanded one leaves a single entry and keeps the connection point; only the later
		/// UserMood removal releases it.
		/// </summary>
		public void remove_GroupExpanded(_ISkypeEvents_GroupExpandedEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_GroupExpandedDelegate != null && helper.m_GroupExpandedDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// The helper stores the handler by reference, and the list keeps the helper alive. The
		/// delegate's target object therefore stays reachable until remove_GroupUsers takes the
		/// helper out.
		/// </summary>
		public void add_GroupUsers(_ISkypeEvents_GroupUsersEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_GroupUsersDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// After a match the method always breaks out, whether or not teardown ran, so at most one
		/// Unadvise happens per call.
		/// </summary>
		public void remove_GroupUsers(_ISkypeEvents_GroupUsersEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_GroupUsersDelegate != null && helper.m_GroupUsersDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// The lock object is the instance itself. Any other code that locks on this provider also
		/// blocks add_ and remove_ calls while it holds that lock.
		/// </summary>
		public void add_GroupDeleted(_ISkypeEvents_GroupDeletedEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_GroupDeletedDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Teardown sets m_aEventSinkHelpers to null rather than emptying it. Later remove_ calls
		/// recognise the no-sink state through their null check.
		/// </summary>
		public void remove_GroupDeleted(_ISkypeEvents_GroupDeletedEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_GroupDeletedDelegate != null && helper.m_GroupDeletedDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// This helper carries its handler only in m_UserMoodDelegate. remove_UserMood finds it
		/// again by comparing that field with Equals.
		/// </summary>
		public void add_UserMood(_ISkypeEvents_UserMoodEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_UserMoodDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// When handler matches the last sink, the steps run in this order: remove from list,
		/// Unadvise, release the wrapper, clear both fields, break.
		/// </summary>
		public void remove_UserMood(_ISkypeEvents_UserMoodEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_UserMoodDelegate != null && helper.m_UserMoodDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// SMS message status and SMS target status are separate subscriptions. This method fills
		/// m_SmsMessageStatusChangedDelegate, distinct from the field that
		/// add_SmsTargetStatusChanged fills.
		/// </summary>
		public void add_SmsMessageStatusChanged(_ISkypeEvents_SmsMessageStatusChangedEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_SmsMessageStatusChangedDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// With len 0 the loop body never runs. That happens only when the list exists but is
		/// empty, for example after a first Init whose Advise threw.
		/// </summary>
		public void remove_SmsMessageStatusChanged(_ISkypeEvents_SmsMessageStatusChangedEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_SmsMessageStatusChangedDelegate != null && helper.m_SmsMessageStatusChangedDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// No cookie is returned to the caller. To unsubscribe, callers pass the same handler to
		/// remove_SmsTargetStatusChanged, which finds the cookie through the helper.
		/// </summary>
		public void add_SmsTargetStatusChanged(_ISkypeEvents_SmsTargetStatusChangedEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_SmsTargetStatusChangedDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// The scan and the removal both happen under the lock, so the index i found for the match
		/// is still valid when RemoveAt uses it.
		/// </summary>
		public void remove_SmsTargetStatusChanged(_ISkypeEvents_SmsTargetStatusChangedEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_SmsTargetStatusChangedDelegate != null && helper.m_SmsTargetStatusChangedDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// Init is not repeated while any sink remains, so all subscriptions made between two
		/// teardowns share one connection point wrapper.
		/// </summary>
		public void add_CallInputStatusChanged(_ISkypeEvents_CallInputStatusChangedEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_CallInputStatusChangedDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Teardown nulls the list together with the wrapper, so every listed helper was advised on
		/// the current connection point and its cookie belongs to it.
		/// </summary>
		public void remove_CallInputStatusChanged(_ISkypeEvents_CallInputStatusChangedEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_CallInputStatusChangedDelegate != null && helper.m_CallInputStatusChangedDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// Follows the same pattern as every add_ method above, for the finished asynchronous user
		/// search event. The delegate goes into m_AsyncSearchUsersFinishedDelegate.
		/// </summary>
		public void add_AsyncSearchUsersFinished(_ISkypeEvents_AsyncSearchUsersFinishedEventHandler handler) 
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint == null) {
		            Init();
		        }
		        _ISkypeEvents_SinkHelper helper = new _ISkypeEvents_SinkHelper();
		        int cookie = 0;
		        m_ConnectionPoint.Advise(helper, out cookie);
		        helper.m_dwCookie = cookie;
		        helper.m_AsyncSearchUsersFinishedDelegate = handler;
		        m_aEventSinkHelpers.Add(helper);
		    }
		    finally {
		        Monitor.Exit(this);
		    }
		}
		/// <summary>
		/// Call this once for each earlier add_AsyncSearchUsersFinished with an equal delegate to
		/// detach all of those sinks. The last removal across all events releases the connection
		/// point.
		/// </summary>
		public void remove_AsyncSearchUsersFinished(_ISkypeEvents_AsyncSearchUsersFinishedEventHandler handler) 
		{
		   Monitor.Enter(this);
		   try {
		       if(m_aEventSinkHelpers != null) {
		           int len = m_aEventSinkHelpers.Count;
		           for (int i = 0; i < len; i++) {
		               _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		               if (helper.m_AsyncSearchUsersFinishedDelegate != null && helper.m_AsyncSearchUsersFinishedDelegate.Equals(handler)) {
		                   m_aEventSinkHelpers.RemoveAt(i);
		                   m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		                   if(len == 1) {
		                       Marshal.ReleaseComObject(m_ConnectionPoint);
		                       m_ConnectionPoint = null;
		                       m_aEventSinkHelpers = null;
		                   }
		                   break;
		               }
		           }
		       }
		   }
		   finally {
		       Monitor.Exit(this);
		   }
		}
		/// <summary>
		/// No connection point is looked up here; that waits until the first add_ call runs Init.
		/// </summary>
		public _ISkypeEvents_EventProvider(object aContainer)
		{
		    // The cast throws InvalidCastException if aContainer does not support
		    // IConnectionPointContainer, so an unusable object fails at construction rather than
		    // at the first subscription.
		    m_ConnectionPointContainer =  (IConnectionPointContainer) aContainer;
		}
		/// <summary>
		/// Dispose does not take the instance lock that the add_ and remove_ methods use.
		/// </summary>
		public void Dispose()
		{
		    ReleaseEventSinks();
		    // Tells the runtime not to run a finalizer for this instance, since Dispose has
		    // already called ReleaseEventSinks.
		    GC.SuppressFinalize(this);
		}
	}
}
