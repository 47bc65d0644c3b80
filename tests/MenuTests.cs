using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void GameStartsIntoTheMenu()
	{
		Play.Start(new System.Collections.Generic.Dictionary<string, object> { { "Music-Volume", 60 } });
		Assert.Equal("Menu", Host.CurrentScene);
		Assert.Contains("Play", Host.ActiveButtons());
		Assert.True(Play.Reported("sound menu-music 0.6"));
	}
}
