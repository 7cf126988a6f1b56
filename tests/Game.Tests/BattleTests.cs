using ME;
using ME.Entity;
using ME.Scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The battle jobs from the start, then the rules they rest on.
    [Collection("Lua")]
    public class BattleTests
    {
        // Steps the battle's frames without the wall clock (nothing waits on a socket meanwhile).
        static void StepUntil(System.Func<bool> done, int frames)
        {
            for (int i = 0; i < frames && !done(); i++)
                EngineLoop.Step(Start.Play.FrameTime);
        }

        [Fact]
        public void StoryBattleIsWonByItsTasksAndPassedOnTheServer()
        {
            GameRun.Fresh(typeof(BattleTests), nameof(StoryBattle));
        }

        static void StoryBattle()
        {
            using (var run = new GameRun())
            {
                Start.Play.Run(new[] {
                    "wait-for 主界面/buttons/pve", "click 主界面/buttons/pve", "wait-for 战斗选择界面/PVE", "click 战斗选择界面/PVE",
                    "wait-for PVE界面/Attack", "click PVE界面/Attack", "wait-for battle_prepare(Clone)/Start", "wait 30",
                    "click battle_prepare(Clone)/Start", "wait-for battle_run(Clone)/skills/skill0", "wait 150",
                    "click battle_run(Clone)/skills/skill0" });
                PlanetScene scene = GameStory.GetScene();
                PlanetSoldier hero = scene.FindSoldierById(101);
                // The skill button's spell is cast once the hero reaches a target: it costs energy and cools down.
                StepUntil(() => hero.energy < 100f, 30 * 10);
                Assert.Equal(80f, hero.energy);
                Assert.True(hero.shapes.GetSpell(0).isCooling);

                StepUntil(() => scene.state == EBattleState.End, 30 * 90);
                Assert.Equal(EBattleResult.Win, scene.result);
                Assert.Equal(3, scene.stars);

                Start.Play.Run(new[] { "wait-for battle_settlement(Clone)/Exit", "click battle_settlement(Clone)/Exit", "wait-for 主界面/buttons/pve" });
                Assert.Equal(3, run.user.copyStars[3001]);
                Assert.True(PlayerManager.mainStory.IsPassed(0, 0));
                Assert.NotNull(GameStory.GetSession<HomeSession>());
            }
        }
    }
}
