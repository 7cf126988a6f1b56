using LuaInterface;
using ME.Entity;
using ME.Scripting.Lua;
using pelvavio.game;
using Xunit;

namespace Game.Tests
{
    // One Lua state serves the process, so these run one after another.
    [Collection("Lua")]
    public class LuaTests
    {
        static LuaTests()
        {
            ScriptEngine.Initialize(null);
        }

        [Fact]
        public void EnumWrapGivesGameValues()
        {
            int home = (int)ESoldierKind.Home;
            var ret = (object[])ScriptEngine.DoString("t", "return ESoldierKind.Home, ESoldierKind.IntToEnum(" + home + ") == ESoldierKind.Home");

            Assert.Equal(ESoldierKind.Home, ret[0]);
            Assert.Equal(true, ret[1]);
        }

        [Fact]
        public void ChunkAddsAndFindsMailThroughPlayerManagerWrap()
        {
            var first = new Mail(new MailInfo { id = 7301, sender = "first" });
            var again = new Mail(new MailInfo { id = 7301, sender = "again" });

            var f = (LuaFunction)ScriptEngine.DoString("t", "return function(a, b) PlayerManager.AddMail(a) PlayerManager.AddMail(b) return PlayerManager.FindMail(7301), PlayerManager.FindMail(7302) end");
            var ret = f.Call(first, again);

            // A second mail with the same id is not added, so the first one is found.
            Assert.Same(first, ((object[])ret)[0]);
            Assert.Null(((object[])ret)[1]);
        }
    }
}
