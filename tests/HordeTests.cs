/*
 * Covers the horde side of gameplay. ZombieBehaviorMgr spawns pooled zombies that walk past the
 * battlefield. Trigger contacts sort by layer into DeadZombieQueue, EnemySkillHitQueue and
 * EnemyHurtQueue. Also covered are attribute filters, zombie animation callbacks and material
 * styles, EnemySpawner keeping one enemy, EnemySkillSpawner parenting skills under the battle
 * root, and fallback models for unknown ids. Model registers a prefab with a skinned body, an
 * Animation holding clips of the given lengths, and a trigger collider. The queues are shared
 * singletons, so Horde empties them before making a manager.
 */
using System.Collections.Generic;
using gameplay;
using UnityEngine;
using utility;
using Xunit;

namespace Tests
{
    public class HordeTests
    {
        static GameObject Model(string path, int layer, params (string, float)[] clips)
        {
            // The prefab is named after the last path segment, so clones start with it, as in
            // HordeTankB or ConeheadZombie.
            var p = Host.Prefab(path.Substring(path.LastIndexOf('/') + 1));
            p.layer = layer;
            var body = new GameObject("Body");
            body.transform.SetParent(p.transform, false);
            body.AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            var anim = p.AddComponent<Animation>();
            foreach (var (n, len) in clips) anim.AddClip(new AnimationClip { length = len }, n);
            p.AddComponent<BoxCollider>().isTrigger = true;
            Resources.Register(path, p);
            return p;
        }

        /// <summary>
        /// Zombies use layer 8 and enemies layer 9; Block's layers 9 and 10 decide which queue a
        /// contact fills.
        /// </summary>
        static void ZombieModel(string id) { Model("Prefabs/Zombies/" + id, 8, ("Attack", 1f)).AddComponent<Zombie>(); }

        static void EnemyModel(string path) { Model(path, 9, ("Attack", .5f), ("Flinch", .3f), ("Stand", 2f)).AddComponent<Enemy>(); }

        static void Block(int layer, Vector3 pos)
        {
            var go = new GameObject("Block") { layer = layer };
            go.transform.position = pos;
            go.AddComponent<BoxCollider>();
        }

        /// <summary>
        /// Drains a singleton queue into a list, both to clear leftovers and to read what a frame
        /// queued.
        /// </summary>
        static List<Zombie> Take<Q>(SingletonQueue<Zombie, Q> q) where Q : class, new()
        {
            var list = new List<Zombie>();
            while (q.Count > 0) list.Add(q.Dequeue());
            return list;
        }

        static ZombieBehaviorMgr Horde(float battleFieldZ)
        {
            Host.Reset();
            Take(DeadZombieQueue.getInstance());
            Take(EnemySkillHitQueue.getInstance());
            Take(EnemyHurtQueue.getInstance());
            var mgr = new GameObject("Horde").AddComponent<ZombieBehaviorMgr>();
            mgr.battleFieldZ = battleFieldZ;
            return mgr;
        }

        [Fact]
        public void ZombieWalksAndIsQueuedOnceWhenPastTheBattlefieldThenGoesBackToItsPool()
        {
            ZombieModel("HordeWalker");
            var mgr = Horde(100);
            // The asserts expect y to drop to 0 and z to reach 124.5 after one second, already
            // past the battlefield at z 100. Yet the zombie is queued, once, only when it counts
            // as outside two frames later.
            var z = mgr.spawnZombie(1, "HordeWalker", new Vector3(0, 5, 20), 3f, new Vector3(0, 0, 40));
            z.accelerate = 0.5f;
            Host.Frame(1f);
            Assert.Equal(new Vector3(0, 0, 124.5f), z.transform.position);
            Host.Frame(1f);
            Assert.Empty(Take(DeadZombieQueue.getInstance()));
            Host.Frame(1f);
            Host.Frame(1f);
            Assert.True(z.isOutside);
            Assert.Equal(new[] { z }, Take(DeadZombieQueue.getInstance()));

            // killZombie returns it inactive to its pool. The next spawn of that model gets the
            // same object back with isOutside reset.
            mgr.killZombie(z);
            Assert.False(z.gameObject.activeSelf);
            Assert.Same(z, mgr.spawnZombie(1, "HordeWalker", Vector3.zero, 1f, Vector3.forward));
            Assert.False(z.isOutside);

            // killAllZombies goes on past a zombie whose model has no pool.
            var zs = new List<Zombie> { z };
            for (int i = 0; i < 3; i++) zs.Add(mgr.spawnZombie(1, "HordeWalker", Vector3.zero, 0f, Vector3.forward));
            // A modelID with no pool must not stop killAllZombies from handling the other zombies.
            zs[2].modelID = "HordeNoPool";
            mgr.killAllZombies();
            Host.Frame(0.1f);
            Assert.All(zs, k => Assert.True(!k || !k.gameObject.activeSelf));
        }

        [Fact]
        public void ZombieTouchingEnemyDiesAndTouchingASkillIsHitUnlessItIsForASkill()
        {
            ZombieModel("HordeToucher");
            var mgr = Horde(0);
            var zs = new List<Zombie>();
            for (int i = 0; i < 3; i++)
            {
                zs.Add(mgr.spawnZombie(1, "HordeToucher", new Vector3(10 * i, 0, 0), 0f, Vector3.forward));
                // Each zombie gets a collider half a unit ahead: layer 9 for the first and layer
                // 10 for the other two.
                Block(i == 0 ? 9 : 10, new Vector3(10 * i, 0, 0.5f));
            }
            // The third is made for a skill, so its skill contact is ignored: only zs[0] dies and
            // only zs[1] is hit.
            zs[2].forSkillID = 4;
            Host.Frame(0.1f);
            Assert.Equal(new[] { zs[0] }, Take(DeadZombieQueue.getInstance()));
            Assert.Equal(new[] { zs[1] }, Take(EnemySkillHitQueue.getInstance()));
        }

        [Fact]
        public void SingleZombieFilterByAttrPicksByTypeElementShadowAndSkill()
        {
            ZombieModel("HordeFiltered");
            var mgr = Horde(0);
            var zs = new Zombie[3];
            for (int i = 0; i < 3; i++) zs[i] = mgr.spawnZombie(1, "HordeFiltered", Vector3.zero, 0f, Vector3.forward);
            zs[0].type = 2;
            zs[0].eleType = 3;
            zs[1].shadowState = 1;
            zs[2].forSkillID = 1;
            string Pick(SingleZombieFilter f)
            {
                var s = "";
                // A null filter counts as passing every zombie.
                for (int i = 0; i < 3; i++) if (f == null || f(zs[i])) s += i;
                return s;
            }
            // With defaults, zombies 0 and 1 pass but 2 does not, so a zombie with forSkillID set
            // is left out unless forSkill asks for it; forSkill 0 accepts all three.
            Assert.Equal("01", Pick(ZombieBehaviorMgr.SingleZombieFilterByAttr()));
            Assert.Equal("0", Pick(ZombieBehaviorMgr.SingleZombieFilterByAttr(type: 2)));
            Assert.Equal("1", Pick(ZombieBehaviorMgr.SingleZombieFilterByAttr(eleType: 1, shadow: 1)));
            Assert.Equal("2", Pick(ZombieBehaviorMgr.SingleZombieFilterByAttr(forSkill: 1)));
            Assert.Equal("012", Pick(ZombieBehaviorMgr.SingleZombieFilterByAttr(forSkill: 0)));
        }

        [Fact]
        public void ZombieAnimationFiresCentreThenEndAndBlackStyleSwapsTheMaterial()
        {
            ZombieModel("HordeDancer");
            var z = Horde(0).spawnZombie(1, "HordeDancer", Vector3.zero, 0f, Vector3.forward);
            var calls = new List<string>();
            // Attack lasts 1 s. The centre callback at 0.5 of it fires between 0.4 and 0.8 s, and
            // the end callback between 0.8 and 1.2 s.
            z.playAnimation("Attack", () => calls.Add("end"), () => calls.Add("centre"), 0.5f);
            Host.Frame(0.4f);
            Assert.Empty(calls);
            Host.Frame(0.4f);
            Assert.Equal(new[] { "centre" }, calls);
            Host.Frame(0.4f);
            Assert.Equal(new[] { "centre", "end" }, calls);
            // A second play moves the centre event to its own timeProp.
            z.playAnimation("Attack", null, () => calls.Add("centre 2"), 0.2f);
            Host.Frame(0.3f);
            Assert.Equal("centre 2", calls[2]);

            var skin = z.GetComponentInChildren<SkinnedMeshRenderer>();
            var own = skin.sharedMaterial;
            // blackStyle swaps in a material using the shadow shader, and normalStyle puts back
            // the very material the renderer had.
            z.blackStyle();
            Assert.Equal("RALDERO/ColorShadowZombie", skin.sharedMaterial.shader.name);
            z.normalStyle();
            Assert.Same(own, skin.sharedMaterial);
        }

        [Fact]
        public void EnemySpawnerKeepsOneEnemyWhoseAnimationsReturnToStandAndWhoIsHurtByZombies()
        {
            EnemyModel("Prefabs/Enemies/HordeTankA");
            EnemyModel("Prefabs/Enemies/HordeTankB");
            ZombieModel("HordeBiter");
            var mgr = Horde(50);
            var spawner = new GameObject("Enemies").AddComponent<EnemySpawner>();
            spawner.battleFieldZ = 50;
            // Spawning a second enemy deactivates the first; the new one stands at z 50, the
            // spawner's battleFieldZ.
            spawner.spawnEnemy("HordeTankA");
            var first = spawner.curEnemy;
            spawner.spawnEnemy("HordeTankB");
            var enemy = spawner.curEnemy;
            Assert.False(first.gameObject.activeSelf);
            Assert.StartsWith("HordeTankB", enemy.name);
            Assert.Equal(new Vector3(0, 0, 50), enemy.transform.position);

            var anim = enemy.GetComponent<Animation>();
            // A flinch asked for during Attack does not replace it. Attack (0.5 s) returns to
            // Stand, and a flinch from Stand (0.3 s) also ends in Stand.
            enemy.playAttackAnimation();
            enemy.playFlinchAnimation();
            Assert.True(anim.IsPlaying("Attack"));
            Host.Frame(0.6f);
            Assert.True(anim.IsPlaying("Stand"));
            enemy.playFlinchAnimation();
            Host.Frame(0.4f);
            Assert.True(anim.IsPlaying("Stand"));

            var biter = mgr.spawnZombie(1, "HordeBiter", Vector3.zero, 0f, Vector3.forward);
            // Only the zombie without forSkillID is queued as hurting the enemy.
            mgr.spawnZombie(1, "HordeBiter", Vector3.zero, 0f, Vector3.forward).forSkillID = 1;
            Host.Frame(0.1f);
            Assert.Equal(new[] { biter }, Take(EnemyHurtQueue.getInstance()));
        }

        [Fact]
        public void EnemySkillSpawnsUnderTheBattleRootOnlyAfterResetRootAndIsPooled()
        {
            Model("Prefabs/EnemySkills/HordeSpit", 10);
            // The model registered before this reset is still found by the spawns below.
            Host.Reset();
            var skills = EnemySkillSpawner.getInstance();
            // No skill spawns before resetRoot, even with its prefab registered; resetRoot then
            // finds Battle under World.
            Assert.Null(skills.spawnEnemySkill("HordeSpit", Vector3.zero));
            var battle = new GameObject("Battle");
            battle.transform.SetParent(new GameObject("World").transform);
            skills.resetRoot();
            Assert.Null(skills.spawnEnemySkill("HordeNoSuchSkill", Vector3.zero));
            // With debug on, the skill gets a Debug child with a red material, and after a frame
            // that child has no collider.
            skills.debug = true;
            var t = skills.spawnEnemySkill("HordeSpit", new Vector3(1, 2, 3));
            skills.debug = false;
            Assert.Same(battle.transform, t.parent);
            Assert.Equal(new Vector3(1, 2, 3), t.position);
            Assert.Equal(Color.red, t.Find("Debug").GetComponent<MeshRenderer>().material.GetColor("_Color"));
            Host.Frame(0.1f);
            Assert.Null(t.Find("Debug").GetComponent<Collider>());

            // delEnemySkill deactivates and pools the skill, and the next spawn returns the same
            // transform.
            skills.delEnemySkill(t);
            Assert.False(t.gameObject.activeSelf);
            Assert.Same(t, skills.spawnEnemySkill("HordeSpit", Vector3.zero));
        }

        [Fact]
        public void MissingModelsFallBackToConeheadZombieAndTank()
        {
            ZombieModel("ConeheadZombie");
            EnemyModel("Prefabs/Enemies/Tank");
            var mgr = Horde(0);
            // An unknown zombie id falls back to ConeheadZombie and an unknown boss to Tank. Each
            // case logs an error naming the missing path under Prefabs/Zombies or Prefabs/Bosses.
            var z = mgr.spawnZombie(1, "HordeNoSuchZombie", Vector3.zero, 0f, Vector3.forward);
            Assert.StartsWith("ConeheadZombie", z.name);
            mgr.killZombie(z);
            Assert.False(z.gameObject.activeSelf);
            var spawner = new GameObject("Enemies").AddComponent<EnemySpawner>();
            spawner.spawnBoss("HordeNoSuchBoss");
            Assert.StartsWith("Tank", spawner.curEnemy.name);
            Assert.Contains("[Error] Prefabs/Zombies/HordeNoSuchZombie: 僵尸资源不存在！", Host.log);
            Assert.Contains("[Error] Prefabs/Bosses/HordeNoSuchBoss: 敌人资源不存在！", Host.log);
        }
    }
}
