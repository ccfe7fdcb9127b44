using System.Linq;
using Xunit;

// The data files: every level loads through LevelData as the program loads it, and what each level names resolves
// in the configs and the strings.
public class DataTests : GameTest
{
	[Fact]
	public void EveryLevelLoadsAndResolvesInTheConfigsAndStrings()
	{
		NewProfile();
		for (int n = 1; n <= UserData.COUNT_LEVELS; n++)
		{
			var level = LevelData.I.GetLevel(n);
			Assert.NotNull(level);
			Assert.InRange(level.Goal, 1, level.Expert);
			Assert.InRange(level.Tasks.Count, 1, 2);
			foreach (var task in level.Tasks)
			{
				Assert.DoesNotContain("game_txt_task", task.GetTitle());
				Assert.DoesNotContain("game_txt_task", task.GetDescription());
			}
			foreach (var point in level.ClientPoints)
			{
				Assert.InRange(point.ID, 1, 5);
				foreach (var client in point.Clients)
				{
					Assert.True(client.TimeWait > 0 && client.TimeOrder > 0 && client.TimePay > 0);
					Assert.NotEmpty(client.Orders);
					foreach (var order in client.Orders)
						Assert.True(ConfigManager.I.GetIngredientCost(order.Product is Cake ? "cake" : order.Product is BaseIceCream ? "icecream" : order.Product.Type.ToString().ToLower()) > 0);
				}
			}
			Assert.All(level.Upgrades, u => Assert.True(u.Value >= 1));
		}
		Assert.Null(LevelData.I.GetLevel(UserData.COUNT_LEVELS + 1));
		Assert.Empty(Errors());
	}
}
