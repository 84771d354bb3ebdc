/*
 * Checks the game's object pools and task system: a GameObject pool that keeps idle copies under a
 * named root, a material pool keyed by shader name, and a task context whose tasks run in the
 * order they were added and whose results are read back by index. Each test starts from a reset
 * scene, either directly or through Game.Start. Game.Start also puts a GameMain on a fresh object,
 * so contexts run by the TaskManager move forward with each Host.Frame.
 */
using System.Collections.Generic;
using pool;
using task;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Game.Start resets the shared scene and adds GameMain before the TaskManager singleton is
        /// fetched.
        /// </summary>
        static TaskManager StartGame()
        {
            Game.Start();
            return TaskManager.getInstance();
        }

        [Fact]
        public void GameObjPoolReusesItsObjectsAndDestroysWhatIsPastCapacity()
        {
            Host.Reset();
            // With arguments 2 and 1, the pool starts with one inactive copy under a root named
            // after the prefab plus Pool. The asserts below show that three gets pass quietly and
            // the fourth logs the out-of-capacity message.
            var pool = new GameObjPool(Host.Prefab("PoolCoin"), 2, 1);
            var poolRoot = GameObject.Find("/GameObjPools/PoolCoinPool").transform;
            var first = poolRoot.GetChild(0).gameObject;
            Assert.False(first.activeSelf);

            Assert.Same(first, pool.get());
            Assert.True(first.activeSelf);
            var extras = new List<GameObject> { pool.get(), pool.get() };
            Assert.DoesNotContain(Host.log, l => l.Contains("Out of pool's capacity"));
            extras.Add(pool.get());
            Assert.Contains(Host.log, l => l.Contains("[PoolCoinPool] : Out of pool's capacity!"));

            // Three objects go back into a pool that keeps two. first and extras[0] stay, inactive
            // and under the pool root. extras[1] is destroyed, which Unity's bool conversion shows
            // as false once the frame has run.
            pool.put(first);
            pool.put(extras[0]);
            pool.put(extras[1]);
            Host.Frame(0.1f);
            Assert.Same(poolRoot, first.transform.parent);
            Assert.False(first.activeSelf);
            Assert.True(extras[0]);
            Assert.False(extras[1]);  // the pool was full

            // clear destroys the pooled objects and the pool root, but extras[2] is still handed
            // out and survives.
            pool.clear();
            Host.Frame(0.1f);
            Assert.False(first);
            Assert.False(poolRoot);
            Assert.True(extras[2]);  // handed out, so kept
        }

        [Fact]
        public void MaterialPoolHandsOutPooledMaterialsThenNewOnes()
        {
            var pool = MaterialPool.getInstance();
            // One pooled material exists for the shader name, so the second get makes a new one. A
            // put makes that one the next to come out.
            pool.createPool("Test/PoolShader", 1);
            var pooled = pool.get("Test/PoolShader");
            var made = pool.get("Test/PoolShader");
            Assert.NotSame(pooled, made);
            pool.put("Test/PoolShader", made);
            Assert.Same(made, pool.get("Test/PoolShader"));
            // A null name gives null instead of throwing.
            Assert.Null(pool.get(null));
        }

        [Fact]
        public void ContextRunsItsTasksInOrderAsACoroutineOnGameMain()
        {
            var manager = StartGame();
            var asset = Host.Prefab("Hello");
            Resources.Register("Data/Hello", asset);
            var done = new List<string>();
            bool ready = false;
            var context = manager.createContext();
            // At 0.1 s per frame, the 0.25 s delay is still running on frames one and two, so the
            // action first runs on the third frame.
            context.addTask(new Delay(0.25f));
            context.addTask(new TAction(() => done.Add("action")));
            context.addTask(new AysnLoadRes("Data/Hello"));
            context.addTask(new WaitingUntilTrue(() => ready));
            context.setCompleteHandler(() => done.Add("context"));
            // Both the context's handler and its wrapper's Complete are set, and the final assert
            // expects the handler to run first.
            context.ContextWrapper.Complete = () => done.Add("wrapper");
            manager.runContext(context);

            Host.Frame(0.1f);
            Host.Frame(0.1f);
            Assert.Empty(done);
            Host.Frame(0.1f);
            Assert.Equal(new[] { "action" }, done);
            Host.Run(0.5f);
            Assert.Same(asset, context.getResult<GameObject>(0));
            Assert.Same(asset, context.getGameObjectByIdx(0));
            Assert.Equal(new[] { "action" }, done);
            // The context stays incomplete until the wait's flag turns true; one more frame then
            // runs both completion callbacks.
            ready = true;
            Host.Frame(0.1f);
            Assert.Equal(new[] { "action", "context", "wrapper" }, done);
        }

        [Fact]
        public void EmptyLoadPathSavesNothingAndMissingResultsAreDefault()
        {
            var manager = StartGame();
            var context = manager.createContext();
            // The empty path saves no result, so the missing Data/Nothing asset takes index 0 and
            // index 1 is past the end. Out-of-range and negative indices read back as null.
            context.addTask(new AysnLoadRes(""));
            context.addTask(new AysnLoadRes("Data/Nothing"));
            bool complete = false;
            context.setCompleteHandler(() => complete = true);
            manager.runContext(context);
            Host.Run(0.2f);
            Assert.True(complete);
            Assert.Null(context.getResult<Object>(0));  // the missing asset, saved first
            Assert.Null(context.getResult<Object>(1));
            Assert.Null(context.getGameObjectByIdx(-1));
            Assert.Null(context.getTextByIdx(3));
        }
    }
}
