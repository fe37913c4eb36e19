namespace demo {
    // The message that PBMessageSerializer writes and reads: fields 1 name, 2 id, 3 email. Fields
    // it does not know are kept as extension data.
    public class People : ProtoBuf.IExtensible {
        public string name;
        public int id;
        public string email;
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
