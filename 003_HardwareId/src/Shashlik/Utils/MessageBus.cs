/*
 * Holds a message type, a sender name and a data string, and notifies registered listeners.
 * Reading ApiName, MsgType or MsgData first calls PostMessage with the message type and the
 * getter's name, so listeners see each read as it happens. The setters do not notify. Listeners
 * are kept in a plain list and are called in the order they were added.
 */
using System;
using System.Collections.Generic;
////ReSharper disable UnusedMember.Global,MemberCanBeProtected.Global 
namespace Shashlik.Utils
{
    /// <summary>
    /// 消息总线
    /// </summary>
    internal sealed class MessageBus : MessageBase
    {
        private string _apiName;
        private string _msgType;
        private string _msgData;

        /// <summary>
        /// 发送者
        /// </summary>
        public string ApiName
        {
            get
            {
                // The message type, not the API name, is posted as the first argument.
                PostMessage(_msgType, "MessageBus.get_ApiName");
                return _apiName;
            }
            set { _apiName = value; }
        }

        /// <summary>
        /// 类型
        /// </summary>
        public string MsgType
        {
            get
            {
                PostMessage(_msgType, "MessageBus.get_MsgType");
                return _msgType;
            }
        }

        /// <summary>
        /// 数据
        /// </summary>
        public string MsgData
        {
            get
            {
                PostMessage(_msgType, "MessageBus.get_MsgData");
                return _msgData;
            }
            set { _msgData = value; }
        }

        private List<MessageListener> _listeners = new List<MessageListener>();
        /// <summary>
        /// This constructor leaves _msgType null; only the public constructor requires a value.
        /// </summary>
        protected MessageBus()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="msgType"></param>
        public MessageBus(string msgType) : this()
        {
            if (msgType == null)
            {
                throw new ArgumentNullException(nameof(msgType));
            }

            _msgType = msgType;
        }

        /// <summary>
        /// 添加监听器
        /// </summary>
        /// <param name="invoker"></param>
        public void AddMsgListener(MessageListener invoker)
        {
            if (invoker == null)
            {
                throw new ArgumentNullException(nameof(invoker));
            }

            // Duplicates are allowed, so a listener added twice is called twice for each post.
            this._listeners.Add(invoker);
        }

        /// <summary>
        /// 移除监听器
        /// </summary>
        /// <param name="invoker"></param>
        public void RemoveMsgListener(MessageListener invoker)
        {
            if (invoker == null)
            {
                throw new ArgumentNullException(nameof(invoker));
            }

            // List.Remove drops only the first matching entry, and removing a listener that is not
            // present does nothing.
            this._listeners.Remove(invoker);
        }

        /// <summary>
        /// 发布消息
        /// </summary>
        public void PostMessage(params object[] args)
        {
            // The list is enumerated directly, so a listener that adds or removes listeners during
            // this loop causes the enumerator to throw InvalidOperationException.
            foreach (var listener in _listeners)
            {
                listener.OnDataChanged(this, args);
            }
        }
    }
}
