// Stand-in for the maker's MRAP library, which cannot be had: it holds only what this project uses.
namespace MdrdioMRAPLibrary.MRAP
{
	/// <summary>
	/// The one-byte tag type of a device record.
	/// </summary>
	public enum TagType : byte
	{
	}
}
