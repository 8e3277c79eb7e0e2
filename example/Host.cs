// The start: does the host runtime's part for both user modules, one signal change a line.
using System;
using System.IO;
using System.Text;
using Crestron.Logos.SplusObjects;
using Stubs;
using UserModule_HEX_TO_STRING;
using UserModule_SMS_NET_5535_FAMILY_VOLUME_PROCESSOR_V2_1;

namespace Example
{
    public class Host
    {
        // The volume processor's analog signals 0-7, inputs with "IN" and outputs with "OUT".
        static readonly string[] Channels = { "VOLUME1", "VOLUME2", "VOLUME3", "VOLUME4", "AUXVOLUME1_1", "AUXVOLUME1_2", "AUXVOLUME1_3", "AUXVOLUME1_4" };

        public readonly UserModuleClass_HEX_TO_STRING Hex = new UserModuleClass_HEX_TO_STRING("HEX", "1", CrestronStringEncoding.eEncodingASCII);
        public readonly UserModuleClass_SMS_NET_5535_FAMILY_VOLUME_PROCESSOR_V2_1 Volume = new UserModuleClass_SMS_NET_5535_FAMILY_VOLUME_PROCESSOR_V2_1("VOLUME", "2", CrestronStringEncoding.eEncodingASCII);

        // Starts both modules, prints each value an output takes, and hands each frame on
        // TODEVICE to the device, whose answer comes in on FROMDEVICE.
        public Host(Func<string, string> device, TextWriter output)
        {
            foreach (SplusObject module in new SplusObject[] { Hex, Volume })
            {
                module.LogosSplusInitialize();
                module.LogosSimplSharpInitialize();
                module.FunctionMain(null);
            }
            Hex.m_StringOutputList[0].Changed += text => output.WriteLine("TX$ " + text);
            Volume.m_StringOutputList[8].Changed += frame =>
            {
                output.WriteLine("TODEVICE " + Convert.ToHexString(Encoding.Latin1.GetBytes(frame)));
                string answer = device(frame);
                if (answer != null) Volume.m_StringInputList[8].Set(answer);
            };
            for (uint i = 0; i < Channels.Length; i++)
            {
                string name = Channels[i] + "OUT";
                Volume.m_AnalogOutputList[i].Changed += value => output.WriteLine(name + " " + (short)value);
            }
        }

        // Takes one line: "RX$ text", "GETVOLUMES", or an analog input's name and a signed number.
        public void Apply(string line)
        {
            string[] words = line.Split(' ', 2);
            if (words[0] == "RX$")
            {
                Hex.m_StringInputList[0].Set(words.Length > 1 ? words[1] : "");
                return;
            }
            if (words[0] == "GETVOLUMES")
            {
                Volume.m_DigitalInputList[0].Push();
                return;
            }
            int channel = Array.FindIndex(Channels, name => name + "IN" == words[0]);
            if (channel < 0 || words.Length < 2 || !short.TryParse(words[1], out short value))
                throw new FormatException("cannot read: " + line);
            Volume.m_AnalogInputList[(uint)channel].Set((ushort)value);
        }

        public void Run(TextReader input, TextWriter error)
        {
            for (string line; (line = input.ReadLine()) != null;)
            {
                try { Apply(line); }
                catch (FormatException e) { error.WriteLine(e.Message); }
            }
        }

        static void Main()
        {
            new Host(new FaderDevice().Answer, Console.Out).Run(Console.In, Console.Error);
        }
    }
}
