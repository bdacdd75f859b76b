/*
 * Base for request builders. Request starts a transaction and clears the reused stream, Push
 * appends values, and Response hands the stream and callback to the dispatcher and closes the
 * transaction. The _begun flag asserts this order, so calls made out of sequence fail.
 */
using ModestTree;
using UnityEngine;

namespace Network
{
    public abstract class Protocol
    {
        public Protocol(IDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        protected Protocol Request()
        {
            Assert.That(!_begun, "이미 시작된 Transaction이 있습니다.");
            _begun = true;

            if (_stream == null)
                _stream = Stream.New();

            _stream.Clear();
            return this;
        }

        protected Protocol Push(object value)
        {
            Assert.That(_begun, "시작된 Transaction이 없습니다.");
            _stream.Push(value);
            return this;
        }

        protected void Response(System.Action<Stream> OnRecv, bool globalModal = false)
        {
            Assert.That(_begun, "시작된 Transaction이 없습니다.");
            _dispatcher.Push(_stream, OnRecv, globalModal);
            _begun = false;
        }

        private readonly IDispatcher _dispatcher;

        private bool _begun;
        private Stream _stream = Stream.New();
    }
}
