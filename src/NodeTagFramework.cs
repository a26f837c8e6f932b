using System;
using System.Linq;
using MdrdioMRAPLibrary.MRAP;

namespace NodeTagFrameworkLibrary
{
	public class NodeTagFramework
	{
		#region Data Frame Definitions

		// Node Tag payload size in bytes after base64 decoding
		public static int NODE_TAG_BASE64_LEN = 52;

		public class MrapUidFrame
		{
			public const int GUID_LEN = 8;
			public const int MAC_ADDR_LEN = 6;
			public const int TAG_DATA_LEN = 4;

			public MrapUidFrame()
			{
				GUID = new byte[GUID_LEN];
				MacAddr = new byte[MAC_ADDR_LEN];
				TagType = new TagType();
				TagData = new byte[TAG_DATA_LEN];
			}

			public byte[] GUID { get; set; }

			public byte[] MacAddr { get; set; }

			public TagType TagType { get; set; }

			public byte[] TagData { get; set; }
		}

		public class MrapTlmFrame
		{
			public MrapTlmFrame()
			{
				Version = 0;
				BatteryVoltage = 0;
				Temperature = 0;
				Ticks = 0;
				Latitude = 0f;
				Longitude = 0f;
			}

			public byte Version { get; set; }

			public UInt16 BatteryVoltage { get; set; }

			public byte Temperature { get; set; }

			public UInt32 Ticks { get; set; }

			public float Latitude { get; set; }

			public float Longitude { get; set; }
		}

		public class MrapDatFrame
		{
			public const int DATAFIELD_LEN = 17;

			public MrapDatFrame()
			{
				Datafield = new byte[DATAFIELD_LEN];
			}

			public byte[] Datafield { get; set; }
		}

		public class DeviceRecord
		{
			public const int DEVICE_ADDR_LEN = 6;
			public const int TAG_DATA_LEN = 4;

			public DeviceRecord()
			{
				DeviceAddr = new byte[DEVICE_ADDR_LEN];
				RSSI = 0;
				TagType = new TagType();
				TagData = new byte[TAG_DATA_LEN];
				Telemetry = new MrapTlmFrame();
				DeviceData = new MrapDatFrame();
			}

			public byte[] DeviceAddr { get; set; }

			public sbyte RSSI { get; set; }

			public TagType TagType { get; set; }

			public byte[] TagData { get; set; }

			public MrapTlmFrame Telemetry { get; set; }

			public MrapDatFrame DeviceData { get; set; }
		}

		public class NodeTag
		{
			public const int NODE_ADDR_LEN = 6;

			public NodeTag()
			{
				NodeAddr = new byte[NODE_ADDR_LEN];
				DeviceRecord = new DeviceRecord();
			}

			public byte[] NodeAddr { get; set; }

			public DeviceRecord DeviceRecord { get; set; }
		}

		#endregion

		/// <summary>
		/// Destructures a Node Tag from its base-64 encoded payload, as if assembled in a Node Tag Data message.
		/// </summary>
		/// <param name="base64EncodedData">The serialized and base-64 encoded data</param>
		/// <param name="nodeTag">Out, The destructured Node Tag object</param>
		public static bool Base64ToNodeTag(string base64EncodedData, out NodeTag nodeTag)
		{
			bool valid = false;
			// nodeTag is always set to this object, even when the length check fails, so callers
			// must check the return value before using its fields.
			NodeTag newNodeTag = new NodeTag();

			try
			{
				//Convert base-64 string to byte buffer
				byte[] binaryData = Convert.FromBase64String(base64EncodedData);
				//ensure binary data has the correct length, see header NODE_TAG_BASE64_LEN
				if (binaryData.Length == NODE_TAG_BASE64_LEN)
				{
					int bufOffset = 0;
					// serialized payload with network-byte-order data
					// six binary bytes
					Array.Copy(binaryData, bufOffset, newNodeTag.NodeAddr, 0, NodeTag.NODE_ADDR_LEN);
					// flip to little-endian
					newNodeTag.NodeAddr = newNodeTag.NodeAddr.Reverse().ToArray();
					// next record
					bufOffset += NodeTag.NODE_ADDR_LEN;

					DeviceRecord currentDeviceRecord = newNodeTag.DeviceRecord;
					// deserialize device record
					// six binary bytes
					Array.Copy(binaryData, bufOffset, currentDeviceRecord.DeviceAddr, 0, DeviceRecord.DEVICE_ADDR_LEN);
					// flip to little-endian
					currentDeviceRecord.DeviceAddr = currentDeviceRecord.DeviceAddr.Reverse().ToArray();
					bufOffset += DeviceRecord.DEVICE_ADDR_LEN;
					// one signed byte
					currentDeviceRecord.RSSI = (sbyte)binaryData[bufOffset++];
					// one byte
					currentDeviceRecord.TagType = (TagType)binaryData[bufOffset++];
					// four bytes
					Array.Copy(binaryData, bufOffset, currentDeviceRecord.TagData, 0, DeviceRecord.TAG_DATA_LEN);
					bufOffset += DeviceRecord.TAG_DATA_LEN;

					MrapTlmFrame tlmFrame = currentDeviceRecord.Telemetry;
					// deserialize Telemetry record
					// one byte
					tlmFrame.Version = binaryData[bufOffset++];
					// two bytes
					tlmFrame.BatteryVoltage = BitConverter.ToUInt16(binaryData, bufOffset);
					bufOffset += 2;
					// one byte
					tlmFrame.Temperature = binaryData[bufOffset++];
					// four bytes
					tlmFrame.Ticks = BitConverter.ToUInt32(binaryData, bufOffset);
					bufOffset += 4;
					// four bytes
					tlmFrame.Latitude = BitConverter.ToSingle(binaryData, bufOffset);
					bufOffset += 4;
					// four bytes
					tlmFrame.Longitude = BitConverter.ToSingle(binaryData, bufOffset);
					bufOffset += 4;
					// padding (i.e., one byte)
					bufOffset++;

					MrapDatFrame dataFrame = currentDeviceRecord.DeviceData;
					// deserialize Data record
					// 17 bytes
					Array.Copy(binaryData, bufOffset, dataFrame.Datafield, 0, MrapDatFrame.DATAFIELD_LEN);
					bufOffset += MrapDatFrame.DATAFIELD_LEN;

					// Reached only after the whole buffer has been read with the expected length.
					valid = true;
				}
			}
			catch (Exception e)
			{
				throw e;
			}

			nodeTag = newNodeTag;

			return valid;
		}
	}
}
