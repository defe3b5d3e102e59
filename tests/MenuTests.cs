/*
 * Drives the main menu scene through the Play helpers: the title screen, the tutorial, car
 * selection with its unlock rules, the credits, what Escape does on each screen, and the saved
 * records. Each test starts from Menu, which loads MainMenu and runs one frame. The first click
 * leaves the title screen. Where a test depends on records, it sets PlayerPrefs before loading.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play {
	static int PagesShown () {
		// At most one tutorial page may be enabled at a time, and none once the tutorial is
		// closed.
		return Enumerable.Range(1, 6).Count(i => Get<SpriteRenderer>("BGTut" + i).enabled);
	}

	[Fact]
	public void TitleOpensMenuOnClickAndEscapeQuits () {
		Menu();
		Assert.NotNull(GameObject.Find("BGOpening"));
		Do("click");
		Assert.Null(GameObject.Find("BGOpening"));
		Assert.True(Drawn("btn_play") && Drawn("btn_tutorial") && Drawn("btn_credit"));
		// Reloaded, so this time Escape is pressed on the title screen itself.
		Menu();
		Do("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MenuHidesTutorialPagesAndEscapeQuits () {
		Menu();
		Do("click", "click btn_tutorial");
		Assert.Equal(1, PagesShown());
		Do("click btn_mainmenu");
		Assert.Equal(0, PagesShown());
		Assert.True(Drawn("btn_play"));
		Do("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SelectionShowsRecordsLocksAndReturns () {
		PlayerPrefs.SetInt("Highscore", 5000);
		PlayerPrefs.SetFloat("High Distance", 12.5f);
		Menu();
		Do("click", "click btn_play");
		Assert.True(Drawn("txt_white", "5000") && Drawn("txt_white", "12.5"));
		Assert.True(Drawn("txt_cartype", "TYPE 1") && Drawn("car1") && !Drawn("locked") && !Drawn("btn_prev"));
		Do("click btn_next", "click btn_next");
		// Type 3 is locked and shows the score and distance it needs; it is the last car, so there
		// is no Next button.
		Assert.True(Drawn("txt_cartype", "TYPE 3") && Drawn("locked") && Drawn("txt_white", "121500") && Drawn("txt_white", "90"));
		Assert.False(Drawn("btn_next"));
		// Race on a locked car stays in MainMenu.
		Do("click btn_race");
		Assert.Equal("MainMenu", Engine.loadedLevel);
		Do("click btn_prev");
		Assert.True(Drawn("txt_cartype", "TYPE 2") && Drawn("txt_white", "81000"));
		Do("click btn_back");
		Assert.True(Drawn("btn_play"));
		// On the selection screen, Escape goes back to the menu instead of quitting.
		Do("click btn_play", "key Escape");
		Assert.True(Drawn("btn_play"));
		Assert.False(Engine.quit);
	}

	// Both the score and the distance must reach a car's threshold.
	[Theory]
	[InlineData(3, 130000, 95f, true)]
	[InlineData(2, 90000, 50f, false)]
	[InlineData(2, 81000, 60f, true)]
	public void RaceLoadsGameplayOnlyForAnUnlockedCar (int car, int score, float distance, bool unlocked) {
		PlayerPrefs.SetInt("Highscore", score);
		PlayerPrefs.SetFloat("High Distance", distance);
		Menu();
		Do("click", "click btn_play");
		for (int i = 1; i < car; i++) Do("click btn_next");
		Assert.Equal(!unlocked, Drawn("locked"));
		Do("click btn_race");
		Assert.Equal(unlocked ? "Gameplay" : "MainMenu", Engine.loadedLevel);
	}

	[Fact]
	public void TutorialShowsOnePageOfSix () {
		Menu();
		Do("click", "click btn_tutorial");
		Assert.True(Get<SpriteRenderer>("BGTut1").enabled);
		// Five Next clicks move from page 1 to page 6, the last one, where Next is no longer
		// drawn.
		for (int i = 0; i < 5; i++) Do("click btn_next");
		Assert.True(Get<SpriteRenderer>("BGTut6").enabled);
		Assert.Equal(1, PagesShown());
		Assert.False(Drawn("btn_next"));
		Do("click btn_prev");
		Assert.True(Get<SpriteRenderer>("BGTut5").enabled);
		Assert.Equal(1, PagesShown());
		Do("key Escape");
		Assert.Equal(0, PagesShown());
		Assert.True(Drawn("btn_play"));
	}

	[Fact]
	public void CreditsTakeAClickOnlyAfterFiveSeconds () {
		Menu();
		Do("click", "click btn_credit");
		Assert.NotNull(GameObject.Find("BGCredit"));
		// A click at 3 s is ignored; a click at 6 s closes the credits.
		Do("wait 3", "click");
		Assert.NotNull(GameObject.Find("BGCredit"));
		Do("wait 3", "click");
		Assert.Null(GameObject.Find("BGCredit"));
		Assert.True(Drawn("btn_play"));
	}

	[Fact]
	public void RecordsAreSeededThenReadAfterARestart () {
		// A fresh start: no race has set the scores yet.
		Stage.ScoreInt = 0;
		Stage.TotalDistance = 0;
		Menu();
		// Loading the menu with zero scores writes both records as 0.
		Assert.Equal(new[] { "Highscore=0", "High Distance=0" }, File.ReadAllLines(PlayerPrefs.path));
		File.WriteAllLines(PlayerPrefs.path, new[] { "Highscore=4200", "High Distance=3.5" });
		// The path is assigned again and the menu reloaded, and the rewritten file must then be
		// read: the score becomes 4200, and the selection screen shows 4200 and 3.5.
		PlayerPrefs.path = PlayerPrefs.path;
		Menu();
		Assert.Equal(4200, Stage.ScoreInt);
		Do("click", "click btn_play");
		Assert.True(Drawn("txt_white", "4200") && Drawn("txt_white", "3.5"));
	}
}
