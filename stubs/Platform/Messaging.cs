// Stand-in for the maker's platform libraries Braroro.Elvovia.TC.Libs.Messaging and
// Braroro.Elvovia.TC.Libs.StatusMap, which are not to be had here: the interfaces the adapter calls.
// FolderMessageBroker and JsonFileStatusMap (beside this file) stand in for the platform servers.
using System;
using System.Collections.Generic;
using Braroro.Elvovia.TC.Libs.DataModels;

namespace Braroro.Elvovia.TC.Libs.Messaging
{
    /// <summary>A message the broker carries.</summary>
    public interface IMessage
    {
    }

    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(IMessage message)
        {
            Message = message;
        }

        public IMessage Message { get; }
    }

    public interface IMessageBroker : IDisposable
    {
        string Name { get; set; }

        event EventHandler<MessageEventArgs> MessageReceived;

        void Connect();

        void Subscribe(string queue);

        /// <summary>False when the broker did not take the message.</summary>
        bool Send(string queue, IMessage message);
    }
}

namespace Braroro.Elvovia.TC.Libs.StatusMap
{
    public interface IAssetStatusMap
    {
        IEnumerable<Asset> GetAll(string type);

        Asset Get(string uid);
    }

    public interface IStatusMap
    {
        IAssetStatusMap Asset { get; }
    }
}
