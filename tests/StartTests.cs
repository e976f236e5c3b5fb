/*
 * Starts a run from fresh prefs with the tutorial off, after saving a best score and coins. It
 * then checks what Play shows: home hidden, in-game panel shown, every cell empty and slots 1 to 3
 * each holding a piece with id 0 to 7 at the slot's position. It also checks the score label and
 * the saved labels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void PlayStartsARunWithAFullTrayAnEmptyBoardAndTheSavedLabels()
    {
        Host.FreshPrefs();
        DataPrefab.SaveTutorial(false);
        DataPrefab.SaveBestScore(4321);
        DataPrefab.SaveTotalCoin(765);
        var scene = new Scene();
        Assert.True(scene.ui.homePanelUI.gameObject.activeSelf);

        scene.Click("Play");
        Engine.Run(1.5f);

        Assert.False(scene.ui.homePanelUI.gameObject.activeSelf);
        Assert.True(scene.ui.inGamePanelUI.gameObject.activeInHierarchy);
        Assert.All(scene.cells, c => Assert.Equal(-1, c.colorIndex));
        for (int s = 1; s <= 3; s++)
        {
            // The piece is a slot's second child, after child 0.
            Assert.Equal(2, scene.slots[s].childCount);
            var piece = scene.slots[s].GetChild(1);
            Assert.InRange(piece.GetComponent<TrianleController>()._id, 0, 7);
            Assert.Equal(scene.slots[s].position, piece.position);
        }
        Assert.Equal("000", Scene.Get<UnityEngine.UI.Text>(scene.ui.inGamePanelUI, "txtScore").text);
        Assert.Equal(4321, Host.Label(scene, "txtBestScore"));
        Assert.Equal(765, Host.Label(scene, "txtTotalCoin"));
        // The working mission and each listed one must be signed mission followed by its index
        // plus one.
        Assert.All(DataManager.ListEMissionAt.Append(DataManager.EMissionWork), m => Assert.Equal("mission" + (m.index + 1), m.sign));
    }
}
