// Stand-in of the host runtime's string functions, with only the members the modules call.
using System;
using System.Threading;
using Crestron.Logos.SplusObjects;

namespace Crestron.Logos.SplusLibrary
{
    public static class Functions
    {
        public static int Length(CrestronString text) { return text.ToString().Length; }

        public static string Chr(int code) { return ((char)code).ToString(); }

        public static void ClearBuffer(CrestronString buffer) { buffer.UpdateValue(""); }

        // Blocks until the input holds count bytes, then takes them out of it.
        public static string Gather(int count, CrestronString input)
        {
            return Take(input, held => held.Length >= count ? count : -1);
        }

        // Blocks until the input holds the delimiter, then takes everything through it out of it.
        public static string Gather(string delimiter, CrestronString input)
        {
            return Take(input, held =>
            {
                int at = held.IndexOf(delimiter, StringComparison.Ordinal);
                return at < 0 ? -1 : at + delimiter.Length;
            });
        }

        static string Take(CrestronString input, Func<string, int> end)
        {
            lock (input)
            {
                int length;
                while ((length = end(input.ToString())) < 0) Monitor.Wait(input);
                string held = input.ToString();
                input.UpdateValue(held.Substring(length));
                return held.Substring(0, length);
            }
        }
    }
}
