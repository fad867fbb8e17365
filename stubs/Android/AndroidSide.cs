// The Android side's call record (no Android class): every call the app makes into the stand-ins of this project, for the host to print and the tests to read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Android
{
    public static class AndroidSide
    {
        /// <summary>
        /// Each call as "method(arg1, arg2)": strings as they are, numbers in invariant culture,
        /// booleans as true/false, null as null, any other object by its type name.
        /// </summary>
        public static readonly List<string> Calls = new List<string>();

        public static event Action<string> Called;

        private static readonly JsonSerializerOptions s_JsonOptions = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        internal static void Record(string method, params object[] args)
        {
            string call = method + "(" + string.Join(", ", args.Select(Format)) + ")";
            Calls.Add(call);
            if (Called != null)
            {
                Called(call);
            }
        }

        // The JSON the Android side sends through UnitySendMessage; non-ASCII text is kept as it is.
        internal static string ToJson(object value)
        {
            return JsonSerializer.Serialize(value, s_JsonOptions);
        }

        private static string Format(object arg)
        {
            if (arg == null)
            {
                return "null";
            }
            if (arg is bool b)
            {
                return b ? "true" : "false";
            }
            if (arg is string s)
            {
                return s;
            }
            if (arg is IFormattable f)
            {
                return f.ToString(null, CultureInfo.InvariantCulture);
            }
            return arg.GetType().Name;
        }
    }
}
