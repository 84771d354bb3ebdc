/*
 * Drives EffectSystem by path under Effects/Prefabs. Each path loads once, at most ten effects are
 * shown per frame in request order, and an effect ends by its life or by a destroy call. Objects
 * of ended effects are parked under EffectPools and reused by the next play. Zombie and
 * ModelEffect are checked as users of the same system. StartGame registers the test's prefabs and
 * destroys whatever earlier tests left playing before returning the singleton.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using gameplay;
using gameplay.modeleffect;
using UnityEngine;
using Xunit;

namespace Tests
{
    // EffectSystem is global: each test has its own paths; only GameMain's Update ticks it.
    public class EffectsTests
    {
        /// <summary>
        /// Made again by each StartGame after the scene reset; every Play attaches here.
        /// </summary>
        static Transform root;

        static EffectSystem StartGame(params string[] paths)
        {
            Game.Start();
            root = new GameObject("Root").transform;
            // Each path has the form "Tn/Name", and the prefab takes the part after the slash as
            // its name, so clones read Spark(Clone) and so on.
            foreach (var p in paths) Resources.Register("Effects/Prefabs/" + p, Host.Prefab(p.Split('/')[1]));
            EffectSystem.getInstance().destroyAllEffectsImmediately(); // drop what earlier tests left
            return EffectSystem.getInstance();
        }

        static EffectData Play(string path, float life)
        {
            // In these tests, a life of 0 loops until destroyed, and a positive life ends the
            // effect after that many seconds.
            return EffectSystem.getInstance().playEffect(path, root, Vector3.zero, life);
        }

        [Fact]
        public void UnloadedPathWaitsLoadsOnceThenShowsTenAFrameInOrder()
        {
            StartGame("T1/Spark");
            List<uint> ids = new List<uint>(), shown = new List<uint>();
            for (int i = 0; i < 12; i++)
            {
                var d = Play("T1/Spark", 0);
                d.onPlay = e => shown.Add(e.id);
                ids.Add(d.id);
            }
            Host.Frame(0.1f); // the load completes after this frame's Update
            Assert.Empty(shown);
            Host.Frame(0.1f);
            // Twelve requests, but only the first ten are shown on the frame after the load. The
            // last two follow on the next frame, together with the late one.
            Assert.Equal(ids.Take(10), shown);

            // Cached: no new load, no wait.
            Resources.Register("Effects/Prefabs/T1/Spark", Host.Prefab("Other"));
            var late = Play("T1/Spark", 0);
            late.onPlay = e => shown.Add(e.id);
            Host.Frame(0.1f);
            Assert.Equal(ids.Append(late.id), shown);
            // The re-registered prefab would have produced Other(Clone), so Spark(Clone) shows
            // that the cached prefab was used.
            Assert.Equal("Spark(Clone)", late.effectGo.name);
        }

        [Fact]
        public void FiniteLifeEndsCallsOnDestroyAndPoolsTheObjectForTheNextPlay()
        {
            StartGame("T2/Life");
            var prefab = Resources.Load<GameObject>("Effects/Prefabs/T2/Life");
            var child = new GameObject("Particles");
            child.transform.SetParent(prefab.transform, false);
            // A playOnAwake particle system on the prefab shows the pooled object's particles
            // stopping at the end and starting again on reuse.
            child.AddComponent<ParticleSystem>().main.playOnAwake = true;
            var destroyed = new List<uint>();
            var d = Play("T2/Life", 0.5f);
            d.onDestroy = destroyed.Add;
            // At 0.3 s of a 0.5 s life the effect is still playing; by 0.9 s it has ended, and
            // onDestroy has run once.
            Host.Run(0.3f, 0.1f);
            var go = d.effectGo;
            var ps = go.GetComponentInChildren<ParticleSystem>();
            Assert.True(ps.isPlaying && destroyed.Count == 0);

            Host.Run(0.6f, 0.1f);
            Assert.Equal(new[] { d.id }, destroyed);
            // At its end, effectGo is cleared, the particles stop, and the object is deactivated
            // under EffectPools.
            Assert.False(d.effectGo != null || ps.isPlaying || go.activeSelf);
            Assert.Equal("EffectPools", go.transform.parent.name);
            // An ended effect is no longer in use: destroying it again calls nothing.
            EffectSystem.getInstance().destroyEffectImmediatelyByID(d.id);
            EffectSystem.getInstance().destroyAllEffectsImmediately();
            Assert.Equal(new[] { d.id }, destroyed);

            // The next play of the same path reuses that pooled object and restarts its particles.
            var again = Play("T2/Life", 1);
            Host.Frame(0.1f);
            Assert.Same(go, again.effectGo);
            Assert.True(go.activeInHierarchy && ps.isPlaying);
        }

        [Fact]
        public void LoopStaysUntilDestroyedByIdNextFrameButImmediateDestroyEndsAtOnce()
        {
            var fx = StartGame("T3/Loop");
            var destroyed = new List<uint>();
            var loop = Play("T3/Loop", 0);
            var other = Play("T3/Loop", 0);
            loop.onDestroy = other.onDestroy = destroyed.Add;
            Host.Run(5);
            Assert.True(loop.effectGo.activeInHierarchy);

            // destroyEffectByID takes effect on the next frame, while destroyEffectImmediatelyByID
            // calls onDestroy at once; the order in destroyed records this.
            fx.destroyEffectByID(loop.id);
            fx.destroyEffectImmediatelyByID(other.id);
            Assert.Equal(new[] { other.id }, destroyed);
            Assert.True(loop.effectGo.activeInHierarchy);
            Host.Frame(0.1f);
            Assert.Equal(new[] { other.id, loop.id }, destroyed);
            Assert.Null(loop.effectGo);
        }

        [Fact]
        public void DestroyAllWithClearPoolEndsEffectsAndDestroysPooledObjects()
        {
            var fx = StartGame("T4/All");
            var gos = new List<GameObject>(); var destroyed = new List<uint>();
            var brief = Play("T4/All", 0.1f);
            var loop = Play("T4/All", 0);
            brief.onPlay = loop.onPlay = e => gos.Add(e.effectGo);
            loop.onDestroy = destroyed.Add;
            Host.Run(0.5f, 0.1f);
            Assert.Null(brief.effectGo); // ended and pooled

            // Passing true also clears the pool. Both the brief effect's pooled object and the
            // loop's are gone after the frame, yet a new play still loads and shows one.
            fx.destroyAllEffectsImmediately(true);
            Assert.Equal(new[] { loop.id }, destroyed);
            Host.Frame(0.1f);
            Assert.True(gos.Count == 2 && gos.All(g => g == null));
            var next = Play("T4/All", 0);
            Host.Frame(0.1f);
            Assert.True(next.effectGo);
        }

        [Fact]
        public void FailedLoadLogsAWarningAndShowsNothing()
        {
            StartGame();
            var d = Play("T5/Missing", 1);
            Host.Run(1);
            // The exact warning line logged for a path that fails to load.
            Assert.Contains("[Warning] [EffectSystem]: 加载[Effects/Prefabs/T5/Missing]失败！", Host.log);
            Assert.True(d.effectGo == null && root.childCount == 0);
        }

        [Fact]
        public void ZombieEffectMapFollowsAddReplayAndDel()
        {
            StartGame("T6/Burn");
            var z = new GameObject("Zombie").AddComponent<Zombie>();
            // The last argument asks for a replay; with false, a second add on a path that already
            // has an effect returns null.
            EffectData Add(bool replay) => z.addEffect("T6/Burn", Vector3.zero, Quaternion.identity, Vector3.one, 0, replay);
            var first = Add(false);
            Assert.Null(Add(false)); // one effect per path
            Host.Run(0.2f);
            var second = Add(true); // the old entry is still there until its deferred destroy
            Host.Run(0.2f);
            Assert.True(first.effectGo == null && second.effectGo.transform.parent == z.transform);
            Assert.Null(Add(false)); // the old effect's onDestroy left the new entry in place

            // delEffect frees the path once its deferred destroy has run, so a fresh add succeeds.
            z.delEffect("T6/Burn");
            Host.Frame(0.1f);
            Assert.Null(second.effectGo);
            Assert.NotNull(Add(false));

            // Deleted before it was shown: its end is still reported, so the path is free again.
            z.delEffect("T6/Burn");
            Host.Run(0.2f);
            Assert.NotNull(Add(false));
        }

        [Fact]
        public void ModelEffectAttachesTheHighVariantUnderItsBindPointOnce()
        {
            Host.Reset();
            // Only the High variant is registered, under Effects/ and not Effects/Prefabs/, and
            // the assert expects exactly that clone.
            Resources.Register("Effects/T7/Aura/High", Host.Prefab("AuraHigh"));
            var prefab = Host.Prefab("Model");
            var bind = new GameObject("Bind");
            bind.transform.SetParent(prefab.transform, false);
            var me = prefab.AddComponent<ModelEffect>();
            // effectInfos is non-public, so it is set by reflection on the prefab before the model
            // is instantiated from it.
            typeof(ModelEffect).GetField("effectInfos", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(me, new[] { new EffectInfo { effectPath = "T7/Aura", bindPoint = bind.transform } });

            var model = GameObject.Instantiate(prefab);
            model.SetActive(false);
            model.SetActive(true); // enabled again while the first load is pending
            Host.Run(0.2f);
            model.SetActive(false);
            model.SetActive(true);
            Host.Run(0.2f);
            var b = model.transform.Find("Bind");
            // The model is enabled twice, once while a load is still pending, and still ends with
            // a single AuraHigh clone under Bind.
            Assert.True(b.childCount == 1 && b.GetChild(0).name == "AuraHigh(Clone)");
        }

        [Fact]
        public void EffectPlayedBeforeAFrameIsShownByGameMainsUpdate()
        {
            var fx = StartGame("T8/Start");
            // Preloading with a frame to spare means the play below finds the prefab ready, and
            // GameMain's next Update parents the effect under root.
            fx.preloadEffect("T8/Start");
            Host.Frame(0.1f);
            var d = Play("T8/Start", 1);
            Host.Frame(0.1f);
            Assert.Same(root, d.effectGo.transform.parent);
        }
    }
}
