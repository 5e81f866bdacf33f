/*
 * Checks that join prints the numbers with the given separator, or runs them together for none.
 */
using Xunit;

public class ConvertIntArrayToStringTests
{
    [Fact]
    public void JoinsWithAndWithoutSeparator()
    {
        string output = Play.Run("", Play.NewSaveFolder(), "join , 4 5 6", "join none 4 5");
        Assert.Equal(new[] { "4,5,6", "45" }, output.Trim().Split('\n'));
    }
}
