/*
 * Declares embedded COM interop types for the SAPI automation voice. TypeIdentifier ties each type
 * to the real COM type by GUID or name. Callers use an SpVoice through ISpeechVoice to pick a
 * voice, set the rate and call Speak. GetVoices returns a token collection read through Item.
 */
namespace SpeechLib {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Collections;

    /// <summary>
    /// The flags are combined bitwise. SVSFParseAutodetect shares 0 with SVSFDefault. The masks are
    /// unions: 384 is 128|256, 511 covers every bit from 1 to 256, and -512 is every bit above
    /// those.
    /// </summary>
    [TypeIdentifier("c866ca3a-32f7-11d2-9602-00c04f8ee628", "SpeechLib.SpeechVoiceSpeakFlags")]
    public enum SpeechVoiceSpeakFlags {
        SVSFDefault = 0,
        SVSFlagsAsync = 1,
        SVSFPurgeBeforeSpeak = 2,
        SVSFIsFilename = 4,
        SVSFIsXML = 8,
        SVSFIsNotXML = 16,
        SVSFPersistXML = 32,
        SVSFNLPSpeakPunc = 64,
        SVSFParseSapi = 128,
        SVSFParseSsml = 256,
        SVSFParseAutodetect = 0,
        SVSFNLPMask = 64,
        SVSFParseMask = 384,
        SVSFVoiceMask = 511,
        SVSFUnusedFlags = -512
    }

    /// <summary>
    /// Dispatch IDs and marshalling attributes must match the COM type. Calls bind through the
    /// dual interface's vtable, so the _VtblGap members hold the slots of the members not declared,
    /// one slot each.
    /// </summary>
    [ComImport()]
    [TypeIdentifier()]
    [Guid("269316D8-57BD-11D2-9EEE-00C04F797396")]
    public interface ISpeechVoice  {
        
        void _VtblGap1_1();
        
        /// <summary>
        /// Marshalled as an interface pointer both ways; assigning a token taken from
        /// GetVoices().Item(i) switches the voice.
        /// </summary>
        [DispId(2)]
        SpObjectToken Voice {
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }
        
        void _VtblGap2_1();
        void _VtblGap3_1();
        void _VtblGap4_1();
        void _VtblGap5_1();
        
        [DispId(5)]
        int Rate {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(5)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(5)]
            [param: In]
            set;
        }
        
        void _VtblGap6_1();
        void _VtblGap7_1();
        void _VtblGap8_1();
        void _VtblGap9_1();
        void _VtblGap10_1();
        void _VtblGap11_1();
        void _VtblGap12_1();
        void _VtblGap13_1();
        void _VtblGap14_1();
        void _VtblGap15_1();
        void _VtblGap16_1();
        void _VtblGap17_1();
        
        /// <summary>
        /// Text goes over as a BSTR; Flags defaults to SVSFDefault and can be ORed with
        /// SVSFlagsAsync so the call returns before speech ends.
        /// </summary>
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Speak([In] [MarshalAs(UnmanagedType.BStr)] string Text, [In] SpeechVoiceSpeakFlags Flags = SpeechVoiceSpeakFlags.SVSFDefault);

        void _VtblGap18_1();
        void _VtblGap19_1();
        void _VtblGap20_1();
        void _VtblGap21_1();
        
        /// <summary>
        /// Both attribute filters are optional and marshalled as BSTRs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISpeechObjectTokens GetVoices([In] [MarshalAs(UnmanagedType.BStr)] string RequiredAttributes = "", [In] [MarshalAs(UnmanagedType.BStr)] string OptionalAttributes = "");
    }

    /// <summary>
    /// Item is the default member, so index access resolves to it; the one gap before it keeps Item
    /// in its vtable slot.
    /// </summary>
    [ComImport()]
    [Guid("9285B776-2E7B-4BC0-B53E-580EB6FA967F")]
    [DefaultMember("Item")]
    [TypeIdentifier()]
    public interface ISpeechObjectTokens : IEnumerable {
        
        void _VtblGap1_1();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        SpObjectToken Item([In] int Index);
    }

    /// <summary>
    /// The SAPI voice object, its default interface ISpeechVoice; its token type is only passed on.
    /// </summary>
    [ComImport()]
    [TypeIdentifier()]
    [Guid("269316D8-57BD-11D2-9EEE-00C04F797396")]
    public interface SpVoice : ISpeechVoice {
    }

    /// <summary>
    /// An opaque token with no declared members, so one taken from Item or the Voice getter can
    /// only be passed on, for example to the Voice setter.
    /// </summary>
    [ComImport()]
    [TypeIdentifier()]
    [Guid("C74A3ADC-B727-4500-A84A-B526721C8B8C")]
    public interface SpObjectToken {
    }
}
