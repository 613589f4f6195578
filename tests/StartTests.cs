/*
 * Smoke-tests the first three scenes: a new player routed from scene 0, the level spawned in scene
 * 1 for each "v", and the saved level loaded in scene 2, each with no errors logged.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void Scene0RoutesANewPlayerToTheMapWithTheStartMenu()
    {
        // With nothing saved, scene 0 must choose v 2, load the map scene (3) with the start menu
        // up and show 0 crystals.
        Game.Load(0);
        Host.Frames(2);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(2, PlayerPrefs.GetInt("v"));
        Assert.True(Game.Named("Admins.startUI").activeSelf);
        Assert.Equal("0", Game.Named("Crystals").GetComponent<UnityEngine.UI.Text>().text);
        Game.NoErrors();
    }

    [Theory]
    [InlineData(0)] [InlineData(2)] [InlineData(4)] [InlineData(6)] [InlineData(8)] [InlineData(10)] [InlineData(11)] [InlineData(12)]
    public void Scene1SpawnsTheVersionsLevel(int v)
    {
        Game.Load(1, v);
        Host.Run(1);
        Assert.NotNull(Game.Find<LevelInfo>());
        // The inactive children are counted too, and each version's level must hold three
        // transforms tagged "Player".
        Assert.Equal(3, Game.Find<LevelInfo>().GetComponentsInChildren<Transform>(true).Count(t => t.tag == "Player"));
        Game.NoErrors();
    }
}

/// <summary>
/// Scene 2 must build a ZALRODEX_Level from the saved level within a second and without errors.
/// </summary>
public class SpheresSceneTests
{
    [Fact]
    public void Scene2LoadsTheSavedLevel()
    {
        Game.Load(2, 3);
        Host.Run(1);
        Assert.NotNull(Game.Find<ZALRODEX_Level>());
        Game.NoErrors();
    }
}
