/*
 * Wraps classes from the SKYPE4COM type library so managed code can create them and call their
 * methods, and turns the call-channel manager's COM connection-point events into .NET delegates. A
 * subscription starts in one of the event provider's add_ methods. On first use it looks up the
 * connection point on the container given to its constructor, then advises a new sink helper for
 * each handler. COM then calls the helper's Channels, Message or Created method, which passes the
 * call on to the one delegate stored there. The helper list and connection point are shared state
 * guarded by a monitor on the provider, and are released together when the last helper is removed.
 * The other classes are extern COM imports: the runtime dispatches each of their calls to the
 * native object identified by the class's GUID.
 */
namespace SKYPE4COMLib
{
    /// <summary>
    /// Receives callbacks from the COM connection point and passes each one to a managed delegate.
    /// FHidden hides it from type-library browsers, and ClassInterfaceType.None gives it no
    /// generated class interface, so COM reaches it only through _ICallChannelManagerEvents. Each
    /// instance the provider creates has exactly one delegate set, so it relays one kind of event
    /// and ignores the others.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _ICallChannelManagerEvents_SinkHelper : object, _ICallChannelManagerEvents
    {
        
        /// <summary>
        /// Handler for the Channels callback. It stays null on helpers registered for Message or
        /// Created, which makes Channels do nothing on those helpers.
        /// </summary>
        public _ICallChannelManagerEvents_ChannelsEventHandler m_ChannelsDelegate;
        
        /// <summary>
        /// Handler for the Message callback; it is set only on helpers created by add_Message.
        /// </summary>
        public _ICallChannelManagerEvents_MessageEventHandler m_MessageDelegate;
        
        /// <summary>
        /// Handler for the Created callback; it is set only on helpers created by add_Created.
        /// </summary>
        public _ICallChannelManagerEvents_CreatedEventHandler m_CreatedDelegate;
        
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this helper. The remove_ methods pass it
        /// to Unadvise to detach exactly this sink. It stays zero until the provider assigns it
        /// after Advise.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Called by COM when the manager raises Channels; both arguments are forwarded unchanged.
        /// </summary>
        public void Channels(CallChannelManager manager, CallChannelCollection channels)
        {
            // Skips the call when no Channels handler is attached, because this helper may carry a
            // different event's delegate.
            if ((this.m_ChannelsDelegate != null))
            {
                this.m_ChannelsDelegate(manager, channels);
            }
        }
        
        /// <summary>
        /// Called by COM for Message; manager, channel and message are forwarded in the order they
        /// arrive.
        /// </summary>
        public void Message(CallChannelManager manager, CallChannel channel, CallChannelMessage message)
        {
            if ((this.m_MessageDelegate != null))
            {
                this.m_MessageDelegate(manager, channel, message);
            }
        }
        
        /// <summary>
        /// Created has no arguments, so the delegate is invoked with none.
        /// </summary>
        public void Created()
        {
            if ((this.m_CreatedDelegate != null))
            {
                this.m_CreatedDelegate();
            }
        }

        /// <summary>
        /// Internal, so only this assembly creates helpers; the provider advises each one before
        /// storing its handler.
        /// </summary>
        internal _ICallChannelManagerEvents_SinkHelper()
        {
            // The cookie starts at zero and all delegates start null, so until the provider fills
            // them in, every callback on this helper does nothing.
            this.m_dwCookie = 0;
            m_ChannelsDelegate = null;
            m_MessageDelegate = null;
            m_CreatedDelegate = null;
        }
    }

    internal sealed partial class _ICallChannelManagerEvents_EventProvider : _ICallChannelManagerEvents_Event, System.IDisposable
    {
        /// <summary>
        /// Source object whose connection point is looked up. The constructor sets it and nothing
        /// shown here changes it afterwards.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Holds one sink helper per added handler, in subscription order. It is null before the
        /// first add and again after the last helper is removed; the remove_ methods treat null as
        /// nothing to remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Connection point for the event interface. It is null before Init and after the last
        /// handler is removed, and each add_ method checks for that null to decide whether to call
        /// Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Finds the connection point on the container and starts an empty helper list. It is
        /// called only from an add_ method while holding the monitor, and only when
        /// m_ConnectionPoint is null, so two concurrent adds cannot both run it.
        /// </summary>
        private void Init()
        {
            // Receives the connection point through the out parameter of FindConnectionPoint.
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
            // Interface ID passed to FindConnectionPoint, built with the Guid byte-array
            // constructor. Helpers advised on the resulting point implement the event interface
            // this ID selects.
            System.Guid tmpIID = new System.Guid(new byte[] {
                        69,
                        187,
                        122,
                        73,
                        174,
                        32,
                        209,
                        73,
                        163,
                        157,
                        203,
                        232,
                        74,
                        49,
                        178,
                        12});
            // FindConnectionPoint reports failure as an HRESULT, which the runtime turns into an
            // exception. So when the container has no such point, Init throws instead of returning
            // with a null point.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(tmpConnectionPoint));
            // A fresh list each time Init runs. Init runs only after the previous point was
            // released, and the list was nulled at that same moment.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Subscribes a Channels handler by advising a new sink helper for it alone. Adding the
        /// same handler twice creates two helpers and two COM connections, so the handler runs
        /// twice per event and needs two removals.
        /// </summary>
        public void add_Channels(_ICallChannelManagerEvents_ChannelsEventHandler handler)
        {
            // Locks on the provider itself. The same monitor guards all six add_ and remove_
            // methods, so Init, the helper list and the connection point change under one lock.
            System.Threading.Monitor.Enter(this);
            try
            {
                // Deferred setup: the first add, or the first add after every handler was removed,
                // finds the connection point again.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                // A new helper per subscription gives each handler its own cookie, so it can be
                // unadvised on its own.
                _ICallChannelManagerEvents_SinkHelper tmpSinkHelper = new _ICallChannelManagerEvents_SinkHelper();
                int tmpCookie = 0;
                // Advise runs before the delegate is stored, so a callback arriving in between
                // finds a null delegate and is ignored rather than failing.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                // Kept on the helper so remove_Channels can Unadvise this exact connection.
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_ChannelsDelegate = handler;
                // Added only after Advise succeeded, so every listed helper holds a cookie from a
                // completed Advise.
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                // Exiting in finally releases the monitor even when Init or Advise throws.
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes one registration of a Channels handler: it finds the first helper whose
        /// Channels delegate equals the handler, removes it from the list and unadvises its cookie.
        /// An unknown handler, or a provider with no helpers, leaves everything unchanged.
        /// </summary>
        public void remove_Channels(_ICallChannelManagerEvents_ChannelsEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // Null when nothing was ever added or after the last helper was released, so there
                // is nothing to search.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Count is read once. The loop removes at most one element and breaks right
                    // after, so it never indexes past the shortened list.
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < tmpCount))
                    {
                        // Linear scan in subscription order, so of two equal handlers the earlier
                        // one is removed first. Delegate equality compares target and method, so a
                        // new delegate over the same method and object still matches.
                        do 
                        {
                            // Every list entry is a sink helper, because only the add_ methods
                            // insert into the list.
                            _ICallChannelManagerEvents_SinkHelper tmpSinkHelper = ((_ICallChannelManagerEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Helpers for Message or Created have a null Channels delegate and are
                            // skipped, so removing a Channels handler never detaches another
                            // event's handler.
                            if (((tmpSinkHelper.m_ChannelsDelegate != null) 
                                        && (tmpSinkHelper.m_ChannelsDelegate.Equals(handler) != false)))
                            {
                                // The list entry goes first; tmpSinkHelper still holds the helper,
                                // so its cookie is available for Unadvise.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                // Ends this sink's COM connection using the cookie saved by
                                // add_Channels.
                                this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                // tmpCount is the size before removal, so 1 means the list is now
                                // empty. Example: one Channels and one Message helper give
                                // tmpCount 2, so removing the Channels handler keeps the point for
                                // the Message helper. Removing that one later sees tmpCount 1 and
                                // releases the point.
                                if ((tmpCount <= 1))
                                {
                                    // Drops the runtime's reference to the connection point;
                                    // nulling both fields lets the next add_ call Init again.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                // Stops after one match, so only a single registration is removed
                                // and the cached count stays valid.
                                break;
                            }
                            // Advances only when there was no match; on a match the loop has
                            // already exited.
                            i = (i + 1);
                        }
                        while ((i < tmpCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same scheme as add_Channels, except the new helper carries only the Message delegate. It
        /// shares the helper list, connection point and lock with the other events.
        /// </summary>
        public void add_Message(_ICallChannelManagerEvents_MessageEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ICallChannelManagerEvents_SinkHelper tmpSinkHelper = new _ICallChannelManagerEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                // Only this delegate is set, so this helper relays Message callbacks and ignores
                // Channels and Created.
                tmpSinkHelper.m_MessageDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Mirrors remove_Channels for Message handlers, matching on m_MessageDelegate only and
        /// removing at most one registration.
        /// </summary>
        public void remove_Message(_ICallChannelManagerEvents_MessageEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < tmpCount))
                    {
                        do 
                        {
                            _ICallChannelManagerEvents_SinkHelper tmpSinkHelper = ((_ICallChannelManagerEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Skips helpers registered for Channels or Created, whose Message
                            // delegate is null.
                            if (((tmpSinkHelper.m_MessageDelegate != null) 
                                        && (tmpSinkHelper.m_MessageDelegate.Equals(handler) != false)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                // Releases the point only when this was the last helper of any
                                // event type, because all three events share one connection point.
                                if ((tmpCount <= 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i = (i + 1);
                        }
                        while ((i < tmpCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes a Created handler with its own sink helper, using the same lock, on-demand
        /// Init and Advise-then-store order as the other add_ methods.
        /// </summary>
        public void add_Created(_ICallChannelManagerEvents_CreatedEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ICallChannelManagerEvents_SinkHelper tmpSinkHelper = new _ICallChannelManagerEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                // Only the Created delegate is set, so this helper ignores Channels and Message
                // callbacks.
                tmpSinkHelper.m_CreatedDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first helper whose Created delegate equals the handler, and releases the
        /// shared connection point if that was the last helper.
        /// </summary>
        public void remove_Created(_ICallChannelManagerEvents_CreatedEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < tmpCount))
                    {
                        do 
                        {
                            _ICallChannelManagerEvents_SinkHelper tmpSinkHelper = ((_ICallChannelManagerEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if (((tmpSinkHelper.m_CreatedDelegate != null) 
                                        && (tmpSinkHelper.m_CreatedDelegate.Equals(handler) != false)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((tmpCount <= 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i = (i + 1);
                        }
                        while ((i < tmpCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Only stores the container; no COM call is made until the first handler is added. A
        /// non-null argument must implement IConnectionPointContainer or the cast throws
        /// InvalidCastException. A null argument passes here and fails only when Init runs.
        /// </summary>
        public _ICallChannelManagerEvents_EventProvider(object pContainer)
        {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pContainer));
        }
        
        /// <summary>
        /// Looks up a non-public instance method named Finalize by reflection and invokes it on
        /// this object, then tells the garbage collector not to finalize the object.
        /// </summary>
        public void Dispose()
        {
            this.GetType().GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            // Keeps the finalizer from running a second time when the object is later collected.
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Runtime-callable wrapper for the COM class with this CLSID: ComImport makes new
    /// ApplicationClass() create the native object, and the runtime forwards each extern
    /// InternalCall method to it. ClassInterface value 0 is ClassInterfaceType.None and TypeLibType
    /// value 2 is TypeLibTypeFlags.FCanCreate. DispId values identify each member to IDispatch.
    /// Connect's WaitConnected and SendDatagram's pStreams are optional, defaulting to false and
    /// null.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.ClassInterface(((short)(0)))]
    [global::System.Runtime.InteropServices.Guid("29DCD339-D184-469B-8BFB-199A2CCF014E")]
    [global::System.Runtime.InteropServices.TypeLibType(((short)(2)))]
    public class ApplicationClass : object, IApplication, Application
    {
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern void Create();
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual extern void Delete();
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(7)]
        public virtual extern void Connect([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Username, [global::System.Runtime.InteropServices.InAttribute()] bool WaitConnected = false);
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern void SendDatagram([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Text, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] ApplicationStreamCollection pStreams = null);
    }

    /// <summary>
    /// Wrapper for a COM stream object. Read returns a BSTR that arrives as a managed string, and
    /// Write and SendDatagram send Text as a BSTR. Disconnect takes no arguments.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.ClassInterface(((short)(0)))]
    [global::System.Runtime.InteropServices.Guid("6FA10A39-4760-4C94-A210-2398848618EC")]
    [global::System.Runtime.InteropServices.TypeLibType(((short)(2)))]
    public class ApplicationStreamClass : object, IApplicationStream, ApplicationStream
    {
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string Read();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual extern void Write([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Text);

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        public virtual extern void SendDatagram([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Text);

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(7)]
        public virtual extern void Disconnect();
    }

    /// <summary>
    /// COM collection wrapper. GetEnumerator has DispId -4, the standard DISPID_NEWENUM, and the
    /// custom marshaler turns the returned COM enumerator into an IEnumerator so foreach works.
    /// Remove takes an int index, and Add takes the item as an interface pointer.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.Guid("4B42750B-57A1-47E7-B340-8EAE0E3126A4")]
    [global::System.Runtime.InteropServices.ClassInterface(((short)(0)))]
    [global::System.Runtime.InteropServices.TypeLibType(((short)(2)))]
    public class ApplicationStreamCollectionClass : object, IApplicationStreamCollection, ApplicationStreamCollection, global::System.Collections.IEnumerable
    {
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern void Add([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] ApplicationStream pItem);

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual extern void Remove([global::System.Runtime.InteropServices.InAttribute()] int Index);

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual extern void RemoveAll();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern global::System.Collections.IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Wraps a single COM call channel; SendTextMessage passes Text to the native object as a BSTR.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.Guid("89DD2F9D-C325-48BF-A615-96BD039BBC83")]
    [global::System.Runtime.InteropServices.ClassInterface(((short)(0)))]
    [global::System.Runtime.InteropServices.TypeLibType(((short)(2)))]
    public class CallChannelClass : object, ICallChannel, CallChannel
    {
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual extern void SendTextMessage([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Text);
    }

    /// <summary>
    /// Same collection pattern as ApplicationStreamCollectionClass, holding CallChannel items
    /// passed as interface pointers and enumerable through the DispId -4 member.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.Guid("42FE718B-A148-41D6-885B-01A0AFAE8723")]
    [global::System.Runtime.InteropServices.TypeLibType(((short)(2)))]
    [global::System.Runtime.InteropServices.ClassInterface(((short)(0)))]
    public class CallChannelCollectionClass : object, ICallChannelCollection, CallChannelCollection, global::System.Collections.IEnumerable
    {
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern void Add([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] CallChannel pChannel);

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual extern void Remove([global::System.Runtime.InteropServices.InAttribute()] int Index);

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual extern void RemoveAll();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern global::System.Collections.IEnumerator GetEnumerator();
    }

    /// <summary>
    /// ComSourceInterfaces names _ICallChannelManagerEvents as this class's outgoing interface, the
    /// same interface the sink helper implements. The class also implements
    /// _ICallChannelManagerEvents_Event, the interface whose add_ and remove_ methods the event
    /// provider supplies. Connect takes a Skype object as an interface pointer, and
    /// CreateApplication's name argument is optional.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.Guid("5E541E71-A474-4EAD-8FCB-24D400D023B7")]
    [global::System.Runtime.InteropServices.ComSourceInterfaces(typeof(_ICallChannelManagerEvents))]
    [global::System.Runtime.InteropServices.TypeLibType(((short)(2)))]
    [global::System.Runtime.InteropServices.ClassInterface(((short)(0)))]
    public class CallChannelManagerClass : object, ICallChannelManager, CallChannelManager, _ICallChannelManagerEvents_Event
    {
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern void Connect([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] Skype pSkype);

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern void Disconnect();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(8)]
        public virtual extern void CreateApplication([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string ApplicationName = "");
    }

    /// <summary>
    /// Wraps a COM call. Most methods here take no arguments; Join passes an int Id by value, and
    /// the device members take a TCallIoDeviceType.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.ClassInterface(((short)(0)))]
    [global::System.Runtime.InteropServices.Guid("D26B1D42-9C42-4E7B-BB73-86384C4B4345")]
    [global::System.Runtime.InteropServices.TypeLibType(((short)(2)))]
    public class CallClass : object, ICall, Call
    {
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(14)]
        public virtual extern void Hold();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(15)]
        public virtual extern void Resume();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(16)]
        public virtual extern void Finish();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(17)]
        public virtual extern void Answer();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(20)]
        public virtual extern void Join([global::System.Runtime.InteropServices.InAttribute()] int Id);

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(26)]
        public virtual extern void StartVideoSend();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(27)]
        public virtual extern void StopVideoSend();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(28)]
        public virtual extern void StartVideoReceive();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(29)]
        public virtual extern void StopVideoReceive();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(30)]
        public virtual extern void RedirectToVoicemail();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(31)]
        public virtual extern void Forward();

        /// <summary>
        /// get_OutputDevice and set_OutputDevice share DispId 36 because COM treats them as the get
        /// and put halves of one property indexed by TCallIoDeviceType; the value comes back as a
        /// BSTR.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.CompilerServices.SpecialName()]
        [global::System.Runtime.InteropServices.DispIdAttribute(36)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string get_OutputDevice([global::System.Runtime.InteropServices.InAttribute()] TCallIoDeviceType DeviceType);

        /// <summary>
        /// Put half of DispId 36: DeviceType selects which entry is set, and pVal is sent as a
        /// BSTR.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.CompilerServices.SpecialName()]
        [global::System.Runtime.InteropServices.DispIdAttribute(36)]
        public virtual extern void set_OutputDevice([global::System.Runtime.InteropServices.InAttribute()] TCallIoDeviceType DeviceType, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string pVal);

        /// <summary>
        /// Same indexed-property pattern as OutputDevice, under DispId 37, returning the microphone
        /// setting for the given device type.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.CompilerServices.SpecialName()]
        [global::System.Runtime.InteropServices.DispIdAttribute(37)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string get_CaptureMicDevice([global::System.Runtime.InteropServices.InAttribute()] TCallIoDeviceType DeviceType);

        /// <summary>
        /// Put half of DispId 37, pairing with get_CaptureMicDevice; pVal is marshaled as a BSTR.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.CompilerServices.SpecialName()]
        [global::System.Runtime.InteropServices.DispIdAttribute(37)]
        public virtual extern void set_CaptureMicDevice([global::System.Runtime.InteropServices.InAttribute()] TCallIoDeviceType DeviceType, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string pVal);
    }

    /// <summary>
    /// Collection of Call items with the same Add, index-based Remove, RemoveAll and DISPID_NEWENUM
    /// enumeration as the other collection wrappers.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.Guid("F3188CF3-EF22-4C5B-92CB-605964761C3B")]
    [global::System.Runtime.InteropServices.TypeLibType(((short)(2)))]
    [global::System.Runtime.InteropServices.ClassInterface(((short)(0)))]
    public class CallCollectionClass : object, ICallCollection, CallCollection, global::System.Collections.IEnumerable
    {
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern void Add([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] Call pCall);

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual extern void Remove([global::System.Runtime.InteropServices.InAttribute()] int Index);

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual extern void RemoveAll();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern global::System.Collections.IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Wraps a COM chat. SendMessage returns the resulting ChatMessage as an interface pointer, and
    /// AddMembers takes a UserCollection interface.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.ClassInterface(((short)(0)))]
    [global::System.Runtime.InteropServices.Guid("7ACDC5B4-76A1-4BDF-918D-6962FCABBAD3")]
    [global::System.Runtime.InteropServices.TypeLibType(((short)(2)))]
    public class ChatClass : object, IChat, Chat
    {
        
        /// <summary>
        /// Both accessors are extern InternalCall, so reading or assigning Topic goes straight to
        /// the COM object, with the string marshaled as a BSTR in each direction.
        /// </summary>
        public virtual extern string Topic { [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] get; [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] set; }

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(11)]
        public virtual extern void OpenWindow();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(12)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern ChatMessage SendMessage([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string MessageText);

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(13)]
        public virtual extern void Leave();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(14)]
        public virtual extern void AddMembers([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] UserCollection pMembers);

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(17)]
        public virtual extern void Bookmark();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(18)]
        public virtual extern void Unbookmark();
    }

    /// <summary>
    /// Collection of Chat items with the shared collection pattern: Add takes an interface pointer,
    /// Remove takes an index, and GetEnumerator has DispId -4.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.Guid("15B6FEE5-5FB3-4071-AC1F-7AEDC0E2A6BB")]
    [global::System.Runtime.InteropServices.ClassInterface(((short)(0)))]
    [global::System.Runtime.InteropServices.TypeLibType(((short)(2)))]
    public class ChatCollectionClass : object, IChatCollection, ChatCollection, global::System.Collections.IEnumerable
    {
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern void Add([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] Chat pItem);

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual extern void Remove([global::System.Runtime.InteropServices.InAttribute()] int Index);

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual extern void RemoveAll();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern global::System.Collections.IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Collection of ChatMessage items; like the other collection wrappers, it works with foreach
    /// through the marshaled DispId -4 enumerator.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.Guid("10DD084E-A5AE-456F-A3BE-DA67EBE6B090")]
    [global::System.Runtime.InteropServices.ClassInterface(((short)(0)))]
    [global::System.Runtime.InteropServices.TypeLibType(((short)(2)))]
    public class ChatMessageCollectionClass : object, IChatMessageCollection, ChatMessageCollection, global::System.Collections.IEnumerable
    {
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern void Add([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] ChatMessage pItem);

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual extern void Remove([global::System.Runtime.InteropServices.InAttribute()] int Index);

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual extern void RemoveAll();

        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern global::System.Collections.IEnumerator GetEnumerator();
    }
}
