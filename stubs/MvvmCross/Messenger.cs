// Stand-in for MvvmCross: the messenger plugin. A subscription lives as long as its token: the hub
// keeps only a weak reference to the token, which holds the handler.
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Base;

namespace MvvmCross.Plugin.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; }
    }

    public sealed class MvxSubscriptionToken : IDisposable
    {
        internal MvxSubscriptionToken(Type messageType, Action<object> deliver, Action<MvxSubscriptionToken> unsubscribe)
        {
            MessageType = messageType;
            Deliver = deliver;
            _unsubscribe = unsubscribe;
        }

        private readonly Action<MvxSubscriptionToken> _unsubscribe;
        internal Type MessageType { get; }
        internal Action<object> Deliver { get; }

        public void Dispose() => _unsubscribe(this);
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
        MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly List<WeakReference<MvxSubscriptionToken>> _subscriptions = new List<WeakReference<MvxSubscriptionToken>>();

        /// <summary>The handler runs on the publisher's thread.</summary>
        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
            => Add(typeof(TMessage), message => deliveryAction((TMessage)message));

        public MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
            => Add(typeof(TMessage), message => MvxMainThread.Run(() => deliveryAction((TMessage)message)));

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            List<MvxSubscriptionToken> live;
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(w => !w.TryGetTarget(out _));
                live = _subscriptions.Select(w => w.TryGetTarget(out var t) ? t : null)
                    .Where(t => t != null && t.MessageType == message.GetType()).ToList();
            }
            foreach (var token in live)
                token.Deliver(message);
        }

        private MvxSubscriptionToken Add(Type messageType, Action<object> deliver)
        {
            var token = new MvxSubscriptionToken(messageType, deliver, Remove);
            lock (_subscriptions) _subscriptions.Add(new WeakReference<MvxSubscriptionToken>(token));
            return token;
        }

        private void Remove(MvxSubscriptionToken token)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(w => !w.TryGetTarget(out var t) || t == token);
        }
    }
}
