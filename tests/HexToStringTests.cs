/*
 * Tests the HEX_TO_STRING module on its own, set up in the same order Host uses. Convert sets
 * string input 0 and then reads output 0's stored Value at once. That works because the stub runs
 * input handlers on the caller's thread.
 */
using Crestron.Logos.SplusObjects;
using UserModule_HEX_TO_STRING;
using Xunit;

public class HexToStringTests
{
    readonly UserModuleClass_HEX_TO_STRING module = new UserModuleClass_HEX_TO_STRING("HEX", "1", CrestronStringEncoding.eEncodingASCII);

    public HexToStringTests()
    {
        module.LogosSplusInitialize();
        module.LogosSimplSharpInitialize();
        module.FunctionMain(null);
    }

    string Convert(string rx)
    {
        module.m_StringInputList[0].Set(rx);
        return module.m_StringOutputList[0].Value;
    }

    [Fact]
    public void EachByteBecomesTwoUppercaseHexDigits()
    {
        Assert.Equal("4869", Convert("Hi"));
        Assert.Equal("01FF", Convert("\u0001\u00FF"));
        Assert.Equal("", Convert(""));
    }

    [Fact]
    public void AFullInputFitsTheOutput()
    {
        Assert.Equal(510, Convert(new string('\u00AB', 255)).Length);
    }
}
