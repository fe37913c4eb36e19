/// <summary>
/// A protobuf-net TypeModel that writes and reads demo.People with hand-written field code instead
/// of reflection. The base class turns a type into a key through GetKeyImpl, which returns its
/// index in knownTypes (0 for People, -1 otherwise). Serialize and Deserialize switch on that key
/// and pass the object to Write or Read. Write emits name as field 1, id as field 2, email as field
/// 3, then any kept extension data. Read fills a given instance or creates one when the first field
/// or the end of input is reached.
/// </summary>
public sealed class PBMessageSerializer : ProtoBuf.Meta.TypeModel {
    private static void Write(demo.People value, ProtoBuf.ProtoWriter writer) {
        // The type must match exactly, so an instance of a subclass throws rather than being
        // written as a plain People.
        if (value.GetType() != typeof(demo.People)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(demo.People), value.GetType());
        }
        string name = value.name;
        // A null string is skipped, so that field is absent on the wire; id has no such check and
        // is written even when zero.
        if (name != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(name, writer);
        }
        int id = value.id;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32(id, writer);
        string email = value.email;
        if (email != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(email, writer);
        }
        // Unknown fields kept from an earlier Read are written back after the known ones.
        ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
    }
    private static demo.People Read(demo.People value, ProtoBuf.ProtoReader reader) {
        int fieldNumber;
        // ReadFieldHeader returns 0 at the end of the message, which ends the loop.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
            string text;
            if (fieldNumber == 1) {
                // The object is created only when a field arrives, and NoteObject registers it
                // with the reader before it is filled.
                if (value == null) {
                    demo.People person = new demo.People();
                    ProtoBuf.ProtoReader.NoteObject(person, reader);
                    value = person;
                }
                text = reader.ReadString();
                if (text != null) {
                    value.name = text;
                }
                continue;
            }
            if (fieldNumber == 2) {
                if (value == null) {
                    demo.People person = new demo.People();
                    ProtoBuf.ProtoReader.NoteObject(person, reader);
                    value = person;
                }
                int id = reader.ReadInt32();
                value.id = id;
                continue;
            }
            if (fieldNumber == 3) {
                if (value == null) {
                    demo.People person = new demo.People();
                    ProtoBuf.ProtoReader.NoteObject(person, reader);
                    value = person;
                }
                text = reader.ReadString();
                if (text != null) {
                    value.email = text;
                }
                continue;
            }
            // Any other field number is kept as extension data, so Write can reproduce it.
            if (value == null) {
                demo.People person = new demo.People();
                ProtoBuf.ProtoReader.NoteObject(person, reader);
                value = person;
            }
            reader.AppendExtensionData(value);
        }
        // An empty message still yields a new People, never null.
        if (value == null) {
            demo.People person = new demo.People();
            ProtoBuf.ProtoReader.NoteObject(person, reader);
            value = person;
        }
        return value;
    }
    protected override int GetKeyImpl(System.Type key) {
        // Any type other than demo.People gives -1, which the switches below treat as unknown.
        return System.Array.IndexOf(knownTypes, key);
    }
    protected override void Serialize(int key, object value, ProtoBuf.ProtoWriter dest) {
        switch (key) {
        // An unknown key writes nothing and raises no error.
        default:
            return;
        case 0:
            Write((demo.People)value, dest);
            return;
        }
    }
    protected override object Deserialize(int key, object value, ProtoBuf.ProtoReader source) {
        switch (key) {
        // An unknown key yields null rather than an exception.
        default:
            return null;
        case 0:
            return Read((demo.People)value, source);
        }
    }
    public PBMessageSerializer() {
    }
    private static readonly System.Type[] knownTypes = new System.Type[]{typeof(demo.People)};
}
