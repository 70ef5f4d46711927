/*
 * Declares managed proxies for a COM component's SMS, user and voicemail objects, an IDispatch
 * event interface for a call channel manager with matching delegates, and integer-coded enums for
 * statuses, types and failure reasons. No method here has a managed body: each extern InternalCall
 * member is forwarded by the runtime to the underlying COM object, and a failing HRESULT comes
 * back as a managed exception. Every collection class uses the same dispatch IDs, 2 to 4 for Add,
 * Remove and RemoveAll and -4 for enumeration, so they can be treated alike. Enum members carry
 * the integer codes that cross the COM boundary, so renumbering one changes its meaning.
 */
namespace SKYPE4COMLib
{
    using System;
    using System.Collections;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// Proxy class for COM component 'Skype4COM.dll'
    [ComImportAttribute()]
    [GuidAttribute("CC461FC3-C9BE-41FB-8E47-E0115CBC01CC")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    public class SmsChunkCollectionClass : ISmsChunkCollection, SmsChunkCollection, System.Collections.IEnumerable
    {
        
        /// <summary>
        /// The item is passed in as a COM interface pointer and stored by the COM object; the
        /// managed proxy keeps no list of its own, so the collection's contents live entirely on
        /// the COM side.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Add([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] SmsChunk pItem);
        
        /// <summary>
        /// Index is passed by value as a 32-bit int; whether it counts from zero or one, and what
        /// happens when it is out of range, is decided by the component, and a rejected index comes
        /// back as an exception.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Remove([InAttribute()] int Index);
        
        /// <summary>
        /// Clears the COM-side collection in one call instead of repeated Remove calls, which would
        /// shift indexes after each removal.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void RemoveAll();
        
        /// <summary>
        /// DispId -4 is the standard DISPID_NEWENUM; the component hands back an IEnumVARIANT, and
        /// the custom marshaler named by its assembly-qualified string wraps it as an IEnumerator.
        /// Together with the class implementing IEnumerable, this is what lets foreach walk the
        /// collection. The marshaler is looked up by that string at run time, so the string has to
        /// resolve.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cust" +
            "omMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }
    
    /// Proxy class for COM component 'Skype4COM.dll'
    [ComImportAttribute()]
    [GuidAttribute("F278D870-7AF7-4957-96EE-E6AC72D0B109")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    public class SmsMessageClass : ISmsMessage, SmsMessage
    {
        
        /// <summary>
        /// Takes no arguments and returns nothing, so an immediate problem only shows up as an
        /// exception raised from a failing HRESULT.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void Send();
        
        /// <summary>
        /// Shares its dispatch ID pattern with Send: IDs 15 and 16 must match the component's
        /// dispatch table, because late-bound callers select the method by ID, not by name.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern void Delete();
    }
    
    /// Proxy class for COM component 'Skype4COM.dll'
    [ComImportAttribute()]
    [GuidAttribute("1BCA4635-F1FC-44C8-B829-48229AEB32E3")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    public class SmsMessageCollectionClass : ISmsMessageCollection, SmsMessageCollection, System.Collections.IEnumerable
    {
        
        /// <summary>
        /// Same contract as the chunk collection's Add: the message is passed as an interface
        /// pointer and held by the COM object.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Add([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] SmsMessage pItem);
        
        /// <summary>
        /// Index semantics and range checks belong to the component; a bad index surfaces as an
        /// exception.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Remove([InAttribute()] int Index);
        
        /// <summary>
        /// Empties the COM-side message collection in a single call.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void RemoveAll();
        
        /// <summary>
        /// Enumeration again goes through DISPID_NEWENUM and the IEnumVARIANT-to-IEnumerator
        /// marshaler, so foreach works on this class.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cust" +
            "omMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }
    
    /// Proxy class for COM component 'Skype4COM.dll'
    [ComImportAttribute()]
    [GuidAttribute("6AC51E9C-7947-4B46-A978-0AD601C4EFC9")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    public class SmsTargetCollectionClass : ISmsTargetCollection, SmsTargetCollection, System.Collections.IEnumerable
    {
        
        /// <summary>
        /// Adds a target to the COM-side collection; the same DispId 2 is used by every collection
        /// class in this namespace.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Add([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] SmsTarget pItem);
        
        /// <summary>
        /// The int index is interpreted by the component, not checked here.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Remove([InAttribute()] int Index);
        
        /// <summary>
        /// Removes every target in one call.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void RemoveAll();
        
        /// <summary>
        /// Converted by the same custom marshaler as the other collections, so enumeration behaves
        /// identically across them.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cust" +
            "omMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }
    
    /// Proxy class for COM component 'Skype4COM.dll'
    [ComImportAttribute()]
    [GuidAttribute("7B030003-037D-490D-9169-A4F391B3D831")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    public class UserCollectionClass : IUserCollection, UserCollection, System.Collections.IEnumerable
    {
        
        /// <summary>
        /// pUser travels as an interface pointer marked In, meaning the component receives it but
        /// gives nothing back through this parameter.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Add([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] User pUser);
        
        /// <summary>
        /// Index bounds and base are enforced by the component.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Remove([InAttribute()] int Index);
        
        /// <summary>
        /// Clears the user collection on the COM side.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void RemoveAll();
        
        /// <summary>
        /// Makes the user collection usable with foreach through the IEnumVARIANT wrapper.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cust" +
            "omMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }
    
    /// Proxy class for COM component 'Skype4COM.dll'
    [ComImportAttribute()]
    [GuidAttribute("DD0E8ED5-1494-4B87-A35C-39F6ED4B1153")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    public class VoicemailClass : IVoicemail, Voicemail
    {
        
        /// <summary>
        /// The voicemail methods use consecutive dispatch IDs 10 to 19; each takes no arguments and
        /// returns nothing, so results have to be observed on the object afterwards.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void Open();
        
        /// <summary>
        /// Paired with StopPlayback below under DispId 12.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern void StartPlayback();
        
        /// <summary>
        /// Ends playback started by StartPlayback or StartPlaybackInCall.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(12)]
        public virtual extern void StopPlayback();
        
        /// <summary>
        /// Upload and Download, IDs 13 and 14, move the voicemail between this side and the server
        /// side as the component defines; neither reports progress through its return value.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(13)]
        public virtual extern void Upload();
        
        /// <summary>
        /// Any download failure returns as an exception from the HRESULT rather than a status
        /// result.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern void Download();
        
        /// <summary>
        /// Paired with StopRecording under DispId 16.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void StartRecording();
        
        /// <summary>
        /// Ends a recording begun by StartRecording.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern void StopRecording();
        
        /// <summary>
        /// Removes the voicemail through the component; the managed proxy object itself stays
        /// reachable until it is collected.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(17)]
        public virtual extern void Delete();
        
        /// <summary>
        /// Playback variant with its own dispatch ID 18, separate from StartPlayback's 11.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(18)]
        public virtual extern void StartPlaybackInCall();
        
        /// <summary>
        /// Last voicemail method, DispId 19; its IDs must stay unique within this class.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(19)]
        public virtual extern void SetUnplayed();
    }
    
    /// Proxy class for COM component 'Skype4COM.dll'
    [ComImportAttribute()]
    [GuidAttribute("A7DF2611-D752-4C9F-A90A-B56F18485EE9")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    public class VoicemailCollectionClass : IVoicemailCollection, VoicemailCollection, System.Collections.IEnumerable
    {
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Add([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] Voicemail pItem);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Remove([InAttribute()] int Index);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void RemoveAll();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cust" +
            "omMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }
    
    /// <summary>
    /// Event sink contract: the component raises these events through IDispatch::Invoke using
    /// dispatch IDs 1 to 3, so the IDs, not the method names or their order, decide which handler
    /// runs. FNonExtensible states that no members beyond these are added at run time.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("497ABB45-20AE-49D1-A39D-CBE84A31B20C")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FNonExtensible)]
    public interface _ICallChannelManagerEvents
    {
        /// <summary>
        /// Carries the manager together with its channel collection, so a handler can tell which
        /// manager raised the event when several are in use.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Channels([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] CallChannelManager pManager, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] CallChannelCollection pChannels);
        
        /// <summary>
        /// Delivers a message along with both the manager and the channel it arrived on, three
        /// interface pointers in all.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Message([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] CallChannelManager pManager, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] CallChannel pChannel, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] CallChannelMessage pMessage);
        
        /// <summary>
        /// Has no parameters, so a handler only learns that the event fired, not which manager
        /// raised it.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Created();
    }

    /// <summary>
    /// Mirrors the Channels event parameter for parameter, so a handler can be attached to that
    /// event; ComVisible(false) keeps the delegate out of what COM sees.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ICallChannelManagerEvents_ChannelsEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] CallChannelManager pManager, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] CallChannelCollection pChannels);
    
    /// <summary>
    /// Matches the three-argument Message event, with the same interface marshaling on each
    /// parameter.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ICallChannelManagerEvents_MessageEventHandler([InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] CallChannelManager pManager, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] CallChannel pChannel, [InAttribute()][MarshalAsAttribute(UnmanagedType.Interface)] CallChannelMessage pMessage);
    
    /// <summary>
    /// Parameterless, matching the Created event.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ICallChannelManagerEvents_CreatedEventHandler();

    /// <summary>
    /// Values run 0 to 5, with -1 set apart for unknown; a code outside the list still converts to
    /// the enum, and Enum.IsDefined returns false for it.
    /// </summary>
    [GuidAttribute("28B277BA-2D86-467D-BB47-A805A15585C1")]
    public enum TChatMessageType
    {
        
        /// <summary>
        /// -1 keeps unknown distinct from 0, which is a real message type.
        /// </summary>
        cmeUnknown = -1,
        
        cmeCreatedChatWith = 0,
        
        cmeSawMembers = 1,
        
        cmeAddedMembers = 2,
        
        cmeSetTopic = 3,
        
        cmeSaid = 4,
        
        cmeLeft = 5,
    }
    
    [GuidAttribute("6CF9ED72-45D0-479E-936A-EB34B748661E")]
    public enum TChatMessageStatus
    {
        
        /// <summary>
        /// Status codes 0 to 3 follow the order sending, sent, received, read.
        /// </summary>
        cmsUnknown = -1,
        
        cmsSending = 0,
        
        cmsSent = 1,
        
        cmsReceived = 2,
        
        cmsRead = 3,
    }
    
    [GuidAttribute("FCDEF5B9-BAE9-4213-815F-0F68C7A8F03E")]
    public enum TChatLeaveReason
    {
        
        /// <summary>
        /// Reasons 0 to 5 each name a specific cause; -1 covers anything unrecognised.
        /// </summary>
        leaUnknown = -1,
        
        leaUserNotFound = 0,
        
        leaUserIncapable = 1,
        
        leaAdderNotFriend = 2,
        
        leaAddedNotAuthorized = 3,
        
        leaAddDeclined = 4,
        
        leaUnsubscribe = 5,
    }
    
    [GuidAttribute("8B0D63F5-57EC-4305-8F0D-517B6E85BAD2")]
    public enum TCallIoDeviceType
    {
        
        /// <summary>
        /// Device type codes 0 to 2, with -1 for unknown.
        /// </summary>
        callIoDeviceTypeUnknown = -1,
        
        callIoDeviceTypeSoundcard = 0,
        
        callIoDeviceTypePort = 1,
        
        callIoDeviceTypeFile = 2,
    }
    
    /// <summary>
    /// Has no unknown member, so default(TCallHistory) is 0, which is chsAllCalls.
    /// </summary>
    [GuidAttribute("AA127663-5272-473D-B14C-1A8BC3FB66C6")]
    public enum TCallHistory
    {
        
        chsAllCalls = 0,
        
        chsMissedCalls = 1,
        
        chsIncomingCalls = 2,
        
        chsOutgoingCalls = 3,
    }
    
    /// <summary>
    /// FHidden marks the enum as hidden in type browsers; the values are distinct bits.
    /// </summary>
    [GuidAttribute("775C273F-6B14-4AA5-B33C-83127F41BA2E")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    public enum TApiSecurityContext
    {
        
        /// <summary>
        /// 0 is both unknown and default(TApiSecurityContext). Because the other values are single
        /// bits, an OR such as apiContextVoice | apiContextContacts gives 1 | 8 = 9 and can be
        /// split back uniquely; with no Flags attribute, ToString on 9 prints "9".
        /// </summary>
        apiContextUnknown = 0,
        
        apiContextVoice = 1,
        
        apiContextMessaging = 2,
        
        apiContextAccount = 4,
        
        apiContextContacts = 8,
    }
    
    [GuidAttribute("46FF6EA6-E4B4-4E0A-B079-2E616F633396")]
    public enum TCallChannelType
    {
        
        /// <summary>
        /// Only two channel types, 0 and 1, besides unknown.
        /// </summary>
        cctUnknown = -1,
        
        cctDatagram = 0,
        
        cctReliable = 1,
    }
    
    [GuidAttribute("DCE03024-D231-45D4-AB69-D22C9E2954BA")]
    public enum TCallFailureReason
    {
        
        /// <summary>
        /// Unlike the voicemail reasons, 0 here is cfrMiscError, not a no-error value, so a
        /// default-initialised field reads as an error.
        /// </summary>
        cfrUnknown = -1,
        
        cfrMiscError = 0,
        
        cfrUserDoesNotExist = 1,
        
        cfrUserIsOffline = 2,
        
        cfrNoProxyFound = 3,
        
        cfrSessionTerminated = 4,
        
        cfrNoCommonCodec = 5,
        
        cfrSoundIOError = 6,
        
        cfrRemoteDeviceError = 7,
        
        cfrBlockedByRecipient = 8,
        
        cfrRecipientNotFriend = 9,
        
        cfrNotAuthorizedByRecipient = 10,
        
        cfrSoundRecordingError = 11,
    }
    
    /// <summary>
    /// 22 members running from -1 to 20; codes 14 to 20 belong to voicemail calls.
    /// </summary>
    [GuidAttribute("47E3ACA4-04BD-4A4B-AB17-7EBF9FD7F5DE")]
    public enum TCallStatus
    {
        
        clsUnknown = -1,
        
        clsUnplaced = 0,
        
        clsRouting = 1,
        
        clsEarlyMedia = 2,
        
        clsFailed = 3,
        
        clsRinging = 4,
        
        clsInProgress = 5,
        
        clsOnHold = 6,
        
        clsFinished = 7,
        
        clsMissed = 8,
        
        clsRefused = 9,
        
        clsBusy = 10,
        
        clsCancelled = 11,
        
        clsLocalHold = 12,
        
        clsRemoteHold = 13,
        
        /// <summary>
        /// Starts the voicemail sub-range, 14 to 20, that ends with clsVoicemailFailed.
        /// </summary>
        clsVoicemailBufferingGreeting = 14,
        
        clsVoicemailPlayingGreeting = 15,
        
        clsVoicemailRecording = 16,
        
        clsVoicemailUploading = 17,
        
        clsVoicemailSent = 18,
        
        clsVoicemailCancelled = 19,
        
        clsVoicemailFailed = 20,
    }
    
    [GuidAttribute("38667A7C-DF57-4C1D-AC65-F7FC87B0E000")]
    public enum TCallType
    {
        
        /// <summary>
        /// Incoming and outgoing kinds alternate: PSTN at 0 and 1, P2P at 2 and 3.
        /// </summary>
        cltUnknown = -1,
        
        cltIncomingPSTN = 0,
        
        cltOutgoingPSTN = 1,
        
        cltIncomingP2P = 2,
        
        cltOutgoingP2P = 3,
    }
    
    /// <summary>
    /// cvsBothEnabled is 3, which equals cvsSendEnabled | cvsReceiveEnabled (1 | 2) numerically,
    /// although the enum has no Flags attribute.
    /// </summary>
    [GuidAttribute("169E6E65-20F4-47AD-8329-02425CD53769")]
    public enum TCallVideoStatus
    {
        
        cvsUnknown = -1,
        
        cvsNone = 0,
        
        cvsSendEnabled = 1,
        
        cvsReceiveEnabled = 2,
        
        cvsBothEnabled = 3,
    }
    
    [GuidAttribute("944F55CF-F7AC-4955-8368-B89027EBC75C")]
    public enum TCallVideoSendStatus
    {
        
        /// <summary>
        /// Send-side video states 0 to 6, plus -1 for unknown.
        /// </summary>
        vssUnknown = -1,
        
        vssNotAvailable = 0,
        
        vssAvailable = 1,
        
        vssStarting = 2,
        
        vssRejected = 3,
        
        vssRunning = 4,
        
        vssStopping = 5,
        
        vssPaused = 6,
    }

    [GuidAttribute("4015AAE2-C9AD-40E6-A06C-A1609840CCDD")]
    public enum TGroupType
    {
        
        /// <summary>
        /// Fifteen members from -1 to 13; 0 is a custom group, and the other positive codes name
        /// built-in or shared groups.
        /// </summary>
        grpUnknown = -1,
        
        grpCustomGroup = 0,
        
        grpAllUsers = 1,
        
        grpAllFriends = 2,
        
        grpSkypeFriends = 3,
        
        grpSkypeOutFriends = 4,
        
        grpOnlineFriends = 5,
        
        grpPendingAuthorizationFriends = 6,
        
        grpRecentlyContactedUsers = 7,
        
        grpUsersWaitingMyAuthorization = 8,
        
        grpUsersAuthorizedByMe = 9,
        
        grpUsersBlockedByMe = 10,
        
        grpUngroupedFriends = 11,
        
        grpSharedGroup = 12,
        
        grpProposedSharedGroup = 13,
    }
    
    [GuidAttribute("93F10C8A-D3E5-4E62-9315-1A5D21C9DBC3")]
    public enum TOnlineStatus
    {
        
        /// <summary>
        /// Not interchangeable with TUserStatus: olsSkypeMe is 6 while cusSkypeMe is 7, and 5 means
        /// olsSkypeOut here but cusInvisible there, so casting one enum to the other silently
        /// changes meaning.
        /// </summary>
        olsUnknown = -1,
        
        olsOffline = 0,
        
        olsOnline = 1,
        
        olsAway = 2,
        
        olsNotAvailable = 3,
        
        olsDoNotDisturb = 4,
        
        olsSkypeOut = 5,
        
        olsSkypeMe = 6,
    }
    
    [GuidAttribute("F2E9781B-286D-42C7-8FA3-7DE5C52F286B")]
    public enum TUserSex
    {
        
        /// <summary>
        /// Only two defined sexes, 0 and 1, besides unknown.
        /// </summary>
        usexUnknown = -1,
        
        usexMale = 0,
        
        usexFemale = 1,
    }
    
    [GuidAttribute("69658FFD-F587-4946-A4EC-7C0709EA9F44")]
    public enum TConnectionStatus
    {
        
        /// <summary>
        /// Connection states 0 to 3, from offline through connecting and pausing to online.
        /// </summary>
        conUnknown = -1,
        
        conOffline = 0,
        
        conConnecting = 1,
        
        conPausing = 2,
        
        conOnline = 3,
    }
    
    [GuidAttribute("FBAB58DC-9C60-4EE6-9826-26EE2335DD0A")]
    public enum TUserStatus
    {
        
        /// <summary>
        /// Has cusInvisible and cusLoggedOut, which TOnlineStatus lacks, so the shared names sit at
        /// different numbers in the two enums.
        /// </summary>
        cusUnknown = -1,
        
        cusOffline = 0,
        
        cusOnline = 1,
        
        cusAway = 2,
        
        cusNotAvailable = 3,
        
        cusDoNotDisturb = 4,
        
        cusInvisible = 5,
        
        cusLoggedOut = 6,
        
        cusSkypeMe = 7,
    }
    
    [GuidAttribute("74A50AB8-1E6F-4246-8933-08E4FBBCF4E5")]
    public enum TAttachmentStatus
    {
        
        /// <summary>
        /// apiAttachSuccess is 0, so default(TAttachmentStatus) reads as success rather than
        /// unknown.
        /// </summary>
        apiAttachUnknown = -1,
        
        apiAttachSuccess = 0,
        
        apiAttachPendingAuthorization = 1,
        
        apiAttachRefused = 2,
        
        apiAttachNotAvailable = 3,
        
        apiAttachAvailable = 4,
    }
    
    [GuidAttribute("5E758C58-F940-476C-B737-8D823737FEBA")]
    public enum TBuddyStatus
    {
        
        /// <summary>
        /// Friendship states 0 to 3 in a fixed order, with -1 for unknown.
        /// </summary>
        budUnknown = -1,
        
        budNeverBeenFriend = 0,
        
        budDeletedFriend = 1,

        budPendingAuthorization = 2,

        budFriend = 3,
    }    

    [GuidAttribute("D90B58CC-53AA-4A8C-8774-4B48BF307D9B")]
    public enum TChatStatus
    {
        
        /// <summary>
        /// Shares the chs prefix with TCallHistory, but the two are unrelated types with different
        /// values.
        /// </summary>
        chsUnknown = -1,
        
        chsLegacyDialog = 0,
        
        chsDialog = 1,
        
        chsMultiNeedAccept = 2,
        
        chsMultiSubscribed = 3,
        
        chsUnsubscribed = 4,
    }
    
    [GuidAttribute("531F8BE0-6AB6-4521-A998-6C87BB9E5D5C")]
    public enum TSmsMessageStatus
    {
        
        /// <summary>
        /// Nine members; codes 0 and 1 are receive-side states, 2 to 7 are send-side ones.
        /// </summary>
        smsMessageStatusUnknown = -1,
        
        smsMessageStatusReceived = 0,
        
        smsMessageStatusRead = 1,
        
        smsMessageStatusComposing = 2,
        
        smsMessageStatusSendingToServer = 3,
        
        smsMessageStatusSentToServer = 4,
        
        smsMessageStatusDelivered = 5,
        
        smsMessageStatusSomeTargetsFailed = 6,
        
        smsMessageStatusFailed = 7,
    }
    
    [GuidAttribute("34F2A71C-D453-4199-AB29-5B6E17B3FB5E")]
    public enum TSmsTargetStatus
    {
        
        /// <summary>
        /// Target states 0 to 6, running from undefined through analysis and routing to delivery
        /// results.
        /// </summary>
        smsTargetStatusUnknown = -1,
        
        smsTargetStatusUndefined = 0,
        
        smsTargetStatusAnalyzing = 1,
        
        smsTargetStatusAcceptable = 2,
        
        smsTargetStatusNotRoutable = 3,
        
        smsTargetStatusDeliveryPending = 4,
        
        smsTargetStatusDeliverySuccessful = 5,
        
        smsTargetStatusDeliveryFailed = 6,
    }
    
    [GuidAttribute("48A2B076-BA6A-433B-8065-314987C89CC1")]
    public enum TSmsMessageType
    {
        
        /// <summary>
        /// Four message types plus unknown; CCRequest and CCSubmit are 2 and 3.
        /// </summary>
        smsMessageTypeUnknown = -1,
        
        smsMessageTypeIncoming = 0,
        
        smsMessageTypeOutgoing = 1,
        
        smsMessageTypeCCRequest = 2,
        
        smsMessageTypeCCSubmit = 3,
    }
    
    [GuidAttribute("FE7E480A-5B32-432E-9711-E8E9C10C6BF9")]
    public enum TSmsFailureReason
    {
        
        /// <summary>
        /// As with calls, 0 is a miscellaneous error rather than success.
        /// </summary>
        smsFailureReasonUnknown = -1,
        
        smsFailureReasonMiscError = 0,
        
        smsFailureReasonServerConnectFailed = 1,
        
        smsFailureReasonNoSmsCapability = 2,
        
        smsFailureReasonInsufficientFunds = 3,
        
        smsFailureReasonInvalidConfirmationCode = 4,
        
        smsFailureReasonUserBlocked = 5,
        
        smsFailureReasonIPBlocked = 6,
        
        smsFailureReasonNodeBlocked = 7,
    }
    
    [GuidAttribute("7771BE16-D5F0-4368-8A88-643B5B519A43")]
    public enum TVoicemailType
    {
        
        /// <summary>
        /// Voicemail kinds 0 to 3, with -1 for unknown.
        /// </summary>
        vmtUnknown = -1,
        
        vmtIncoming = 0,
        
        vmtDefaultGreeting = 1,
        
        vmtCustomGreeting = 2,
        
        vmtOutgoing = 3,
    }
    
    [GuidAttribute("F9810AFA-DBC3-4327-9876-E94A47E7CED5")]
    public enum TVoicemailStatus
    {
        
        /// <summary>
        /// Fourteen members from -1 to 12, including intermediate states such as downloading,
        /// buffering and uploading.
        /// </summary>
        vmsUnknown = -1,
        
        vmsNotDownloaded = 0,
        
        vmsDownloading = 1,
        
        vmsUnplayed = 2,
        
        vmsBuffering = 3,
        
        vmsPlaying = 4,
        
        vmsPlayed = 5,
        
        vmsBlank = 6,
        
        vmsRecording = 7,
        
        vmsRecorded = 8,
        
        vmsUploading = 9,
        
        vmsUploaded = 10,
        
        vmsDeleting = 11,
        
        vmsFailed = 12,
    }
    
    [GuidAttribute("977E2F50-2361-4E81-B9F3-2303B8C8BB49")]
    public enum TVoicemailFailureReason
    {
        
        /// <summary>
        /// Here 0 is vmrNoError, so default(TVoicemailFailureReason) means no failure, unlike
        /// TCallFailureReason and TSmsFailureReason, where 0 is a miscellaneous error.
        /// </summary>
        vmrUnknown = -1,
        
        vmrNoError = 0,
        
        vmrMiscError = 1,
        
        vmrConnectError = 2,
        
        vmrNoPrivilege = 3,
        
        vmrNoVoicemail = 4,
        
        vmrFileReadError = 5,
        
        vmrFileWriteError = 6,
        
        vmrRecordingError = 7,
        
        vmrPlaybackError = 8,
    }
}
