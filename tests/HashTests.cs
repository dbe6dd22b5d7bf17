using Xunit;

// Hash.HashSensetive is HMAC-SHA256 of the message keyed with the secret, as upper-case hex.
public class HashTests
{
    [Fact]
    public void HashSensetiveGivesTheKnownHmacSha256()
    {
        Assert.Equal("F7BC83F430538424B13298E6AA6FB143EF4D59A14946175997479DBC2D1A3CD8",
            Hash.HashSensetive("The quick brown fox jumps over the lazy dog", "key"));
    }
}
