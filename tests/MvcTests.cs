/*
 * Tests the MVC layer: listener dispatch through mediators, object-targeted events, model lookup
 * by key, and the message queue that carries posts from other threads. QueueContex lets each test
 * choose whether its context runs the queue, through a static flag that OnEnableMessageQueue
 * returns. MakeContex sets that flag, builds the context and steps one frame. ProbeCommand binds a
 * ProbeModel under "probe" and records each "msg" payload. ProbeView binds ProbeMediator, so each
 * view made by MakeView has a Mediator to listen on.
 */
using System.Collections.Generic;
using System.Threading;
using TorvoNo.MVC;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class QueueContex : Contex
    {
        /// <summary>
        /// Static, so it is read by whichever context is built next; MakeContex sets it before
        /// building.
        /// </summary>
        public static bool Queue;
        public override bool OnEnableMessageQueue() => Queue;
    }

    public class ProbeModel : Model { }

    public class ProbeCommand : Command
    {
        public readonly List<object> Messages = new List<object>();

        public ProbeCommand(Contex contex) : base(contex) { }

        public override void OnStart() => OnMessage("msg", p => Messages.Add(p[0]));

        public override void InitModel() => BindModel("probe", new ProbeModel());
    }

    public class ProbeView : View
    {
        protected override void InitMediator() => BindMediator(typeof(ProbeMediator));
    }

    public class ProbeMediator : Mediator { }

    public class MvcTests
    {
        readonly List<string> _calls = new List<string>();
        Contex _contex;

        ProbeView MakeView(string name) => new GameObject(name).AddComponent<ProbeView>();

        void MakeContex(bool queue)
        {
            Play.Setup();
            QueueContex.Queue = queue;
            _contex = Example.Scenes.Contex<QueueContex>().GetComponent<Contex>();
            Host.Frame();
        }

        [Fact]
        public void ListenersRunInOrderAndARemovedOneNoLongerRuns()
        {
            MakeContex(false);
            Mediator mediator = MakeView("v").GetComponent<Mediator>();
            // Declared before it is assigned so the lambda can pass itself to RemoveListener.
            Action.Do first = null;
            // The first listener removes itself while its key is being dispatched.
            first = p =>
            {
                _calls.Add("first");
                mediator.RemoveListener("key", first);
            };
            mediator.AddListener("key", first);
            mediator.AddListener("key", p => _calls.Add("second"));
            Command command = new Command(_contex);
            command.DispatchMediator("key");
            command.DispatchMediator("key");
            // Removing the running listener does not skip the next one on that dispatch; the
            // second dispatch runs only "second".
            Assert.Equal(new[] { "first", "second", "second" }, _calls);
        }

        [Fact]
        public void AnObjectEventReachesOnlyThatObjectsMediator()
        {
            MakeContex(false);
            ProbeView sender = MakeView("sender");
            ProbeView target = MakeView("target");
            ProbeView other = MakeView("other");
            target.GetComponent<Mediator>().AddObjectListener("hit", p => _calls.Add("target " + p[0]));
            other.GetComponent<Mediator>().AddObjectListener("hit", p => _calls.Add("other"));
            target.GetComponent<Mediator>().AddListener("hit", p => _calls.Add("broadcast"));
            // Only target's object listener runs, with payload 7. The object listener on other and
            // the broadcast listener on target share the key but stay silent.
            sender.DispatchObject(target.gameObject, "hit", 7);
            Assert.Equal(new[] { "target 7" }, _calls);
        }

        [Fact]
        public void AModelIsFoundByKeyAndAWrongTypeGivesNull()
        {
            MakeContex(false);
            ProbeCommand command = new ProbeCommand(_contex);
            _contex.BindCommand(command);
            Assert.NotNull(command.GetModel<ProbeModel>("probe"));
            // A key bound to another model type yields null, as does an unbound key.
            Assert.Null(command.GetModel<MusicModel>("probe"));
            Assert.Null(command.GetModel<ProbeModel>("missing"));
        }

        [Fact]
        public void MessagesFromAnotherThreadArriveOnLaterFramesOneAFrame()
        {
            MakeContex(true);
            ProbeCommand command = new ProbeCommand(_contex);
            _contex.BindCommand(command);
            Thread worker = new Thread(() =>
            {
                command.PostMessage("msg", "a");
                command.PostMessage("msg", "b");
            });
            worker.Start();
            // Join makes sure both posts are made before the checks.
            worker.Join();
            Assert.Empty(command.Messages);
            Host.Frame();
            // Each frame delivers one queued message, in the order posted.
            Assert.Equal(new object[] { "a" }, command.Messages);
            Host.Frame();
            Assert.Equal(new object[] { "a", "b" }, command.Messages);
        }

        [Fact]
        public void AContexWithoutTheQueueDropsPosts()
        {
            MakeContex(false);
            ProbeCommand command = new ProbeCommand(_contex);
            _contex.BindCommand(command);
            command.PostMessage("msg", "a");
            // A tenth of a second of frames passes, yet with the queue off the post never reaches
            // the listener.
            Host.Run(0.1f);
            Assert.Empty(command.Messages);
        }
    }
}
