/*
 * Checks level 3's shop: the money, piaster and plate displays, the upgrade window opened by hover
 * or click, the artifact shop, and Start. Scores come from saved level dumps, and extra money
 * comes from UserData.CheatMoney. Shop saves tips off before loading, then returns the first
 * display shown. After changing CheatMoney, a test reloads level 3 to see the new amount.
 */
using System.Linq;
using UnityEngine.SceneManagement;
using Xunit;

// Shop jobs: the money, the upgrade plates and window, the artifact shop and Start; then the money and piaster rules.
public class ShopTests : GameTest
{
	// A profile (tips off) that passed levels 1 and 2 with these scores, in level 3's shop.
	string Shop(int score1 = 30, int score2 = 60, int piasters = 0)
	{
		Run("call UserData.AddAndSetProfile Anna", "call UserData.SaveOffTips true");
		UserData.I.SaveLevelDump(new LevelDump(1, score1));
		UserData.I.SaveLevelDump(new LevelDump(2, score2));
		UserData.I.AddPiasters(piasters);
		return Run("call TransitionManager.LoadLevel 3", "wait 5", "show");
	}

	[Fact]
	public void TheShopShowsTheWorldsMoneyPiastersAndPlatesByPrice()
	{
		var shown = Shop(30, 60, 7);
		// The world's money is the sum of the saved scores, 30 + 60 = 90; adding CheatMoney 40
		// later makes it 130.
		Assert.Contains("ShopUI/Money text=\"90\"", shown);
		Assert.Contains("ShopUI/Piasters text=\"7\"", shown);
		// With 90, the oven plate is affordable but KitchenFloor is not; at 130 KitchenFloor shows
		// as available too.
		Assert.Contains("PlateCakeOven1 sprite=Sprites/GUI/plate_available", shown);
		Assert.Contains("PlateKitchenFloor sprite=Sprites/GUI/plate_unavailable", shown);
		UserData.I.CheatMoney = 40;
		shown = Run("call TransitionManager.LoadLevel 3", "wait 5", "show");
		Assert.Contains("ShopUI/Money text=\"130\"", shown);
		Assert.Contains("PlateKitchenFloor sprite=Sprites/GUI/plate_available", shown);
	}

	[Fact]
	public void HoverPreviewsTheNextLevelAndLeavingRestoresIt()
	{
		Shop(100, 100);
		// Hovering previews the next level's floor sprite without a buy button, and leaving the
		// plate restores level 1's sprite.
		var shown = Run("hover PlateKitchenFloor", "wait 1", "show");
		Assert.Contains("UpgradePanel=Open", shown);
		Assert.Contains("Room/KitchenFloor sprite=Sprites/Environment/Location01/Upgrade2/KitchenFloor", shown);
		Assert.DoesNotContain("ButtonAcceptUpgrade", shown);
		shown = Run("unhover PlateKitchenFloor", "wait 1", "show");
		Assert.Contains("UpgradePanel=Closed", shown);
		Assert.Contains("Room/KitchenFloor sprite=Sprites/Environment/Location01/Upgrade1/KitchenFloor", shown);
	}

	[Fact]
	public void OkBuysTheUpgradeCloseBuysNothingAndABoughtPlateIsRefused()
	{
		Shop();
		Run("click PlateCakeOven1", "wait 1", "click ButtonCloseUpgrade", "wait 1");
		// Closing the window keeps 90; Ok on the oven costs 80, which leaves 10 and raises its
		// upgrade to 2.
		Assert.Equal(90, UserData.I.GetMoney(1));
		Run("click PlateCakeOven1", "wait 1", "click ButtonAcceptUpgrade", "wait 1");
		var shown = Run("show");
		Assert.Contains("ShopUI/Money text=\"10\"", shown);
		Assert.Contains("PlateCakeOven1 sprite=Sprites/GUI/plate_unavailable", shown);
		Assert.Equal(2, UserData.I.GetUpgrades(1)["CakeOven1"]);
		Assert.Contains("UpgradePanel=Closed", Run("click PlateCakeOven1", "wait 1", "show"));
		UserData.I.CheatMoney = 500;
		Assert.Contains("UpgradePanel=Closed", Run("click PlateCakeOven1", "wait 1", "show"));
	}

	[Fact]
	public void TooExpensiveAndTopLevelPlatesAreRefused()
	{
		Shop(20, 50);
		// With 20 + 50 = 70, KitchenFloor is too dear; with CheatMoney 100, 170 minus the purchase
		// leaves 50, so the floor costs 120.
		Assert.Contains("UpgradePanel=Closed", Run("click PlateKitchenFloor", "wait 1", "show"));
		UserData.I.CheatMoney = 100;
		Run("call TransitionManager.LoadLevel 3", "wait 5", "click PlateKitchenFloor", "wait 1", "click ButtonAcceptUpgrade", "wait 1");
		Assert.Equal(50, UserData.I.GetMoney(1));
		UserData.I.CheatMoney = 1000;
		// With 1070 minus the 120 already spent, 950 remains; the plate, now at its top level,
		// shows no sprite and opens no window.
		var shown = Run("call TransitionManager.LoadLevel 3", "wait 5", "click PlateKitchenFloor", "wait 1", "show");
		Assert.Contains("UpgradePanel=Closed", shown);
		Assert.Contains("Plates/PlateKitchenFloor\n", shown);
		Assert.Equal(950, UserData.I.GetMoney(1));
	}

	[Fact]
	public void TheArtifactShopShowsLockedSlotsAndCloses()
	{
		Shop();
		var shown = Run("click Chest", "wait 8", "show");
		// The first slot offers speedwaiter with Buy disabled, the second door stays locked until
		// day 7, and Start is hidden while the artifact shop is open.
		Assert.Contains("ArtifactShopCanvas/artifact1 image=Sprites/Artifacts/0/speedwaiter", shown);
		Assert.Contains("artifact1/ButtonBuy image=Sprites/GUI/button_buy_disabled button(disabled)", shown);
		Assert.Contains("Door2/Text text=\"Opens after day 7\"", shown);
		Assert.DoesNotContain("ArtifactShopCanvas/artifact2", shown);
		Assert.DoesNotContain("ButtonStart", shown);
		shown = Run("hover artifact1", "wait 1", "show");
		Assert.Contains("PanelArtifactBuy=Open", shown);
		Assert.DoesNotContain("AcceptArtifactBuy", shown);
		Assert.Contains("PanelArtifactBuy=Closed", Run("unhover artifact1", "click artifact1/ButtonBuy", "wait 1", "show"));
		shown = Run("click ButtonBackArtifact", "wait 8", "show");
		Assert.DoesNotContain("ArtifactShopCanvas", shown);
		Assert.Contains("ShopUI/ButtonStart button", shown);
	}

	[Fact]
	public void BuyThenAcceptSpendsPiastersSavesAndAppliesTheArtifactRefuseBuysNothing()
	{
		Shop(piasters: 12);
		// Refuse keeps 12 piasters and leaves speedwaiter at -1; Accept spends 5 and sets it to 0.
		Run("click Chest", "wait 8", "hover artifact1", "click artifact1/ButtonBuy", "wait 1", "click Refuse", "wait 1");
		Assert.Equal(12, UserData.I.GetPiasters());
		Assert.Equal(-1, UserData.I.GetArtifact("speedwaiter"));
		Run("hover artifact1", "click artifact1/ButtonBuy", "wait 1", "click AcceptArtifactBuy", "wait 1");
		Assert.Equal(7, UserData.I.GetPiasters());
		Assert.Equal(0, UserData.I.GetArtifact("speedwaiter"));
		Assert.Contains("ShopUI/Piasters text=\"7\"", Run("show"));
		Run("click ButtonBackArtifact", "wait 8", "click ButtonStart", "wait 5");
		// The bought speedwaiter shows in play as a NavMeshAgent speed of 440, compared to two
		// decimal places.
		Assert.Equal(440f, KattyInteractiveAgent.I.GetComponent<UnityEngine.AI.NavMeshAgent>().speed, 2);
	}

	[Fact]
	public void RestartFromThePauseMenuReloadsTheSameLevelsShop()
	{
		Shop();
		var starter = LevelShopStarter.I;
		Run("click ButtonPause", "wait 1", "click PausePanel/Restart", "wait 1", "click CommonPanel1/Ok", "wait 5");
		Assert.Empty(Errors());
		// Restart creates a new LevelShopStarter for the same level 3.
		Assert.NotSame(starter, LevelShopStarter.I);
		Assert.Equal(3, LevelShopStarter.I.Level.Number);
	}

	[Fact]
	public void StartPlaysTheLevelWithTheBoughtUpgrade()
	{
		Shop();
		Run("click PlateCakeOvenTrays", "wait 1", "click ButtonAcceptUpgrade", "wait 1", "click ButtonStart", "wait 5");
		var shown = Run("show");
		Assert.Equal("World01", SceneManager.GetActiveScene().name);
		Assert.Contains("CakeOvenTray02", shown);
		Assert.Contains("LevelStartPanel=Open", shown);
	}

	[Fact]
	public void InTheNextWorldsFirstLevelAllLevelDumpsStillHoldThePreviousWorlds()
	{
		Run("call UserData.AddAndSetProfile Anna");
		// Levels 1 to 20 are saved at their goals; entering level 21 must keep all 20 dumps.
		for (int n = 1; n <= 20; n++) UserData.I.SaveLevelDump(new LevelDump(n, LevelData.I.GetLevel(n).Goal));
		Run("call TransitionManager.LoadLevel 21 true false", "wait 5");
		Assert.Equal(20, UserData.I.GetAllLevelDumps().Count);
	}
}
