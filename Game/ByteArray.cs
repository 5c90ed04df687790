/*
 * Collects written bytes in a memory stream and returns them all as one array, rewinding to the
 * start before reading.
 */
using System.IO;

class ByteArray
{
	MemoryStream stream;
	BinaryWriter writer;
	
	public ByteArray(){
		stream	= new MemoryStream();
		writer	= new BinaryWriter( stream );
	}

	public void writeByte(byte value){
		writer.Write( value );
	}
	
	public byte [] GetAllBytes(){
		byte [] dst 	= new byte[ stream.Length ];
		stream.Position = 0;
		stream.Read( dst, 0, dst.Length );
		return dst;
	}
}
