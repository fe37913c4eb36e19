// Stand-in for FairyGUI.Utils.ByteBuffer: reads big-endian numbers and strings (a ushort byte length, then UTF-8) from bytes.
using System.Text;

namespace FairyGUI.Utils
{
    public class ByteBuffer
    {
        readonly byte[] _data;

        int position;

        public ByteBuffer(byte[] data)
        {
            _data = data;
        }

        public ushort ReadUshort()
        {
            ushort v = (ushort)((_data[position] << 8) | _data[position + 1]);
            position += 2;
            return v;
        }

        public int ReadInt()
        {
            int v = (_data[position] << 24) | (_data[position + 1] << 16) | (_data[position + 2] << 8) | _data[position + 3];
            position += 4;
            return v;
        }

        public string ReadString()
        {
            int len = ReadUshort();
            string s = Encoding.UTF8.GetString(_data, position, len);
            position += len;
            return s;
        }
    }
}
