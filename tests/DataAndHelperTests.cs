/*
 * Tests player data kept in PlayerPrefs, the small effect scripts and the camera's context-menu
 * commands, each starting from Game.Load without starting a run. Runner.Reset inside a test
 * empties the world but keeps PlayerPrefs, so values read afterwards are the stored ones. Time
 * moves only by frames of 1/60 s, so expected angles and offsets are rates times frame counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Player data, effect helpers and camera commands.
public class DataAndHelperTests
{
    [Fact]
    public void PlayerData_EnergyRefillsEveryHalfHourAndValuesStayInRangeAndAreKept()
    {
        Game.Load(start: false);
        var data = PlayerDataManger.inter;
        Runner.Frame();
        Assert.True(data.isFullEnergy);

        data.energy = 1;
        // Moving the saved refill time back two intervals plus 10 makes two refills due, so energy
        // goes from 1 to 3 on the next frame.
        PlayerPrefs.SetInt("EnergyTime", PlayerPrefs.GetInt("EnergyTime") - 2 * PlayerDataManger.getEnergyTime - 10);
        Runner.Frame();
        Assert.Equal(3, data.energy);
        Assert.False(data.isFullEnergy);

        data.energy = 9;
        data.gold = 20;
        // The setter replaces 20 with -3 rather than subtracting, and the stored value is held at
        // 0.
        data.gold = -3;
        data.diamond = 7;
        Runner.Reset();
        Assert.Equal(5, PlayerDataManger.inter.energy);
        Assert.Equal(0, PlayerDataManger.inter.gold);
        Assert.Equal(7, PlayerDataManger.inter.diamond);
    }

    [Fact]
    public void PlayerData_DailyVideoCountersAreZeroedOnANewDay()
    {
        Game.Load(start: false);
        // The first read reports a new day and the second does not.
        Assert.True(TimeManger.isNewDay);
        Assert.False(TimeManger.isNewDay);
        PlayerPrefs.SetInt("Player_VideoGetDiamond", 4);
        PlayerPrefs.SetInt("Player_VideoGetEnerg", 3);
        PlayerPrefs.SetInt("Player_VideoGetMoves", 3);
        Assert.False(PlayerDataManger.inter.canGetVideoReward);

        PlayerPrefs.SetInt("LastDay", 1);
        Runner.Reset();
        Assert.Equal(0, PlayerDataManger.inter.playerNewDayData.getTotal);
        Assert.True(PlayerDataManger.inter.canGetVideoReward);
    }

    [Fact]
    public void PlayerData_RanksKeepTheTopThreeAndTiesDoNotCount()
    {
        Game.Load(start: false);
        var data = PlayerDataManger.inter;
        foreach (int score in new[] { 100, 500, 300 })
            data.SaveRankScore(score);
        // With 500, 300 and 100 stored, an equal score ranks below the stored one, so 300 is
        // third, 501 is first, and 100 falls outside the three places as 0.
        Assert.Equal(3, data.GetRankFromScore(300));
        Assert.Equal(1, data.GetRankFromScore(501));
        Assert.Equal(0, data.GetRankFromScore(100));

        data.SaveRankScore(400);
        // 400 pushes 100 out; rank 4 lies past the three places and gives 0, and PlayerRank keys
        // count from 1.
        Assert.Equal(new[] { 500, 400, 300 }, data.rankScore);
        Assert.Equal(0, data.GetScoreFromRank(4));
        Assert.Equal(400, PlayerPrefs.GetInt("PlayerRank2"));
    }

    [Fact]
    public void EffectHelpers_RotateScrollHoldTheirAngleAndCleanUp()
    {
        Game.Load(start: false);
        var magnet = Runner.Find("Magnet").transform;
        var road = Runner.Find("Ground").GetComponent<Renderer>().material;
        float angle = magnet.eulerAngles.y, offset = road.mainTextureOffset.y;
        Runner.Run(0.5f);
        Assert.Equal(30, magnet.eulerAngles.y - angle, 2);
        Assert.Equal(-0.5f, road.mainTextureOffset.y - offset, 3);

        var effect = Game.player.GetComponent<Run_PlayerEffect>();
        Game.player.transform.Rotate(new Vector3(0, 90, 0));
        Runner.Frame();
        Assert.Equal(0, effect.shadow.transform.eulerAngles.y, 3);

        var hit = (GameObject)Object.Instantiate(effect.hitEffect.gameObject, Vector3.zero, Quaternion.identity);
        Runner.Frame();
        hit.SetActive(true);
        var sparks = hit.GetComponentsInChildren<ParticleSystem>().Last();
        Assert.False(sparks.isPlaying);
        Runner.Frame();
        Assert.True(sparks.isPlaying);
        Runner.Run(0.5f);
        // From the identity rotation given to Instantiate, the effect turns 3 degrees a frame
        // around z over 31 frames: the one that started the sparks plus the 30 of Run(0.5f).
        Assert.Equal(31 * 3, hit.transform.eulerAngles.z, 2);

        Object.Destroy(sparks.gameObject);
        Runner.Run(2 * Runner.deltaTime);
        // Destroying its last particle system removes the whole effect object within two frames.
        Assert.True(hit == null);

        var help = effect.hitEffect.GetComponent<CFX_InspectorHelp>();
        Runner.RunMenu(help, "Unlock editing");
        Assert.False(help.Locked);
    }

    [Fact]
    public void CameraCommands_SaveTheViewAndPreviewIt()
    {
        Game.Load(start: false);
        Runner.Run(0.1f);
        var camera = Run_Camera.instance;
        camera.transform.position = new Vector3(0, 5, -7);
        camera.transform.eulerAngles = new Vector3(10, 0, 0);
        Runner.RunMenu(camera, "SaveSetting");
        Assert.Equal(5, camera.hight);
        Assert.Equal(-7, camera.distance);
        Assert.Equal(10, camera.angle.x, 3);

        camera.transform.position = new Vector3(2, 0, 30);
        Runner.RunMenu(camera, "SetToSetting");
        // Compared as text, so only the digits ToString prints must match the expected arithmetic.
        Assert.Equal(new Vector3(2 - 2 * 7 / 60f, 5 * 4 / 60f, -7).ToString(), camera.transform.position.ToString());
    }
}
