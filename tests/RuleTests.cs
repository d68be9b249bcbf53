/*
 * Tests that drive the whole game through a harness. Game.Start runs an optional setup callback,
 * usually one that writes PlayerPrefs or picks a level with Game.AtLevel. Game.Do plays scripted
 * steps such as calls, taps, swipes, keys and waits, and Game.Screen returns the rendered text
 * that assertions search. Engine.Run advances time. Host.Start is called between writing
 * PlayerPrefs and reading Game.Profile again, so any check after it depends on what was stored
 * before the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The rules the game rests on, related cases together.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// Returns every active TargetWord in Engine.Objects order. The hint test compares counts by
	/// position in this list, so that order matters.
	/// </summary>
	static List<TargetWord> Words()
	{
		return Engine.Objects.Where(go => go.activeInHierarchy && go.GetComponent<TargetWord>() != null).Select(go => go.GetComponent<TargetWord>()).ToList();
	}

	[Fact]
	public void TargetBoxLaysOutColumnsAndAnswersEachStatus()
	{
		Game.Start(() => Game.AtLevel(0, 2));
		Game.Do("call UIManager.OnPlay");
		List<TargetWord> words = Words();
		TargetWord keyword = words.Single(w => w.GetWord() == "meat");
		// The keyword "meat" must sit above every other word and be centred at x = 0.
		Assert.All(words, w => Assert.True(w == keyword || w.transform.position.y < keyword.transform.position.y));
		Assert.Equal(0f, keyword.transform.position.x, 3);
		// Keys each word by its x minus half its m_BoundWidth, rounded to two places, so words
		// sharing a left edge form one column. The columns are ordered left to right, and the left
		// one must hold 3 words and none longer than the right column's shortest.
		var columns = words.Where(w => w != keyword).GroupBy(w => Math.Round(w.transform.position.x - w.m_BoundWidth / 2, 2)).OrderBy(g => g.Key).ToList();
		Assert.Equal(new[] { 3, 2 }, columns.Select(c => c.Count()));
		Assert.True(columns[0].Max(w => w.GetWord().Length) <= columns[1].Min(w => w.GetWord().Length));

		GameManager game = Game.Find<GameManager>();
		// Picking a target word gives RIGHT_NEW once and RIGHT_OLD after that, hidden words follow
		// the same NEW/OLD pattern, and a non-word gives WRONG.
		Assert.Equal(WordStatus.RIGHT_NEW, game.OnWordPicked("mat"));
		Assert.Equal(WordStatus.RIGHT_OLD, game.OnWordPicked("mat"));
		Assert.Equal(WordStatus.HIDDEN_NEW, game.OnWordPicked("mate"));
		Assert.Equal(WordStatus.HIDDEN_OLD, game.OnWordPicked("mate"));
		Assert.Equal(WordStatus.WRONG, game.OnWordPicked("tam"));
		Engine.Run(1f);
		// The box holds 6 words (the keyword plus 3 and 2), and only "mat" is completed, so 6 − 1
		// = 5 remain.
		Assert.Equal(5, game.m_TargetBox.GetNumberWordsNotCompleted());
	}

	[Fact]
	public void HintGoesToTheWordWithFewestHintsAndFinishesTheLevel()
	{
		Game.Start(() => Game.AtLevel(0, 1));
		Game.Do("call UIManager.OnPlay");
		TargetBox box = Game.Find<GameManager>().m_TargetBox;
		List<TargetWord> words = Words();
		box.OnHint();
		box.OnHint();
		// Traced: hints 1–2 give [1,1,0]. Hint 3 goes to the only word with zero, giving [1,1,1].
		// Hint 4 breaks the tie on the first word, giving [2,1,1].
		Assert.Equal(new[] { 1, 1, 0 }, words.Select(w => w.hintCount));
		box.OnHint();
		box.OnHint();
		Assert.Equal(new[] { 2, 1, 1 }, words.Select(w => w.hintCount));
		// Two hints complete the first word, leaving the two that are swiped at the next step.
		Assert.Equal(2, box.GetNumberWordsNotCompleted());

		Game.Do("swipe no", "swipe one", "wait 2");
		Assert.True(box.IsCompleted());
		// Once the box is complete, OnHint returns false.
		Assert.False(box.OnHint());
		Assert.Contains("button ButtonNext: Next", Game.Screen());
	}

	[Fact]
	public void CrossWordsShareTheirCellsAndCompleteByCells()
	{
		Game.Start(() => PlayerPrefs.SetInt("BakeOffLevel", 4));
		Game.Do("call UIManager.ShowDailyChallenge", "call UIChallenge.OnBakeOff", "call UIBakeOff.OnPlay");
		string screen = Game.Screen();
		Assert.Equal(7, Game.Count(screen, "sprite Frame: frame_closed"));
		// Each of the 7 cells starts closed. "pot" and "pen" open 3 + 3 cells, but the cell they
		// cross is counted once, so 5 are open.
		Game.Do("swipe pot", "swipe pen");
		screen = Game.Screen();
		Assert.Equal(5, Game.Count(screen, "sprite Frame: frame_open"));
		Assert.Contains("text TextProgress: 2/3", screen);
		// BakeOffLevel only advances when the last word is found.
		Assert.Equal(4, PlayerPrefs.GetInt("BakeOffLevel"));

		Game.Do("swipe ton");
		Assert.Equal(5, PlayerPrefs.GetInt("BakeOffLevel"));
		// After "ton" completes level 4, the bowl holds the next level's letters.
		Assert.Equal(new[] { "h", "o", "r", "s", "e" }, Game.Tiles().Select(t => t.GetLetter()));
	}

	[Fact]
	public void SavedLevelMovesOnOnlyFromTheSavedLevelAndRollsOverPacks()
	{
		Game.Start(() => Game.AtLevel(0, 2));
		GameManager game = Game.Find<GameManager>();
		// Replays level 0 from the pack screen while the saved level is 2. A swipe that opens no
		// word leaves openedWord empty.
		Game.Do("tap ButtonPacks", "tap ButtonPlay 0", "tap LevelButton 0", "swipe be");
		Assert.Empty(Game.Saved.openedWord);
		Game.Do("key F", "wait 1");
		// Finishing an earlier level leaves both the saved level and the completed count at 2.
		Assert.Equal(2, Game.Saved.level);
		Assert.Equal(2, Game.Profile.GetCompletedLevels(0));

		Game.Do("call UIPanelResult.OnNext", "key F", "wait 1", "call UIPanelResult.OnNext");
		Assert.Equal(2, game.m_Level);
		Assert.Equal(2, Game.Saved.level);
		// Finishing the saved level 2, the pack's last, rolls over to pack 1 level 0 and raises
		// pack 0's completed count to 3.
		Game.Do("key F", "wait 1");
		Assert.Equal(1, Game.Saved.package);
		Assert.Equal(0, Game.Saved.level);
		Assert.Equal(3, Game.Profile.GetCompletedLevels(0));
		Game.Do("call UIPanelResult.OnNext", "wait 1");
		Assert.Equal(1, game.m_Pack);
		Assert.Contains("text LevelText: Spice-1", Game.Screen());
	}

	[Fact]
	public void QuestsCollectClaimMoveUpATierAndAreSaved()
	{
		Game.Start();
		QuestManager quests = Game.Profile.questManager;
		for (int i = 0; i < 5; i++)
		{
			// Five hints are enough to complete quest 3, while 3 baking points go to quest 0.
			quests.OnUseHint();
		}
		quests.OnCollectBakingPoint(3);
		Quest hint = quests.GetQuestByID(3);
		Assert.True(hint.IsQuestComplete());
		Assert.Equal(3, quests.GetQuestByID(0).collected);
		Assert.False(quests.GetQuestByID(1).IsQuestComplete());

		// Claiming moves the quest up a tier: the target becomes 10, the prize 5, and the prize
		// flag is cleared, while the 5 already collected carry over.
		quests.QuestClaimed(3);
		Assert.Equal(10, hint.require);
		Assert.Equal(5, hint.prizeAmount);
		Assert.False(hint.prizeCollected);

		// A fresh QuestManager reads the claimed tier back from storage.
		Quest saved = new QuestManager().GetQuestByID(3);
		Assert.Equal(10, saved.require);
		Assert.Equal(5, saved.collected);
		Assert.Equal("Use hint 10 times.", saved.GetDescription());
	}

	[Fact]
	public void TimeRefillUnitConsumesRefillsAndCountsDown()
	{
		PlayerPrefs.UseFile(null);
		// With a 60-second wait per unit, two Consume calls leave 0.
		var unit = new TimeRefillUnit(60, 1, 1, "Test");
		unit.Load();
		unit.Consume();
		unit.Consume();
		unit.Update();
		Assert.Equal(0, unit.GetCurrentValue());
		// The first argument picks the format: 3 gives hours:minutes:seconds, 2 gives
		// minutes:seconds.
		Assert.Equal("00:01:00", unit.GetTimeToNextAdd(3, "ready"));
		Assert.Equal("01:00", unit.GetTimeToNextAdd(2, "ready"));

		// The saved key is "LastTimeAdd" plus the unit's name. Backdating it 61 s past one full
		// interval adds a unit and shows the ready text.
		PlayerPrefs.SetString("LastTimeAddTest", DateTime.Now.AddSeconds(-61).ToString());
		unit.Load();
		unit.Update();
		Assert.Equal(1, unit.GetCurrentValue());
		Assert.Equal("ready", unit.GetTimeToNextAdd(3, "ready"));
	}

	[Fact]
	public void ProfileKeepsTheHighestLevelTheStarterPackClockAndDailyAdSpins()
	{
		Game.Start(() =>
		{
			PlayerPrefs.SetInt("DailyAdSpinned", 5);
			// A reset stamp from yesterday makes the stored count of 5 read as 0.
			PlayerPrefs.SetString("DailyAdSpinResetTinm", DateTime.Today.AddDays(-1).ToString());
		});
		PlayerProfile profile = Game.Profile;
		Assert.Equal(0, profile.GetDailyAdSpinned());
		profile.IncreaseDailyAdSpinned();
		profile.OnLevelComplete(1, 2);
		profile.OnLevelComplete(1, 0);
		// Levels 2 then 0 of pack 1 leave 3: the highest index plus one is kept.
		Assert.Equal(3, profile.GetCompletedLevels(1));

		profile.UnlockStarterPack();
		Engine.Run(61f);
		// 72 h minus 61 s is 2 days 23 h 58 min 59 s, and the seconds are dropped.
		Assert.Equal("2days 23hours 58mins", profile.GetStarterPackTimeLeft());

		PlayerPrefs.SetString("StarterPackTime", DateTime.Now.AddHours(-73).ToString());
		Host.Start();
		// Once the 72 h window has passed, the pack is neither offered nor locked.
		Assert.False(Game.Profile.IsStarterPackAvailable());
		Assert.False(Game.Profile.IsStarterPackLocked());
		Assert.Equal(1, Game.Profile.GetDailyAdSpinned());
	}

	[Fact]
	public void SpinPaysThePrizeOfTheSlotTheWheelRestsOn()
	{
		// Eight slots of 45° each, indexed by rotation.
		var prizes = new[] { 5, 20, 2, 10, 50, 20, 1, 30 };
		Game.Start();
		for (int seed = 0; seed < 3; seed++)
		{
			UnityEngine.Random.InitState(seed);
			int coins = Game.Profile.GetCoin();
			int hints = Game.Profile.GetHint();
			// Only the first spin uses OnSpin. The later ones go through OnWatchAdsForSpin.
			Game.Do("call UIManager.ShowDailySpinPopup", seed == 0 ? "call UISpinner.OnSpin" : "call UISpinner.OnWatchAdsForSpin", "call UISpinner.OnStop", "wait 6");
			UISpinner spinner = Game.Find<UISpinner>();
			// For example, a rest angle of z = 100 gives floor(100 / 45) = 2, which pays 2.
			int slot = Mathf.FloorToInt(spinner.m_SpinnerImage.rectTransform.localRotation.eulerAngles.z / 45);
			Assert.Equal("You've earned " + prizes[slot], spinner.m_PrizeText.text);
			// Slots 2 and 6 pay hints, and every other slot pays coins.
			bool hint = slot == 2 || slot == 6;
			Assert.Equal(hint ? 0 : prizes[slot], Game.Profile.GetCoin() - coins);
			Assert.Equal(hint ? prizes[slot] : 0, Game.Profile.GetHint() - hints);
			Game.Do("key Escape");
		}
	}

	[Fact]
	public void FinishedPackPaysOnNextAndAsksForARatingPastTheSecondPack()
	{
		Game.Start(() => Game.AtLevel(1, 2));
		// Level 2 is pack 1's last level, so finishing it reports 100% and a +20 reward on Next.
		Game.Do("call UIManager.OnPlay", "key F", "wait 1");
		string screen = Game.Screen();
		Assert.Contains("text TextCoin: Next +20", screen);
		Assert.Contains("text PercentageText: 100% pack completed!", screen);
		Assert.Equal(1, Game.Profile.GetStar());

		Game.Do("call UIPanelResult.OnNext", "wait 1");
		Assert.Equal(70, Game.Profile.GetCoin());
		screen = Game.Screen();
		Assert.Contains("text LevelText: Honey-1", screen);
		// Entering the third pack (index 2) brings up the rating buttons.
		Assert.Contains("button Button5Stars: 5 stars", screen);
	}

	[Fact]
	public void DailyGiftShowsOnceAfterTheFourthWinOfTheFirstDay()
	{
		Game.Start(() => Game.AtLevel(0, 1));
		Game.Do("call UIManager.OnPlay");
		for (int i = 0; i < 4; i++)
		{
			Assert.DoesNotContain("Your daily gift!", Game.Screen());
			// The gift stays hidden through the first three wins.
			Game.Do("key F", "wait 1", "call UIPanelResult.OnNext");
		}
		Assert.Contains("Your daily gift!", Game.Screen());
		// Showing the gift clears HasNewGift.
		Assert.False(Game.Profile.dailyGift.HasNewGift());
	}

	[Fact]
	public void DailyGiftCountsEachNewDayOnce()
	{
		Game.Start();
		DailyGift gift = Game.Profile.dailyGift;
		Assert.Equal(1, gift.GetDayCount());
		Assert.True(gift.HasNewGift());
		// Showed keeps the same-day restart from offering the gift again.
		gift.Showed();
		Host.Start();
		Assert.Equal(1, Game.Profile.dailyGift.GetDayCount());
		Assert.False(Game.Profile.dailyGift.HasNewGift());

		PlayerPrefs.SetString("DailyGiftLastDay", DateTime.Today.AddDays(-1).ToString());
		Host.Start();
		Assert.Equal(2, Game.Profile.dailyGift.GetDayCount());
		Assert.True(Game.Profile.dailyGift.HasNewGift());
		// A new day also adds to quest 2, which reaches 2 here.
		Assert.Equal(2, Game.Profile.questManager.GetQuestByID(2).collected);
	}

	[Fact]
	public void BakeOffGoesThroughItsLevelsInOrderAndKeepsItsPrizes()
	{
		Game.Start();
		BakeOffManager bakeOff = Game.Profile.bakeOffManager;
		bakeOff.Start();
		bakeOff.OnWordOpened();
		Assert.Equal("1/2", bakeOff.GetProgressText());
		for (int level = 1; level < 8; level++)
		{
			bakeOff.Next();
			Assert.Equal(level, bakeOff.GetCurrentPlayLevel());
			// Each level's target is its word count from LevelInfoCross.
			Assert.Equal("0/" + LevelInfoCross.GetLevelInfo(0, level).words.Count, bakeOff.GetProgressText());
			Assert.False(bakeOff.IsFinished());
		}
		// At level 7 of 8, progress is 7 / 8 = 0.875.
		Assert.Equal(0.875f, bakeOff.GetProgress());
		bakeOff.Next();
		Assert.True(bakeOff.IsFinished());
		bakeOff.OnCollectPrize();

		Host.Start();
		Assert.Equal(1f, Game.Profile.bakeOffManager.GetProgress());
		Assert.Equal(1, Game.Profile.bakeOffManager.GetPrizeCollected());
		Game.Do("call UIManager.ShowDailyChallenge", "call UIChallenge.OnBakeOff", "wait 1");
		Assert.Contains("text TextCompleted: Completed!", Game.Screen());
		// Opening the finished challenge screen raises the collected count from 1 to 4, paying the
		// 50 + 25 + 60 + 100 coins checked below.
		Assert.Equal(4, Game.Profile.bakeOffManager.GetPrizeCollected());
		Assert.Equal(50 + 25 + 60 + 100, Game.Profile.GetCoin());
	}

	[Fact]
	public void BowlTakesTheLastTileOffOnADragBackAndShuffleKeepsTheLetters()
	{
		Game.Start(() => Game.AtLevel(0, 1));
		// Dragging from "e" back to "n" removes the last tile, so "onen" opens "on".
		Game.Do("call UIManager.OnPlay", "swipe onen");
		Assert.Equal(new[] { "on" }, Game.Saved.openedWord);

		// A swipe made while paused opens nothing.
		Game.Do("call UIManager.OnIngamePause", "swipe one", "key Escape");
		Assert.Equal(new[] { "on" }, Game.Saved.openedWord);

		var before = Game.Tiles().ToDictionary(t => t.GetLetter(), t => t.transform.position);
		for (int i = 0; i < 3; i++)
		{
			Game.Do("call UIIngame.OnShuffle");
			Assert.Equal(new[] { "e", "n", "o" }, Game.Tiles().Select(t => t.GetLetter()).OrderBy(l => l));
			// Shuffle only swaps tiles among their original positions, within 0.01 units.
			Assert.All(Game.Tiles(), t => Assert.Contains(before.Values, p => Vector3.Distance(p, t.transform.position) < 0.01f));
		}
		Game.Do("swipe no");
		Assert.Equal(new[] { "on", "no" }, Game.Saved.openedWord);
	}

	[Fact]
	public void StoreApprovesOnlyATestsOwnPurchaseAndPaysPerPack()
	{
		Game.Start();
		Purchaser purchaser = Game.Find<Purchaser>();
		var coins = new[] { 240, 720, 1340, 2940, 6240 };
		var products = new[] { Purchaser.kProductIDGoldPack1, Purchaser.kProductIDGoldPack2, Purchaser.kProductIDGoldPack3, Purchaser.kProductIDGoldPack4, Purchaser.kProductIDGoldPack5 };
		for (int i = 0; i < coins.Length; i++)
		{
			int before = Game.Profile.GetCoin();
			Game.Do("call UICoinBar.OnAddCoin", "call UIStore.OnBuyPack" + (i + 1));
			// Opening the store and pressing buy pays nothing until ProcessPurchase receives the
			// product.
			Assert.Equal(before, Game.Profile.GetCoin());
			purchaser.ProcessPurchase(new PurchaseEventArgs(new Product(products[i])));
			Assert.Equal(before + coins[i], Game.Profile.GetCoin());
		}

		Game.Do("call UIStore.OnBuyRemoveAds");
		purchaser.ProcessPurchase(new PurchaseEventArgs(new Product(Purchaser.kProductIDRemoveAd)));
		Assert.Equal(1, PlayerPrefs.GetInt("AdRemoved"));

		Game.Profile.UnlockStarterPack();
		Game.Find<UIManager>().ShowStarterPack();
		Game.Do("call UIStarterPack.OnBuy");
		purchaser.ProcessPurchase(new PurchaseEventArgs(new Product(Purchaser.kProductIDStarterPack)));
		// The starter pack pays hints, bringing the total to 12, and then stops being offered.
		Assert.Equal(12, Game.Profile.GetHint());
		Assert.False(Game.Profile.IsStarterPackAvailable());
	}
}
