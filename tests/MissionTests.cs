using UnityEngine;
using Xunit;

public class MissionTests
{
    [Fact]
    public void ClaimingAllFourMovesToTheNextTier()
    {
        Play.Launch();
        var missions = ISingleton<MissionManager>.Instance;
        missions.LoadAndStart();
        foreach (var mission in missions.CurMissionDict.Values)
        {
            mission.current = mission.goal;
            Assert.Equal(mission.reward, mission.GetReward());
        }
        Assert.True(missions.CurMissionComplete());
        missions.UpdateCurMissions();
        Assert.Equal(2, missions.CurMissionDict[Idenity.Coin].level);
    }
}
