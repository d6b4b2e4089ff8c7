    /*
     * Bit flags for ISpeechVoice.Speak; some values are aliases or masks, e.g. SVSFParseAutodetect
     * shares zero with SVSFDefault.
     */
    using System.Runtime.InteropServices;

namespace SpeechLib
{
	[TypeIdentifier("c866ca3a-32f7-11d2-9602-00c04f8ee628", "SpeechLib.SpeechVoiceSpeakFlags")]
	public enum SpeechVoiceSpeakFlags
	{
		SVSFDefault = 0,
		SVSFlagsAsync = 1,
		SVSFPurgeBeforeSpeak = 2,
		SVSFIsFilename = 4,
		SVSFIsXML = 8,
		SVSFIsNotXML = 0x10,
		SVSFPersistXML = 0x20,
		SVSFNLPSpeakPunc = 0x40,
		SVSFParseSapi = 0x80,
		SVSFParseSsml = 0x100,
		SVSFParseAutodetect = 0,
		SVSFNLPMask = 0x40,
		/// <summary>
		/// 0x180 is exactly SVSFParseSapi 0x80 plus SVSFParseSsml 0x100.
		/// </summary>
		SVSFParseMask = 0x180,
		SVSFVoiceMask = 0x1FF,
		/// <summary>
		/// -512 is the bitwise complement of SVSFVoiceMask 0x1FF.
		/// </summary>
		SVSFUnusedFlags = -512
	}
}
