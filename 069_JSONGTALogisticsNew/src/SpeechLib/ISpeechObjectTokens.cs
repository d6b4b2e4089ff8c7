    /*
     * Declares a COM-imported collection of speech object tokens that can be enumerated or read by
     * integer index through Item.
     */
    using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SpeechLib
{
	[ComImport]
	[DefaultMember("Item")]
	[Guid("9285B776-2E7B-4BC0-B53E-580EB6FA967F")]
	[TypeIdentifier]
	public interface ISpeechObjectTokens : IEnumerable
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		SpObjectToken Item([In] int Index);
	}
}
