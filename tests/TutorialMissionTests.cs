/*
 * Covers the first-run tutorial and the mission and milestone rewards. RunWithTwoStacked tries
 * seeds 0 to 199 until some slot from 1 to 3 holds piece id 1 and the working mission passes a
 * filter. FourHexagonsAt40 then prepares the board so that dropping that piece on cell 40
 * completes four hexagons. Each test steps the engine clock and checks panels, animator states,
 * labels and saved coins.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialMissionTests
{
    /// <summary>A normal run whose tray holds the two-triangle piece (id 1) and whose mission passes the filter.</summary>
    static Scene RunWithTwoStacked(Func<string, bool> mission, out int slot)
    {
        for (int seed = 0; seed < 200; seed++)
        {
            var scene = Host.AfterTutorial();
            UnityEngine.Random.InitState(seed);
            scene.Click("Play");
            Engine.Run(1.5f);
            // FindIndex returns -1 when no slot matches. The slot > 0 check rejects that and slot
            // 0 alike.
            slot = Array.FindIndex(scene.slots, s => s.childCount > 1 && s.GetChild(1).GetComponent<TrianleController>()._id == 1);
            if (slot > 0 && mission(DataManager.EMissionWork.sign)) return scene;
        }
        throw new InvalidOperationException("no such run in 200 seeds");
    }

    /// <summary>Fills, in the piece's colour, the four points round cells 35 and 40 but for those two cells,
    /// so that the piece dragged onto cell 40 makes four hexagons in one move.</summary>
    static void FourHexagonsAt40(Scene scene, int slot)
    {
        int colour = scene.slots[slot].GetChild(1).GetComponent<TrianleController>().Color;
        // A cell shared by two of these points is simply filled twice.
        foreach (var n in scene.nodes.Where(n => n.grids.Any(g => g.id == 35 || g.id == 40)))
            foreach (var g in n.grids.Where(g => g.id != 35 && g.id != 40))
                Host.Fill(scene, g.id, colour);
    }

    static bool Shown(Component c) => c.gameObject.activeInHierarchy;
    static string Text(object o, string field) => Scene.Get<Text>(o, field).text;

    [Fact]
    public void TutorialLessonsLeadToANormalRun()
    {
        Host.FreshPrefs();
        var scene = new Scene();
        var ui = scene.ui;
        var hands = Scene.Get<Transform[]>(scene.tutorial, "hand");
        // lesson returns whichever of the three textTutorialStart texts is active. Single fails if
        // none, or more than one, is active.
        Func<int> lesson = () => Enumerable.Range(1, 3).Single(i => Scene.Get<Text>(ui.tutorialStartPanelUI, "textTutorialStart" + i).gameObject.activeSelf);
        Func<int, TrianleController> piece = s => scene.slots[s].GetChild(1).GetComponent<TrianleController>();

        scene.Click("Play");
        Engine.Run(1);
        Assert.True(Shown(ui.tutorialStartPanelUI));
        Assert.False(Shown(ui.inGamePanelUI));
        // During the tutorial only slot 2 is shown, and lesson 1 gives piece id 1 in colour 1.
        Assert.False(Shown(scene.slots[1]) || Shown(scene.slots[3]));
        Assert.Equal((1, 1, 1), (lesson(), piece(2)._id, piece(2).Color));
        Assert.True(Shown(hands[0]));
        // Escape during the tutorial neither opens the pause panel nor pauses.
        scene.Execute("key escape", TextWriter.Null);
        Assert.False(Shown(ui.pausePanelUI) || scene.game.isPaused);

        // The drop on cell 40 finishes lesson 1, and id 2 arrives for lesson 2.
        scene.Drag(2, 40);
        Engine.Run(1.5f);
        Assert.Equal((2, 2, 1), (lesson(), piece(2)._id, piece(2).Color));
        Assert.True(Shown(hands[1]) && !Shown(hands[0]));
        scene.Drag(2, 44);                       // unturned, it does not fit: nothing changes
        Assert.Equal(2, lesson());
        scene.Execute("tap 2", TextWriter.Null);
        scene.Drag(2, 44);
        Engine.Run(1.5f);
        Assert.Equal(3, lesson());
        Assert.True(Shown(hands[2]));
        // The lesson-3 drop ends the tutorial: the TutorialDone button shows, the tutorial flag is
        // still true and the score is 0.
        scene.Drag(2, 40);
        Engine.Run(1.5f);
        Assert.True(scene.buttons["TutorialDone"].button.activeInHierarchy);
        Assert.False(Shown(ui.tutorialStartPanelUI));
        Assert.True(DataPrefab.GetTutorial());
        Assert.Equal(0, DataPrefab.CurentScore);

        // The click logs exactly one playing-game event and clears the flag. It starts a normal
        // run with three full slots, all 54 cells shown and empty, and a working mission.
        var log = Host.Log(() => Assert.Equal("clicked TutorialDone", scene.Click("TutorialDone")));
        Assert.Single(log.Split('\n'), l => l.Contains("LogEvent playing game"));
        Assert.False(scene.buttons["TutorialDone"].button.activeInHierarchy);
        Assert.False(DataPrefab.GetTutorial());
        Assert.True(Shown(ui.inGamePanelUI) && scene.game.isPlaying);
        Assert.All(new[] { 1, 2, 3 }, s => Assert.True(Shown(scene.slots[s]) && scene.slots[s].childCount == 2));
        Assert.All(Enumerable.Range(0, 54), i => Assert.True(scene.gridBg.transform.GetChild(i).gameObject.activeSelf && scene.cells[i].colorIndex == -1));
        Assert.NotNull(DataManager.EMissionWork);
        Assert.Equal(0, DataPrefab.CurentScore);
    }

    [Fact]
    public void CompletedMissionPaysItsCoinsAfterTheCountdownAndDrawsTheNext()
    {
        var scene = RunWithTwoStacked(m => m == "mission3", out int slot);
        var animator = scene.mission.GetComponent<Animator>();
        var textAni = Scene.Get<Animator>(scene.mission, "anim_inMissionText");
        // Before completion the close button is hidden, so the click reports that.
        Assert.Equal("MissionClose is not shown", scene.Click("MissionClose"));
        FourHexagonsAt40(scene, slot);

        scene.Drag(slot, 40);
        // The four-hexagon drop completes mission3, whose text is shown with its in-animation.
        Assert.Equal("Make 4 hexagons in one move 1 times to earn 150 coins", Text(scene.mission, "missionText"));
        Assert.True(textAni.GetCurrentAnimatorStateInfo(0).IsName("missionTextAni"));
        scene.Backdrop("InGamePanelUI");          // a click elsewhere puts the text away
        Assert.True(textAni.GetCurrentAnimatorStateInfo(0).IsName("missionTextOutAni"));
        // 1.5 s later the progress image is full and MissionComplete plays. After one more second
        // the reward is showing.
        Engine.Run(1.5f);
        Assert.Equal(1f, Scene.Get<Image>(scene.ui.inGamePanelUI, "imgLoadMission").fillAmount);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("MissionComplete"));
        Engine.Run(1);
        Assert.True(scene.game.isRewardShowing);
        int other = slot == 3 ? 2 : 3;
        scene.Drag(other, 0);                    // the tray is blocked while the reward shows
        Assert.Equal(2, scene.slots[other].childCount);
        Assert.Equal(-1, scene.cells[0].colorIndex);

        int coins = DataPrefab.TotalCoin;
        Assert.Equal("clicked MissionVideo", scene.Click("MissionVideo"));   // the ad never completes
        Engine.Run(6);
        // Although the ad never completes, 6 s later the 150 coins are paid and shown, and the
        // animator is back at MissionIdle.
        Assert.Equal(coins + 150, DataPrefab.TotalCoin);
        Assert.Equal((coins + 150).ToString(), Text(scene.ui.inGamePanelUI, "txtTotalCoin"));
        Assert.False(scene.game.isRewardShowing);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("MissionIdle"));
        var next = DataManager.EMissionWork;
        Assert.NotEqual("mission3", next.sign);
        // The next mission differs from mission3 and starts at 0 with an empty bar, and its reward
        // appears in the text.
        Assert.Equal((0f, 0f), (next.currentValue, Scene.Get<Image>(scene.ui.inGamePanelUI, "imgLoadMission").fillAmount));
        Assert.Contains(next.reward + " coins", Text(scene.mission, "missionText"));
        Assert.True(textAni.GetCurrentAnimatorStateInfo(0).IsName("missionTextAni"));
        Assert.Equal(2, scene.slots[other].childCount);

        for (int i = 0; i < 5; i++) scene.game.selectMission();   // the four left are drawn, then all six again
        Assert.Equal(5, DataManager.ListEMissionAt.Count);
    }

    [Fact]
    public void FirstMilestonePaysAHundredAndShowsTheNext()
    {
        // Any mission will do here.
        var scene = RunWithTwoStacked(m => true, out int slot);
        var p = scene.ui.inGamePanelUI;
        var star = Scene.Get<Transform>(p, "starPanel");
        var coins = Scene.Get<Transform>(p, "goTranCoin");
        Assert.False(Shown(star));
        FourHexagonsAt40(scene, slot);

        scene.Drag(slot, 40);
        // Right after the drop the star panel shows the goal of 600, and no coins have been paid
        // yet.
        Assert.True(Shown(star));
        Assert.Equal("600", star.GetChild(0).GetChild(0).GetComponent<Text>().text);
        Assert.Equal(0, DataPrefab.TotalCoin);
        // After 2 s the score label shows 962 and 100 coins are paid. The next goal, 1200, is
        // saved and shown.
        Engine.Run(2);
        Assert.Equal("962", Text(p, "txtScore"));
        Assert.Equal(100, DataPrefab.TotalCoin);
        Assert.Equal("100", Text(p, "txtTotalCoin"));
        Assert.Equal(1200, DataPrefab.GetMission());
        Assert.Equal("1200", star.GetChild(0).GetChild(0).GetComponent<Text>().text);
        Engine.Run(1);                           // the coins fly to the coin label
        // Between 10 and 14 coin objects must sit at posCoin. The Vector2 cast compares x and y
        // only.
        Assert.InRange(coins.childCount, 10, 14);
        Assert.All(coins.Cast<Transform>(), c => Assert.Equal((Vector2)p.posCoin.localPosition, (Vector2)c.localPosition));
    }
}
