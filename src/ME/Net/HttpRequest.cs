/*
 * Wraps one Unity WWW download with an optional timeout and can be reused. OnRequest starts the
 * download and records its start time, and isDone is polled until it reports finished. OnResponse
 * then collects the text or the failure and raises Responsed, and OnDestroy disposes the download
 * and clears the state for the next use.
 */
using System;
using UnityEngine;

namespace ME.Net {
    public class HttpRequest {
        public event EventHandler Responsed;

        string _url;
        WWWForm _form;
        WWW _www;
        bool _fail;
        string _text;

        public string url {
            get { return this._url; }
            set { this._url = value; }
        }

        public WWWForm form {
            get { return this._form; }
            set { this._form = value; }
        }

        public float timeout {
            get { return this._timeout; }
            set { this._timeout = value; }
        }

        public bool isDone {
            // Also true when no WWW exists, so a request that was never started or is already
            // disposed counts as finished.
            get { return IsTimeout() || _www == null || _www.isDone; }
        }

        public bool isError {
            get { return _fail; }
        }

        public string text {
            get { return _text; }
        }

        float _timeout;
        float _time_start;

        bool IsTimeout()
        {
            // A timeout of zero or less disables it. Example: with timeout 10 and a start at
            // realtime 100, the request expires once realtime reaches 110.
            return _timeout > 0 && (GameTime.realtime - _time_start) >= _timeout;
        }

        public void OnRequest()
        {
            _time_start = GameTime.realtime;
            if (_www == null) {
                _www = new WWW(_url, _form);
            }
        }

        public void OnDestroy()
        {
            if (_www != null) {
                _www.Dispose();
                _www = null;
            }

            _fail = false;
            _text = null;
            _url = null;
            _form = null;
            // Clearing the event drops every subscriber, so a reused request does not notify its
            // previous owner.
            Responsed = null;
        }

        public void OnResponse()
        {
            if (IsTimeout()) _fail = true;
            if (_www != null) {

                if (_fail) {
                    _text = "timeout";
                } else {
                    // On a WWW error the text stays null; isError is then true and handlers see no
                    // body.
                    if (_www.error != null) {
                        if (Debug.isDebugBuild) Debug.LogError( string.Format("{0}: {1}", _www.error, _www.url));
                        _fail = true;
                    } else {
                        _text = _www.text;
                    }
                }
                _www.Dispose();
                _www = null;
            }

            if (Responsed != null) {
                Responsed(this, EventArgs.Empty);
            }
        }
    }
}
