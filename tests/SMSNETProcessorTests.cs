/*
 * Checks SMSNETProcessor's conversions between a 16-bit level with a shift count and tenths of a
 * dB.
 */
using SMSNET;
using Xunit;

public class SMSNETProcessorTests
{
    readonly SMSNETProcessor processor = new SMSNETProcessor();

    [Theory]
    [InlineData(16384, 0, -60)]
    [InlineData(0, 0, -900)]
    [InlineData(32767, 3, 180)]
    [InlineData(32767, 4, 200)]
    public void GetdBGivesTenthsOfAdB(ushort level, ushort shift, short dB)
    {
        Assert.Equal(dB, processor.GetdB(level, shift));
    }

    [Theory]
    [InlineData(-60, "\u0026\u0040")]
    [InlineData(200, "\u00FF\u004F")]
    public void SetdBGivesTheLevelLowByteFirst(short dB, string level)
    {
        Assert.Equal(level, processor.SetdB(dB));
    }

    [Theory]
    [InlineData(-100, 0)]
    [InlineData(30, 1)]
    [InlineData(60, 2)]
    [InlineData(120, 3)]
    [InlineData(200, 4)]
    public void GetdBReadsBackWhatSetdBGave(short dB, ushort shift)
    {
        string level = processor.SetdB(dB);
        // The two chars from SetdB are joined low byte first: 0x26 and 0x40 give 16422. The level
        // is then read back with the shift that each case pairs with its dB value.
        Assert.Equal(dB, processor.GetdB((ushort)(level[0] + (level[1] << 8)), shift));
    }
}
