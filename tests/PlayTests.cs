/*
 * Plays the game end to end through the Game helpers and the host. Each test starts a scene with
 * Game.Start, often seeding PlayerPrefs first through Game.AtLevel. It then sends host commands
 * such as "call Type.Method", "tap Name", "swipe letters", "key K" and "wait seconds" through
 * Game.Do, and checks the text from Game.Screen, the profile, the saved level and PlayerPrefs.
 * PlayerPrefs, Input and the random generator are static, so the assembly attribute in Game.cs
 * turns off parallel runs, and Game.UseFile(null) inside Game.Start empties the prefs between
 * tests. Some tests drive Engine.Run, Input.PressKey or Random.InitState directly to control
 * timing and draws.
 */
using System;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using Xunit;

/// <summary>
/// What the player does in each part of the game, played through the example host.
/// </summary>
public class PlayTests
{
	[Fact]
	public void StartShowsTheMainMenuAndSchedulesReminders()
	{
		Game.Start();
		string screen = Game.Screen();
		Assert.Contains("text TextCoin: 50", screen);
		Assert.Contains("text TextStar: 0", screen);
		Assert.Contains("button ButtonPlay: Play", screen);
		// Assert.Equal compares the sequences in order, so the reminders must be queued at 1, 3, 6
		// and 28 days, in that order.
		Assert.Equal(new double[] { 1, 3, 6, 28 }, NotificationManager.Pending.Select(n => n.Delay.TotalDays));

		// With PushNotificationOn saved as 0 before the scene starts, no reminder may be pending.
		Game.Start(() => PlayerPrefs.SetInt("PushNotificationOn", 0));
		Assert.Empty(NotificationManager.Pending);
	}

	[Fact]
	public void PlayLoadsTheCurrentLevelWithItsFoundWords()
	{
		// Level index 1 of pack 0, with "on" already found; the label shows Sugar-2, so the shown
		// number is the index plus one.
		Game.Start(() => Game.AtLevel(0, 1, "on"));
		Game.Do("call UIManager.OnPlay");
		string screen = Game.Screen();
		Assert.Contains("text LevelText: Sugar-2", screen);
		Assert.Equal(new[] { "o", "n", "e" }, Game.Tiles().Select(t => t.GetLetter()));
		// Count matches whole lines. The level's answers are on, no and one (swiped in
		// CompletedLevelShowsTheResultThenTheNextLevel), seven letters in all, so the two letters
		// of the saved "on" are open and the other five are closed.
		Assert.Equal(2, Game.Count(screen, "sprite Frame: frame_open"));
		Assert.Equal(5, Game.Count(screen, "sprite Frame: frame_closed"));
	}

	[Fact]
	public void TutorialTakesBeThenBed()
	{
		Game.Start();
		// No AtLevel, so TutorialStep1 is unset and the tutorial runs; swiping bed before be must
		// open nothing and leave the first hint up.
		Game.Do("call UIManager.OnPlay", "swipe bed");
		string screen = Game.Screen();
		Assert.Contains("Swipe B then E", screen);
		Assert.Equal(0, Game.Count(screen, "sprite Frame: frame_open"));

		Game.Do("swipe be");
		Assert.Contains("Now swipe B, E, D", Game.Screen());
		Game.Do("swipe bed", "wait 1");
		screen = Game.Screen();
		Assert.DoesNotContain("swipe", screen);
		// The pack has three levels (the packs screen shows 2/3 in another test), so finishing the
		// first is 1 of 3, shown as 33%.
		Assert.Contains("text PercentageText: 33% pack completed!", screen);
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialStep2"));
	}

	[Fact]
	public void PickedWordsOpenPayAndAreSaved()
	{
		Game.Start(() => Game.AtLevel(0, 2));
		Game.Do("call UIManager.OnPlay", "swipe tea");
		// The player starts with 50 coins, so a found word pays 5 here; the three open frames are
		// t, e and a.
		Assert.Equal(55, Game.Profile.GetCoin());
		Assert.Equal(3, Game.Count(Game.Screen(), "sprite Frame: frame_open"));

		// A word found a second time gives a notice and pays nothing.
		Assert.Contains("notice: You already found this word.", Game.Do("swipe tea"));
		Assert.Equal(55, Game.Profile.GetCoin());

		Game.Do("swipe mta");
		Assert.Equal("MatchWrong", AudioSource.lastPlayed.name);
		// The word team counts as a hidden word: it goes to collectedHidden and the HiddenWord
		// count, not to openedWord.
		Game.Do("swipe team");
		Assert.Equal(1, Game.Profile.GetHiddenWord());
		Assert.Equal(new[] { "tea" }, Game.Saved.openedWord);
		Assert.Equal(new[] { "team" }, Game.Saved.collectedHidden);
	}

	[Fact]
	public void CompletedLevelShowsTheResultThenTheNextLevel()
	{
		Game.Start(() => Game.AtLevel(0, 1));
		// "wait 1" gives the result screen time to appear after the last word.
		Game.Do("call UIManager.OnPlay", "swipe on", "swipe no", "swipe one", "wait 1");
		string screen = Game.Screen();
		Assert.Contains("text ScoreText: 1", screen);
		// Two of the pack's three levels are done: 2/3 gives 67%.
		Assert.Contains("text PercentageText: 67% pack completed!", screen);
		Assert.Contains("button ButtonNext: Next", screen);
		Assert.Equal(1, Game.Profile.questManager.GetQuestByID(0).collected);

		// Next saves the following level index, 2, shown as Sugar-3.
		Game.Do("call UIPanelResult.OnNext");
		Assert.Contains("text LevelText: Sugar-3", Game.Screen());
		Assert.Equal(2, Game.Saved.level);
	}

	[Fact]
	public void HintOpensALetterAndShuffleMovesTheTiles()
	{
		Game.Start(() => Game.AtLevel(0, 1));
		Game.Do("call UIManager.OnPlay", "call UIIngame.OnHint");
		string screen = Game.Screen();
		Assert.Contains("text TextHint: 1", screen);
		Assert.Equal(1, Game.Count(screen, "sprite Frame: frame_open"));

		// The seed fixes the shuffle's draws, so the check that positions changed gives the same
		// result on every run.
		UnityEngine.Random.InitState(3);
		var before = Game.Tiles().Select(t => t.transform.position).ToList();
		Game.Do("call UIIngame.OnShuffle");
		var after = Game.Tiles().Select(t => t.transform.position).ToList();
		Assert.NotEqual(before, after);
		// Each new position must lie within 0.01 of an old one, so the tiles only trade places.
		Assert.All(after, p => Assert.Contains(before, b => Vector3.Distance(b, p) < 0.01f));
	}

	[Fact]
	public void PacksLevelsAndAReplayThatSavesNothing()
	{
		// Pack-0 saved as 2 gives the 2/3 progress on the packs screen.
		Game.Start(() => Game.AtLevel(0, 2));
		Game.Do("tap ButtonPacks");
		string screen = Game.Screen();
		Assert.Contains("text TextName: Chapter 2", screen);
		Assert.Contains("text TextProgression: 2/3", screen);
		Assert.Contains("button ButtonPlay: Play (can't be tapped)", screen);

		Game.Do("tap ButtonPlay 0");
		Assert.Contains("button LevelButton(Clone): 3", Game.Screen());
		// Replaying level index 1 and finishing it with key F must keep the saved level at 2 and
		// the completed count at 2.
		Game.Do("tap LevelButton 1", "key F", "wait 1");
		Assert.Contains("text LevelText: Sugar-2", Game.Screen());
		Assert.Equal(2, Game.Saved.level);
		Assert.Equal(2, Game.Profile.GetCompletedLevels(0));

		// Pause, back to the level list, then back again to the pack list.
		Game.Do("call UIManager.OnIngamePause", "call UIPanelPause.OnBackToLevel", "call UILevelSelect.OnBack");
		Assert.Contains("text TextName: Chapter 1", Game.Screen());
	}

	[Fact]
	public void SettingsAreSavedAndPauseLeadsHomeRateAndShare()
	{
		Game.Start();
		Game.Do("call UIManager.ShowSetting", "call UIPanelPause.OnMusic", "call UIPanelPause.OnSound", "call UIPanelPause.OnNoti");
		Assert.Contains("text TextNoti: Noti Off", Game.Screen());
		// Host.Start without Game.Start keeps the in-memory prefs, so the new scene must read the
		// switches that were just turned off.
		Host.Start();
		Assert.Empty(NotificationManager.Pending);
		Assert.Equal(0, Game.Profile.GetMusicState() + Game.Profile.GetSoundState());

		Game.Do("call UIManager.OnPlay", "call UIManager.OnIngamePause", "call UIPanelPause.OnRate", "call UIRate.OnRate5Stars");
		Assert.Equal(1, Game.Profile.GetReviewStatus());
		// Asking friends is expected to close the pause panel.
		Game.Do("call UIManager.OnIngamePause", "call UIPanelPause.OnAskFriends");
		Assert.DoesNotContain("PAUSED", Game.Screen());
		Game.Do("call UIManager.OnIngamePause", "call UIPanelPause.OnHome");
		Assert.Contains("button ButtonPlay: Play", Game.Screen());
	}

	[Fact]
	public void WheelPaysAPrizeAndCapsAdSpins()
	{
		Game.Start();
		Game.Do("call UIManager.ShowDailySpinPopup", "call UISpinner.OnSpin", "call UISpinner.OnStop", "wait 6");
		string screen = Game.Screen();
		Assert.Contains("text PrizeText: You've earned", screen);
		Assert.Matches("text TimerText: 0[56]:[0-5][0-9]:[0-5][0-9]", screen);
		// The prize is paid either in coins above the starting 50 or in hints above 2.
		Assert.True(Game.Profile.GetCoin() > 50 || Game.Profile.GetHint() > 2);

		for (int i = 0; i < 5; i++)
		{
			Game.Do("call UISpinner.OnWatchAdsForSpin", "call UISpinner.OnStop", "wait 6");
		}
		screen = Game.Screen();
		Assert.Contains("text TodayAdLeftText: Today left: 0", screen);
		Assert.Contains("button ButtonSpinAd: Spin for an ad (can't be tapped)", screen);
	}

	[Fact]
	public void StoreShowsPricesAndTheStoreDeclinesPurchases()
	{
		Game.Start();
		Game.Do("call UICoinBar.OnAddCoin");
		string screen = Game.Screen();
		Assert.Contains("text Price: 0.99$", screen);
		Assert.Contains("text Price: 19.99$", screen);

		Game.Do("call UIStore.OnBuyPack5", "call UIStore.OnBuyRemoveAds", "call UIStore.OnRestore");
		// The host is expected to answer "no button" to this direct call of the success callback,
		// so coins stay at 50 and ads stay on.
		Assert.Contains("no button", Game.Do("call VelsazoLib.OnBuySuccessfull " + Purchaser.kProductIDGoldPack5));
		Assert.Equal(50, Game.Profile.GetCoin());
		Assert.Equal(0, PlayerPrefs.GetInt("AdRemoved"));
	}

	[Fact]
	public void StarterPackIsOfferedForThreeDaysWhenCoinsRunShort()
	{
		// Entering the bake-off costs 15 coins (50 falls to 35 in
		// BakeOffRunsCrossLevelsUntilTimeIsUp), so 10 coins fall short and the starter pack is
		// offered with its three-day timer just started.
		Game.Start(() => PlayerPrefs.SetInt("coin", 10));
		Game.Do("call UIManager.ShowDailyChallenge", "call UIChallenge.OnBakeOff", "call UIBakeOff.OnPlay");
		Assert.Contains("text TimerText: LIMITED TIME: 2days 23hours 59mins", Game.Screen());

		Game.Do("call UIStarterPack.OnBuy");
		// The purchase is declined, so coins stay at 10 and the offer stays open.
		Assert.Equal(10, Game.Profile.GetCoin());
		Assert.True(Game.Profile.IsStarterPackAvailable());
	}

	[Fact]
	public void QuestIsClaimedForCoinsAndMovesToItsNextTier()
	{
		Game.Start();
		Game.Do("call UIManager.ShowDailySpinPopup", "call UISpinner.OnSpin", "call UISpinner.OnStop", "wait 6");
		// One free spin and one ad spin make two daily spins, enough for the first quest tier;
		// Escape closes the wheel.
		Game.Do("call UISpinner.OnWatchAdsForSpin", "call UISpinner.OnStop", "wait 6", "key Escape");
		Game.Do("call UIManager.ShowQuestPopup");
		Assert.Contains("button ButtonCollect: Claim 5", Game.Screen());

		int coins = Game.Profile.GetCoin();
		Game.Do("tap ButtonCollect");
		Assert.Equal(coins + 5, Game.Profile.GetCoin());
		string screen = Game.Screen();
		Assert.Contains("text TextDescription: Use daily spin 5 times.", screen);
		// The quest bar is expected to be drawn with five quest_bar images.
		Assert.Equal(5, Game.Count(screen, "image Bar: quest_bar"));
	}

	[Fact]
	public void BakeOffRunsCrossLevelsUntilTimeIsUp()
	{
		Game.Start();
		Game.Do("call UIManager.ShowDailyChallenge", "call UIChallenge.OnBakeOff", "call UIBakeOff.OnPlay");
		Assert.Equal(35, Game.Profile.GetCoin());
		Assert.Contains("text TextProgress: 0/2", Game.Screen());

		// Solving the cross level with cat and tea moves on to the next one, whose tiles are s, u,
		// n and t.
		Game.Do("swipe cat", "swipe tea");
		Assert.Equal(new[] { "s", "u", "n", "t" }, Game.Tiles().Select(t => t.GetLetter()));
		Game.Do("call UIIngame.OnHint");
		Assert.Equal(1, Game.Count(Game.Screen(), "sprite Frame: frame_open"));

		// Ninety seconds runs the timer out. The first milestone pays the 15 entry coins back, 35
		// to 50, and one level is recorded as cleared.
		Game.Do("wait 90");
		string screen = Game.Screen();
		Assert.Contains("image Milestone0: coin_collected", screen);
		Assert.Contains("image Milestone1: coin_locked", screen);
		Assert.Equal(50, Game.Profile.GetCoin());
		Assert.Equal(1, PlayerPrefs.GetInt("BakeOffLevel"));
	}

	[Fact]
	public void JarUnlockAndPackCompleteScreens()
	{
		Game.Start(() =>
		{
			Game.AtLevel(0, 2);
			// Three hidden words are enough to unlock the Honey jar, pack 2.
			PlayerPrefs.SetInt("HiddenWord", 3);
		});
		Game.Do("tap ButtonPacks", "tap ButtonPremium");
		Assert.Contains("text TextTitle: Honey", Game.Screen());
		Game.Do("call UIUnlock.OnUnlock");
		Assert.True(Game.Profile.IsPremiumPackUnlocked(2));

		Game.Do("call UIPackageSelect.OnBack", "call UIManager.OnPlay", "call UIManager.ShowHiddenWord");
		Assert.Contains("text TextCount: 3", Game.Screen());

		// Level index 2 is the last of pack 0's three, so finishing it marks the pack complete
		// with a cup.
		Game.Do("key Escape", "key F", "wait 1", "tap ButtonPacks");
		Assert.Contains("image Cup: cup", Game.Screen());

		// Shown first from the result screen, the pack list is built before it is refreshed.
		TextWriter error = Console.Error;
		// Error output is captured to check that no exception is logged while the pack list is
		// opened from the result screen.
		var log = new StringWriter();
		Console.SetError(log);
		Game.Start(() => Game.AtLevel(0, 2));
		Game.Do("call UIManager.OnPlay", "key F", "wait 1", "tap ButtonPacks");
		Console.SetError(error);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void SoundFollowsTheSwitchesAndAdsShowUnlessRemoved()
	{
		Game.Start();
		Game.Do("call UIManager.OnPlay");
		AudioSource music = Game.Find<SoundManager>().m_PlaySceneBG;
		Assert.True(music.isPlaying);
		// Both switches go off, and Escape closes the pause panel.
		Game.Do("call UIManager.OnIngamePause", "call UIPanelPause.OnMusic", "call UIPanelPause.OnSound", "key Escape");
		Assert.Equal(0f, music.volume);
		Game.Do("call UIIngame.OnShuffle");
		// With sound off, the shuffle must not play its clip.
		Assert.NotEqual("Shuffle", AudioSource.lastPlayed.name);

		GameObject cover = Game.Find<UIManager>().m_AdsLoading;
		Game.Find<VelsazoLib>().ShowInterstitial(false);
		Assert.True(cover.activeSelf);
		Engine.Run(1.1f);
		Assert.False(cover.activeSelf);
		Game.Find<VelsazoLib>().SetAdRemoved();
		Game.Find<VelsazoLib>().ShowInterstitial(false);
		Assert.False(cover.activeSelf);
		// The anchor is compared to three decimal places.
		Assert.Equal(180f, Game.Find<UIManager>().m_AnchorBottom.anchoredPosition.y, 3);
	}

	[Fact]
	public void KeysFinishRunOnAndClose()
	{
		Game.Start(() => Game.AtLevel(0, 1));
		Game.Do("call UIManager.OnPlay", "key F");
		Assert.Contains("text PercentageText: 67% pack completed!", Game.Screen());

		// A single Space is expected to run the levels on as far as package 2, level 2.
		Game.Do("key Space");
		Assert.Equal(2, Game.Saved.package);
		Assert.Equal(2, Game.Saved.level);

		Game.Do("call UICoinBar.OnAddCoin", "key Escape");
		Assert.DoesNotContain("text Price", Game.Screen());

		// A second Space stops the levels running on.
		Game.Start(() => Game.AtLevel(0, 1));
		Game.Do("call UIManager.OnPlay");
		Input.PressKey(KeyCode.Space);
		// Running 0.3 seconds lets the run-on begin before the second Space is queued.
		Engine.Run(0.3f);
		Input.PressKey(KeyCode.Space);
		Engine.Run(1f);
		Assert.Contains("text LevelText: Spice-1", Game.Screen());
	}

	[Fact]
	public void LevelAndPackFilesSaveAndLoad()
	{
		string path = Path.GetTempFileName();
		LevelInfo level = LevelInfo.GetLevelInfo(0, 2);
		level.Save(path);
		LevelInfo levelBack = LevelInfo.Load(path);
		Assert.Equal(level.answers, levelBack.answers);
		// The compliment keyword tea round-trips with the level's answers.
		Assert.Equal("tea", levelBack.complimentKeyword);

		LevelInfoCross cross = LevelInfoCross.GetLevelInfo(0, 4);
		cross.Save(path);
		Assert.Equal(cross.answers, LevelInfoCross.Load(path).answers);

		PackageList.GetPackageList().Save(path);
		PackageList packs = PackageList.Load(path);
		Assert.Equal("Honey", packs.m_Packages[2].name);
		// The second group holds a single package.
		Assert.Equal(1, packs.m_Groups[1].totalPackage);
		File.Delete(path);
	}
}
