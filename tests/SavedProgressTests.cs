/*
 * Checks that missions and settings saved through DataManager, SaveGetJsonDataFromLocalStorege and
 * DataPrefab come back after a reload. It also checks that they reach the prefs file only in
 * encoded form. The six missions are loaded, one target is raised and saved together with best
 * score, coins and music. Engine.Reset then resets the game assembly before loading again.
 */
using System.IO;
using System.Linq;
using Xunit;

public class SavedProgressTests
{
    [Fact]
    public void MissionsAndSettingsComeBackFromTheEncodedPrefsFile()
    {
        Host.FreshPrefs();
        DataManager.loadData();
        // Each mission is flattened to sign:target:reward so the lists compare as strings. The
        // sort makes the sign check independent of load order.
        var first = DataManager.ListEMission.Select(m => m.sign + ":" + m.targetValuer + ":" + m.reward).ToArray();
        Assert.Equal(new[] { "mission1", "mission2", "mission3", "mission4", "mission5", "mission6" }, first.Select(s => s.Split(':')[0]).OrderBy(s => s));

        // A change saved to the prefs shows that the second load reads them, not the resource file.
        DataManager.ListEMission[0].targetValuer += 7;
        SaveGetJsonDataFromLocalStorege.SaveListEMissionToLocalStorege(DataManager.ListEMission);
        // first[0] is rebuilt so that the expected list carries the raised target.
        first[0] = DataManager.ListEMission[0].sign + ":" + DataManager.ListEMission[0].targetValuer + ":" + DataManager.ListEMission[0].reward;
        DataPrefab.SaveBestScore(1234);
        DataPrefab.SaveTotalCoin(567);
        DataPrefab.SaveMusic(false);
        // The prefs path comes from the PLAYERPREFS environment variable. Neither the raw score
        // nor a mission sign may appear in the file, but Security.Encrypt of the score must.
        var file = File.ReadAllText(System.Environment.GetEnvironmentVariable("PLAYERPREFS"));
        Assert.DoesNotContain("1234", file);
        Assert.DoesNotContain("mission1", file);
        Assert.Contains(Security.Encrypt("1234"), file);

        UnityEngine.Engine.Reset(typeof(GameController).Assembly);
        DataManager.loadData();
        DataPrefab.loadDataAll();
        Assert.Equal(first, DataManager.ListEMission.Select(m => m.sign + ":" + m.targetValuer + ":" + m.reward).ToArray());
        Assert.Equal(1234, DataPrefab.BestScore);
        Assert.Equal(567, DataPrefab.TotalCoin);
        Assert.False(DataPrefab.Music);

        // Without a stored list or a resource file the list is empty, and nothing is stored.
        Assert.Empty(SaveGetJsonDataFromLocalStorege.GetListFromLocalStorege("nofile"));
        // Looking up a missing name also leaves nothing stored under it.
        Assert.False(StStorageLocal.exist("nofile"));
    }
}
