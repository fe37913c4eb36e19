/*
 * Checks wire-format rules of the generated readers and writers: unknown fields of each wire type
 * are skipped, unparsable input is refused, a null required message stops a write, and a
 * length-delimited read stops at its length.
 */
using System;
using System.IO;
using Client2server;
using SilentOrbit.ProtocolBuffers;
using Xunit;

namespace Game.Tests.Protocol
{
    public class WireRulesTests
    {
        [Fact]
        public void UnknownFieldsOfEveryWireTypeAreSkipped()
        {
            // X=3, then unknown fields: 5 varint, 6 fixed64, 7 length-delimited, 8 fixed32,
            // 20 varint (a two-byte key), then Y=4.
            var bytes = Convert.FromHexString("0803" + "289601" + "31" + "0102030405060708"
                + "3A03616263" + "4501020304" + "A00101" + "1004");
            var message = NewShowNearMap.Deserialize(bytes);
            Assert.Equal((3, 4), (message.X, message.Y));

            // Input that cannot be parsed must throw ProtocolBufferException.
            Assert.Throws<ProtocolBufferException>(() => NewShowNearMap.Deserialize(Convert.FromHexString("0001")));
        }

        [Fact]
        public void RequiredMessageLeftNullIsRefused()
        {
            var stream = new MemoryStream();
            Assert.Throws<ArgumentNullException>(() => ScoutPlayerInfo.Serialize(stream, new ScoutPlayerInfo()));
            // The stream stays empty, so the null is caught before any byte is written.
            Assert.Equal(0, stream.Length);
        }

        [Fact]
        public void LengthDelimitedReadsStopAtTheirLimit()
        {
            var stream = new MemoryStream();
            var inner = new NewShowNearMap { X = -1, Y = 300 };
            NewShowNearMap.SerializeLengthDelimited(stream, inner);
            stream.WriteByte(0x7F);
            stream.Position = 0;
            var back = NewShowNearMap.DeserializeLengthDelimited(stream);
            Assert.Equal((-1, 300), (back.X, back.Y));
            // The trailing byte must be the next one read, so the delimited read consumed only the
            // message's own length.
            Assert.Equal(0x7F, stream.ReadByte());

            // A length that ends inside a value is read past and refused.
            var cut = Convert.FromHexString("01" + "08AC02");
            Assert.Throws<ProtocolBufferException>(() => NewShowNearMap.DeserializeLengthDelimited(new MemoryStream(cut)));
        }
    }
}
