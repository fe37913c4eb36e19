/*
 * Checks that every generated message class in the Client2server namespace writes and reads itself
 * back byte for byte. Reflection finds each class with a public static Serialize(Stream, T). Fill
 * builds an instance with a distinct value in each property, and Write gives its bytes. Those
 * bytes are the reference that SerializeToBytes, Deserialize followed by Write, and two
 * length-delimited reads must each reproduce. A check whose method a class lacks is skipped, not
 * failed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Client2server;
using Xunit;

namespace Game.Tests.Protocol
{
    public class MessageRoundTripTests
    {
        /// <summary>
        /// Collected once for the class; Serializer returns null for a type without the exact
        /// Serialize(Stream, itself) overload, which leaves that type out.
        /// </summary>
        static readonly Type[] Messages = typeof(NewShowNearMap).Assembly.GetTypes()
            .Where(t => t.Namespace == "Client2server" && t.IsClass && Serializer(t) != null)
            .ToArray();

        static MethodInfo Serializer(Type t) => t.GetMethod("Serialize", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(Stream), t }, null);

        static byte[] Write(object message)
        {
            var stream = new MemoryStream();
            Serializer(message.GetType()).Invoke(null, new[] { stream, message });
            return stream.ToArray();
        }

        // Fills every settable property with a value that depends on its position, nested
        // messages and lists included, so that a field written or read under the wrong key shows.
        static object Fill(Type t, int seed, int depth)
        {
            if (t == typeof(string)) return "s" + seed;
            if (t == typeof(bool)) return true;
            if (t == typeof(byte[])) return new byte[] { 1, (byte)seed, 3 };
            if (t.IsEnum) return Enum.GetValues(t).GetValue(Enum.GetValues(t).Length - 1);
            if (t == typeof(uint) || t == typeof(ulong)) return Convert.ChangeType(seed, t);
            // Signs alternate with seed parity, so neighbouring fields differ in more than size:
            // seed 2 gives 2, seed 3 gives -3.
            if (t.IsPrimitive) return Convert.ChangeType(seed % 2 == 0 ? seed : -seed, t);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                // Two items near the top and one deeper keep nested lists from multiplying at
                // every level; an item Fill returns null for is not added.
                for (int i = 0; i < (depth < 2 ? 2 : 1); i++)
                    if (Fill(t.GetGenericArguments()[0], seed + i + 1, depth + 1) is { } item)
                        list.Add(item);
                return list;
            }
            // Depth 12 bounds the recursion through nested message types; past it, or without a
            // parameterless constructor, the value is left null.
            if (depth >= 12 || t.GetConstructor(Type.EmptyTypes) == null) return null;
            var message = Activator.CreateInstance(t);
            // n is bumped before each property, so with seed 1 the properties get 2, 3, 4 in
            // reflection order.
            int n = seed;
            foreach (var property in t.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite && p.GetIndexParameters().Length == 0))
                property.SetValue(message, Fill(property.PropertyType, ++n, depth + 1));
            return message;
        }

        [Fact]
        public void EveryMessageWritesAndReadsItselfBack()
        {
            // Without this, a filter that matched no classes would let the loop pass with nothing
            // checked.
            Assert.True(Messages.Length > 60);
            foreach (var type in Messages)
            {
                var message = Fill(type, 1, 0);
                byte[] bytes = Write(message);
                var toBytes = type.GetMethod("SerializeToBytes", new[] { type });
                if (toBytes != null)
                    Assert.Equal(bytes, (byte[])toBytes.Invoke(null, new[] { message }));

                // Comparing re-written bytes rather than objects shows any field lost or misread
                // on the way back, with no equality needed on the message classes.
                var fromBytes = type.GetMethod("Deserialize", new[] { typeof(byte[]) });
                if (fromBytes != null)
                    Assert.True(bytes.SequenceEqual(Write(fromBytes.Invoke(null, new object[] { bytes }))), type.Name);

                // Two length-delimited copies back to back: each read stops at its own end.
                var writeDelimited = type.GetMethod("SerializeLengthDelimited", new[] { typeof(Stream), type });
                var readDelimited = type.GetMethod("DeserializeLengthDelimited", new[] { typeof(Stream) });
                if (writeDelimited != null && readDelimited != null)
                {
                    var stream = new MemoryStream();
                    writeDelimited.Invoke(null, new[] { stream, message });
                    writeDelimited.Invoke(null, new[] { stream, message });
                    stream.Position = 0;
                    for (int i = 0; i < 2; i++)
                        Assert.True(bytes.SequenceEqual(Write(readDelimited.Invoke(null, new object[] { stream }))), type.Name);
                    // The stream ending exactly where the reads stopped shows that the two reads
                    // took only their own bytes.
                    Assert.Equal(stream.Length, stream.Position);
                }
            }
        }
    }
}
