using System;
using System.Linq;
using System.Reflection;
using form;
using kairo.unity.data.lobi;
using kairo.unity.form;
using kairo.unity.system;
using kairo.unity.system.lobi;
using main;
using system;
using system.billing;
using system.form;
using system.lobi;
using Xunit;

[Collection("game")]
public class SystemTests
{
	GameHost host_;

	/** A new game in the town, so the game save is there. */
	public SystemTests()
	{
		host_ = GameHost.Town();
	}

	static object Field(object o, string name)
	{
		return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
	}

	/** Another player's device sends its record to the server. */
	static int AddPlayer(string name, long money, long v0)
	{
		int id = GameServer.AddUser(name, "JP");
		GameDataRecord r = new GameDataRecord(0, true);
		r.Add("s0", money.ToString());
		r.Add("s1", "2024,5,2," + money);
		r.Add("v0", v0);
		r.Add("is_alive", 1L);
		GameServer.Send(id, r);
		return id;
	}

	MatchForm RunMatch(int type, int state)
	{
		MatchForm match = new MatchForm(type);
		FormManager.GetInstance().Push(match);
		host_.RunUntil(() => (int) Field(match, "threadState_") == state);
		return match;
	}

	[Fact]
	public void MatchingPicksThreeOtherPlayersNearTheMoneyAndReadsTheirRecords()
	{
		AppData.GetInstance().save_.lngs[Def.ARRAY_LNGS_SAVE_MONEY] = 1000;
		int me = int.Parse(KairoService.GetInstance().GetFriendId());
		GameDataRecord mine = new GameDataRecord(0, true);
		mine.Add("s0", "1000");
		GameServer.Send(me, mine);
		for (int i = 0; i < 5; i++) {
			AddPlayer("player" + i, 900 + i * 50, 0);
		}

		object[] users = (object[]) Field(RunMatch(MatchForm.TYPE_MATCHING, 2), "userList_");
		Assert.Equal(3, users.Length);
		Assert.Equal(3, Array.ConvertAll(users, u => Field(u, "friendId_")).Distinct().Count());
		foreach (object u in users) {
			Assert.NotEqual(me, (int) Field(u, "friendId_"));
			Assert.NotEmpty((string) Field(u, "name_"));
			Assert.Equal("JP", Field(u, "country_"));
			Assert.Equal(Field(u, "innName_"), Field(u, "money_").ToString());
		}
	}

	[Fact]
	public void RankingReadsTheTopSevenByV0()
	{
		for (int i = 0; i < 9; i++) {
			AddPlayer("rank" + i, 0, 1000000000L + i);
		}

		object[] top = ((object[][]) Field(RunMatch(MatchForm.TYPE_RANKING, 2), "rankList_"))[0];
		Assert.Equal(7, top.Length);
		for (int i = 0; i < 7; i++) {
			Assert.Equal("rank" + (8 - i), Field(top[i], "name_"));
			Assert.Equal(i + 1, Field(top[i], "rank_"));
		}
	}

	[Fact]
	public void ServerFailureEndsInTheErrorText()
	{
		GameServer.FailNextForTest(503, "サーバーに接続できません");
		MatchForm match = RunMatch(MatchForm.TYPE_RANKING, 3);
		Assert.Equal("サーバーに接続できません", Field(match, "error_"));
	}

	[Fact]
	public void KeyboardGivesTheTypedTextOrTheOldTextWhenCancelled()
	{
		KeyboardForm typed = KeyboardForm.MakeKeyboardForm(0, "名前", "メル", 8);
		panel.MainPanel.QueueText("アリス");
		FormManager.GetInstance().Push(typed);
		host_.RunUntil(() => host_.Top() != typed);
		Assert.Equal("アリス", typed.resultText_);
		Assert.True(typed.isChange_);

		KeyboardForm cancelled = KeyboardForm.MakeKeyboardForm(0, "名前", "メル", 8);
		FormManager.GetInstance().Push(cancelled);
		host_.RunUntil(() => host_.Top() != cancelled);
		Assert.Equal("メル", cancelled.resultText_);
		Assert.False(cancelled.isChange_);
	}
}
