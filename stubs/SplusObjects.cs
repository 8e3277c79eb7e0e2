// Stand-in of the host runtime (the control processor's runtime that creates and drives the
// user modules): signals, strings and the module base, with only the members the modules call.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Amib.Threading.Internal;

namespace Amib.Threading.Internal
{
    public delegate object SmartThreadSPLUSGLobalEventHandler(object eventInfo);
}

namespace Crestron.Logos.SplusObjects
{
    public enum CrestronStringEncoding { eEncodingASCII, eEncodingANSI }

    // Holds bytes 0-255 as chars, cut to its capacity. Each change wakes a Gather waiting on it.
    public class CrestronString
    {
        readonly int capacity;
        string value = "";

        public CrestronString(CrestronStringEncoding encoding, int capacity, SplusObject owner)
        {
            this.capacity = capacity;
        }

        public void UpdateValue(string text)
        {
            lock (this)
            {
                value = text.Length > capacity ? text.Substring(0, capacity) : text;
                Monitor.PulseAll(this);
            }
        }

        public void UpdateValue(CrestronString text) { UpdateValue(text.ToString()); }

        public override string ToString() { lock (this) return value; }
    }

    public class SignalEventArgs : EventArgs { }

    public class InputChangeHandlerWrapper
    {
        readonly SmartThreadSPLUSGLobalEventHandler handler;
        public readonly bool Flag;

        public InputChangeHandlerWrapper(SmartThreadSPLUSGLobalEventHandler handler, bool flag)
        {
            this.handler = handler;
            Flag = flag;
        }

        // The host's side: each handler runs once, on the caller's thread.
        internal static void CallAll(List<InputChangeHandlerWrapper> handlers)
        {
            foreach (InputChangeHandlerWrapper wrapper in handlers.ToArray())
                wrapper.handler(new SignalEventArgs());
        }
    }

    public class StringInput : CrestronString
    {
        public readonly List<InputChangeHandlerWrapper> OnSerialChange = new List<InputChangeHandlerWrapper>();

        public StringInput(uint index, int capacity, SplusObject owner) : base(CrestronStringEncoding.eEncodingASCII, capacity, owner) { }

        // The host's side: the new string replaces what the input held.
        public void Set(string text)
        {
            UpdateValue(text);
            InputChangeHandlerWrapper.CallAll(OnSerialChange);
        }
    }

    public class StringOutput
    {
        public event Action<string> Changed;
        public string Value { get; private set; } = "";

        public StringOutput(uint index, SplusObject owner) { }

        internal void Send(string text)
        {
            Value = text;
            Changed?.Invoke(text);
        }
    }

    public class AnalogInput
    {
        public readonly List<InputChangeHandlerWrapper> OnAnalogChange = new List<InputChangeHandlerWrapper>();
        public ushort Value { get; private set; }
        public short ShortValue => (short)Value;

        public AnalogInput(uint index, SplusObject owner) { }

        public void Set(ushort value)
        {
            Value = value;
            InputChangeHandlerWrapper.CallAll(OnAnalogChange);
        }
    }

    public class AnalogOutput
    {
        ushort value;
        public event Action<ushort> Changed;

        public AnalogOutput(uint index, SplusObject owner) { }

        public ushort Value
        {
            get => value;
            set { this.value = value; Changed?.Invoke(value); }
        }
    }

    public class DigitalInput
    {
        public readonly List<InputChangeHandlerWrapper> OnDigitalPush = new List<InputChangeHandlerWrapper>();

        public DigitalInput(uint index, SplusObject owner) { }

        public void Push() { InputChangeHandlerWrapper.CallAll(OnDigitalPush); }
    }

    public class SplusExecutionContext
    {
        public int SourceCodeLine;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int index, bool a, bool b) { }
    }

    // Nothing here reads the structure's attributes, so populating them has no effect.
    public class SplusStructureBase
    {
        public SplusStructureBase(SplusObject caller) { }

        public void PopulateCustomAttributeList(bool inherit) { }
    }

    public class SocketInfo
    {
        public SocketInfo(int count, SplusObject owner) { }

        public string ResolveHostName(string host) { return Dns.GetHostAddresses(host)[0].ToString(); }
    }

    public static class InitialParametersClass
    {
        public static Func<string, string> ResolveHostName;
    }

    public abstract class SplusObject
    {
        public readonly Dictionary<uint, DigitalInput> m_DigitalInputList = new Dictionary<uint, DigitalInput>();
        public readonly Dictionary<uint, AnalogInput> m_AnalogInputList = new Dictionary<uint, AnalogInput>();
        public readonly Dictionary<uint, AnalogOutput> m_AnalogOutputList = new Dictionary<uint, AnalogOutput>();
        public readonly Dictionary<uint, StringInput> m_StringInputList = new Dictionary<uint, StringInput>();
        public readonly Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
        protected SplusStructureBase NVRAM;

        protected SplusObject(string instanceName, string referenceId, CrestronStringEncoding encoding) { }

        public abstract void LogosSplusInitialize();
        public abstract void LogosSimplSharpInitialize();
        public abstract object FunctionMain(object obj);

        protected SplusExecutionContext SplusThreadStartCode(SignalEventArgs args) { return new SplusExecutionContext(); }
        protected SplusExecutionContext SplusFunctionMainStartCode() { return new SplusExecutionContext(); }
        protected void ObjectCatchHandler(Exception e) { Console.Error.WriteLine(e); }
        protected void ObjectFinallyHandler(SignalEventArgs args = null) { }

        // Positions count from 1.
        protected ushort Byte(CrestronString text, int position) { return text.ToString()[position - 1]; }

        protected void MakeString(CrestronString target, string format, params object[] args) { target.UpdateValue(string.Format(format, args)); }
        protected void MakeString(StringOutput target, string format, params object[] args) { target.Send(string.Format(format, args)); }
    }
}
