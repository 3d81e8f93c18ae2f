using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One short test a job of shared/JOBS.md, played through the example's scenes and input.
/// </summary>
public class JobTests {

	[Fact]
	public void J1_StartButtonClosesTheGateAndLoadsTheWorldMap() {
		Play.Start(Scenes.MAIN_MENU);
		Play.Do("tap Button_Play", "wait 0.2");
		Assert.NotNull(Play.Find("Gate(Clone)"));
		Play.Do("wait 0.5");
		Assert.Equal("worldMap", SceneManager.GetActiveScene().name);
		Assert.Empty(Engine.errors);
	}
}
