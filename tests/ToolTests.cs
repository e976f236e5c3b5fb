/*
 * Tests the four paid tools, Undo, Hammer, Del and ColorChange: what they do to the board and
 * tray, what they cost and the price each shows afterwards. Each test starts from Host.Run with a
 * coin balance, so a tool's cost can be read as the drop in txtTotalCoin. Board snapshots the
 * colour indices, and Tray describes each slot's piece as id/colour/angle. Place finds a legal
 * drop by trial, so no test depends on a fixed layout.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class ToolTests
{
    static int[] Board(Scene s) => s.cells.Select(c => c.colorIndex).ToArray();
    /// <summary>
    /// The angle is rounded and then taken modulo 360, so a rounded 360 reads 0 and a piece turned
    /// once reads 300.
    /// </summary>
    static string Tray(Scene s) => string.Join(" | ", Enumerable.Range(1, 3).Select(i => Piece(s, i)).Select(p => p._id + "/" + p.Color + "/" + System.Math.Round(p.transform.eulerAngles.z) % 360));
    static string Price(Scene s, string field) => Scene.Get<UnityEngine.UI.Text>(s.ui.inGamePanelUI, field).text;

    /// <summary>Drags the slot's piece onto the first cell where it lands; returns that cell and the cells it coloured.</summary>
    static (int target, List<int> cells) Place(Scene s, int slot)
    {
        var before = Board(s);
        for (int c = 0; c < 54; c++)
        {
            // Only empty cells are tried. A drop that changes nothing was refused, and the search
            // moves on to the next cell.
            if (before[c] != -1) continue;
            s.Drag(slot, c);
            var now = Board(s);
            var changed = Enumerable.Range(0, 54).Where(i => now[i] != before[i]).ToList();
            // The first drop that changes any cell ends the search, and every cell whose value
            // changed is returned.
            if (changed.Count > 0) return (c, changed);
        }
        throw new Xunit.Sdk.XunitException("the piece fits nowhere");
    }

    [Fact]
    public void UndoTakesBackThePlacementForItsPrice()
    {
        var scene = Host.Run(coins: 5000);
        // One tap turns slot 3's piece to 300°, so the tray restored by Undo must keep that turn.
        scene.Execute("tap 3", TextWriter.Null);
        var tray = Tray(scene);
        Assert.EndsWith("/300", tray);
        var placed = Place(scene, 3).cells;
        Assert.NotEqual(tray, Tray(scene));
        Assert.All(placed, i => Assert.NotEqual(-1, scene.cells[i].colorIndex));

        // Undo empties the board and restores the tray exactly. It costs 150 (5000 to 4850) and
        // raises its price label to 300.
        scene.Click("Undo");
        Engine.Run(1f);
        Assert.All(Board(scene), c => Assert.Equal(-1, c));
        Assert.Equal(tray, Tray(scene));
        Assert.Equal(4850, Host.Label(scene, "txtTotalCoin"));
        Assert.Equal("300", Price(scene, "txtChangeColorBdObj"));
    }

    [Fact]
    public void UndoIsRefusedBeforeAnyPlacementAndAfterAHexagon()
    {
        var scene = Host.Run(coins: 5000);
        // With nothing placed yet, Undo takes no coins and its price stays 150.
        scene.Click("Undo");
        Engine.Run(1f);
        Assert.Equal(5000, DataPrefab.TotalCoin);
        Assert.Equal("150", Price(scene, "txtChangeColorBdObj"));

        // Find where slot 1's piece lands, take it back, then fill the hexagons round those cells
        // with its colour so that the same placement completes them.
        var (target, cells) = Place(scene, 1);
        scene.Click("Undo");
        Engine.Run(1f);
        int colour = Piece(scene, 1).Color;
        // rings holds every cell that touches any point of the placed cells. All of them except
        // the placed cells get the piece's colour, so the same drop then completes those hexagons
        // and clears every ring cell.
        var rings = cells.SelectMany(i => scene.cells[i].nodes).Distinct().SelectMany(n => n.grids).Select(g => g.id).Distinct().ToList();
        foreach (var g in scene.cells.Where(g => rings.Contains(g.id) && !cells.Contains(g.id)))
            Fill(scene, g.id, colour);
        scene.Drag(1, target);
        Engine.Run(3f);
        int coins = DataPrefab.TotalCoin;
        var board = Board(scene);
        Assert.All(rings, i => Assert.Equal(-1, board[i]));

        // After a clear, Undo leaves both coins and board alone. The 300 on the label comes from
        // the first, paid undo.
        scene.Click("Undo");
        Engine.Run(1f);
        Assert.Equal(coins, DataPrefab.TotalCoin);
        Assert.Equal("300", Price(scene, "txtChangeColorBdObj"));
        Assert.Equal(board, Board(scene));
    }

    [Fact]
    public void HammerEmptiesAPressedCell()
    {
        var scene = Host.Run(coins: 5000);
        foreach (var (cell, colour) in new[] { (20, 2), (25, 3) })
            Fill(scene, cell, colour);
        // Marker tells whether child 1 of a cell's background is active.
        bool Marker(int i) => scene.gridBg.transform.GetChild(i).GetChild(1).gameObject.activeInHierarchy;

        scene.Click("Hammer");
        Assert.True(Open(scene, "DelPanelUI"));
        // Only the two filled cells are marked.
        Assert.Equal(new[] { 20, 25 }, Enumerable.Range(0, 54).Where(Marker));

        // Hammering cell 25 empties only that cell. It spawns a burst whose particles take colour
        // 3, cell 25's colour, costs 200 and raises the price to 400.
        scene.Execute("hammer 25", TextWriter.Null);
        Assert.Equal(-1, scene.cells[25].colorIndex);
        Assert.Equal(2, scene.cells[20].colorIndex);
        var burst = Engine.SceneObjects.Single(g => g.name == "HammerBurst(Clone)");
        Assert.All(burst.GetComponentsInChildren<ParticleSystem>(), p => Assert.Equal(DataManager.listColor[3], p.main.startColor.color));
        Assert.Equal(4800, Host.Label(scene, "txtTotalCoin"));
        Assert.Equal("400", Price(scene, "txtHammerBdObj"));

        // A second click closes the panel and clears every marker.
        scene.Click("Hammer");
        Assert.False(Open(scene, "DelPanelUI"));
        Assert.DoesNotContain(true, Enumerable.Range(0, 54).Select(Marker));
    }

    [Fact]
    public void DeleteRemovesATrayPieceAndANewOneSlidesIn()
    {
        var scene = Host.Run(coins: 5000);
        // old holds the pieces of slots 0 to 3. The deleted slot-2 piece must test false, which is
        // how Unity objects behave once destroyed.
        var old = Enumerable.Range(0, 4).Select(i => Piece(scene, i)).ToArray();

        scene.Click("Del");
        Assert.All(Enumerable.Range(1, 3), i => Assert.True(scene.slots[i].GetChild(0).gameObject.activeSelf));
        scene.Execute("tap 2", TextWriter.Null);
        Engine.Run(0.5f);
        Assert.False(old[2]);
        // The old slot-1 piece moves to slot 2, slot 3 keeps its piece, and a fresh piece fills
        // slot 1. The deletion costs 100 and the price becomes 200.
        Assert.Same(old[1], Piece(scene, 2));
        Assert.Same(old[3], Piece(scene, 3));
        Assert.NotNull(Piece(scene, 1));
        Assert.DoesNotContain(Piece(scene, 1), old);
        Assert.Equal(4900, Host.Label(scene, "txtTotalCoin"));
        Assert.Equal("200", Price(scene, "txtDelBdObj"));
    }

    [Fact]
    public void ColourChangeRecoloursAPieceThatThenLaysThatColour()
    {
        var scene = Host.Run(coins: 5000);
        scene.Click("ColorChange");
        scene.Execute("tap 2", TextWriter.Null);
        Assert.True(Open(scene, "ColorPicker"));
        var piece = Piece(scene, 2);
        // k = own % 4 + 1 always differs from the piece's colour. The picker's buttons are indexed
        // by colour minus one.
        int own = piece.Color, k = own % 4 + 1;
        var button = scene.colorPanel.GetChild(own - 1);
        // The piece's own colour is dimmed below half alpha with its collider off, while k's
        // button stays clickable.
        Assert.True(button.GetComponent<SpriteRenderer>().color.a < 0.5f && !button.GetComponent<CircleCollider2D>().enabled);
        Assert.True(scene.colorPanel.GetChild(k - 1).GetComponent<CircleCollider2D>().enabled);

        // Picking k sets each triangle's Color_num, sprite colour and child sprite TriColour(k-1).
        // It costs 400, shows 800 as the new price, closes both panels, and the piece then lays
        // colour k.
        scene.Execute("color " + k, TextWriter.Null);
        Engine.Run(1.5f);
        Assert.All(piece.GetComponentsInChildren<Trianle>(), t =>
        {
            Assert.Equal(k, t.Color_num);
            Assert.Equal(DataManager.listColor[k], t.GetComponent<SpriteRenderer>().color);
            Assert.Equal("TriColour" + (k - 1), t.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        });
        Assert.Equal(4600, Host.Label(scene, "txtTotalCoin"));
        Assert.Equal("800", Price(scene, "txtDislayObj"));
        Assert.False(Open(scene, "DelPanelUI") || Open(scene, "ColorPicker"));
        Assert.All(Place(scene, 2).cells, i => Assert.Equal(k, scene.cells[i].colorIndex));
    }

    [Fact]
    public void TheColourBackdropClosesTheModeOnlyOnceASlotWasPicked()
    {
        var scene = Host.Run(coins: 5000);
        scene.Click("ColorChange");
        // A backdrop click before any slot is picked leaves the panel open. After slot 1 is
        // tapped, the same click closes it, clears openColorMobile and charges nothing.
        scene.Backdrop("DelPanelUI");
        Assert.True(Open(scene, "DelPanelUI"));
        scene.Execute("tap 1", TextWriter.Null);
        scene.Backdrop("DelPanelUI");
        Assert.False(Open(scene, "DelPanelUI") || Open(scene, "ColorPicker"));
        Assert.False(DataManager.openColorMobile);
        Assert.Equal(5000, DataPrefab.TotalCoin);
    }

    [Fact]
    public void NoToolWorksWithoutEnoughCoins()
    {
        var scene = Host.Run(coins: 99);
        // A placement first gives Undo something to take back.
        Place(scene, 1);
        var board = Board(scene);
        var tray = Tray(scene);

        foreach (var tool in new[] { "Undo", "Hammer", "Del", "ColorChange" })
        {
            scene.Click(tool);
            Engine.Run(1f);
            Assert.False(Open(scene, "DelPanelUI"), tool);
        }
        Assert.Equal(board, Board(scene));
        Assert.Equal(tray, Tray(scene));
        Assert.Equal(99, DataPrefab.TotalCoin);
        // 99 coins is below every price, so the labels keep their starting values.
        Assert.Equal(new[] { "150", "200", "100", "400" }, new[] { "txtChangeColorBdObj", "txtHammerBdObj", "txtDelBdObj", "txtDislayObj" }.Select(f => Price(scene, f)));
    }
}
