    /*
     * Declares a COM speech voice interface with the current voice token and speaking rate as
     * properties, a method to speak text with flags, and a voice lookup that returns an
     * ISpeechObjectTokens collection.
     */
    using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SpeechLib
{
	[ComImport]
	[Guid("269316D8-57BD-11D2-9EEE-00C04F797396")]
	[TypeIdentifier]
	public interface ISpeechVoice
	{
		/// <summary>
		/// Each DispId binds the member to its dispatch identifier on the COM side.
		/// </summary>
		[DispId(2)]
		SpObjectToken Voice
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(2)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(2)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(5)]
		int Rate
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(5)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(5)]
			[param: In]
			set;
		}

		/// <summary>
		/// Text is marshalled as a BSTR; leaving Flags out passes SVSFDefault, which is zero.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(12)]
		int Speak([In] [MarshalAs(UnmanagedType.BStr)] string Text, [In] SpeechVoiceSpeakFlags Flags = SpeechVoiceSpeakFlags.SVSFDefault);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(17)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ISpeechObjectTokens GetVoices([In] [MarshalAs(UnmanagedType.BStr)] string RequiredAttributes = "", [In] [MarshalAs(UnmanagedType.BStr)] string OptionalAttributes = "");
	}
}
