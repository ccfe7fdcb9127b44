using UnityEngine;
using Xunit;

// Notifications reach their observers by name: level 1's tutorial turns the kitchen off, then on object by object.
public class NotificationTests : GameTest
{
	[Fact]
	public void TheTutorialTurnsTheKitchenOffThenTheOvenOn()
	{
		NewProfile();
		Run("call TransitionManager.LoadLevel 1 true false", "wait 6");
		var oven = GameObject.Find("CakeOven1(Clone)").GetComponent<BaseObject>();
		var biscuit = GameObject.Find("Biscuit(Clone)").GetComponent<BaseObject>();
		Assert.True(oven.Available);
		Run("click LevelStartPanel/Continue", "wait 2");
		Assert.False(oven.Available);
		Assert.False(biscuit.Available);
		NotificationCenter.DefaultCenter().PostNotification(null, "TurnOnObject", "CakeOven1");
		Assert.True(oven.Available);
		Assert.False(biscuit.Available);
	}
}
