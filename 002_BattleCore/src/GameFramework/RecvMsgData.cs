/*
 * Carries one received network message: its id, its index and the raw body bytes, all set together
 * by the constructor.
 */
using UnityEngine;
using System;
using ProtoBuf;
using LitJson;
using Object = UnityEngine.Object;

namespace GameFramework
{
    public struct RecvMsgData
    {
        // Get.
        public ushort MsgId;
        public int MsgIndex;
        public byte[] MsgBody;

        // Construct.
        public RecvMsgData(ushort msgId, int msgIndex, byte[] msgBody)
        {

            MsgId = msgId;
            MsgIndex = msgIndex;
            MsgBody = msgBody;
        }
    }
}
