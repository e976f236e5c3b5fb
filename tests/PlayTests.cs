/*
 * Plays whole rounds through the Scene helpers and checks the board, score, coins, bars and tray
 * after each move. Run starts a round after the tutorial with Random seeded to 4, so the tray, and
 * every layout that Cover derives from it, comes out the same each time. Cover projects a slot's
 * piece onto the board with its pivot on a chosen point. Play then colours the neighbouring rings
 * so that a single drag completes hexagons. Tests typically drag a piece, then advance the engine
 * clock with Engine.Run so that delayed scoring and animations finish, and only then assert.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;

public class PlayTests
{


    // The cells the piece in a slot covers, first triangle first, with its pivot on inner point `node`.
    static int[] Cover(Scene s, int slot, int node)
    {
        // The piece's transform supplies both its tray position and the tray scale, and Cover must
        // divide that scale back out.
        var piece = Piece(s, slot).transform;
        Vector2 p = s.nodes[node].transform.position;
        // Each triangle's offset from the piece is multiplied by 1 / localScale.x, which turns a
        // tray-size offset into a board-size one: at the 0.75 tray scale, an offset of 0.3 becomes
        // 0.4. That offset is added to the node's position, and the point snaps to the nearest of
        // cells 0 to 53. The result therefore keeps the triangle order, and cover[0] is the first
        // triangle's cell. Only the x scale is used.
        return piece.GetComponentsInChildren<Trianle>().Select(t => p + (Vector2)(t.transform.position - piece.position) * (1 / piece.localScale.x))
            .Select(q => Enumerable.Range(0, 54).OrderBy(i => Vector2.Distance(q, s.cells[i].transform.position)).First()).ToArray();
    }

    // Fills the rings of n points that the piece's first triangle touches (pivot on point 9, first)
    // with its colour, but for its own cells, then drags it there.
    static int[] Play(Scene s, int slot, int n)
    {
        var cover = Cover(s, slot, 9);
        // OrderBy on x != nodes[9] puts point 9 first, because false sorts before true. So n = 1
        // takes only the ring round point 9, and a larger n adds the cell's other points in their
        // listed order.
        var rings = s.cells[cover[0]].nodes.OrderBy(x => x != s.nodes[9]).Take(n);
        // Ring cells that the piece will cover are skipped, and every other ring cell gets the
        // piece's colour. A cell shared by two rings is simply filled twice.
        foreach (var g in rings.SelectMany(x => x.grids).Where(g => !cover.Contains(g.id))) Fill(s, g.id, Piece(s, slot).Color);
        s.Drag(slot, cover[0]);
        // Callers add cover.Length to their expected scores, because each placed cell is worth a
        // point on top of any hexagon bonus.
        return cover;
    }

    // A normal run; the tray from a fixed seed.
    static Scene Run()
    {
        var s = Host.AfterTutorial();
        // Seeding after the tutorial and before Play fixes which pieces fill the tray. The slot
        // numbers and point-9 layouts used below depend on this.
        Random.InitState(4);
        s.Click("Play");
        // 1.5 seconds of engine time lets the tray pieces settle at their slots before any test
        // drags them.
        Engine.Run(1.5f);
        return s;
    }

    static int Score(Scene s) => Host.Label(s, "txtScore");

    /// <summary>
    /// Reads a named Text field of the game-over panel.
    /// </summary>
    static string Over(string field) => Scene.Get<Text>(UIManager.Instance.overGamePanelUI, field).text;

    [Fact]
    public void TapTurnsThePieceAndFlipsItsTriangles()
    {
        var s = Run();
        var piece = Piece(s, 1);
        bool[] Up() => piece.GetComponentsInChildren<Trianle>().Select(t => Scene.Get<bool>(t, "isUp")).ToArray();
        var up = Up();
        s.Execute("tap 1", TextWriter.Null);
        // One tap subtracts 60 from Rotation1, and the piece's z angle reads 300, the same turn
        // taken modulo 360. Every triangle's isUp flag flips.
        Assert.Equal(-60, s.slots[1].GetComponent<TrianleRotation>().Rotation1);
        Assert.Equal(300, piece.transform.eulerAngles.z, 2);
        Assert.Equal(up.Select(u => !u), Up());
        // Five more taps make six in all. Rotation1 reaches -360 without wrapping, and the flags
        // are back where they started.
        for (int i = 0; i < 5; i++) s.Execute("tap 1", TextWriter.Null);
        Assert.Equal(-360, s.slots[1].GetComponent<TrianleRotation>().Rotation1);
        Assert.Equal(up, Up());

        // Turned once, it fits cells of the other orientation.
        s.Execute("tap 1", TextWriter.Null);
        // A seventh tap turns the piece again, and the drop must colour every cell that Cover
        // computed for it.
        var cover = Cover(s, 1, 9);
        s.Drag(1, cover[0]);
        Assert.All(cover, c => Assert.NotEqual(-1, s.cells[c].colorIndex));
    }

    [Fact]
    public void PlacingColoursTheCellsScoresAndRefillsTheTray()
    {
        var s = Run();
        var piece = Piece(s, 2);
        var below = Piece(s, 1);
        var above = Piece(s, 3);
        int colour = piece.Color;
        var cover = Cover(s, 2, 9);
        // k is the index of the first neighbour in cover[0]'s nextGrid that the piece will not
        // cover. Colouring that neighbour in the piece's colour lets the test check, after the
        // drop, that bgNextGrid[k] takes the same colour.
        int k = s.cells[cover[0]].nextGrid.ToList().FindIndex(g => !cover.Contains(g.id));
        Fill(s, s.cells[cover[0]].nextGrid[k].id, colour);

        // A drop onto a filled cell puts the piece back at tray size; nothing else changes.
        Fill(s, cover[0], colour % 4 + 1);
        s.Drag(2, cover[0]);
        // A refused drop sends the piece back to its slot at the 0.75 tray scale. It scores
        // nothing, leaves only the two filled cells coloured and keeps slot 1's piece in place.
        Assert.Equal(s.slots[2].position, piece.transform.position);
        Assert.Equal(0.75f, piece.transform.localScale.x);
        Assert.Equal(0, Score(s));
        Assert.Equal(2, s.cells.Count(c => c.colorIndex != -1));
        Assert.Same(below, Piece(s, 1));

        // Both the colour index and the background colour of cover[0] are reset to empty it before
        // the real drop.
        s.game.setColorIndex(cover[0], -1);
        s.gridBg.setColor(cover[0], 0);
        s.Drag(2, cover[0]);
        Engine.Run(1);
        Assert.All(cover, c => Assert.Equal(colour, s.cells[c].colorIndex));
        Assert.All(cover, c => Assert.Equal(DataManager.listColor[colour], s.gridBg.transform.GetChild(c).GetComponent<SpriteRenderer>().color));
        Assert.All(cover, c => Assert.True(s.gridBg.transform.GetChild(c).GetChild(0).gameObject.activeSelf));
        Assert.Equal(DataManager.listColor[colour], s.cells[cover[0]].bgNextGrid[k].GetComponent<SpriteRenderer>().color);
        // The drop scores one point per covered cell. The tray then shifts: the old slot-1 piece
        // moves to slot 2, slot 3 keeps its piece, and a new piece stands at slot 1's position.
        Assert.Equal(cover.Length, Score(s));
        Assert.Same(below, Piece(s, 2));
        Assert.Same(above, Piece(s, 3));
        Assert.NotSame(below, Piece(s, 1));
        Assert.Equal(s.slots[1].position, Piece(s, 1).transform.position);
    }

    [Fact]
    public void AHexagonClearsAndScoresSixty()
    {
        var s = Run();
        // With n = 1 only the ring round point 9 closes. The label shows 60 plus the cell points,
        // while CurentScore holds the 60 alone. The move also adds 10 coins and leaves the special
        // bar empty.
        var cover = Play(s, 1, 1);
        Engine.Run(1.5f);
        Assert.All(s.nodes[9].grids, g => Assert.Equal(-1, g.colorIndex));
        Assert.Equal(60 + cover.Length, Score(s));
        Assert.Equal(60, DataPrefab.CurentScore);
        Assert.Equal(10, DataPrefab.CurentCoin);
        Assert.Equal(0, UIManager.Instance.inGamePanelUI.imgSpecial.fillAmount);
    }

    [Fact]
    public void CombosShowTheTalkTextAndFillTheBars()
    {
        var s = Run();
        var p = UIManager.Instance.inGamePanelUI;
        var talk = Scene.Get<Transform>(p, "starPanel").GetChild(0).GetChild(1).GetComponent<Text>();
        // With n = 2 two rings close in one move. The board ends empty, the hexagons add 240, the
        // coins reach 40, the talk text reads Wow! and the special bar fills to 2/6.
        var cover = Play(s, 1, 2);
        Engine.Run(1.5f);
        Assert.All(s.cells, c => Assert.Equal(-1, c.colorIndex));
        Assert.Equal(240 + cover.Length, Score(s));
        Assert.Equal(40, DataPrefab.CurentCoin);
        Assert.Equal("Wow!", talk.text);
        Assert.Equal(2 / 6f, p.imgSpecial.fillAmount, 3);
        Assert.Equal(0, p.imgBoom.fillAmount);
        Assert.Equal("0,0,0", DataPrefab.HexaCombo);

        // Three rings in one move add 540 to CurentScore and show Great!. They add half a bar to
        // the special fill and a third to the bomb bar, set the first HexaCombo entry to 1 and
        // report 1 to the combo leaderboard.
        Play(s, 1, 3);
        Engine.Run(1.5f);
        Assert.Equal(240 + 540, DataPrefab.CurentScore);
        Assert.Equal("Great!", talk.text);
        Assert.Equal(2 / 6f + 0.5f, p.imgSpecial.fillAmount, 3);
        Assert.Equal(1 / 3f, p.imgBoom.fillAmount, 3);
        Assert.Equal("1,0,0", DataPrefab.HexaCombo);
        Assert.Contains(new KeyValuePair<string, long>("LEADERBOARD_ID_COMBO3", 1), PlayGamesPlatform.ReportedScores);
    }

    [Fact]
    public void AFullSpecialBarSendsTheSpecialPieceThatClearsAHexagon()
    {
        var s = Run();
        // Each three-ring move adds half the special bar, so the second move fills it. Slot 1 then
        // holds id 10, slot 3 keeps its piece, and the bar is empty again.
        Play(s, 1, 3);
        Engine.Run(1.5f);
        var third = Piece(s, 3);
        Play(s, 1, 3);
        Engine.Run(2.5f);
        Assert.Equal(10, Piece(s, 1)._id);
        Assert.Same(third, Piece(s, 3));
        Assert.Equal(1, s.slots[0].childCount);
        Assert.Equal(0, UIManager.Instance.inGamePanelUI.imgSpecial.fillAmount);

        // Cells round point 4 get colours that vary from cell to cell (id % 4 + 1). Even so, the
        // drag 1 4 command clears that hexagon for 60, after which slot 1 no longer holds id 10.
        foreach (var g in s.nodes[4].grids) Fill(s, g.id, g.id % 4 + 1);
        int score = Score(s);
        s.Execute("drag 1 4", TextWriter.Null);
        Engine.Run(1);
        Assert.All(s.nodes[4].grids, g => Assert.Equal(-1, g.colorIndex));
        Assert.Equal(score + 60, Score(s));
        Assert.NotEqual(10, Piece(s, 1)._id);
    }

    [Fact]
    public void AFullBombBarSendsTheBombThatClearsTheHexagonsRoundACell()
    {
        var s = Run();
        Play(s, 1, 3);
        Engine.Run(1.5f);
        Play(s, 1, 3);
        Engine.Run(2.5f);
        // The third move must use a slot that still holds an ordinary piece (id below 10). Three
        // three-ring moves at a third each fill the bomb bar, and id 11 then arrives in some slot.
        Play(s, Enumerable.Range(1, 3).First(i => Piece(s, i)._id < 10), 3);
        Engine.Run(2.5f);
        int slot = Enumerable.Range(1, 3).First(i => Piece(s, i)._id == 11);
        Assert.Equal(0, UIManager.Instance.inGamePanelUI.imgBoom.fillAmount);
        Engine.Run(7); // a combo mission's reward may hold the tray

        // round lists every cell that touches any point of cell 40, each cell once. Although they
        // hold mixed colours, all of them clear when the bomb lands on cell 40, adding 100.
        var round = s.cells[40].nodes.SelectMany(n => n.grids).Select(g => g.id).Distinct().ToArray();
        foreach (var c in round) Fill(s, c, c % 4 + 1);
        int score = Score(s);
        s.Execute("drag " + slot + " 40", TextWriter.Null);
        Engine.Run(1);
        Assert.All(round, c => Assert.Equal(-1, s.cells[c].colorIndex));
        Assert.Equal(score + 100, Score(s));
    }

    [Fact]
    public void ScoresArrivingWithinOneTweenAllCount()
    {
        var s = Run();
        var p = UIManager.Instance.inGamePanelUI;
        // The second 300 arrives 0.1 s after the first, while the first score tween is still
        // running. Both must still count, so the label shows 600; TotalCoin becomes 100.
        p.AddScore(300);
        Engine.Run(0.1f);
        p.AddScore(300);
        Engine.Run(1);
        Assert.Equal((600, 100), (Score(s), DataPrefab.TotalCoin));
    }

    [Fact]
    public void BonusPiecesTakeAnEmptySlotBeyondABombAndTheBombHoldsItsCell()
    {
        var s = Run();
        var p = UIManager.Instance.inGamePanelUI;
        // Arrive destroys the slot's piece and waits a frame so the slot is empty. It then spawns
        // the named prefab at the origin and expects a piece with the given id in that slot one
        // frame later.
        void Arrive(string prefab, int slot, int id)
        {
            Object.Destroy(Piece(s, slot).gameObject);
            Engine.Frame();
            Object.Instantiate(Scene.Get<GameObject>(p, prefab), Vector3.zero, Quaternion.identity);
            Engine.Frame();
            Assert.Equal(id, Piece(s, slot)._id);
        }
        // speciallyMakeTran yields id 11, the bomb's id in the bomb test, and boomTran yields id
        // 10. While slot 1 still holds an id 11 piece, the third arrival goes to the emptied slot
        // 2.
        Arrive("speciallyMakeTran", 1, 11);
        Arrive("boomTran", 2, 10);
        Arrive("speciallyMakeTran", 2, 11);

        Engine.Run(1);
        var bomb = Piece(s, 2);
        // A press, a small upward move and a frame start the drag. The second move then shifts the
        // pointer by the offset from the bomb's triangle to cell 0, so that triangle sits over
        // cell 0.
        s.Press(s.slots[2].position);
        s.Move(s.slots[2].position + new Vector3(0, 0.6f, 0));
        Engine.Frame();
        s.Move(Input.mousePosition + s.cells[0].transform.position - bomb.GetComponentInChildren<Trianle>().transform.position);
        // With the pointer held still, boomSprite must stay parented to cell 0 on each of three
        // frames.
        for (int i = 0; i < 3; i++)
        {
            Engine.Frame();
            Assert.Same(s.cells[0].transform, s.game.boomSprite.parent);
        }
    }

    // Fills every cell but the piece's own with another colour, places it, and lets the check run.
    static void FillUpAndPlace(Scene s)
    {
        var cover = Cover(s, 1, 9);
        int other = Piece(s, 1).Color % 4 + 1;
        // Every cell outside the cover gets a colour other than the piece's. For a 4-cell piece
        // that is 50 cells, so the drop completes no hexagon.
        foreach (var c in Enumerable.Range(0, 54).Where(c => !cover.Contains(c))) Fill(s, c, other);
        s.Drag(1, cover[0]);
        Engine.Run(2.5f);
    }

    [Fact]
    public void WhenNothingFitsTheGameIsOverWithANewBestAndReplayStartsAgain()
    {
        var s = Run();
        // Saving 50 coins before the round means the hexagon's 10 brings TotalCoin to 60 and the
        // panel's coin text to 010.
        DataPrefab.SaveTotalCoin(50);
        Play(s, 1, 1);
        Engine.Run(1.5f);
        FillUpAndPlace(s);
        var o = UIManager.Instance.overGamePanelUI;
        Assert.True(o.gameObject.activeInHierarchy);
        // The panel shows CurentScore, the 60 without the cell points, padded to at least three
        // digits. titleText[2] is shown for a new best.
        Assert.Equal("060", Over("txtScore"));
        Assert.Equal("060", Over("txtBestScore"));
        Assert.Equal("010", Over("txtCoin"));
        Assert.True(Scene.Get<Text[]>(o, "titleText")[2].gameObject.activeSelf);
        Assert.Equal(60, DataPrefab.BestScore);
        Assert.Equal(60, DataPrefab.TotalCoin);
        Assert.Contains(new KeyValuePair<string, long>("LEADERBOARD_ID_HIGHSCORE", 60), PlayGamesPlatform.ReportedScores);

        // Replay hides the panel, empties the board, zeroes the score, puts all three pieces at
        // their slots and unpauses.
        s.Click("Replay");
        Engine.Run(1);
        Assert.False(o.gameObject.activeInHierarchy);
        Assert.All(s.cells, c => Assert.Equal(-1, c.colorIndex));
        Assert.Equal(0, Score(s));
        Assert.All(new[] { 1, 2, 3 }, i => Assert.Equal(s.slots[i].position, Piece(s, i).transform.position));
        Assert.False(s.game.isPaused);
    }

    [Fact]
    public void AGameOverBelowTheBestKeepsTheBestAndHomeLeaves()
    {
        var s = Run();
        // A saved best of 1000 stays above the round's score, so it is kept and shown, and
        // titleText[2] stays hidden.
        DataPrefab.SaveBestScore(1000);
        FillUpAndPlace(s);
        var o = UIManager.Instance.overGamePanelUI;
        Assert.True(o.gameObject.activeInHierarchy);
        Assert.Equal("1000", Over("txtBestScore"));
        Assert.False(Scene.Get<Text[]>(o, "titleText")[2].gameObject.activeSelf);
        Assert.Equal(1000, DataPrefab.BestScore);

        // Home swaps the panels at once, without advancing the clock.
        s.Click("Home");
        Assert.False(o.gameObject.activeInHierarchy);
        Assert.True(UIManager.Instance.homePanelUI.gameObject.activeInHierarchy);
    }
}
