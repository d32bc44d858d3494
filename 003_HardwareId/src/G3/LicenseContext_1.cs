/*
 * Gives static access to the default context storage and defines the event-argument types for
 * extension and message notifications.
 */
using System;
using G3;

namespace G3
{
    #region Storage provider
    internal sealed class StorageProvider
    {
        /// <summary>
        /// Reads DefaultStorage from the shared ContextRegistry instance on every access instead of
        /// caching it.
        /// </summary>
        public static IContextStorage Current
        {
            get { return ContextRegistry.Instance.DefaultStorage; }
        }
        public StorageProvider() { }

        private static object syncRoot = new object();
    }
    #endregion

    #region EventArgs
    internal sealed class ExtensionEventArgs : EventArgs
    {
        private string value;
        private ExtensionInfo extension;
        public ExtensionInfo Extension
        {
            get { return this.extension; }
        }

        /// <summary>
        /// A null value throws ArgumentNullException before anything is stored.
        /// </summary>
        public ExtensionEventArgs(string value)
        {
            if (value == null)
                throw new ArgumentNullException(StringTable.Get("", 62095));

            this.value = value;
        }
    }

    internal sealed class MessageEventArgs : EventArgs
    {
        private string message;
        private MessageInfo messages;
        public MessageInfo Message
        {
            get { return this.messages; }
        }

        /// <summary>
        /// A null message throws ArgumentNullException. The string is kept in a private field that
        /// is separate from the Message property.
        /// </summary>
        public MessageEventArgs(string value)
        {
            if (value == null)
                throw new ArgumentNullException(StringTable.Get("", 60224));

            this.message = value;
        }
    }
    #endregion
}
