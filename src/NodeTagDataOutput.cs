/*
 * Carries a UID string and a DAT string, set by the constructor and exposed read-only.
 */
namespace NodeTagFrameworkLibrary
{
	public class NodeTagDataOutput
	{
		public NodeTagDataOutput
		(
			string uidData,
			string datData
		)
		{
			UIDData = uidData;
			DATData = datData;
		}

		public string UIDData { get; private set; }

		public string DATData { get; private set; }
	}
}
