using System;

namespace GameFramework.Network
{
    /// <summary>
    /// Ping bookkeeping kept apart from SocketClient; the start time is its only state.
    /// </summary>
    public class NetworkPing
    {
        //开始时间
        private DateTime m_startTime;

        public NetworkPing()
        {
        }

        /// <summary>
        /// 当注册监听事件时
        /// </summary>
        public void OnRegister()
        {
        }

        /// <summary>
        /// 发送网络消息 ping值
        /// </summary>
        public void OnSendPing()
        {
        }
    }
}
