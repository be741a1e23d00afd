/*
 * Runs HTTP requests one at a time. AddRequestQueue wraps a packet with timeout and retry settings
 * and queues it. Update dequeues one request when none is in flight, and a coroutine polls that
 * request every 0.2 seconds. The coroutine retries through WWWPacketDeco on timeouts and on some
 * HTTP errors, and it can pause on a wait object handed to the wait callback. It passes successful
 * text to the packet, errors to the error callbacks, and used-up retries to the failure callbacks.
 * _currentWWW marks the in-flight request and is shared by Update, the coroutine and
 * ClearAllRequest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace EveryPang.OutGame
{
	public class WWWManager : MonoBehaviour 
	{
		public static WWWManager Instance { get; private set; }

        /// <summary>
        /// The failed and error callbacks are chained through the Add methods. The wait, start and
        /// end callbacks each hold a single handler, set through the Set methods.
        /// </summary>
        private System.Action _requestFailed;
        private System.Action<CorutineWait> _requestWait;
        private System.Action<string> _requestError;
        private System.Action<WWWPacketDeco> _requestStart;
        private System.Action _requestEnd;

		// Property
        public bool IsRequest { get { return _currentWWW != null; } }

		/// <summary>
		/// Pending requests in arrival order; only one of them is in flight at a time.
		/// </summary>
		Queue<WWWPacketDeco> _requestQueue = new Queue<WWWPacketDeco>();
		List<WWW> _requestList = new List<WWW>();
		/// <summary>
		/// AddRequestQueue rejects a packet whose page name is in this list. A name is removed when
		/// a request with that name is dequeued or finishes.
		/// </summary>
		List<string> _requestWaitNameList = new List<string>();

		public void AddCallbackFailed(System.Action faile) { _requestFailed += faile; }
        public void SetCallbackWait(System.Action<CorutineWait> wait) { _requestWait = wait; }
        public void AddCallbackError(System.Action<string> error) { _requestError += error; }
		public void SetCallbackStart(System.Action<WWWPacketDeco> start) { _requestStart = start; }
        public void SetCallbackEnd(System.Action end) { _requestEnd = end; }

        public void ClearCallback()
        {
            _requestFailed = null;
            _requestWait = null;
            _requestError = null;
			_requestStart = null;
            _requestEnd = null;
        }

        /// <summary>
        /// Stops the running coroutine and drops the in-flight and queued requests without calling
        /// any callback; the coroutine calls the end and failure callbacks itself around this call.
        /// </summary>
        public void ClearAllRequest()
        {
			if (_currentCoroutine != null)
				StopCoroutine (_currentCoroutine);
			_currentCoroutine = null;

			if (_currentWWW != null)
				_currentWWW._packetData.Clear();

            _currentWWW = null;

            _requestQueue.Clear();
            _requestList.Clear();
            _requestWaitNameList.Clear();
        }

		WWWPacketDeco _currentWWW = null;
		Coroutine _currentCoroutine = null;
		/// <summary>
		/// The poll period, which is also the amount added to the elapsed time on each poll. With a
		/// 15 s timeout, the check first passes at about 15.2 s, on the 76th poll, before float
		/// rounding.
		/// </summary>
		const float _checkTimeInterval = 0.2f;

		IEnumerator RequestCorutineQueue(WWWPacketDeco data)
		{
            if (_requestStart != null)
                _requestStart(data);

			// The first WWW comes from the packet; each retry replaces www with the one Repeat
			// returns.
			WWW www = data._packetData.GetWWW();

			Debug.Log("Start Time : " + Time.time + " : " + www.url);

            while (true)
            {
                yield return new WaitForSeconds(_checkTimeInterval);

                // Timeout is counted by summing poll intervals. Time spent yielding on a wait
                // object adds nothing, and Repeat resets the sum.
                if (data.IsTimeOut(_checkTimeInterval))
                {
                    Debug.Log("End Time : " + Time.time);

                    // With the default repeat count of 2, timeouts at counts 0 and 1 are retried.
                    // At count 2, IsRepeat is false and the request fails, which allows three
                    // attempts in all.
                    if (data.IsRepeat())
                    {
                        Debug.Log("Wait");

						// Without a wait handler, the retry happens immediately. With one, the end
						// callback fires first, and the coroutine then waits until the wait object
						// completes.
						if (_requestWait != null)
						{
							if (_requestEnd != null)
								_requestEnd();

							CorutineWait wait = new CorutineWait(data._packetData);

							_requestWait (wait);

							yield return wait;

							data.ClearItem();
						}

					    // A null result means the retry budget is used up: the end callback runs,
					    // all state is cleared, and then the failure callbacks run.
					    www = data.Repeat();
                        if( www == null )
                        {
                            if (_requestEnd != null)
                                _requestEnd();

                            ClearAllRequest();

                            if( _requestFailed != null )
                                _requestFailed();

                            break;
                        }

					    if (_requestStart != null)
						    _requestStart(data);
                    }
                    else
                    {
                        if (_requestEnd != null)
                            _requestEnd();

                        Debug.Log("Not Repeat");

                        ClearAllRequest();

                        if (_requestFailed != null)
                            _requestFailed();

                        break;
                    }
                }

                // This runs on the same poll even right after a retry has started, although the
                // new WWW is normally not done yet.
                if (www.isDone)
                {
					Debug.Log("End Time : " + Time.time + " : " + www.url);

                    if (!string.IsNullOrEmpty(www.error))
                    {
						Debug.Log("Http Error : " + www.error + " _ " + data._packetData.PageName);

                        // Only requests with unlimited retries (-1) retry on an HTTP error. Any
                        // other count reports the error once and clears the whole queue.
                        if (data._repeatCount == -1)
                        {
							if (_requestWait != null)
							{
								if (_requestEnd != null)
									_requestEnd();

								CorutineWait wait = new CorutineWait(data._packetData);

								_requestWait(wait);

								yield return wait;

								data.ClearItem();
							}

						    www = data.Repeat();
                            if( www == null )
                            {
                                if (_requestEnd != null)
                                    _requestEnd();

                                ClearAllRequest();

                                if (_requestFailed != null)
                                    _requestFailed();

                                break;
                            }

							if (_requestStart != null)
							    _requestStart(data);

                            continue;
                        }
                        else
                        {
							if (_requestEnd != null)
								_requestEnd();

							if (_requestError != null)
								_requestError(www.error);

							ClearAllRequest();
						}
                    }
                    else if (string.IsNullOrEmpty(www.text))
                    {
						// An empty body is reported as an error, but unlike an HTTP error it
						// leaves the queue intact.
						if (_requestEnd != null)
							_requestEnd();

						if (_requestError != null)
							_requestError("Result Is Empty");

						Debug.Log("Result Is Empty");
                    }
                    else
                    {
						// The text reaches the packet only while this request is still current;
						// otherwise all request state is cleared.
						if (_currentWWW != null && _currentWWW._packetData != null)
						{
							// Removes any U+FEFF byte order mark at either end before the packet
							// parses the text.
							string text = www.text.Trim('\uFEFF');
							_currentWWW._packetData.OnSuccess(text);
						}
						else
							ClearAllRequest();

						if (_requestEnd != null)
							_requestEnd();
                    }

					// A request that is still marked current releases its packet and the in-flight
					// marker, which lets Update start the next request.
					if (_currentWWW != null)
					{
						if (_requestWaitNameList.Contains(_currentWWW._packetData.PageName))
							_requestWaitNameList.Remove(_currentWWW._packetData.PageName);

						_currentWWW._packetData.Clear ();
						_currentWWW = null;
					}

                    break;
                }
            }
		}

        /// <summary>
        /// The defaults are a 15 second timeout and 2 retries, which allows up to three attempts on
        /// timeout.
        /// </summary>
        public void AddRequestQueue(Packet packet, float timeout = 15.0f, int repeatcount = 2)
        {
            // 같은 요청일 때 처리
            if(_currentWWW != null)
            {
                // While a cs_game_start request is in flight, every new request is dropped.
                if ( _currentWWW._packetData.PageName == "cs_game_start" )
                    return;

               // A packet equal to the one in flight is ignored; Packet.Equal decides what counts
               // as equal.
               if( _currentWWW._packetData.Equal(packet) )
                {
                    Debug.Log("Already Request CurrentWWW");
                    return;
                }
            }

			// A cs_game_start request cancels everything in flight and queued before it is added,
			// and no end or failure callback runs for the cancelled requests.
			if (packet.PageName == "cs_game_start") {
				if (_currentCoroutine != null)
					StopCoroutine (_currentCoroutine);
                _currentWWW = null;

                ClearAllRequest();
			}

			if (_requestWaitNameList.Contains (packet.PageName)) {
				Debug.Log ("Already Request Wait");
				return;
			}

			WWWPacketDeco nextdata = new WWWPacketDeco (packet, timeout, repeatcount);

			_requestQueue.Enqueue(nextdata);

			Debug.Log ("AddRequestQueue : " + packet.PageName + " _ " + _requestQueue.Count);
		}

		public void CallRequestError ( string msg )
		{
			if (_requestError != null)
				_requestError ( msg );
		}

        /// <summary>
        /// Instance points to the most recently awakened component, so other scripts can reach it
        /// from their Start.
        /// </summary>
        void Awake()
        {
            WWWManager.Instance = this;
        }

        /// <summary>
        /// Starts at most one request per frame, and only when none is in flight.
        /// </summary>
        void Update()
        {
			if (_requestQueue.Count <= 0)
				return;
			
			if (_currentWWW != null)
				return;

			_currentWWW = _requestQueue.Dequeue ();

			if (_requestWaitNameList.Contains (_currentWWW._packetData.PageName))
				_requestWaitNameList.Remove (_currentWWW._packetData.PageName);
			
            _currentCoroutine = StartCoroutine(RequestCorutineQueue(_currentWWW));
        }
	}

    /// <summary>
    /// Holds the retry state for one queued packet: how many retries have run and how much poll
    /// time has passed since the last attempt.
    /// </summary>
    public class WWWPacketDeco
    {
		public Packet _packetData = null;
		/// <summary>
		/// Retries performed so far; Repeat passes this to Packet.Repeat.
		/// </summary>
		public int _currentCount = 0;
        /// <summary>
        /// Poll time summed since the last attempt; Repeat resets it.
        /// </summary>
        public float _currentDelta = 0f;

		// -1 무한
        public int _repeatCount = 2;

        // 연결이 없어서 다시 요청 하는 기준 시간 
        public float _timeOut = 6f;
		
		public WWWPacketDeco( Packet packet, float timeout, int repeatcount )
		{
            _packetData = packet;
            _timeOut = timeout;
            _repeatCount = repeatcount;
        }

        public void ClearItem()
        {
            _packetData.Clear();
        }
        
        /// <summary>
        /// Adds the interval before comparing, so every call moves the clock forward.
        /// </summary>
        public bool IsTimeOut(float deltatime)
        {
            return (_currentDelta += deltatime) > _timeOut;
        }

        /// <summary>
        /// Always true for -1; otherwise true while fewer retries than the limit have run.
        /// </summary>
        public bool IsRepeat()
        {
			if (_repeatCount == -1)
				return true;

            return _currentCount < _repeatCount;
        }

        /// <summary>
        /// Increments the count before checking it, so with a repeat count of 2 the third call
        /// returns null. With -1 the count never increases, and Packet.Repeat always receives 0.
        /// </summary>
        public WWW Repeat()
        {
            if (_repeatCount != -1)
            {
                if ((_currentCount += 1) > _repeatCount)
                    return null;
            }

            ClearItem();

            _currentDelta = 0f;

            return _packetData.Repeat(_currentCount);
        }
    }
}
