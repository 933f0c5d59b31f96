using System.Collections.Generic;
using System.Text;
using UnityEngine;
using JalriNor.DotNet;

namespace JalriNor.Global
{
    /// <summary>
    /// Responsible for sending Flurry's event and building its console message.
    /// </summary>
    public abstract class ZAbstractFlurrySender
    {
        //
        // construction

        protected ZAbstractFlurrySender()
        {
        }


        //
        // public

        /// <summary>
        /// Sends Flurry's event. Then builds the console message with format:
        /// <code>*flurryEvent*[key1=value1 key2=value2 ...]</code>
        /// </summary>
        public void LogEvent(string flurryEvent, Dictionary<string, string> eventParams)
        {
            // The event is sent before the console message is built, so the send happens even if
            // building the message fails.
            SendEvent(flurryEvent, eventParams);
            LogToConsole(flurryEvent, eventParams);
        }

        /// <summary>
        /// Constructs params using format args and forwards them to LogEvent(*, params).
        /// Even index represents key name while odd value.
        /// </summary>
        public void LogEvent(string flurryEvent, params object[] formatArgs)
        {
            // With no format args the dictionary stays null, which is passed on as-is and makes
            // the console message carry no brackets.
            Dictionary<string, string> dict = null;
            if (formatArgs.Length > 0)
            {
                int nArgs = formatArgs.Length;
                dict = new Dictionary<string, string>();

                // Args are read in key/value pairs; a duplicate key keeps the later value.
                for (int i = 0; i < nArgs; i += 2)
                    dict[formatArgs[i].ToString()] = formatArgs[i + 1].ToString();
            }

            LogEvent(flurryEvent, dict);
        }

        /// <summary>
        /// Formats the value range defined by the array. The array's form is
        /// { threshold_1, threshold_2, ... }.
        /// Example: { 100, 200, 300 } , curValue = 230. Outcome =  "200 - 299".
        /// For curValue = 500 the result is "300+".
        /// </summary>
        public string FormatRange(int[] arrScale, int curValue)
        {
            string strResult = null;

            // k ends as the index of the first threshold above curValue, or Length when none is;
            // thresholds are expected in ascending order.
            int k = 0;
            for (k = 0; k < arrScale.Length; k++)
            {
                if (curValue < arrScale[k])
                    break;
            }


            // Below the first threshold, e.g. { 100, 200 } with 50 gives "<100".
            if (k == 0)
                strResult = "<" + arrScale[0];
            else if (k == arrScale.Length)
                strResult = arrScale[k - 1] + "+";
            else
            {
                int iMin = arrScale[k - 1];
                int iMax = arrScale[k] - 1;
                // Adjacent thresholds one apart collapse to a single number, e.g. { 5, 6 } with 5
                // gives "5" instead of "5 - 5".
                if (iMin == iMax)
                    strResult = iMin.ToString();
                else
                    strResult = iMin + " - " + iMax;
            }

            return strResult;
        }


        //
        // protected
        
        protected abstract void SendEvent(string flurryEvent, Dictionary<string, string> eventParams);


        //
        // private

        static StringBuilder _messageBuilder = new StringBuilder(1024);

        private void LogToConsole(string flurryEvent, IDictionary<string, string> dict)
        {
            // The builder is static and shared by every sender, so it is cleared before each
            // message.
            _messageBuilder.Clear();
            _messageBuilder.Append(flurryEvent);

            if (dict != null)
            {
                _messageBuilder.Append("[");

                foreach (KeyValuePair<string, string> kvp in dict)
                {
                    _messageBuilder.Append(" ");
                    _messageBuilder.Append(kvp.Key);
                    _messageBuilder.Append("=");
                    _messageBuilder.Append(kvp.Value);
                }

                _messageBuilder.Append("]");
            }
        }

    }
}
