using System;
using UnityEngine;

namespace Midavex.Internal
{
    class Logger : IDisposable
    {
        private string klassName;
        private string methodName;

        public Logger()
        {
            methodName = "";
            klassName = "";
        }

        public Logger(string _klassName, string _methodName)
        {
            SetDebugData(_klassName, _methodName);
            LogEnter();
        }

        public void Dispose()
        {
            LogLeave();
        }

        void SetDebugData(string _klassName, string _methodName)
        {
            klassName = _klassName;
            methodName = _methodName;
        }

        void LogEnter()
        {
        }

        void LogLeave()
        {
        }
    }
}
