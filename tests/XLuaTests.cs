/*
 * Tests the xLua bindings of game types: enum wrappers, errors crossing between Lua and C#, SDK
 * calls and callbacks from Lua, list-valued properties, and components that bind Lua classes or
 * scripts to a GameObject. Most tests own a LuaEnv and dispose it; the last uses the started
 * game's environment. DoString returns an object array in which Lua integers arrive as long.
 */
using ptclext;
using unityext;
using UnityEngine;
using xluaext;
using XLua;
using Xunit;

namespace Tests
{
    public class XLuaTests
    {
        [Fact]
        public void EnumValuesByNameAndCastFromAreTheSameValue()
        {
            using (var env = new LuaEnv())
            {
                // __CastFrom takes either a number or a name; 3 gives End.
                var r = env.DoString(@"local S = CS.gameplay.DropItemState
                    return S.Fly == S.__CastFrom(2), S.Fly == S.__CastFrom('Fly'), S.Fly ~= S.Stay, S.__CastFrom(3)");
                Assert.Equal(new object[] { true, true, true, gameplay.DropItemState.End }, r);
            }
        }

        [Fact]
        public void ErrorsRaisedInWrapsReachPcallAndTheStateGoesOn()
        {
            Host.Reset();
            using (var env = new LuaEnv())
            {
                // Each failing function runs under pcall, and its status plus the first 80
                // characters of its error are joined by newlines. The same state then still
                // answers __CastFrom('Stay').
                var r = env.DoString(@"local S = CS.gameplay.DropItemState
                    local m = CS.sdk.SDKManager()
                    m:init()
                    m.UnionMgr:initRewardVideo('code')
                    local results = {}
                    for _, f in ipairs({
                        function() return S.__CastFrom('Flying') end,
                        function() return CS.sdk.SDKManager(1) end,
                        function() return m.init() end,  -- self missing: a C# exception
                        function() m.UnionMgr.RewardVideo:play(function() error('boom') end) end,
                    }) do
                        local ok, err = pcall(f)
                        results[#results + 1] = tostring(ok) .. ' ' .. err:sub(1, 80)
                    end
                    return table.concat(results, '\n'), S.__CastFrom('Stay')");
                var errors = ((string)r[0]).Split('\n');
                Assert.Equal("false invalid string for gameplay.DropItemState!", errors[0]);
                Assert.Equal("false invalid arguments to sdk.SDKManager constructor!", errors[1]);
                // Calling init with a dot passes no self, so C# throws and Lua receives the
                // exception as an error string.
                Assert.StartsWith("false c# exception:System.NullReferenceException", errors[2]);
                // An error raised in the Lua callback inside play goes back through C# as a
                // LuaException and reaches pcall wrapped again.
                Assert.StartsWith("false c# exception:XLua.LuaException: [string \"chunk\"]", errors[3]);
                Assert.Contains("boom", (string)r[0]);
                Assert.Equal(gameplay.DropItemState.Stay, r[1]);
                // An error that Lua does not catch surfaces from DoString as LuaException.
                Assert.Throws<LuaException>(() => env.DoString("error('top')"));
            }
        }

        [Fact]
        public void SdkFromLuaPlaysARewardVideoAndCallsTheLuaFunction()
        {
            Host.Reset();
            using (var env = new LuaEnv())
            {
                var r = env.DoString(@"local sdkm = CS.sdk.SDKManager()
                    sdkm:init()
                    sdkm.UnionMgr:initRewardVideo('code')
                    local got
                    sdkm.UnionMgr.RewardVideo:play(function(err, c, m) got = {err, c, m} end)
                    return got[1], got[2], got[3]");
                // play calls the callback before returning, so got is filled; the Lua integers
                // come back as 0L.
                Assert.Equal(new object[] { 0L, 0L, "" }, r);
                Assert.Contains("rewardVideoAd close", Host.log);
            }
        }

        [Fact]
        public void ParticlesSetFromLuaIsTheSameList()
        {
            using (var env = new LuaEnv())
            {
                // Each new setting has its own Particles list, so before is false. Assigning
                // shares one object, and assigning a number fails under pcall.
                var r = env.DoString(@"local a, b = CS.ptclext.ParticlePlaySetting(), CS.ptclext.ParticlePlaySetting()
                    local before = a.Particles == b.Particles
                    b.Particles = a.Particles
                    return a, b, before, pcall(function() b.Particles = 1 end)");
                var a = (ParticlePlaySetting)r[0];
                var b = (ParticlePlaySetting)r[1];
                Assert.Same(a.Particles, b.Particles);
                Assert.Equal(false, r[2]);
                Assert.Equal(false, r[3]);
            }
        }

        [Fact]
        public void BoundLuaClassesAndScriptsAreReachedFromTheirGameObject()
        {
            var luaEnv = Game.Start().luaEnv;
            luaEnv.DoString(@"Tank = {}
                function Tank.awake(self, go) self.owner = tostring(go) self.t = 0 end
                function Tank.update(self, dt) self.t = self.t + dt end");
            var go = new GameObject("Enemy");
            // Keeping the object inactive lets both components be configured before activation
            // triggers their awake.
            go.SetActive(false);
            var classes = go.AddComponent<LuaBindClassWithUpdate>();
            classes.luaClassNames = new[] { "Tank", "Missing" };
            var script = go.AddComponent<LuaBindScript>();
            script.luaScript = "hp = 3 * 2 aim = tostring(turret)";
            script.injections = new[] { new Injection { variable = "turret", value = new GameObject("Turret") } };
            go.SetActive(true);
            Host.Frame(0.5f);
            // Tank.update adds each frame's dt: 0.5 + 0.25 = 0.75.
            Host.Frame(0.25f);

            var tank = go.GetLuaComponent("Tank");
            Assert.Equal("Enemy", tank.Get<string>("owner"));
            Assert.Equal(0.75, tank.Get<double>("t"), 5);
            // A missing class yields null and an error in the log, while Tank stays bound.
            Assert.Null(go.GetLuaComponent("Missing"));
            Assert.Contains("[Error] LuaBindClass: no Lua class Missing", Host.log);
            var lua = go.GetLua();
            Assert.Equal(6, lua.Get<int>("hp"));
            Assert.Equal("Turret", lua.Get<string>("aim"));
            // The script runs in its own environment, so hp never reaches the globals.
            Assert.Null(luaEnv.Global.Get<object>("hp"));
        }
    }
}
