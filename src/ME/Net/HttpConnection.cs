/*
 * Runs HTTP requests through a queue and recycles finished HttpRequest objects in a small pool.
 * CreateRequest takes a pooled or new request, starts it and queues it. Update must be called
 * repeatedly: it delivers the result of every finished request, resets the request and returns it
 * to the pool if there is room. The connection registers with GameMonitor, which can empty the
 * pool whatever the drain type, and Close unregisters it.
 */
using System;
using UnityEngine;

using System.Collections.Generic;

namespace ME.Net {
    public class HttpConnection : IMemoryApartment {

        private int _poolSize;

        public HttpConnection() : this(5){}

        public HttpConnection(int poolSize)
        {
            this._poolSize = poolSize;
            GameMonitor.AddMemoryApartment(this);
        }

        public void OnMemorySuppress(EMemoryDrainType type)
        {
            _pool.Clear();
        }

        private LinkedList<HttpRequest> _pool      = new LinkedList<HttpRequest>();
        private LinkedList<HttpRequest> _queue    = new LinkedList<HttpRequest>();


        private HttpRequest _GetRequest(string url, WWWForm form, float timeout)
        {
            // Takes the most recently pooled request first, using the pool like a stack.
            var last = _pool.Last;
            HttpRequest e;
            if (last == null) {
                e = new HttpRequest();
            } else {
                e = last.Value;
                _pool.RemoveLast();
            }
            e.url = url;
            e.form = form;
            e.timeout = timeout;
            return e;
        }

        public HttpRequest CreateRequest(string url, WWWForm form, float timeout)
        {

            HttpRequest request = this._GetRequest(url, form, timeout);
            request.OnRequest();
            this._queue.AddLast(request);
            return request;
        }

        public HttpRequest CreateRequest(string url, WWWForm form, EventHandler handler, float timeout) {
            var request = this.CreateRequest(url, form, timeout);
            // Subscribing after the request has started still works, because Responsed fires only
            // from Update.
            request.Responsed += handler;
            return request;
        }

        public void Close()
        {
            GameMonitor.RemoveMemoryApartment(this);
            // Pending requests are torn down without OnResponse, so their handlers never run.
            for (var node = this._queue.First; node != null; node = node.Next) {
                var request = node.Value;
                request.OnDestroy();
            }
            this._queue.Clear();
            this._pool.Clear();
        }

        public void Update()
        {
            {
                var node = this._queue.First;
                while (node != null) {
                    var request = node.Value;
                    // Next is read before Remove because a removed LinkedList node no longer links
                    // to the rest of the list.
                    var next = node.Next;
                    if (request.isDone == true) {
                        this._queue.Remove(node);
                        request.OnResponse();
                        request.OnDestroy();
                        // A later CreateRequest may hand this object out again, so a caller should
                        // not keep using it after its handler returns.
                        if (this._pool.Count < this._poolSize) this._pool.AddLast(request);
                    }
                    node = next;
                }

            }
        }

    }

}
