/*
 * Holds one battle report and converts it to and from the protocol buffers wire format through the
 * SilentOrbit ProtocolBuffers runtime. A report carries four integer header fields (type, time, X
 * and Y position), optional nested sub-reports for the different report kinds, and three repeated
 * lists. The Deserialize overloads all funnel into three readers that differ only in where reading
 * stops: at the end of the stream, at a varint length prefix read from the stream, or at a length
 * the caller supplies. Serialize writes fields in ascending field-number order. It buffers each
 * nested message in a pooled MemoryStream so that the message's length can be written before its
 * bytes. Output from SerializeLengthDelimited is the format DeserializeLengthDelimited reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;
namespace Client2server
{
	/// <summary>
	/// Serializable only marks the type for .NET runtime serialization, and the protobuf code below
	/// does not use it. Every property is a plain get/set over its backing field, so a caller can
	/// build a report by hand before calling Serialize, and the overloads that take an instance
	/// fill or merge into it.
	/// </summary>
	[global::System.Serializable]
	public class BattleReportInfo
	{
		/// <summary>
		/// Backing fields are hidden from the debugger so only the properties show. The int fields
		/// start at 0 and the reference fields at null, and a null sub-report means that kind is
		/// absent from the report.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable( global::System.Diagnostics.DebuggerBrowsableState.Never )]
		private int _ReportType;
		[global::System.Diagnostics.DebuggerBrowsable( global::System.Diagnostics.DebuggerBrowsableState.Never )]
		private int _FightTime;
		[global::System.Diagnostics.DebuggerBrowsable( global::System.Diagnostics.DebuggerBrowsableState.Never )]
		private int _FightAddressX;
		[global::System.Diagnostics.DebuggerBrowsable( global::System.Diagnostics.DebuggerBrowsableState.Never )]
		private int _FightAddressY;
		[global::System.Diagnostics.DebuggerBrowsable( global::System.Diagnostics.DebuggerBrowsableState.Never )]
		private PvpFightReport _PvpTroopsFightReport;
		[global::System.Diagnostics.DebuggerBrowsable( global::System.Diagnostics.DebuggerBrowsableState.Never )]
		private MassRuinsFightReport _MassRuinsFightReport;
		[global::System.Diagnostics.DebuggerBrowsable( global::System.Diagnostics.DebuggerBrowsableState.Never )]
		private HunterFightReport _HunterFightReport;
		/// <summary>
		/// The three list fields stay null on a new instance. Every Deserialize path creates them
		/// before reading, while Serialize treats a null list the same as an empty one and writes
		/// nothing for it.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable( global::System.Diagnostics.DebuggerBrowsableState.Never )]
		private List<TransportReport> _TransportReport;
		[global::System.Diagnostics.DebuggerBrowsable( global::System.Diagnostics.DebuggerBrowsableState.Never )]
		private List<CollectReport> _CollectReport;
		[global::System.Diagnostics.DebuggerBrowsable( global::System.Diagnostics.DebuggerBrowsableState.Never )]
		private ScoutReport _ScoutReport;
		[global::System.Diagnostics.DebuggerBrowsable( global::System.Diagnostics.DebuggerBrowsableState.Never )]
		private List<BeScoutReport> _BeScoutReport;
		/// <summary>
		/// The same HunterFightReport type backs three properties, which are told apart only by
		/// field number on the wire (11, 17 and 18), so swapping the numbers would silently misfile
		/// reports.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable( global::System.Diagnostics.DebuggerBrowsableState.Never )]
		private HunterFightReport _AllianceHunterFightReport;
		[global::System.Diagnostics.DebuggerBrowsable( global::System.Diagnostics.DebuggerBrowsableState.Never )]
		private HunterFightReport _WorldHunterFightReport;
		[global::System.Diagnostics.DebuggerBrowsable( global::System.Diagnostics.DebuggerBrowsableState.Never )]
		private HunterCallInfo _HunterCallInfo;
		[global::System.Diagnostics.DebuggerBrowsable( global::System.Diagnostics.DebuggerBrowsableState.Never )]
		private JjcFightReport _JjcFightReport;
		[global::System.Diagnostics.DebuggerBrowsable( global::System.Diagnostics.DebuggerBrowsableState.Never )]
		private StationDefReport _StationDefReport;

		/// <summary>
		/// The constructor assigns nothing, so the lists stay null until a Deserialize overload or
		/// the caller sets them.
		/// </summary>
		public BattleReportInfo() {}

		//战报类型
		public int ReportType
		{
			get { return _ReportType; }
			set { _ReportType = value; }
		}
		//战斗时间
		public int FightTime
		{
			get { return _FightTime; }
			set { _FightTime = value; }
		}
		//战斗所在位置
		public int FightAddressX
		{
			// The position is split into two int properties, each carried as its own varint field
			// (5 for X, 6 for Y).
			get { return _FightAddressX; }
			set { _FightAddressX = value; }
		}
		public int FightAddressY
		{
			get { return _FightAddressY; }
			set { _FightAddressY = value; }
		}
		//部队战报
		public PvpFightReport PvpTroopsFightReport
		{
			get { return _PvpTroopsFightReport; }
			set { _PvpTroopsFightReport = value; }
		}
		//遗部战报
		public MassRuinsFightReport MassRuinsFightReport
		{
			get { return _MassRuinsFightReport; }
			set { _MassRuinsFightReport = value; }
		}
		//捕猎被攻击战报
		public HunterFightReport HunterFightReport
		{
			get { return _HunterFightReport; }
			set { _HunterFightReport = value; }
		}
		//运输战报
		public List<TransportReport> TransportReport
		{
			get { return _TransportReport; }
			set { _TransportReport = value; }
		}
		//采集战报
		public List<CollectReport> CollectReport
		{
			get { return _CollectReport; }
			set { _CollectReport = value; }
		}
		//侦查战报
		public ScoutReport ScoutReport
		{
			get { return _ScoutReport; }
			set { _ScoutReport = value; }
		}
		//被侦察战报
		public List<BeScoutReport> BeScoutReport
		{
			get { return _BeScoutReport; }
			set { _BeScoutReport = value; }
		}
		//捕猎活动战报
		public HunterFightReport AllianceHunterFightReport
		{
			get { return _AllianceHunterFightReport; }
			set { _AllianceHunterFightReport = value; }
		}
		//世界捕猎战报
		public HunterFightReport WorldHunterFightReport
		{
			get { return _WorldHunterFightReport; }
			set { _WorldHunterFightReport = value; }
		}
		//HunterCallInfo
		public HunterCallInfo HunterCallInfo
		{
			get { return _HunterCallInfo; }
			set { _HunterCallInfo = value; }
		}
		//JjcFightReport
		public JjcFightReport JjcFightReport
		{
			get { return _JjcFightReport; }
			set { _JjcFightReport = value; }
		}
		//StationDefReport
		public StationDefReport StationDefReport
		{
			get { return _StationDefReport; }
			set { _StationDefReport = value; }
		}

       /// <summary>
       /// Reads until the stream ends, so the stream must hold exactly one BattleReportInfo with
       /// nothing after it.
       /// </summary>
       public static BattleReportInfo Deserialize(Stream stream)
       {
            var instance = new BattleReportInfo();
            Deserialize(stream, instance );
            return instance ;
       }
    
       /// <summary>
       /// Expects a varint byte count before the message and stops there, which lets several
       /// reports sit back to back in one stream.
       /// </summary>
       public static BattleReportInfo DeserializeLengthDelimited(Stream stream)
       {
			var instance = new BattleReportInfo();
			DeserializeLengthDelimited(stream, instance );
			return instance ;
       }
       
       /// <summary>
       /// For callers who already know the message size; no prefix is read from the stream.
       /// </summary>
       public static BattleReportInfo DeserializeLength(Stream stream, int length)
       {
			var instance = new BattleReportInfo();
			DeserializeLength(stream, length, instance );
			return instance ;
       }

       /// <summary>
       /// Wraps the buffer in a MemoryStream so the whole array is one message. An empty array
       /// yields a default report with empty lists.
       /// </summary>
       public static BattleReportInfo Deserialize(byte[] buffer)
       {
        	var instance = new BattleReportInfo();
            using ( var ms = new MemoryStream( buffer ) )
            			Deserialize(ms, instance );
            return instance ;
       }

       /// <summary>
       /// Merges into the given instance instead of a new one. Scalars read from the buffer
       /// overwrite, nested reports merge, and list items are appended to any the instance already
       /// holds.
       /// </summary>
       public static BattleReportInfo Deserialize(byte[] buffer, BattleReportInfo instance)
       {
            using ( var ms = new MemoryStream(buffer) )
            			Deserialize(ms, instance );
            return instance ;
       }


       /// <summary>
       /// Core reader for a message with no length bound. Each pass of the loop reads one key byte,
       /// and the loop ends without an exception only when ReadByte returns -1 at a field boundary.
       /// </summary>
       public static BattleReportInfo Deserialize(Stream stream, BattleReportInfo instance )
       {
            // The lists are created up front so the repeated-field cases below can call Add
            // without null checks. Lists already present are kept, not cleared.
            if(instance.TransportReport== null)
                instance.TransportReport = new List<TransportReport>();
            if(instance.CollectReport== null)
                instance.CollectReport = new List<CollectReport>();
            if(instance.BeScoutReport== null)
                instance.BeScoutReport = new List<BeScoutReport>();
			while (true)
			{
				int i  = stream.ReadByte();
				if (i == -1)
				{
					break;
				}
				// This is the fast path. A protobuf key is (field << 3) | wire type, which fits in
				// one byte for fields 1 to 15, so known keys are matched directly. For example, 24
				// is field 3 with wire type 0 (varint), and 74 is field 9 with wire type 2
				// (length-delimited).
				switch(i)
				{
					case 24:
					{
						// Varints arrive as ulong and are cast to int, which keeps the low 32
						// bits. A negative value, such as -1, that Serialize wrote as a
						// sign-extended ten-byte varint comes back as -1.
						instance.ReportType = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					}
					case 32:
					{
						instance.FightTime = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					}
					case 40:
					{
						instance.FightAddressX = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					}
					case 48:
					{
						instance.FightAddressY = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					}
					case 74:
					{
						// A repeated occurrence of a singular message field merges into the
						// existing object instead of replacing it, following protobuf merge rules.
						// A fresh object is created only the first time.
						if(instance.PvpTroopsFightReport == null)
							instance.PvpTroopsFightReport = Client2server.PvpFightReport.DeserializeLengthDelimited(stream);
						else
							Client2server.PvpFightReport.DeserializeLengthDelimited(stream, instance.PvpTroopsFightReport);
						continue;
					}
					// Key 82 is field 10 and key 90 is field 11. Both are length-delimited
					// sub-messages handled the same way as field 9.
					case 82:
					{
						if(instance.MassRuinsFightReport == null)
							instance.MassRuinsFightReport = Client2server.MassRuinsFightReport.DeserializeLengthDelimited(stream);
						else
							Client2server.MassRuinsFightReport.DeserializeLengthDelimited(stream, instance.MassRuinsFightReport);
						continue;
					}
					case 90:
					{
						if(instance.HunterFightReport == null)
							instance.HunterFightReport = Client2server.HunterFightReport.DeserializeLengthDelimited(stream);
						else
							Client2server.HunterFightReport.DeserializeLengthDelimited(stream, instance.HunterFightReport);
						continue;
					}
					case 98:
					{
						// For this repeated field, each occurrence of key 98 (field 12) becomes
						// one new list entry, so order on the wire becomes list order.
						instance.TransportReport.Add(Client2server.TransportReport.DeserializeLengthDelimited(stream));
						continue;
					}
					case 106:
					{
						instance.CollectReport.Add(Client2server.CollectReport.DeserializeLengthDelimited(stream));
						continue;
					}
					// Key 122 is field 15 with wire type 2. Field 14 has no case here, so its key
					// reaches ReadKey below and is skipped.
					case 122:
					{
						if(instance.ScoutReport == null)
							instance.ScoutReport = Client2server.ScoutReport.DeserializeLengthDelimited(stream);
						else
							Client2server.ScoutReport.DeserializeLengthDelimited(stream, instance.ScoutReport);
						continue;
					}
				}
				// A byte not matched above is the first byte of a key, and ReadKey decodes the
				// rest of the varint key from the stream. Fields 16 and up always take this path
				// because their keys need two bytes.
				var key = ProtocolParser.ReadKey((byte)i, stream);
				switch (key.Field)
				{
					// Field number 0 is invalid in protobuf, so seeing it means the stream is
					// misaligned or corrupt.
					case 0:
						throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					// Each high-numbered case below reads its field only when the key's wire type
					// is length-delimited (2). Field 16 is appended to the BeScoutReport list, and
					// the others merge like the singular fields above.
					case 16:
						if(key.WireType != Wire.LengthDelimited)
							break;
						instance.BeScoutReport.Add(Client2server.BeScoutReport.DeserializeLengthDelimited(stream));
						continue;
					case 17:
						if(key.WireType != Wire.LengthDelimited)
							break;
						if(instance.AllianceHunterFightReport == null)
							instance.AllianceHunterFightReport = Client2server.HunterFightReport.DeserializeLengthDelimited(stream);
						else
							Client2server.HunterFightReport.DeserializeLengthDelimited(stream, instance.AllianceHunterFightReport);
						continue;
					case 18:
						if(key.WireType != Wire.LengthDelimited)
							break;
						if(instance.WorldHunterFightReport == null)
							instance.WorldHunterFightReport = Client2server.HunterFightReport.DeserializeLengthDelimited(stream);
						else
							Client2server.HunterFightReport.DeserializeLengthDelimited(stream, instance.WorldHunterFightReport);
						continue;
					case 21:
						if(key.WireType != Wire.LengthDelimited)
							break;
						if(instance.HunterCallInfo == null)
							instance.HunterCallInfo = Client2server.HunterCallInfo.DeserializeLengthDelimited(stream);
						else
							Client2server.HunterCallInfo.DeserializeLengthDelimited(stream, instance.HunterCallInfo);
						continue;
					case 22:
						if(key.WireType != Wire.LengthDelimited)
							break;
						if(instance.JjcFightReport == null)
							instance.JjcFightReport = Client2server.JjcFightReport.DeserializeLengthDelimited(stream);
						else
							Client2server.JjcFightReport.DeserializeLengthDelimited(stream, instance.JjcFightReport);
						continue;
					case 23:
						if(key.WireType != Wire.LengthDelimited)
							break;
						if(instance.StationDefReport == null)
							instance.StationDefReport = Client2server.StationDefReport.DeserializeLengthDelimited(stream);
						else
							Client2server.StationDefReport.DeserializeLengthDelimited(stream, instance.StationDefReport);
						continue;
					// Unknown field numbers are skipped according to their wire type, so fields
					// this class does not know are passed over instead of causing a failure.
					default:
						ProtocolParser.SkipKey(stream, key);
						break;
				}
			}
			
			// Returns the same instance that was passed in.
			return instance;
       }
	
	   /// <summary>
	   /// Reads a varint byte count, then parses fields until the stream's Position reaches the
	   /// start plus that count. The stream must therefore report Position.
	   /// </summary>
	   public static BattleReportInfo DeserializeLengthDelimited(Stream stream, BattleReportInfo instance)
	   {
            if(instance.TransportReport== null)
                instance.TransportReport = new List<TransportReport>();
            if(instance.CollectReport== null)
                instance.CollectReport = new List<CollectReport>();
            if(instance.BeScoutReport== null)
                instance.BeScoutReport = new List<BeScoutReport>();
			// For example, a prefix of 20 that leaves Position at 100 gives a limit of 120, and
			// the loop stops once Position reaches 120.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while(stream.Position < limit)
			{
				// Unlike the unbounded reader, running out of bytes before the limit is reached is
				// an error here.
				int i  = stream.ReadByte();
				if (i == -1)
					throw new EndOfStreamException();
				// The field cases match those in Deserialize(Stream, BattleReportInfo) one for
				// one, so a schema change must be made in all three readers.
				switch(i)
				{
					case 24:
					{
						instance.ReportType = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					}
					case 32:
					{
						instance.FightTime = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					}
					case 40:
					{
						instance.FightAddressX = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					}
					case 48:
					{
						instance.FightAddressY = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					}
					case 74:
					{
						if(instance.PvpTroopsFightReport == null)
							instance.PvpTroopsFightReport = Client2server.PvpFightReport.DeserializeLengthDelimited(stream);
						else
							Client2server.PvpFightReport.DeserializeLengthDelimited(stream, instance.PvpTroopsFightReport);
						continue;
					}
					case 82:
					{
						if(instance.MassRuinsFightReport == null)
							instance.MassRuinsFightReport = Client2server.MassRuinsFightReport.DeserializeLengthDelimited(stream);
						else
							Client2server.MassRuinsFightReport.DeserializeLengthDelimited(stream, instance.MassRuinsFightReport);
						continue;
					}
					case 90:
					{
						if(instance.HunterFightReport == null)
							instance.HunterFightReport = Client2server.HunterFightReport.DeserializeLengthDelimited(stream);
						else
							Client2server.HunterFightReport.DeserializeLengthDelimited(stream, instance.HunterFightReport);
						continue;
					}
					case 98:
					{
						instance.TransportReport.Add(Client2server.TransportReport.DeserializeLengthDelimited(stream));
						continue;
					}
					case 106:
					{
						instance.CollectReport.Add(Client2server.CollectReport.DeserializeLengthDelimited(stream));
						continue;
					}
					case 122:
					{
						if(instance.ScoutReport == null)
							instance.ScoutReport = Client2server.ScoutReport.DeserializeLengthDelimited(stream);
						else
							Client2server.ScoutReport.DeserializeLengthDelimited(stream, instance.ScoutReport);
						continue;
					}
				}
				var key = ProtocolParser.ReadKey((byte)i, stream);
				switch (key.Field)
				{
					case 0:
						throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					case 16:
						if(key.WireType != Wire.LengthDelimited)
							break;
						instance.BeScoutReport.Add(Client2server.BeScoutReport.DeserializeLengthDelimited(stream));
						continue;
					case 17:
						if(key.WireType != Wire.LengthDelimited)
							break;
						if(instance.AllianceHunterFightReport == null)
							instance.AllianceHunterFightReport = Client2server.HunterFightReport.DeserializeLengthDelimited(stream);
						else
							Client2server.HunterFightReport.DeserializeLengthDelimited(stream, instance.AllianceHunterFightReport);
						continue;
					case 18:
						if(key.WireType != Wire.LengthDelimited)
							break;
						if(instance.WorldHunterFightReport == null)
							instance.WorldHunterFightReport = Client2server.HunterFightReport.DeserializeLengthDelimited(stream);
						else
							Client2server.HunterFightReport.DeserializeLengthDelimited(stream, instance.WorldHunterFightReport);
						continue;
					case 21:
						if(key.WireType != Wire.LengthDelimited)
							break;
						if(instance.HunterCallInfo == null)
							instance.HunterCallInfo = Client2server.HunterCallInfo.DeserializeLengthDelimited(stream);
						else
							Client2server.HunterCallInfo.DeserializeLengthDelimited(stream, instance.HunterCallInfo);
						continue;
					case 22:
						if(key.WireType != Wire.LengthDelimited)
							break;
						if(instance.JjcFightReport == null)
							instance.JjcFightReport = Client2server.JjcFightReport.DeserializeLengthDelimited(stream);
						else
							Client2server.JjcFightReport.DeserializeLengthDelimited(stream, instance.JjcFightReport);
						continue;
					case 23:
						if(key.WireType != Wire.LengthDelimited)
							break;
						if(instance.StationDefReport == null)
							instance.StationDefReport = Client2server.StationDefReport.DeserializeLengthDelimited(stream);
						else
							Client2server.StationDefReport.DeserializeLengthDelimited(stream, instance.StationDefReport);
						continue;
					default:
						ProtocolParser.SkipKey(stream, key);
						break;
				}
			}
			// A nested field whose own length runs past the limit leaves Position beyond it, and
			// that is reported here instead of being accepted.
			if(stream.Position != limit)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			return instance;
       }
       
	   /// <summary>
	   /// Uses the same loop as DeserializeLengthDelimited, but the byte count comes from the
	   /// caller. A length of 0 reads nothing and returns the instance with its lists created.
	   /// </summary>
	   public static BattleReportInfo DeserializeLength(Stream stream, int length, BattleReportInfo instance)
	   {
            if(instance.TransportReport== null)
                instance.TransportReport = new List<TransportReport>();
            if(instance.CollectReport== null)
                instance.CollectReport = new List<CollectReport>();
            if(instance.BeScoutReport== null)
                instance.BeScoutReport = new List<BeScoutReport>();
 			// The limit is measured from the current Position, so the stream must already be at
 			// the first key byte of the message.
 			long limit = stream.Position + length;
			while(stream.Position < limit)
			{
				int i  = stream.ReadByte();
				if (i == -1)
					throw new EndOfStreamException();
				switch(i)
				{
					case 24:
					{
						instance.ReportType = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					}
					case 32:
					{
						instance.FightTime = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					}
					case 40:
					{
						instance.FightAddressX = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					}
					case 48:
					{
						instance.FightAddressY = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					}
					case 74:
					{
						if(instance.PvpTroopsFightReport == null)
							instance.PvpTroopsFightReport = Client2server.PvpFightReport.DeserializeLengthDelimited(stream);
						else
							Client2server.PvpFightReport.DeserializeLengthDelimited(stream, instance.PvpTroopsFightReport);
						continue;
					}
					case 82:
					{
						if(instance.MassRuinsFightReport == null)
							instance.MassRuinsFightReport = Client2server.MassRuinsFightReport.DeserializeLengthDelimited(stream);
						else
							Client2server.MassRuinsFightReport.DeserializeLengthDelimited(stream, instance.MassRuinsFightReport);
						continue;
					}
					case 90:
					{
						if(instance.HunterFightReport == null)
							instance.HunterFightReport = Client2server.HunterFightReport.DeserializeLengthDelimited(stream);
						else
							Client2server.HunterFightReport.DeserializeLengthDelimited(stream, instance.HunterFightReport);
						continue;
					}
					case 98:
					{
						instance.TransportReport.Add(Client2server.TransportReport.DeserializeLengthDelimited(stream));
						continue;
					}
					case 106:
					{
						instance.CollectReport.Add(Client2server.CollectReport.DeserializeLengthDelimited(stream));
						continue;
					}
					case 122:
					{
						if(instance.ScoutReport == null)
							instance.ScoutReport = Client2server.ScoutReport.DeserializeLengthDelimited(stream);
						else
							Client2server.ScoutReport.DeserializeLengthDelimited(stream, instance.ScoutReport);
						continue;
					}
				}
				var key = ProtocolParser.ReadKey((byte)i, stream);
				switch (key.Field)
				{
					case 0:
						throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					case 16:
						if(key.WireType != Wire.LengthDelimited)
							break;
						instance.BeScoutReport.Add(Client2server.BeScoutReport.DeserializeLengthDelimited(stream));
						continue;
					case 17:
						if(key.WireType != Wire.LengthDelimited)
							break;
						if(instance.AllianceHunterFightReport == null)
							instance.AllianceHunterFightReport = Client2server.HunterFightReport.DeserializeLengthDelimited(stream);
						else
							Client2server.HunterFightReport.DeserializeLengthDelimited(stream, instance.AllianceHunterFightReport);
						continue;
					case 18:
						if(key.WireType != Wire.LengthDelimited)
							break;
						if(instance.WorldHunterFightReport == null)
							instance.WorldHunterFightReport = Client2server.HunterFightReport.DeserializeLengthDelimited(stream);
						else
							Client2server.HunterFightReport.DeserializeLengthDelimited(stream, instance.WorldHunterFightReport);
						continue;
					case 21:
						if(key.WireType != Wire.LengthDelimited)
							break;
						if(instance.HunterCallInfo == null)
							instance.HunterCallInfo = Client2server.HunterCallInfo.DeserializeLengthDelimited(stream);
						else
							Client2server.HunterCallInfo.DeserializeLengthDelimited(stream, instance.HunterCallInfo);
						continue;
					case 22:
						if(key.WireType != Wire.LengthDelimited)
							break;
						if(instance.JjcFightReport == null)
							instance.JjcFightReport = Client2server.JjcFightReport.DeserializeLengthDelimited(stream);
						else
							Client2server.JjcFightReport.DeserializeLengthDelimited(stream, instance.JjcFightReport);
						continue;
					case 23:
						if(key.WireType != Wire.LengthDelimited)
							break;
						if(instance.StationDefReport == null)
							instance.StationDefReport = Client2server.StationDefReport.DeserializeLengthDelimited(stream);
						else
							Client2server.StationDefReport.DeserializeLengthDelimited(stream, instance.StationDefReport);
						continue;
					default:
						ProtocolParser.SkipKey(stream, key);
						break;
				}
			}
			// Any overshoot of the caller's length is reported as an error.
			if(stream.Position != limit)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			return instance;
       }
		
		/// <summary>
		/// The four int fields are written on every call, even when they are 0, while nested
		/// reports and lists are written only when they are not null. Each nested message is
		/// serialized into a pooled MemoryStream first because its byte length must come before its
		/// bytes.
		/// </summary>
		public static void Serialize(Stream stream, BattleReportInfo instance)
		{
		    // Borrowed from ProtocolParser's shared stack and returned at the end. This one buffer
		    // is reused for every nested field below.
		    var memStream = ProtocolParser.Stack.Pop();
			//reportType
			stream.WriteByte(24);
			// Casting an int to ulong sign-extends, so a negative value such as -1 becomes a
			// ten-byte varint, while 0 to 127 take one byte.
			ProtocolParser.WriteUInt64(stream, (ulong)instance.ReportType);
		
			//fightTime
			stream.WriteByte(32);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.FightTime);
		
			//fightAddressX
			stream.WriteByte(40);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.FightAddressX);
		
			//fightAddressY
			stream.WriteByte(48);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.FightAddressY);
		
			if(instance.PvpTroopsFightReport != null)
			{
				//PvpTroopsFightReport
				stream.WriteByte(74);
				// Truncating the pooled stream drops whatever the previous field left in it, so
				// the length below counts only this message.
				memStream.SetLength(0);
				Client2server.PvpFightReport.Serialize(memStream, instance.PvpTroopsFightReport);
				uint pvpTroopsFightReportLength = (uint)memStream.Length;
				ProtocolParser.WriteUInt32(stream, pvpTroopsFightReportLength);
				// GetBuffer exposes the internal array, which may be larger than its content, so
				// only the first length bytes are copied.
				stream.Write(memStream.GetBuffer(), 0, (int)pvpTroopsFightReportLength);
			}
		
			if(instance.MassRuinsFightReport != null)
			{
				//MassRuinsFightReport
				stream.WriteByte(82);
				memStream.SetLength(0);
				Client2server.MassRuinsFightReport.Serialize(memStream, instance.MassRuinsFightReport);
				uint massRuinsFightReportLength = (uint)memStream.Length;
				ProtocolParser.WriteUInt32(stream, massRuinsFightReportLength);
				stream.Write(memStream.GetBuffer(), 0, (int)massRuinsFightReportLength);
			}
		
			if(instance.HunterFightReport != null)
			{
				//HunterFightReport
				stream.WriteByte(90);
				memStream.SetLength(0);
				Client2server.HunterFightReport.Serialize(memStream, instance.HunterFightReport);
				uint hunterFightReportLength = (uint)memStream.Length;
				ProtocolParser.WriteUInt32(stream, hunterFightReportLength);
				stream.Write(memStream.GetBuffer(), 0, (int)hunterFightReportLength);
			}
		
			// Every list item gets its own key and length prefix. An empty list writes nothing
			// and, after a round trip, comes back as an empty list rather than null.
			if(instance.TransportReport != null)
			{
				foreach (var transportReportVal in instance.TransportReport)
				{
					//TransportReport
					stream.WriteByte(98);
					memStream.SetLength(0);
					Client2server.TransportReport.Serialize(memStream, transportReportVal);
					uint transportReportLength = (uint)memStream.Length;
					ProtocolParser.WriteUInt32(stream, transportReportLength);
					stream.Write(memStream.GetBuffer(), 0, (int)transportReportLength);
					
				}
			}
			if(instance.CollectReport != null)
			{
				foreach (var collectReportVal in instance.CollectReport)
				{
					//CollectReport
					stream.WriteByte(106);
					memStream.SetLength(0);
					Client2server.CollectReport.Serialize(memStream, collectReportVal);
					uint collectReportLength = (uint)memStream.Length;
					ProtocolParser.WriteUInt32(stream, collectReportLength);
					stream.Write(memStream.GetBuffer(), 0, (int)collectReportLength);
					
				}
			}
			if(instance.ScoutReport != null)
			{
				//ScoutReport
				stream.WriteByte(122);
				memStream.SetLength(0);
				Client2server.ScoutReport.Serialize(memStream, instance.ScoutReport);
				uint scoutReportLength = (uint)memStream.Length;
				ProtocolParser.WriteUInt32(stream, scoutReportLength);
				stream.Write(memStream.GetBuffer(), 0, (int)scoutReportLength);
			}
		
			if(instance.BeScoutReport != null)
			{
				// Field 16 needs a two-byte varint key. (16 << 3) | 2 = 130, which is encoded as
				// 130 (the low seven bits with the continuation bit set) followed by 1. Fields 17,
				// 18, 21, 22 and 23 follow the same pattern, giving 138, 146, 170, 178 and 186,
				// each followed by 1.
				foreach (var beScoutReportVal in instance.BeScoutReport)
				{
					//BeScoutReport
					stream.WriteByte(130);
					stream.WriteByte(1);
					memStream.SetLength(0);
					Client2server.BeScoutReport.Serialize(memStream, beScoutReportVal);
					uint beScoutReportLength = (uint)memStream.Length;
					ProtocolParser.WriteUInt32(stream, beScoutReportLength);
					stream.Write(memStream.GetBuffer(), 0, (int)beScoutReportLength);
					
				}
			}
			// The alliance and world hunter reports reuse HunterFightReport.Serialize; only the
			// key bytes differ from field 11.
			if(instance.AllianceHunterFightReport != null)
			{
				//AllianceHunterFightReport
				stream.WriteByte(138);
				stream.WriteByte(1);
				memStream.SetLength(0);
				Client2server.HunterFightReport.Serialize(memStream, instance.AllianceHunterFightReport);
				uint allianceHunterFightReportLength = (uint)memStream.Length;
				ProtocolParser.WriteUInt32(stream, allianceHunterFightReportLength);
				stream.Write(memStream.GetBuffer(), 0, (int)allianceHunterFightReportLength);
			}
		
			if(instance.WorldHunterFightReport != null)
			{
				//WorldHunterFightReport
				stream.WriteByte(146);
				stream.WriteByte(1);
				memStream.SetLength(0);
				Client2server.HunterFightReport.Serialize(memStream, instance.WorldHunterFightReport);
				uint worldHunterFightReportLength = (uint)memStream.Length;
				ProtocolParser.WriteUInt32(stream, worldHunterFightReportLength);
				stream.Write(memStream.GetBuffer(), 0, (int)worldHunterFightReportLength);
			}
		
			if(instance.HunterCallInfo != null)
			{
				//HunterCallInfo
				stream.WriteByte(170);
				stream.WriteByte(1);
				memStream.SetLength(0);
				Client2server.HunterCallInfo.Serialize(memStream, instance.HunterCallInfo);
				uint hunterCallInfoLength = (uint)memStream.Length;
				ProtocolParser.WriteUInt32(stream, hunterCallInfoLength);
				stream.Write(memStream.GetBuffer(), 0, (int)hunterCallInfoLength);
			}
		
			if(instance.JjcFightReport != null)
			{
				//JjcFightReport
				stream.WriteByte(178);
				stream.WriteByte(1);
				memStream.SetLength(0);
				Client2server.JjcFightReport.Serialize(memStream, instance.JjcFightReport);
				uint jjcFightReportLength = (uint)memStream.Length;
				ProtocolParser.WriteUInt32(stream, jjcFightReportLength);
				stream.Write(memStream.GetBuffer(), 0, (int)jjcFightReportLength);
			}
		
			if(instance.StationDefReport != null)
			{
				//StationDefReport
				stream.WriteByte(186);
				stream.WriteByte(1);
				memStream.SetLength(0);
				Client2server.StationDefReport.Serialize(memStream, instance.StationDefReport);
				uint stationDefReportLength = (uint)memStream.Length;
				ProtocolParser.WriteUInt32(stream, stationDefReportLength);
				stream.Write(memStream.GetBuffer(), 0, (int)stationDefReportLength);
			}
		
				// Returns the borrowed buffer to the pool so the next Serialize call can reuse it.
				ProtocolParser.Stack.Push(memStream);
		}
		
		/// <summary>
		/// ToArray copies only the written bytes, so the result is exactly the encoded message, and
		/// Deserialize(byte[]) reads it back.
		/// </summary>
		public static byte[] SerializeToBytes(BattleReportInfo instance)
		{
            using (var ms = new MemoryStream())
            {
			    Serialize(ms, instance);
			    return ms.ToArray();
            }
		}
		
		/// <summary>
		/// Encodes to a byte array first because the varint length prefix must be known before any
		/// message byte is written.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, BattleReportInfo instance)
		{
            var data = SerializeToBytes(instance);
		    ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
		
	}
}
