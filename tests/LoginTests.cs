using UnityEngine;
using Xunit;

// Jobs 2 and 3: account and game-server login.
public class LoginTests
{
	[Fact]
	public void NewAccountCreatesItsCharacterAndLogsIn()
	{
		Scene.Load();
		Scene.LogIn("boxer01", "secret01");
		PacketHallRoad player = CSDataCenter.m_PKHallRoad;
		Assert.False(string.IsNullOrEmpty(player.Name));
		Assert.Equal(1, player.LV);
		GameServer.Player stored = Scene.Server.World.Accounts["boxer01"].Player;
		Assert.Equal(stored.Name, player.Name);
		Assert.Equal(stored.Coin[0], player.Coin_General);
		Assert.Equal(stored.LastUse, CSDataCenter.m_PKRoleInfo.RoleID);
		Assert.Equal(stored.Items["0201001"], CSDatabase.instance.GetItemAmount("0201001"));
		Assert.NotNull(CSDatabase.instance.GetInventoryOwn("0101001"));
	}
}
