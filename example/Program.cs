using System;
using NodeTagFrameworkLibrary;

namespace NodeTagExample
{
	/// <summary>
	/// Turns a decoded Node Tag into hex text: UID as device address, tag type and tag data, DAT as the data field.
	/// </summary>
	public class HexNodeTagDataOutput : INodeTagToNodeTagDataOutput
	{
		public NodeTagDataOutput GetNodeTagDataOutput(NodeTagFramework.NodeTag nodeTag)
		{
			NodeTagFramework.DeviceRecord record = nodeTag.DeviceRecord;
			string uidData = Convert.ToHexString(record.DeviceAddr) + ((byte)record.TagType).ToString("X2") + Convert.ToHexString(record.TagData);
			string datData = Convert.ToHexString(record.DeviceData.Datafield);
			return new NodeTagDataOutput(uidData, datData);
		}
	}

	public class Program
	{
		/// <summary>
		/// Decodes each argument as a base-64 Node Tag payload and prints what it holds.
		/// </summary>
		public static void Main(string[] args)
		{
			INodeTagToNodeTagDataOutput converter = new HexNodeTagDataOutput();
			foreach (string arg in args)
			{
				NodeTagFramework.NodeTag nodeTag;
				try
				{
					if (!NodeTagFramework.Base64ToNodeTag(arg, out nodeTag))
					{
						Console.WriteLine($"{arg}: not a {NodeTagFramework.NODE_TAG_BASE64_LEN}-byte Node Tag payload");
						continue;
					}
				}
				catch (FormatException)
				{
					Console.WriteLine($"{arg}: not base-64");
					continue;
				}

				NodeTagFramework.DeviceRecord record = nodeTag.DeviceRecord;
				NodeTagFramework.MrapTlmFrame telemetry = record.Telemetry;
				NodeTagDataOutput output = converter.GetNodeTagDataOutput(nodeTag);
				Console.WriteLine($"{arg}:");
				Console.WriteLine($"  node address:   {Convert.ToHexString(nodeTag.NodeAddr)}");
				Console.WriteLine($"  device address: {Convert.ToHexString(record.DeviceAddr)}");
				Console.WriteLine($"  RSSI: {record.RSSI}, tag type: {record.TagType}");
				Console.WriteLine($"  telemetry: version {telemetry.Version}, battery {telemetry.BatteryVoltage}, temperature {telemetry.Temperature}, ticks {telemetry.Ticks}, latitude {telemetry.Latitude}, longitude {telemetry.Longitude}");
				Console.WriteLine($"  UID: {output.UIDData}");
				Console.WriteLine($"  DAT: {output.DATData}");
			}
		}
	}
}
