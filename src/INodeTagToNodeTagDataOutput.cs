namespace NodeTagFrameworkLibrary
{
	/// <summary>
	/// Deriving from this interface allows a NodeTagDataOutput GetNodeTagDataOutput() conversion function
	/// in classes. This allows you to get Node Tag Data Output option for your classes.
	/// </summary>
	public interface INodeTagToNodeTagDataOutput
	{
		/// <summary>
		/// Implementers turn a decoded NodeTag into text for its UID and DAT parts.
		/// </summary>
		NodeTagDataOutput GetNodeTagDataOutput(NodeTagFramework.NodeTag nodeTag);
	}
}
