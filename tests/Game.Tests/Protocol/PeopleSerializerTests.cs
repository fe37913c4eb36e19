/*
 * Checks PBMessageSerializer against demo.People. A written People must match fixed bytes and read
 * back to the same values. Input carrying a field People does not declare must be kept, so that
 * writing gives the input again.
 */
using System;
using System.IO;
using Xunit;

namespace Game.Tests.Protocol
{
    public class PeopleSerializerTests
    {
        static byte[] Hex(string hex) => Convert.FromHexString(hex);

        [Fact]
        public void WritesAndReadsPeopleBack()
        {
            var model = new PBMessageSerializer();
            var stream = new MemoryStream();
            model.Serialize(stream, new demo.People { name = "Bob", id = 42, email = "b@x" });
            Assert.Equal("0A03426F62102A1A03624078", Convert.ToHexString(stream.ToArray()));

            stream.Position = 0;
            var back = (demo.People)model.Deserialize(stream, null, typeof(demo.People));
            Assert.Equal(("Bob", 42, "b@x"), (back.name, back.id, back.email));
        }

        [Fact]
        public void KeepsUnknownFieldsAndSkipsNullStrings()
        {
            var model = new PBMessageSerializer();
            // id 7 followed by an unknown field 4 (varint 5).
            var back = (demo.People)model.Deserialize(new MemoryStream(Hex("10072005")), null, typeof(demo.People));
            // A field absent from the input stays null, and writing it produces no bytes.
            Assert.Null(back.name);
            var stream = new MemoryStream();
            model.Serialize(stream, back);
            Assert.Equal("10072005", Convert.ToHexString(stream.ToArray()));
        }
    }
}
