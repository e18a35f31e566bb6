using System.Text;
using Public;
using Xunit;

public class PublicTests
{
    [Fact]
    public void Utf16TextFromAPacketHasItsInvalidUnitsReplaced()
    {
        byte[] data = Encoding.Unicode.GetBytes("xAb\uFFFEc\uD83D\uDE00");
        Assert.Equal("Ab?c??", TextTool.safeGetUTF16String(data, 2, data.Length - 2));
    }
}
