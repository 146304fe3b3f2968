using Xunit;

public class ServerListTests
{
    [Fact]
    public void Placeholder() { Assert.Null(new CSServerList().m_IP); }
}
