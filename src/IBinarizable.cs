/*
 * Declares a pair of methods for writing and reading an object's state in binary form.
 */
using System.IO;
using System.Runtime.CompilerServices;

public interface IBinarizable 
{ 
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
	void binary_write( BinaryWriter bw );
    
	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	void binary_read( BinaryReader br );
};
