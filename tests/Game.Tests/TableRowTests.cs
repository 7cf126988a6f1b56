using ME;
using ME.Data;
using ME.Entity;
using ME.Utils.Xml;
using Xunit;

namespace Game.Tests
{
    public class TableRowTests
    {
        [Fact]
        public void EquipmentRowsLoadThroughTheTableLoader()
        {
            var compose = new IdObjectSet<EquipComposeData>("data/config/equip_compose").OpenByString(
                "<root><EquipComposeData id=\"7\" pos=\"2\" level=\"10\" group=\"3\" maxQuality=\"4\" time=\"600\" next=\"8\" nm=\"305|1200,401|2\"/></root>");
            var data = compose.GetValue(7);
            Assert.Equal(2, data.pos);
            Assert.Equal(600, data.time);
            Assert.Equal(1200, data.needMaterial[305]);
            Assert.Equal(2, data.needMaterial[401]);

            var cards = new IdObjectSet<CardData>("data/config/card").OpenByString(
                "<root><CardData id=\"401\" textId=\"9\" quality=\"3\" type=\"3\" canSell=\"true\"/><CardData id=\"402\"/></root>");
            Assert.Equal(EItemType.SSource, cards.GetValue(401).GetItemType());
            Assert.Equal(EQuality.Rare, cards.GetValue(401).quality);
            Assert.Equal(EItemType.Material, cards.GetValue(402).GetItemType());
            Assert.Null(cards.GetValue(0));
        }

        [Fact]
        public void SuiteCountsOnlyItsOwnPieces()
        {
            var suites = new IdObjectSet<SuiteData>("data/config/suite").OpenByString(
                "<root><SuiteData id=\"1\" equip0=\"11\" equip1=\"12\" c0=\"2\" type0=\"5\" x0=\"100\"/></root>");
            var suite = suites.GetValue(1);
            Assert.True(suite.HasEquipment(12));
            Assert.False(suite.HasEquipment(13));
            Assert.False(suite.HasEquipment(0));
            Assert.Equal(EPropertyRuleType.HitPointAbs, suite.type0);
        }

        [Fact]
        public void MissionTargetAndRewardsComeFromTheRow()
        {
            var tasks = new IdObjectSet<TaskData>("data/config/task").OpenByString(
                "<root><TaskData id=\"3\" target=\"0\" tarParam=\"501\" reward=\"305|50\" acceptNPC=\"20\"/>" +
                "<TaskData id=\"4\" target=\"3\" tarParam=\"1,9\"/></root>");
            Assert.Equal(TaskData.TaskTarget.TaskItem, tasks.GetValue(3).GetTaskTarget());
            Assert.Equal("501", tasks.GetValue(3).tarParam);
            Assert.Equal(50, tasks.GetValue(3).rewardDic[305]);
            Assert.Equal(TaskData.TaskTarget.LimitedMissionWithLimitedClass, tasks.GetValue(4).GetTaskTarget());
            Assert.Empty(tasks.GetValue(4).rewardDic);
        }

        [Fact]
        public void PrefsReadByNameWithZeroForMissing()
        {
            var prefs = Deserialize.FromString<PrefsData>(
                "<root><pref name=\"Pixels\" value=\"8\"/><pref name=\"rate\" value=\"0.5\"/></root>");
            Assert.Equal(8, prefs.GetInteger("Pixels"));
            Assert.Equal(0.5f, prefs.GetFloat("rate"));
            Assert.Equal(0, prefs.GetInteger("none"));
            Assert.Null(prefs.GetString("none"));
        }
    }
}
