/*
 * Exercises three framework pieces on their own: GameEventMgr's typed event dispatch, PoolCenter's
 * object pool, and the QueueLoadMgr singleton, which runs load tasks in sequence. The event test
 * follows one event type through adding, triggering, removing and re-typing handlers, and checks
 * the exact order of the calls. The pool test takes two objects and checks that Destroy clears
 * both. The queue test drives Update by hand with a counter, and each task logs that counter, so
 * the expected log pins both the order and the timing.
 */
using System;
using System.Collections.Generic;
using Assets.Script.Load;
using GameFramework.EventSystem;
using Xunit;

namespace Game.Tests.Framework
{
    [Collection("Framework")]
    public class EventAndQueueTests
    {
        [Fact]
        public void Typed_events_reach_the_handlers_of_their_signature_only()
        {
            var events = new GameEventMgr();
            var got = new List<string>();
            Action<float> late = w => got.Add("late " + w);
            Action<float> first = v => got.Add("first " + v);
            Action<float> second = v =>
            {
                got.Add("second " + v);
                // Added during dispatch: it runs from the next trigger on.
                events.AddEvent(GameEventType.UpdateProgressValue, late);
            };
            events.AddEvent(GameEventType.UpdateProgressValue, first);
            events.AddEvent(GameEventType.UpdateProgressValue, second);
            // The event's signature is fixed by its first handler (float here), so adding a string
            // handler throws.
            Assert.Throws<Exception>(() => events.AddEvent<string>(GameEventType.UpdateProgressValue, s => { }));

            events.TriggerEvent(GameEventType.UpdateProgressValue, 0.5f);
            events.TriggerEvent(GameEventType.UpdateProgressValue, 0.5);   // a double: no handler takes it
            events.RemoveEvent(GameEventType.UpdateProgressValue, second);
            events.TriggerEvent(GameEventType.UpdateProgressValue, 1f);
            // late is missing from the first trigger's results because second added it while that
            // trigger was running.
            Assert.Equal(new[] { "first 0.5", "second 0.5", "first 1", "late 1" }, got);

            // Once its last handler is gone, the event takes another signature.
            events.RemoveEvent(GameEventType.UpdateProgressValue, first);
            events.RemoveEvent(GameEventType.UpdateProgressValue, late);
            events.AddEvent<string>(GameEventType.UpdateProgressValue, s => got.Add("text " + s));
            events.TriggerEvent(GameEventType.UpdateProgressValue, "x");
            Assert.Equal("text x", got[got.Count - 1]);
        }

        // A pool on a bare GameObject (no prefab path) that grows by 0: an empty pool still hands one out, and Destroy
        // releases every object it made.
        [Fact]
        public void An_empty_pool_grows_by_one_and_destroy_releases_every_object()
        {
            var pool = new PoolCenter();
            pool.Init<PCObject>("test", "", 1, 0);
            var taken = new List<PCObject>();
            // Each get passes its object to the callback, so taken records the order in which they
            // were given out.
            PCObject first = pool.GetPoolObject<PCObject>(taken.Add);
            PCObject second = pool.GetPoolObject<PCObject>(taken.Add);
            Assert.Equal(new[] { first, second }, taken);
            // first is still out when second is asked for, so the pool must make a new object.
            Assert.NotSame(first, second);
            pool.Destroy();
            Assert.True(first.m_gameObj == null && second.m_gameObj == null);
        }

        [Fact]
        public void Queued_tasks_run_one_at_a_time_each_ending_two_updates_after_it_completes()
        {
            var queue = Singleton<QueueLoadMgr>.Instance;
            var log = new List<string>();
            QueueLoadMgr.LoadConfigDoneSingle onProgress = (done, total) => log.Add(done + "/" + total);
            QueueLoadMgr.LoadConfigDoneComplete onComplete = () => log.Add("complete");
            queue.onLoadConfigDoneSingle += onProgress;
            queue.onLoadConfigDoneComplete += onComplete;
            try
            {
                int update = 0;
                // The true flag makes this task wait for CompleteTask instead of ending as soon as
                // it runs.
                var waiting = new LoadTaskSingle(() => log.Add("B@" + update), true);
                queue.Init();
                queue.AddLoadTask(new LoadTaskSingle(() => log.Add("A@" + update)));
                queue.AddLoadTask(waiting);
                queue.AddLoadTask(new LoadTaskSingle(() => log.Add("C@" + update)));
                // StartLoad runs the first task at once, which is why A logs update 0.
                queue.StartLoad();

                for (update = 1; update <= 4; update++)
                    queue.Update();
                // B has run since update 2; completing it between updates 4 and 5 lets C start two
                // updates later, at 6.
                waiting.CompleteTask();
                for (update = 5; update <= 10; update++)
                    queue.Update();

                // Each progress count is logged just before its task runs, and 3/3 and complete
                // follow the last task.
                Assert.Equal(new[] { "0/3", "A@0", "1/3", "B@2", "2/3", "C@6", "3/3", "complete" }, log);
            }
            finally
            {
                queue.onLoadConfigDoneSingle -= onProgress;
                queue.onLoadConfigDoneComplete -= onComplete;
                // Init runs again, as at the start, so the shared singleton does not carry these
                // tasks into the next test.
                queue.Init();
            }
        }
    }
}
