/*
 * Reads and writes this message by hand in protocol buffer wire form: field 1 is a varint count,
 * and field 2 repeats once per entry as a length-prefixed SoliderInfoForReport. Reading stops at
 * the end set by the leading length prefix and skips fields it does not match. Writing builds each
 * nested entry in a scratch stream from ProtocolParser.Stack, so its length can be written first.
 */
namespace Client2server
{
	using System.Collections.Generic;
	using SilentOrbit.ProtocolBuffers;

	/// <summary>
	/// The soldiers or traps seen by a scout, as ScoutHerosInfo holds the heroes: field 1 the count,
	/// field 2 one SoliderInfoForReport per unit type.
	/// </summary>
	[System.Serializable]
	public class ScoutSoliderInfo {
		public ScoutSoliderInfo ()
		{
		}

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _SoliderNum = default(int);
		public int SoliderNum
		{
			get { return _SoliderNum; }
			set { _SoliderNum = value; }
		}

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<SoliderInfoForReport> _Soliders;
		public List<SoliderInfoForReport> Soliders
		{
			get { return _Soliders; }
			set { _Soliders = value; }
		}

		public static ScoutSoliderInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			var instance = new ScoutSoliderInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ScoutSoliderInfo DeserializeLengthDelimited(global::System.IO.Stream stream, ScoutSoliderInfo instance)
		{
			// Each field-2 entry appends to this list, so a reused instance keeps its old entries
			// and the new ones are added after them.
			if(instance.Soliders == null)
				instance.Soliders = new List<SoliderInfoForReport>();
			// The prefix counts the bytes after it, so the end is prefix plus position: a prefix
			// of 5 read up to position 10 ends at 15.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while(true)
			{
				if(stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
				{
					// 8 is field 1 with varint wire type (1<<3|0); 18 is field 2, length-delimited
					// (2<<3|2).
					case 8:
						instance.SoliderNum = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance.Soliders.Add(SoliderInfoForReport.DeserializeLengthDelimited(stream));
						continue;
					default:
						// Other keys are decoded in full and their values skipped, so unknown
						// fields are dropped.
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			return instance;
		}

		public static void Serialize(global::System.IO.Stream stream, ScoutSoliderInfo instance)
		{
			var msField = ProtocolParser.Stack.Pop();
			// The count is written even when zero; a negative count widens to a ten-byte varint.
			stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.SoliderNum);
			if(instance.Soliders != null)
			{
				foreach(var solider in instance.Soliders)
				{
					stream.WriteByte(18);
					msField.SetLength(0);
					SoliderInfoForReport.Serialize(msField, solider);
					uint msFieldLength = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, msFieldLength);
					stream.Write(msField.GetBuffer(), 0, (int)msFieldLength);
				}
			}
			ProtocolParser.Stack.Push(msField);
		}
	}
}
