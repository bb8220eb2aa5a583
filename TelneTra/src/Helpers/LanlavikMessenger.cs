using System;
using Xamarin.Forms;

namespace TelneTra.Helpers
{
    /// <summary>
    /// A simple message bus to send notifications to between view models.
    /// </summary>
    public class LanlavikMessenger
    {
        /// <summary>
        /// Sends the specified message to any listners.
        /// </summary>
        /// <typeparam name="TMessage"></typeparam>
        /// <param name="message"></param>
        /// <param name="sender"></param>
        public static void Send<TMessage>(TMessage message, object sender = null) where TMessage : IMessage
        {
            // MessagingCenter needs a non-null sender, so a fresh object stands in when none is
            // given.
            sender = sender ?? new object();
            // The message's full type name is the channel, so subscribers must use the same
            // TMessage type to receive it.
            MessagingCenter.Send(sender, typeof(TMessage).FullName, message);
        }

        /// <summary>
        /// Subscribes the specified subscriber.
        /// </summary>
        /// <typeparam name="TMessage">The type of the message.</typeparam>
        /// <param name="subscriber">The subscriber.</param>
        /// <param name="callback">The callback.</param>
        public static void Subscribe<TMessage>(object subscriber, Action<object, TMessage> callback) where TMessage : IMessage
        {
            MessagingCenter.Subscribe(subscriber, typeof(TMessage).FullName, callback);
        }

        /// <summary>
        /// Unsubscribes the specified subscriber.
        /// </summary>
        /// <typeparam name="TMessage">The type of the message.</typeparam>
        /// <param name="subscriber">The subscriber.</param>
        public static void Unsubscribe<TMessage>(object subscriber) where TMessage : IMessage
        {
            // Subscribe registers with the sender type object, so this must also use object to
            // remove that same registration.
            MessagingCenter.Unsubscribe<object, TMessage>(subscriber, typeof(TMessage).FullName);
        }
    }
}
