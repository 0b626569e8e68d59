/*
 * Writes prefixed, colour-tagged messages to the Unity console, formatting arguments with en-GB
 * culture; nothing is written when either the static AllowLogging switch or the instance's Enabled
 * flag is false.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace _Toolkit.Utilities
{
    public class TKDebug
    {
        private string _msgPrefix;
        private string _msgColor = "white";
        public static bool AllowLogging = true;
        public bool Enabled = true;

        StringBuilder builder = new StringBuilder();
        CultureInfo culture = new CultureInfo("en-GB");

        public TKDebug(string prefix, string color = "white")
        {
            _msgPrefix = prefix;
            _msgColor = color;
        }

        public void Log(string baseMsg, params object[] components)
        {
            Log(baseMsg, null, components);
        }

        public void Log(string baseMsg, UnityEngine.Object interest, params object[] components)
        {
            if (!AllowLogging || !Enabled)
                return;

            // Clears the reused builder so each message starts empty.
            builder.Length = 0;

            builder.AppendFormat("<color={0}>[{1}] ", _msgColor, _msgPrefix);
            // baseMsg is a composite format string: "hp {0}" with 5 gives "hp 5".
            builder.AppendFormat(culture, baseMsg, components);
            builder.AppendFormat("</color>");

            UnityEngine.Debug.Log(builder.ToString(), interest);
        }
    }
}
