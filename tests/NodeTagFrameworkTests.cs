/*
 * Tests NodeTagFramework.Base64ToNodeTag three ways: a 52-byte payload built field by field must
 * decode to every expected value, payloads of 51 or 53 bytes must give false with zero-filled
 * fields, and text that is not base-64 must throw FormatException out of the call.
 */
using System;
using MdrdioMRAPLibrary.MRAP;
using Xunit;

namespace NodeTagFrameworkLibrary.Tests
{
	public class NodeTagFrameworkTests
	{
		[Fact]
		public void Base64ToNodeTag_DecodesEveryFieldOfA52BytePayload()
		{
			byte[] payload = new byte[52];
			byte[] nodeAddr = { 1, 2, 3, 4, 5, 6 };
			byte[] deviceAddr = { 11, 12, 13, 14, 15, 16 };
			byte[] tagData = { 21, 22, 23, 24 };
			byte[] datafield = new byte[17];
			for (int i = 0; i < datafield.Length; i++)
			{
				datafield[i] = (byte)(100 + i);
			}
			nodeAddr.CopyTo(payload, 0);
			deviceAddr.CopyTo(payload, 6);
			// RSSI is one signed byte, so -70 is stored as 0xBA and must decode back to -70.
			payload[12] = unchecked((byte)(sbyte)-70);
			payload[13] = 7;
			tagData.CopyTo(payload, 14);
			payload[18] = 2;
			// BitConverter writes in the machine's byte order, so these multi-byte fields expect
			// the decoder to read them in that same order.
			BitConverter.GetBytes((UInt16)3300).CopyTo(payload, 19);
			payload[21] = 25;
			BitConverter.GetBytes((UInt32)123456789).CopyTo(payload, 22);
			BitConverter.GetBytes(51.5f).CopyTo(payload, 26);
			BitConverter.GetBytes(-0.25f).CopyTo(payload, 30);
			payload[34] = 0xEE;
			// The datafield fills bytes 35 to 51, the last 17 of the 52.
			datafield.CopyTo(payload, 35);

			bool valid = NodeTagFramework.Base64ToNodeTag(Convert.ToBase64String(payload), out NodeTagFramework.NodeTag nodeTag);

			Assert.True(valid);
			// Both six-byte addresses come out in the reverse of their payload order.
			Assert.Equal(new byte[] { 6, 5, 4, 3, 2, 1 }, nodeTag.NodeAddr);
			NodeTagFramework.DeviceRecord record = nodeTag.DeviceRecord;
			Assert.Equal(new byte[] { 16, 15, 14, 13, 12, 11 }, record.DeviceAddr);
			Assert.Equal(-70, record.RSSI);
			Assert.Equal((TagType)7, record.TagType);
			Assert.Equal(tagData, record.TagData);
			Assert.Equal(2, record.Telemetry.Version);
			Assert.Equal(3300, record.Telemetry.BatteryVoltage);
			Assert.Equal(25, record.Telemetry.Temperature);
			Assert.Equal(123456789u, record.Telemetry.Ticks);
			Assert.Equal(51.5f, record.Telemetry.Latitude);
			Assert.Equal(-0.25f, record.Telemetry.Longitude);
			Assert.Equal(datafield, record.DeviceData.Datafield);
		}

		[Theory]
		[InlineData(51)]
		[InlineData(53)]
		public void Base64ToNodeTag_AnswersFalseForAPayloadOfTheWrongLength(int length)
		{
			byte[] payload = new byte[length];
			for (int i = 0; i < length; i++)
			{
				payload[i] = 0xAB;
			}

			bool valid = NodeTagFramework.Base64ToNodeTag(Convert.ToBase64String(payload), out NodeTagFramework.NodeTag nodeTag);

			Assert.False(valid);
			// On false, the out value still holds zero-filled arrays of full size rather than
			// nulls.
			Assert.Equal(new byte[6], nodeTag.NodeAddr);
			Assert.Equal(new byte[6], nodeTag.DeviceRecord.DeviceAddr);
			Assert.Equal(new byte[17], nodeTag.DeviceRecord.DeviceData.Datafield);
		}

		[Fact]
		public void Base64ToNodeTag_LetsAFormatExceptionReachTheCaller()
		{
			Assert.Throws<FormatException>(() => NodeTagFramework.Base64ToNodeTag("not base-64!", out NodeTagFramework.NodeTag nodeTag));
		}
	}
}
