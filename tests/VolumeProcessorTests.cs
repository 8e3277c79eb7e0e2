/*
 * Drives the volume processor module through Host, wired as the example wires it. Start builds the
 * Host with a device function that records every TODEVICE frame in frames before passing it on, so
 * each test calls Start before it uses host. Payload builds device payloads, and Out reads an
 * output as a signed value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using Stubs;
using Xunit;

public class VolumeProcessorTests
{
    /// <summary>
    /// The 0x12 command byte and eight zero bytes that come before a set frame's payload.
    /// FaderDevice copies the payload from offset 9, just past them.
    /// </summary>
    const string SetHeader = "\u0012\0\0\0\0\0\0\0\0";
    readonly List<string> frames = new List<string>();
    readonly FaderDevice fader = new FaderDevice();
    Host host;

    // Wires the modules as the example does, with each frame on TODEVICE kept for the test.
    void Start(Func<string, string> device)
    {
        host = new Host(frame => { frames.Add(frame); return device(frame); }, TextWriter.Null);
    }

    // Twelve 16-bit words as the set frame's payload: four shifts, four main and four aux levels.
    static string Payload(params int[] words)
    {
        return string.Concat(words.Select(word => $"{(char)(word & 0xFF)}{(char)(word >> 8)}"));
    }

    /// <summary>
    /// The cast to short makes levels such as -900 read as negative, since the output holds a
    /// ushort.
    /// </summary>
    short Out(uint index) { return (short)host.Volume.m_AnalogOutputList[index].Value; }

    [Fact]
    public void GetVolumesSetsEachOutputFromItsOwnSlot()
    {
        // Main output i pairs level word 4+i with shift word i: 16384 at shift 0 gives -60, and
        // 32767 at shift 3 gives 180. Aux outputs 4-7 take words 8-11 with no shift: 3277 gives
        // -200.
        string reply = "\u0011" + Payload(0, 0, 3, 1, 16384, 0, 32767, 23142, 1000, 3277, 10362, 16422);
        Start(frame => frame[0] == '\u0011' ? reply : null);
        host.Apply("GETVOLUMES");
        Assert.Equal(new[] { "\u0011\0\0\0\0\0\0\0\0" }, frames);
        Assert.Equal(new short[] { -60, -900, 180, 30, -305, -200, -100, -60 }, Enumerable.Range(0, 8).Select(i => Out((uint)i)));
    }

    [Fact]
    public void AMainVolumeChangeSendsItsShiftAndLevelAndReadsBack()
    {
        Start(fader.Answer);
        host.Run(new StringReader("GETVOLUMES\nVOLUME2IN -100"), TextWriter.Null);
        // frames[1] is the set frame, because the GETVOLUMES read comes first. Slot 2 gets shift 0
        // and level 10362 for -100, and every other word keeps FaderDevice's starting 32767 at
        // shift 0.
        Assert.Equal(SetHeader + Payload(0, 0, 0, 0, 32767, 10362, 32767, 32767, 32767, 32767, 32767, 32767), frames[1]);
        Assert.Equal(-100, Out(1));
        // Output 0 keeps 0, the value that 32767 at shift 0 gives.
        Assert.Equal(0, Out(0));
    }

    [Fact]
    public void AnAuxVolumeChangeSendsOnlyItsLevel()
    {
        Start(fader.Answer);
        host.Run(new StringReader("GETVOLUMES\nAUXVOLUME1_3IN -200"), TextWriter.Null);
        // Only aux word 10 changes, to 3277 for -200, and all four shifts stay 0.
        Assert.Equal(SetHeader + Payload(0, 0, 0, 0, 32767, 32767, 32767, 32767, 32767, 32767, 3277, 32767), frames[1]);
        Assert.Equal(-200, Out(6));
    }

    [Fact]
    public void AChangeOrPushWhileASetCycleRunsIsDropped()
    {
        bool changed = false;
        // The changed flag limits the nested inputs to the first set frame. Because handlers run
        // on the caller's thread, these Apply calls arrive while the module is still sending that
        // frame.
        Start(frame =>
        {
            if (frame[0] == '\u0012' && !changed)
            {
                changed = true;
                host.Apply("VOLUME3IN -60");
                host.Apply("GETVOLUMES");
            }
            return fader.Answer(frame);
        });
        host.Run(new StringReader("GETVOLUMES\nVOLUME2IN -100"), TextWriter.Null);
        // One set frame, two read frames and output 2 still at 0 show that the nested change and
        // push started no frames of their own.
        Assert.Single(frames, frame => frame[0] == '\u0012');
        Assert.Equal(2, frames.Count(frame => frame[0] == '\u0011'));
        Assert.Equal(0, Out(2));
    }

    [Fact]
    public void AnUnreadableLineIsReportedAndReadingGoesOn()
    {
        StringWriter output = new StringWriter(), error = new StringWriter();
        // "FOO 1" names no input, "VOLUME1IN" has no number, and "loud" does not parse, so each of
        // these three lines writes one message to error. "RX$ Hi" is still handled afterwards.
        new Host(fader.Answer, output).Run(new StringReader("FOO 1\nVOLUME1IN\nVOLUME1IN loud\nRX$ Hi"), error);
        Assert.Equal(3, error.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
        Assert.Equal("TX$ 4869" + Environment.NewLine, output.ToString());
    }
}
