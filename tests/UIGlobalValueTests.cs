/*
 * Each test drives UIGlobalValue's static members or a GetNowDateTime component and checks the
 * results, with Fixture supplying m_dir as the folder that must hold GameData.xml. The first test
 * shows that getters return defaults before that file exists and that setters create it. Together
 * the tests pin down the thresholds, ordering rules and round trips that game code relies on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// UIGlobalValue's save (GameData.xml) and rules; GetNowDateTime's timestamps
public class UIGlobalValueTests : Fixture
{
	[Fact]
	public void DefaultsThenSavedValuesReadBack()
	{
		// clear reads clearStageNumber from the XML on each call, so it reports what is stored
		// rather than the ClearNumber property.
		Func<string> clear = () => UIGlobalValue.GetValueFromNodeByKey(UIGlobalValue.LoadXml("GameData.xml"), "root/gamedata/string", "clearStageNumber");
		Assert.Equal("50", UIGlobalValue.GetHeartNum());
		Assert.Equal("0", UIGlobalValue.GetDieTime());
		Assert.Equal(0, UIGlobalValue.GetPlayTime());
		Assert.Equal("1", clear());
		Assert.False(File.Exists(Path.Combine(m_dir, "GameData.xml")));

		UIGlobalValue.m_heartNum = 7;
		UIGlobalValue.SetHeartNum();
		UIGlobalValue.m_dieTime = 3;
		UIGlobalValue.SetDieTime();
		UIGlobalValue.m_dateTime = "1700000000000";
		UIGlobalValue.m_playTime = 42;
		UIGlobalValue.SetDateTime();
		// ClearNumber is seeded from the stored value before the increment, so 1 becomes 2, and
		// the final clear() check shows the setter wrote it back.
		UIGlobalValue.ClearNumber = int.Parse(clear());	// as UI_System.Start loads it
		UIGlobalValue.ClearNumber++;

		Assert.True(File.Exists(Path.Combine(m_dir, "GameData.xml")));
		Assert.Equal("7", UIGlobalValue.GetHeartNum());
		Assert.Equal("3", UIGlobalValue.GetDieTime());
		Assert.Equal("1700000000000", UIGlobalValue.GetDateTime());
		Assert.Equal(42, UIGlobalValue.GetPlayTime());
		Assert.Equal(2, UIGlobalValue.ClearNumber);
		Assert.Equal("2", clear());
	}

	[Fact]
	public void BestFruitsKeptAndLevelUnlocksAtTwenty()
	{
		UIGlobalValue.SetStageFruit(11, 2);
		// A lower count for the same stage leaves the best in place, so stage 11 keeps 2.
		UIGlobalValue.SetStageFruit(11, 1);
		Assert.Equal(2, UIGlobalValue.GetCurrentFruit(11));
		Assert.Equal(0, UIGlobalValue.GetCurrentFruit(12));

		for(int s = 12; s <= 16; s++)
			UIGlobalValue.SetStageFruit(s, 3);
		UIGlobalValue.SetStageFruit(17, 2);
		// Level 2 total: 2 (stage 11) + 5×3 (stages 12–16) + 2 (stage 17) = 19, one short of the
		// unlock at 20.
		Assert.Equal(19, UIGlobalValue.GetLevelFruitsNumber(2));
		Assert.False(UIGlobalValue.IsUnlockNextLevel(2));
		UIGlobalValue.SetStageFruit(20, 1);
		Assert.Equal(20, UIGlobalValue.GetLevelFruitsNumber(2));
		Assert.True(UIGlobalValue.IsUnlockNextLevel(2));
		Assert.Equal(0, UIGlobalValue.GetLevelFruitsNumber(1));
	}

	[Fact]
	public void RecordNeedsMoreFruitsOrSameFruitsFaster()
	{
		// (seconds, fruits, new record?) in order
		int[,] clears = { { 40, 2, 1 }, { 45, 2, 0 }, { 30, 2, 1 }, { 10, 1, 0 }, { 50, 3, 1 }, { 50, 3, 0 }, { 20, 2, 0 } };
		for(int i = 0; i < clears.GetLength(0); i++)
		{
			// Trace: 40s/2 sets a record; 45s/2 is slower; 30s/2 is faster; 10s/1 has fewer fruits
			// despite the time; 50s/3 has more fruits; the repeat ties; 20s/2 falls below 3
			// fruits.
			UIGlobalValue.SetStageHighScore(5, clears[i, 0], clears[i, 1]);
			Assert.Equal(clears[i, 2] == 1, UIGlobalValue.m_newRecord);
		}
	}

	[Fact]
	public void OneTimeFlagsAndGuideTipsAreTrueUntilSet()
	{
		// Keys never set read as "true".
		Assert.Equal("true", UIGlobalValue.GetOnlyone("tip"));
		UIGlobalValue.SetOnlyone("tip", "false");
		UIGlobalValue.SetOnlyone("today", "2/3/2024");
		Assert.Equal("false", UIGlobalValue.GetOnlyone("tip"));
		Assert.Equal("2/3/2024", UIGlobalValue.GetOnlyone("today"));
		Assert.Equal("true", UIGlobalValue.GetOnlyone("share"));

		Assert.Equal("true", UIGlobalValue.GetGameFirst(3));
		UIGlobalValue.SetGameFirst(3);
		Assert.Equal("false", UIGlobalValue.GetGameFirst(3));
		Assert.Equal("true", UIGlobalValue.GetGameFirst(6));
	}

	[Fact]
	public void RandByNumberGivesDistinctNumbersBelowMax()
	{
		// Asking for all 3 of 3 must yield a permutation of 0..2.
		List<int> all = UIGlobalValue.RandByNumber(3, 3);
		all.Sort();
		Assert.Equal(new[] { 0, 1, 2 }, all);
		HashSet<int> firsts = new HashSet<int>();
		for(int i = 0; i < 50; i++)
		{
			List<int> some = UIGlobalValue.RandByNumber(10, 4);
			Assert.Equal(4, new HashSet<int>(some).Count);
			Assert.All(some, n => Assert.InRange(n, 0, 9));
			firsts.Add(some[0]);
		}
		Assert.True(firsts.Count > 1);
	}

	[Fact]
	public void TimestampsConvertBothWays()
	{
		GetNowDateTime time = new GameObject("time").AddComponent<GetNowDateTime>();
		// Strings are millisecond offsets from the instant "0" gives, so 86400000 is one day
		// later.
		DateTime start = time.GetDateTime("0");
		Assert.Equal(start.AddDays(1), time.GetDateTime("86400000"));
		Assert.Equal(start.AddMilliseconds(1500), time.GetDateTime("1500"));

		string now = time.GetSystemDateTime();
		// GetSystemDateTime ends in "000", whole seconds in milliseconds, and converts back to
		// within 2 seconds of now.
		Assert.EndsWith("000", now);
		Assert.InRange((DateTime.Now - time.GetDateTime(now)).TotalSeconds, 0, 2);
	}
}
