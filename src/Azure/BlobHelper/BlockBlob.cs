/*
 * Holds one shared constant, the ".zip" extension string, under BlockBlob.
 */
namespace Azure.BlobHelper
{
	public static class BlockBlob
	{
		public const string ZIP_EXTENSION = ".zip";
	}
}
