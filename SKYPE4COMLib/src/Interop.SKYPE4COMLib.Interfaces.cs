/*
 * Declares the managed view of the Skype4COM objects and carries Skype's outgoing events back into
 * .NET delegates. Each COM object appears twice: an I-prefixed interface holds the members and
 * dispatch attributes, and a derived interface with the same GUID is the type callers hold, with a
 * CoClass link where the object may be created with new. Calls start at a SkypeClass instance, or
 * at an object it hands back, and reach the server through IDispatch. Events run the other way:
 * the server invokes _ISkypeEvents methods on an _ISkypeEvents_SinkHelper, which forwards each one
 * to the delegate in its matching public field. Those fields and the sink's cookie are set from
 * outside the sink, so a handler sees an event only if it was stored before that event arrives.
 */
namespace SKYPE4COMLib
{
    // COM interfaces of Skype4COM.dll named by the coclasses, event providers and callers of this library;
    // members only as far as the tree uses them. They are dispatch interfaces: calls go by DispId where one
    // is known, else by name. No Skype4COM type library is on this machine: only ISkype's IID, the Skype
    // CLSID and the event IIDs are its own; the other IIDs stand in until they are read from that library.
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// ComImport with InterfaceIsIDispatch means the runtime builds no vtable for these members;
    /// each call becomes an IDispatch::Invoke on the server object. The Guid is the IID the runtime
    /// asks for in QueryInterface when a COM object is cast to this type, and a server that lacks
    /// it makes the cast throw InvalidCastException. The TypeLibType flags record how a type
    /// library describes the interface.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("A83DCF9F-2719-43DE-A07A-22796C2EF76B")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ISkype
    {
        /// <summary>
        /// Read-only, and each read is a fresh Invoke to the server. Code that reads Client in a
        /// loop pays one round trip per read, so it is better to read it once into a local
        /// variable.
        /// </summary>
        Client Client { [MethodImplAttribute(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// The returned User exposes only the IUser members below. Each of those members is another
        /// Invoke, so reading Handle and OnlineStatus from this result costs three round trips in
        /// total.
        /// </summary>
        User CurrentUser { [MethodImplAttribute(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// The server's integer comes back converted to TUserStatus. C# enum conversion accepts any
        /// integer, so a value with no named member still arrives without error, and a switch over
        /// it should keep a default branch.
        /// </summary>
        TUserStatus CurrentUserStatus { [MethodImplAttribute(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// SpecialName marks this as the getter of a parameterized property. C# cannot declare
        /// named indexed properties, so callers call get_User(name) directly, and the name travels
        /// as a BSTR.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [SpecialName()]
        User get_User([InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Username);

        /// <summary>
        /// The returned Chat is the starting point for IChat work such as setting Topic, calling
        /// SendMessage or calling AddMembers.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        Chat CreateChatWith([InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Username);

        /// <summary>
        /// All four targets are plain positional BSTR parameters with no optional or default
        /// markers, so a caller with one target must still supply the other three arguments.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        Call PlaceCall([InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Target, [InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Target2, [InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Target3, [InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Target4);
    }

    /// <summary>
    /// Sharing ISkype's GUID means a cast to Skype asks the server for the same IID.
    /// CoClass(typeof(SkypeClass)) lets C# code write new Skype(), which the compiler turns into
    /// creating a SkypeClass. Inheriting _ISkypeEvents_Event as well gives one reference for both
    /// calls and the event side.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("A83DCF9F-2719-43DE-A07A-22796C2EF76B")]
    [CoClassAttribute(typeof(SkypeClass))]
    public interface Skype : ISkype, _ISkypeEvents_Event
    {
    }

    /// <summary>
    /// Both members of IClient are resolved by name on each call, because neither carries a DispId.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("30D96B97-68CC-4BB2-8575-AF8F98A5F7CE")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IClient
    {
        /// <summary>
        /// Not cached here: every read asks the server again. A value read before Start is
        /// therefore no guide to the state after it, so read it again after calling Start.
        /// </summary>
        bool IsRunning { [MethodImplAttribute(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// In a dispatch call both bools travel as VT_BOOL variants in the order declared. Swapping
        /// the arguments at a call site compiles without error but sends each flag to the other
        /// parameter.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Start([InAttribute()] bool Minimized, [InAttribute()] bool Nosplash);
    }

    /// <summary>
    /// Client has no CoClass attribute, so new Client() does not compile. A Client is obtained only
    /// from ISkype.Client or SkypeClass.Client.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("30D96B97-68CC-4BB2-8575-AF8F98A5F7CE")]
    public interface Client : IClient
    {
    }

    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("51D5CE81-F075-47F5-BF10-BEDC492CCF81")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IUser
    {
        /// <summary>
        /// The marshaler turns the returned BSTR into a managed string and frees the BSTR, so
        /// callers get an ordinary string with nothing to release.
        /// </summary>
        string Handle { [MethodImplAttribute(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// IsSkypeOutContact and HasCallEquipment are separate Invoke calls. Reading both costs two
        /// round trips, and each answer reflects the server's state at the moment of its own call.
        /// </summary>
        bool IsSkypeOutContact { [MethodImplAttribute(MethodImplOptions.InternalCall)] get; }

        bool HasCallEquipment { [MethodImplAttribute(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// This is a property read on demand. The _ISkypeEvents OnlineStatus method with the same
        /// name is the pushed change notice that carries a User and a TOnlineStatus.
        /// </summary>
        TOnlineStatus OnlineStatus { [MethodImplAttribute(MethodImplOptions.InternalCall)] get; }
    }

    /// <summary>
    /// No CoClass, so Users cannot be created with new. They come from ISkype.CurrentUser,
    /// get_User, collection enumeration, or event arguments such as OnlineStatus and UserMood.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("51D5CE81-F075-47F5-BF10-BEDC492CCF81")]
    public interface User : IUser
    {
    }

    /// <summary>
    /// Deriving from IEnumerable lets a UserCollection sit directly in a foreach. The enumeration
    /// goes through the GetEnumerator declared below rather than the base interface's member.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("BC9BFA55-B177-4B69-9058-21A10A2E81CF")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IUserCollection : IEnumerable
    {
        /// <summary>
        /// The User travels as a COM interface pointer to the server's own object. A plain managed
        /// object cannot be added; it must be a User obtained from the server.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Add([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] User pUser);

        /// <summary>
        /// Index is passed to the server unchanged. Which index refers to which item, and what an
        /// index out of range does, are decided by the server.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Remove([InAttribute()] int Index);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void RemoveAll();

        /// <summary>
        /// DispId -4 is DISPID_NEWENUM: the server returns an IEnumVARIANT, and
        /// EnumeratorToEnumVariantMarshaler wraps it as a .NET IEnumerator. The new modifier hides
        /// IEnumerable.GetEnumerator so that foreach reaches this COM call. Current is typed
        /// object, so each item must be cast to User.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cust" +
            "omMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// CoClass(typeof(UserCollectionClass)) makes new UserCollection() legal. A caller can build an
    /// empty list, fill it with Add and pass it to IChat.AddMembers.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("BC9BFA55-B177-4B69-9058-21A10A2E81CF")]
    [CoClassAttribute(typeof(UserCollectionClass))]
    public interface UserCollection : IUserCollection
    {
    }

    /// <summary>
    /// Every IApplication member has an explicit DispId, so calls skip the name lookup. A failure
    /// reported by the server surfaces in .NET as a COMException thrown from the call.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("76C46EC7-D96D-4868-8405-08794E406AFF")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IApplication
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Create();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Delete();

        /// <summary>
        /// Username goes as a BSTR and WaitConnected as a VT_BOOL, in that order.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(7)]
        void Connect([InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Username, [InAttribute()] bool WaitConnected);

        /// <summary>
        /// The stream list is passed as an interface pointer. A caller can create one with new
        /// ApplicationStreamCollection(), Add the ApplicationStream objects it wants, then pass it
        /// here.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(10)]
        void SendDatagram([InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Text, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] ApplicationStreamCollection pStreams);
    }

    /// <summary>
    /// CoClass(typeof(ApplicationClass)) allows new Application(). Instances also arrive as the
    /// pApp argument of the Application* events.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("76C46EC7-D96D-4868-8405-08794E406AFF")]
    [CoClassAttribute(typeof(ApplicationClass))]
    public interface Application : IApplication
    {
    }

    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("7273ACB6-3DE3-49A2-B283-DA78A53ACDA0")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IApplicationStream
    {
        /// <summary>
        /// Read takes no arguments and returns whatever text the server hands back, converted from
        /// BSTR to a managed string.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Read();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void Write([InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Text);

        /// <summary>
        /// Takes one text argument and sends on this stream alone, unlike
        /// IApplication.SendDatagram, which takes a whole ApplicationStreamCollection.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void SendDatagram([InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Text);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(7)]
        void Disconnect();
    }

    /// <summary>
    /// Streams also reach callers through the ApplicationDatagram event and inside the collections
    /// passed to ApplicationStreams, ApplicationSending and ApplicationReceiving.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("7273ACB6-3DE3-49A2-B283-DA78A53ACDA0")]
    [CoClassAttribute(typeof(ApplicationStreamClass))]
    public interface ApplicationStream : IApplicationStream
    {
    }

    /// <summary>
    /// Same Add, Remove, RemoveAll and NEWENUM arrangement as IUserCollection, at the same DispIds
    /// 2, 3, 4 and -4, with ApplicationStream as the item type.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("9574F353-79FA-4E2C-8697-D7F18141096B")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IApplicationStreamCollection : IEnumerable
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Add([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] ApplicationStream pItem);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Remove([InAttribute()] int Index);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void RemoveAll();

        /// <summary>
        /// foreach yields objects that must be cast to ApplicationStream before Read, Write or
        /// Disconnect can be called on them.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cust" +
            "omMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Creatable with new, which is what makes building the argument for IApplication.SendDatagram
    /// possible.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("9574F353-79FA-4E2C-8697-D7F18141096B")]
    [CoClassAttribute(typeof(ApplicationStreamCollectionClass))]
    public interface ApplicationStreamCollection : IApplicationStreamCollection
    {
    }

    /// <summary>
    /// Every ICall member carries an explicit DispId. Changing one of these numbers sends the call
    /// to a different server member, not to the one named here.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("D0CEBF67-2F26-48E5-AD78-BC852B938374")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ICall
    {
        /// <summary>
        /// Hold and Resume take no arguments, so the call they act on is the Call object they are
        /// invoked through.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(14)]
        void Hold();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(15)]
        void Resume();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(16)]
        void Finish();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(17)]
        void Answer();

        /// <summary>
        /// Join takes a plain integer Id instead of a Call reference, so the caller passes the
        /// other call's number.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(20)]
        void Join([InAttribute()] int Id);

        /// <summary>
        /// Video sending and receiving are switched by four separate methods, StartVideoSend,
        /// StopVideoSend, StartVideoReceive and StopVideoReceive, one pair for each direction.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(26)]
        void StartVideoSend();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(27)]
        void StopVideoSend();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(28)]
        void StartVideoReceive();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(29)]
        void StopVideoReceive();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(30)]
        void RedirectToVoicemail();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(31)]
        void Forward();

        /// <summary>
        /// get_OutputDevice and set_OutputDevice share DispId 36. IDispatch::Invoke tells them
        /// apart by the DISPATCH_PROPERTYGET or DISPATCH_PROPERTYPUT flag, and DeviceType selects
        /// which device entry is read.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [SpecialName()]
        [DispId(36)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_OutputDevice([InAttribute()] TCallIoDeviceType DeviceType);

        /// <summary>
        /// Follows the COM property-put convention: the index argument DeviceType comes first and
        /// the new value pVal comes last. Keep that order if this signature is edited.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [SpecialName()]
        [DispId(36)]
        void set_OutputDevice([InAttribute()] TCallIoDeviceType DeviceType, [InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string pVal);

        /// <summary>
        /// Reads through DispId 37 as a property get, indexed by DeviceType, in the same way as
        /// get_OutputDevice.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [SpecialName()]
        [DispId(37)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_CaptureMicDevice([InAttribute()] TCallIoDeviceType DeviceType);

        /// <summary>
        /// Property put on DispId 37, with the value last, matching get_CaptureMicDevice.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [SpecialName()]
        [DispId(37)]
        void set_CaptureMicDevice([InAttribute()] TCallIoDeviceType DeviceType, [InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string pVal);
    }

    /// <summary>
    /// Creatable with new, and also returned by ISkype.PlaceCall and delivered by the CallStatus,
    /// CallDtmfReceived and CallInputStatusChanged events.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("D0CEBF67-2F26-48E5-AD78-BC852B938374")]
    [CoClassAttribute(typeof(CallClass))]
    public interface Call : ICall
    {
    }

    /// <summary>
    /// The collection pattern again, at DispIds 2, 3, 4 and -4; the enumerated items must be cast
    /// to Call.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("6A4127CA-7270-4CF0-9649-11D892BCFC60")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ICallCollection : IEnumerable
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Add([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Call pCall);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Remove([InAttribute()] int Index);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void RemoveAll();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cust" +
            "omMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    [ComImportAttribute()]
    [GuidAttribute("6A4127CA-7270-4CF0-9649-11D892BCFC60")]
    [CoClassAttribute(typeof(CallCollectionClass))]
    public interface CallCollection : ICallCollection
    {
    }

    /// <summary>
    /// ICallChannel has a single member, so sending text is the only thing callers can do through a
    /// CallChannel.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("7964AC68-E269-4EF3-B9A8-B3B4788D2CD7")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ICallChannel
    {
        /// <summary>
        /// The string parameter has no InAttribute, but a by-value string is marshaled in only, so
        /// the call behaves the same as the other BSTR inputs.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void SendTextMessage([MarshalAsAttribute(UnmanagedType.BStr)] string Text);
    }

    [ComImportAttribute()]
    [GuidAttribute("7964AC68-E269-4EF3-B9A8-B3B4788D2CD7")]
    [CoClassAttribute(typeof(CallChannelClass))]
    public interface CallChannel : ICallChannel
    {
    }

    /// <summary>
    /// Holds CallChannel items, with the same four members at the same DispIds as the other
    /// collections.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("905211AD-F8E0-4C3A-8DFC-4299B3943262")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ICallChannelCollection : IEnumerable
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Add([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] CallChannel pChannel);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Remove([InAttribute()] int Index);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void RemoveAll();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cust" +
            "omMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    [ComImportAttribute()]
    [GuidAttribute("905211AD-F8E0-4C3A-8DFC-4299B3943262")]
    [CoClassAttribute(typeof(CallChannelCollectionClass))]
    public interface CallChannelCollection : ICallChannelCollection
    {
    }

    /// <summary>
    /// Connect takes the Skype object to work with, so a SkypeClass instance has to exist before
    /// Connect is called.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("7196E89C-E8C8-45FE-AAC8-A5A5E3BCDAB4")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ICallChannelManager
    {
        /// <summary>
        /// pSkype travels as a COM interface pointer. Passing a Skype built with new SkypeClass or
        /// new Skype() hands the server the same underlying object the caller uses.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Connect([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Skype pSkype);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Disconnect();

        /// <summary>
        /// The application name goes to the server as a BSTR.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(8)]
        void CreateApplication([InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string ApplicationName);
    }

    /// <summary>
    /// Also inherits _ICallChannelManagerEvents_Event, so a CallChannelManager reference covers
    /// both calls and the event side tied to _ICallChannelManagerEvents.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("7196E89C-E8C8-45FE-AAC8-A5A5E3BCDAB4")]
    [CoClassAttribute(typeof(CallChannelManagerClass))]
    public interface CallChannelManager : ICallChannelManager, _ICallChannelManagerEvents_Event
    {
    }

    /// <summary>
    /// Declares no members, so an ICallChannelMessage can only be held or passed on; nothing can be
    /// called through it.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("0D148283-0878-4C33-8EA6-58EEDEC6E5FA")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ICallChannelMessage
    {
    }

    [ComImportAttribute()]
    [GuidAttribute("0D148283-0878-4C33-8EA6-58EEDEC6E5FA")]
    public interface CallChannelMessage : ICallChannelMessage
    {
    }

    /// <summary>
    /// Topic has no DispId and is resolved by name; the methods carry DispIds 11 to 18.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("C7943A4B-0056-4B31-8365-9FF40B735CB8")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IChat
    {
        /// <summary>
        /// A read and write property: the getter returns a BSTR converted to string, and the setter
        /// sends the managed string as a BSTR.
        /// </summary>
        string Topic { [MethodImplAttribute(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImplAttribute(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(11)]
        void OpenWindow();

        /// <summary>
        /// Returns the sent message as a ChatMessage. Because IChatMessage declares no members, the
        /// result can be kept or compared with MessageStatus event arguments, but not queried here.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ChatMessage SendMessage([InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string MessageText);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(13)]
        void Leave();

        /// <summary>
        /// Takes a UserCollection, which is why that collection has a CoClass: build one with new
        /// UserCollection(), Add users, then pass it.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(14)]
        void AddMembers([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] UserCollection pMembers);

        /// <summary>
        /// Bookmark and Unbookmark take no arguments; each is a separate dispatch call on this
        /// chat.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(17)]
        void Bookmark();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(18)]
        void Unbookmark();
    }

    /// <summary>
    /// CoClass(typeof(ChatClass)) allows new Chat(); ISkype.CreateChatWith also returns a Chat.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("C7943A4B-0056-4B31-8365-9FF40B735CB8")]
    [CoClassAttribute(typeof(ChatClass))]
    public interface Chat : IChat
    {
    }

    /// <summary>
    /// Holds Chat items at the usual DispIds; enumerated items are objects that must be cast to
    /// Chat.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("C65DEE5C-9878-429E-82E6-8DD4781CF8A4")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IChatCollection : IEnumerable
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Add([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Chat pItem);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Remove([InAttribute()] int Index);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void RemoveAll();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cust" +
            "omMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    [ComImportAttribute()]
    [GuidAttribute("C65DEE5C-9878-429E-82E6-8DD4781CF8A4")]
    [CoClassAttribute(typeof(ChatCollectionClass))]
    public interface ChatCollection : IChatCollection
    {
    }

    /// <summary>
    /// Empty like ICallChannelMessage, so a message is an opaque reference in this library.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("8435E19C-A91E-4DE7-9997-607BDE68D88D")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IChatMessage
    {
    }

    /// <summary>
    /// No CoClass: ChatMessage objects come only from IChat.SendMessage, the MessageStatus event or
    /// enumerating a ChatMessageCollection.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("8435E19C-A91E-4DE7-9997-607BDE68D88D")]
    public interface ChatMessage : IChatMessage
    {
    }

    /// <summary>
    /// The collection itself can be created with new ChatMessageCollection() through its CoClass,
    /// though its items cannot.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("50D17E3E-840C-4195-B6E7-62A64AAEE8A4")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IChatMessageCollection : IEnumerable
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Add([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] ChatMessage pItem);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Remove([InAttribute()] int Index);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void RemoveAll();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cust" +
            "omMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    [ComImportAttribute()]
    [GuidAttribute("50D17E3E-840C-4195-B6E7-62A64AAEE8A4")]
    [CoClassAttribute(typeof(ChatMessageCollectionClass))]
    public interface ChatMessageCollection : IChatMessageCollection
    {
    }

    /// <summary>
    /// No members are declared, so an SmsChunk can only be held or passed on.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("DCCDA95F-D83E-44FC-9A14-935D35E9FD42")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ISmsChunk
    {
    }

    [ComImportAttribute()]
    [GuidAttribute("DCCDA95F-D83E-44FC-9A14-935D35E9FD42")]
    public interface SmsChunk : ISmsChunk
    {
    }

    /// <summary>
    /// The collection has a CoClass even though SmsChunk does not: callers can create the list, but
    /// each chunk placed in it must come from the server.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("20DE69E7-F70D-4A3C-A97A-80E764A64FD0")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ISmsChunkCollection : IEnumerable
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Add([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] SmsChunk pItem);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Remove([InAttribute()] int Index);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void RemoveAll();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cust" +
            "omMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    [ComImportAttribute()]
    [GuidAttribute("20DE69E7-F70D-4A3C-A97A-80E764A64FD0")]
    [CoClassAttribute(typeof(SmsChunkCollectionClass))]
    public interface SmsChunkCollection : ISmsChunkCollection
    {
    }

    /// <summary>
    /// Send and Delete are the only calls available on an SMS message, at DispIds 15 and 16.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("4E44482D-2C3B-4125-9077-D21FDB28BC7D")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ISmsMessage
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(15)]
        void Send();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(16)]
        void Delete();
    }

    /// <summary>
    /// Creatable with new SmsMessage(); the SmsMessageStatusChanged event also hands out SmsMessage
    /// objects.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("4E44482D-2C3B-4125-9077-D21FDB28BC7D")]
    [CoClassAttribute(typeof(SmsMessageClass))]
    public interface SmsMessage : ISmsMessage
    {
    }

    /// <summary>
    /// Holds SmsMessage items, with the usual Add, Remove, RemoveAll and NEWENUM layout.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("D42821AE-8C78-41FE-A345-373BA0ABD9EA")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ISmsMessageCollection : IEnumerable
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Add([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] SmsMessage pItem);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Remove([InAttribute()] int Index);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void RemoveAll();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cust" +
            "omMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    [ComImportAttribute()]
    [GuidAttribute("D42821AE-8C78-41FE-A345-373BA0ABD9EA")]
    [CoClassAttribute(typeof(SmsMessageCollectionClass))]
    public interface SmsMessageCollection : ISmsMessageCollection
    {
    }

    /// <summary>
    /// Memberless, so SmsTarget objects are opaque references, seen mainly as the
    /// SmsTargetStatusChanged event argument.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("58F8C1CB-63AE-40D2-9075-06EC2168EBBA")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ISmsTarget
    {
    }

    [ComImportAttribute()]
    [GuidAttribute("58F8C1CB-63AE-40D2-9075-06EC2168EBBA")]
    public interface SmsTarget : ISmsTarget
    {
    }

    /// <summary>
    /// The list can be created through SmsTargetCollectionClass, but its items come only from the
    /// server.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("D13FE93E-0B56-4D06-8B41-C1128CEE6AC4")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ISmsTargetCollection : IEnumerable
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Add([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] SmsTarget pItem);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Remove([InAttribute()] int Index);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void RemoveAll();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cust" +
            "omMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    [ComImportAttribute()]
    [GuidAttribute("D13FE93E-0B56-4D06-8B41-C1128CEE6AC4")]
    [CoClassAttribute(typeof(SmsTargetCollectionClass))]
    public interface SmsTargetCollection : ISmsTargetCollection
    {
    }

    /// <summary>
    /// Every IVoicemail member is a call with no arguments and no return value, at DispIds 10 to
    /// 19. Results are visible only through later VoicemailStatus events or through exceptions.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("1E4D16FC-C617-4C72-B0F1-10ADE09D001D")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IVoicemail
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(10)]
        void Open();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(11)]
        void StartPlayback();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(12)]
        void StopPlayback();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(13)]
        void Upload();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(14)]
        void Download();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(15)]
        void StartRecording();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(16)]
        void StopRecording();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(17)]
        void Delete();

        /// <summary>
        /// StartPlaybackInCall has its own DispId, 18, apart from StartPlayback at 11, so the two
        /// are separate server members.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(18)]
        void StartPlaybackInCall();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(19)]
        void SetUnplayed();
    }

    /// <summary>
    /// Creatable with new Voicemail(); the VoicemailStatus event also delivers Voicemail objects as
    /// pMail.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("1E4D16FC-C617-4C72-B0F1-10ADE09D001D")]
    [CoClassAttribute(typeof(VoicemailClass))]
    public interface Voicemail : IVoicemail
    {
    }

    /// <summary>
    /// Holds Voicemail items at the usual four DispIds.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("575C639E-58A1-4F66-BB8B-06A830929EB4")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IVoicemailCollection : IEnumerable
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Add([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Voicemail pItem);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Remove([InAttribute()] int Index);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void RemoveAll();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cust" +
            "omMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    [ComImportAttribute()]
    [GuidAttribute("575C639E-58A1-4F66-BB8B-06A830929EB4")]
    [CoClassAttribute(typeof(VoicemailCollectionClass))]
    public interface VoicemailCollection : IVoicemailCollection
    {
    }

    /// <summary>
    /// Memberless. Command objects appear only as arguments of the Command, Reply and Error events.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("ACC46D2E-D5B6-418E-AEDC-7A869C95C909")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ICommand
    {
    }

    [ComImportAttribute()]
    [GuidAttribute("ACC46D2E-D5B6-418E-AEDC-7A869C95C909")]
    public interface Command : ICommand
    {
    }

    /// <summary>
    /// Memberless. Group objects appear only in the GroupVisible, GroupExpanded and GroupUsers
    /// events.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("897BD200-A21A-4FBE-ADE0-C72546DE1DD6")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IGroup
    {
    }

    [ComImportAttribute()]
    [GuidAttribute("897BD200-A21A-4FBE-ADE0-C72546DE1DD6")]
    public interface Group : IGroup
    {
    }

    /// <summary>
    /// The source interface: the server calls these methods on a client sink, choosing each one by
    /// its DispId 1 to 30. Unlike the interfaces above it is flagged only FNonExtensible, not dual.
    /// Changing a DispId here makes that event arrive at a different method, or at none.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("F4F90CDD-C620-4118-945E-CAA1BBEBA435")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FNonExtensible)]
    public interface _ISkypeEvents
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Command([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Command pCommand);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Reply([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Command pCommand);

        /// <summary>
        /// Error carries the Command that failed, a numeric code and a text description, all handed
        /// on unchanged to m_ErrorDelegate.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Error([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Command pCommand, [InAttribute()] int Number, [InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Description);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void AttachmentStatus([InAttribute()] TAttachmentStatus Status);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void ConnectionStatus([InAttribute()] TConnectionStatus Status);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void UserStatus([InAttribute()] TUserStatus Status);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(7)]
        void OnlineStatus([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] User pUser, [InAttribute()] TOnlineStatus Status);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(8)]
        void CallStatus([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Call pCall, [InAttribute()] TCallStatus Status);

        /// <summary>
        /// CallHistory carries no arguments, so a handler learns only that the event occurred and
        /// must ask the server itself for anything more.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(9)]
        void CallHistory();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(10)]
        void Mute([InAttribute()] bool Mute);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(11)]
        void MessageStatus([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] ChatMessage pMessage, [InAttribute()] TChatMessageStatus Status);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(12)]
        void MessageHistory([InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Username);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(13)]
        void AutoAway([InAttribute()] bool Automatic);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(14)]
        void CallDtmfReceived([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Call pCall, [InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string code);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(15)]
        void VoicemailStatus([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Voicemail pMail, [InAttribute()] TVoicemailStatus Status);

        /// <summary>
        /// pUsers is a UserCollection; a handler enumerates it with foreach and casts each item to
        /// User.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(16)]
        void ApplicationConnecting([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Application pApp, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] UserCollection pUsers);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(17)]
        void ApplicationStreams([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Application pApp, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] ApplicationStreamCollection pStreams);

        /// <summary>
        /// Carries the application, the stream the text came on, and the text itself as a BSTR
        /// converted to string.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(18)]
        void ApplicationDatagram([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Application pApp, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] ApplicationStream pStream, [InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Text);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(19)]
        void ApplicationSending([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Application pApp, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] ApplicationStreamCollection pStreams);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(20)]
        void ApplicationReceiving([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Application pApp, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] ApplicationStreamCollection pStreams);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(21)]
        void ContactsFocused([InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Username);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(22)]
        void GroupVisible([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Group pGroup, [InAttribute()] bool Visible);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(23)]
        void GroupExpanded([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Group pGroup, [InAttribute()] bool Expanded);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(24)]
        void GroupUsers([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Group pGroup, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] UserCollection pUsers);

        /// <summary>
        /// GroupDeleted passes only the integer GroupId, not a Group reference.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(25)]
        void GroupDeleted([InAttribute()] int GroupId);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(26)]
        void UserMood([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] User pUser, [InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string MoodText);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(27)]
        void SmsMessageStatusChanged([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] SmsMessage pMessage, [InAttribute()] TSmsMessageStatus Status);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(28)]
        void SmsTargetStatusChanged([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] SmsTarget pTarget, [InAttribute()] TSmsTargetStatus Status);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(29)]
        void CallInputStatusChanged([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Call pCall, [InAttribute()] bool Status);

        /// <summary>
        /// Cookie arrives as a plain integer beside the found users. The handler has to match it
        /// against the value it got when it started the search to know which search finished.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(30)]
        void AsyncSearchUsersFinished([InAttribute()] int Cookie, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] UserCollection pUsers);
    }

    /// <summary>
    /// ComEventInterface pairs the source interface _ISkypeEvents with the type
    /// _ISkypeEvents_EventProvider, which the runtime uses for events declared on this interface.
    /// ComVisible(false) keeps the interface out of what COM sees, and FHidden marks it hidden in
    /// type-library terms.
    /// </summary>
    [ComEventInterface(typeof(_ISkypeEvents), typeof(_ISkypeEvents_EventProvider))]
    [ComVisible(false)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    public interface _ISkypeEvents_Event
    {
    }

    /// <summary>
    /// The same pairing for the CallChannelManager side, linking _ICallChannelManagerEvents with
    /// _ICallChannelManagerEvents_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(_ICallChannelManagerEvents), typeof(_ICallChannelManagerEvents_EventProvider))]
    [ComVisible(false)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    public interface _ICallChannelManagerEvents_Event
    {
    }

    /// <summary>
    /// Each delegate matches one _ISkypeEvents method parameter for parameter, so the sink can pass
    /// arguments on unchanged. ComVisible(false) keeps the delegates out of the COM view.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ISkypeEvents_CommandEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Command pCommand);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_ReplyEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Command pCommand);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_ErrorEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Command pCommand, [InAttribute()] int Number, [InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Description);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_AttachmentStatusEventHandler([InAttribute()] TAttachmentStatus Status);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_ConnectionStatusEventHandler([InAttribute()] TConnectionStatus Status);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_UserStatusEventHandler([InAttribute()] TUserStatus Status);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_OnlineStatusEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] User pUser, [InAttribute()] TOnlineStatus Status);

    /// <summary>
    /// pCall is a Call interface reference and Status a TCallStatus, in the same order the server
    /// sends them to the sink.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ISkypeEvents_CallStatusEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Call pCall, [InAttribute()] TCallStatus Status);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_CallHistoryEventHandler();

    [ComVisible(false)]
    public delegate void _ISkypeEvents_MuteEventHandler([InAttribute()] bool Mute);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_MessageStatusEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] ChatMessage pMessage, [InAttribute()] TChatMessageStatus Status);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_MessageHistoryEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Username);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_AutoAwayEventHandler([InAttribute()] bool Automatic);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_CallDtmfReceivedEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Call pCall, [InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string code);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_VoicemailStatusEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Voicemail pMail, [InAttribute()] TVoicemailStatus Status);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_ApplicationConnectingEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Application pApp, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] UserCollection pUsers);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_ApplicationStreamsEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Application pApp, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] ApplicationStreamCollection pStreams);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_ApplicationDatagramEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Application pApp, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] ApplicationStream pStream, [InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Text);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_ApplicationSendingEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Application pApp, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] ApplicationStreamCollection pStreams);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_ApplicationReceivingEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Application pApp, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] ApplicationStreamCollection pStreams);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_ContactsFocusedEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Username);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_GroupVisibleEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Group pGroup, [InAttribute()] bool Visible);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_GroupExpandedEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Group pGroup, [InAttribute()] bool Expanded);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_GroupUsersEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Group pGroup, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] UserCollection pUsers);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_GroupDeletedEventHandler([InAttribute()] int GroupId);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_UserMoodEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] User pUser, [InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string MoodText);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_SmsMessageStatusChangedEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] SmsMessage pMessage, [InAttribute()] TSmsMessageStatus Status);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_SmsTargetStatusChangedEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] SmsTarget pTarget, [InAttribute()] TSmsTargetStatus Status);

    [ComVisible(false)]
    public delegate void _ISkypeEvents_CallInputStatusChangedEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Call pCall, [InAttribute()] bool Status);

    /// <summary>
    /// Mirrors AsyncSearchUsersFinished: the int cookie comes first, then the UserCollection of
    /// results.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ISkypeEvents_AsyncSearchUsersFinishedEventHandler([InAttribute()] int Cookie, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] UserCollection pUsers);

    /// <summary>
    /// ClassInterfaceType.None gives the sink no generated class interface, so COM sees only
    /// _ISkypeEvents on it. Sealed with an internal constructor, it can be created only inside this
    /// assembly.
    /// </summary>
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public sealed class _ISkypeEvents_SinkHelper : object, _ISkypeEvents
    {
        /// <summary>
        /// The delegate fields are public so that code outside the sink can store handlers in them.
        /// A null field means nobody listens, and the matching event is dropped.
        /// </summary>
        public _ISkypeEvents_CommandEventHandler m_CommandDelegate;

        public _ISkypeEvents_ReplyEventHandler m_ReplyDelegate;

        public _ISkypeEvents_ErrorEventHandler m_ErrorDelegate;

        public _ISkypeEvents_AttachmentStatusEventHandler m_AttachmentStatusDelegate;

        public _ISkypeEvents_ConnectionStatusEventHandler m_ConnectionStatusDelegate;

        public _ISkypeEvents_UserStatusEventHandler m_UserStatusDelegate;

        public _ISkypeEvents_OnlineStatusEventHandler m_OnlineStatusDelegate;

        public _ISkypeEvents_CallStatusEventHandler m_CallStatusDelegate;

        public _ISkypeEvents_CallHistoryEventHandler m_CallHistoryDelegate;

        public _ISkypeEvents_MuteEventHandler m_MuteDelegate;

        public _ISkypeEvents_MessageStatusEventHandler m_MessageStatusDelegate;

        public _ISkypeEvents_MessageHistoryEventHandler m_MessageHistoryDelegate;

        public _ISkypeEvents_AutoAwayEventHandler m_AutoAwayDelegate;

        public _ISkypeEvents_CallDtmfReceivedEventHandler m_CallDtmfReceivedDelegate;

        public _ISkypeEvents_VoicemailStatusEventHandler m_VoicemailStatusDelegate;

        public _ISkypeEvents_ApplicationConnectingEventHandler m_ApplicationConnectingDelegate;

        public _ISkypeEvents_ApplicationStreamsEventHandler m_ApplicationStreamsDelegate;

        public _ISkypeEvents_ApplicationDatagramEventHandler m_ApplicationDatagramDelegate;

        public _ISkypeEvents_ApplicationSendingEventHandler m_ApplicationSendingDelegate;

        public _ISkypeEvents_ApplicationReceivingEventHandler m_ApplicationReceivingDelegate;

        public _ISkypeEvents_ContactsFocusedEventHandler m_ContactsFocusedDelegate;

        public _ISkypeEvents_GroupVisibleEventHandler m_GroupVisibleDelegate;

        public _ISkypeEvents_GroupExpandedEventHandler m_GroupExpandedDelegate;

        public _ISkypeEvents_GroupUsersEventHandler m_GroupUsersDelegate;

        public _ISkypeEvents_GroupDeletedEventHandler m_GroupDeletedDelegate;

        public _ISkypeEvents_UserMoodEventHandler m_UserMoodDelegate;

        public _ISkypeEvents_SmsMessageStatusChangedEventHandler m_SmsMessageStatusChangedDelegate;

        public _ISkypeEvents_SmsTargetStatusChangedEventHandler m_SmsTargetStatusChangedDelegate;

        public _ISkypeEvents_CallInputStatusChangedEventHandler m_CallInputStatusChangedDelegate;

        public _ISkypeEvents_AsyncSearchUsersFinishedEventHandler m_AsyncSearchUsersFinishedDelegate;

        /// <summary>
        /// Holds the connection cookie, which is set by the code that connects this sink. It stays
        /// zero until then, which is what the constructor assigns.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Forwards the Command event when a handler is stored. If the handler throws, the
        /// exception leaves this method and COM turns it into a failure HRESULT returned to the
        /// server.
        /// </summary>
        public void Command(Command pCommand)
        {
            if ((this.m_CommandDelegate != null))
            {
                this.m_CommandDelegate(pCommand);
            }
        }

        public void Reply(Command pCommand)
        {
            if ((this.m_ReplyDelegate != null))
            {
                this.m_ReplyDelegate(pCommand);
            }
        }

        /// <summary>
        /// All three arguments pass through unchanged. With no handler the error report is
        /// discarded without any trace.
        /// </summary>
        public void Error(Command pCommand, int Number, string Description)
        {
            if ((this.m_ErrorDelegate != null))
            {
                this.m_ErrorDelegate(pCommand, Number, Description);
            }
        }

        /// <summary>
        /// Status reaches the handler as the enum value the server sent, including values with no
        /// named member.
        /// </summary>
        public void AttachmentStatus(TAttachmentStatus Status)
        {
            if ((this.m_AttachmentStatusDelegate != null))
            {
                this.m_AttachmentStatusDelegate(Status);
            }
        }

        public void ConnectionStatus(TConnectionStatus Status)
        {
            if ((this.m_ConnectionStatusDelegate != null))
            {
                this.m_ConnectionStatusDelegate(Status);
            }
        }

        public void UserStatus(TUserStatus Status)
        {
            if ((this.m_UserStatusDelegate != null))
            {
                this.m_UserStatusDelegate(Status);
            }
        }

        /// <summary>
        /// The User reference handed to the delegate is the same object the server passed in. The
        /// handler can read its IUser members during or after the call.
        /// </summary>
        public void OnlineStatus(User pUser, TOnlineStatus Status)
        {
            if ((this.m_OnlineStatusDelegate != null))
            {
                this.m_OnlineStatusDelegate(pUser, Status);
            }
        }

        public void CallStatus(Call pCall, TCallStatus Status)
        {
            if ((this.m_CallStatusDelegate != null))
            {
                this.m_CallStatusDelegate(pCall, Status);
            }
        }

        /// <summary>
        /// The only forwarder with no arguments: it just signals the handler when one is stored.
        /// </summary>
        public void CallHistory()
        {
            if ((this.m_CallHistoryDelegate != null))
            {
                this.m_CallHistoryDelegate();
            }
        }

        /// <summary>
        /// The parameter Mute has the same name as the method; inside the body the name refers to
        /// the bool parameter.
        /// </summary>
        public void Mute(bool Mute)
        {
            if ((this.m_MuteDelegate != null))
            {
                this.m_MuteDelegate(Mute);
            }
        }

        public void MessageStatus(ChatMessage pMessage, TChatMessageStatus Status)
        {
            if ((this.m_MessageStatusDelegate != null))
            {
                this.m_MessageStatusDelegate(pMessage, Status);
            }
        }

        public void MessageHistory(string Username)
        {
            if ((this.m_MessageHistoryDelegate != null))
            {
                this.m_MessageHistoryDelegate(Username);
            }
        }

        public void AutoAway(bool Automatic)
        {
            if ((this.m_AutoAwayDelegate != null))
            {
                this.m_AutoAwayDelegate(Automatic);
            }
        }

        /// <summary>
        /// code is the managed string made from the BSTR the server sent; it goes to the handler
        /// untouched.
        /// </summary>
        public void CallDtmfReceived(Call pCall, string code)
        {
            if ((this.m_CallDtmfReceivedDelegate != null))
            {
                this.m_CallDtmfReceivedDelegate(pCall, code);
            }
        }

        public void VoicemailStatus(Voicemail pMail, TVoicemailStatus Status)
        {
            if ((this.m_VoicemailStatusDelegate != null))
            {
                this.m_VoicemailStatusDelegate(pMail, Status);
            }
        }

        /// <summary>
        /// Passes pApp and pUsers straight through. Any enumeration of pUsers happens in the
        /// handler, not here.
        /// </summary>
        public void ApplicationConnecting(Application pApp, UserCollection pUsers)
        {
            if ((this.m_ApplicationConnectingDelegate != null))
            {
                this.m_ApplicationConnectingDelegate(pApp, pUsers);
            }
        }

        public void ApplicationStreams(Application pApp, ApplicationStreamCollection pStreams)
        {
            if ((this.m_ApplicationStreamsDelegate != null))
            {
                this.m_ApplicationStreamsDelegate(pApp, pStreams);
            }
        }

        /// <summary>
        /// Three arguments forwarded in order: application, stream, then text.
        /// </summary>
        public void ApplicationDatagram(Application pApp, ApplicationStream pStream, string Text)
        {
            if ((this.m_ApplicationDatagramDelegate != null))
            {
                this.m_ApplicationDatagramDelegate(pApp, pStream, Text);
            }
        }

        public void ApplicationSending(Application pApp, ApplicationStreamCollection pStreams)
        {
            if ((this.m_ApplicationSendingDelegate != null))
            {
                this.m_ApplicationSendingDelegate(pApp, pStreams);
            }
        }

        public void ApplicationReceiving(Application pApp, ApplicationStreamCollection pStreams)
        {
            if ((this.m_ApplicationReceivingDelegate != null))
            {
                this.m_ApplicationReceivingDelegate(pApp, pStreams);
            }
        }

        public void ContactsFocused(string Username)
        {
            if ((this.m_ContactsFocusedDelegate != null))
            {
                this.m_ContactsFocusedDelegate(Username);
            }
        }

        /// <summary>
        /// The Visible flag is forwarded beside the Group, with no check on either argument.
        /// </summary>
        public void GroupVisible(Group pGroup, bool Visible)
        {
            if ((this.m_GroupVisibleDelegate != null))
            {
                this.m_GroupVisibleDelegate(pGroup, Visible);
            }
        }

        public void GroupExpanded(Group pGroup, bool Expanded)
        {
            if ((this.m_GroupExpandedDelegate != null))
            {
                this.m_GroupExpandedDelegate(pGroup, Expanded);
            }
        }

        public void GroupUsers(Group pGroup, UserCollection pUsers)
        {
            if ((this.m_GroupUsersDelegate != null))
            {
                this.m_GroupUsersDelegate(pGroup, pUsers);
            }
        }

        /// <summary>
        /// Forwards only the integer GroupId, matching the event signature.
        /// </summary>
        public void GroupDeleted(int GroupId)
        {
            if ((this.m_GroupDeletedDelegate != null))
            {
                this.m_GroupDeletedDelegate(GroupId);
            }
        }

        public void UserMood(User pUser, string MoodText)
        {
            if ((this.m_UserMoodDelegate != null))
            {
                this.m_UserMoodDelegate(pUser, MoodText);
            }
        }

        public void SmsMessageStatusChanged(SmsMessage pMessage, TSmsMessageStatus Status)
        {
            if ((this.m_SmsMessageStatusChangedDelegate != null))
            {
                this.m_SmsMessageStatusChangedDelegate(pMessage, Status);
            }
        }

        public void SmsTargetStatusChanged(SmsTarget pTarget, TSmsTargetStatus Status)
        {
            if ((this.m_SmsTargetStatusChangedDelegate != null))
            {
                this.m_SmsTargetStatusChangedDelegate(pTarget, Status);
            }
        }

        public void CallInputStatusChanged(Call pCall, bool Status)
        {
            if ((this.m_CallInputStatusChangedDelegate != null))
            {
                this.m_CallInputStatusChangedDelegate(pCall, Status);
            }
        }

        /// <summary>
        /// The last of the thirty forwarders. Like the others, it checks its own field for null and
        /// invokes it with the same arguments.
        /// </summary>
        public void AsyncSearchUsersFinished(int Cookie, UserCollection pUsers)
        {
            if ((this.m_AsyncSearchUsersFinishedDelegate != null))
            {
                this.m_AsyncSearchUsersFinishedDelegate(Cookie, pUsers);
            }
        }

        /// <summary>
        /// The constructor is internal, so only code in this assembly creates sinks. Setting the
        /// cookie to zero matches its default value.
        /// </summary>
        internal _ISkypeEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    /// Proxy class for COM component 'Skype4COM.dll'
    [ComImportAttribute()]
    [GuidAttribute("02FFCB08-CEA4-4DBD-8FFF-297C83B12E5B")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(_ISkypeEvents))]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    public class SkypeClass : ISkype, Skype, _ISkypeEvents_Event
    {
        
        /// <summary>
        /// extern members with InternalCall have no managed body; the runtime sends each call to
        /// the underlying COM object. Client is read through the server on every access.
        /// </summary>
        public virtual extern Client Client { [MethodImplAttribute(MethodImplOptions.InternalCall)] get; }
        
        /// <summary>
        /// Returns a User wrapper; each IUser member read on it is one more call to the server.
        /// </summary>
        public virtual extern User CurrentUser { [MethodImplAttribute(MethodImplOptions.InternalCall)] get; }
        
        /// <summary>
        /// The server's integer comes back as TUserStatus, in the same way as
        /// ISkype.CurrentUserStatus.
        /// </summary>
        public virtual extern TUserStatus CurrentUserStatus { [MethodImplAttribute(MethodImplOptions.InternalCall)] get; }
        
        /// <summary>
        /// Same parameterized-property getter as ISkype.get_User, exposed here on the concrete
        /// class that new Skype() produces.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [SpecialName()]
        public virtual extern User get_User([InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Username);
        
        /// <summary>
        /// Gives a Chat for the given name. Callers holding SkypeClass or the Skype interface reach
        /// the same member.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern Chat CreateChatWith([InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Username);
        
        /// <summary>
        /// Four positional BSTR targets, all required, as in ISkype.PlaceCall. The result is a Call
        /// the caller can Hold, Resume, Finish or Join.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern Call PlaceCall([InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Target, [InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Target2, [InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Target3, [InAttribute()][MarshalAsAttribute(UnmanagedType.BStr)] string Target4);
    }
}
