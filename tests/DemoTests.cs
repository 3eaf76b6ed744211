// The Man/Women state-machine demo from its scene, the delayed message, the behaviour tree and EventManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CBehaviorTree;
using MStateMachine;
using Xunit;

public class DemoTests
{
	/// <summary>What the game logs (Debug.Log writes to the console) while act runs.</summary>
	public static string Log(Action act)
	{
		// Console.Out is swapped for a StringWriter and put back in finally, so a throwing act
		// still leaves later tests printing to the real console; RaceTests reuses this to look for
		// "[Error]" lines.
		var writer = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(writer);
		try { act(); }
		finally { Console.SetOut(old); }
		return writer.ToString();
	}

	[Fact]
	public void DemoSceneRunsTheDayOfTheManAndTheWomen()
	{
		World.Start(Scenes.Demo);
		// The first 190 frames must print nothing at all, so the captured day below starts with
		// the first line printed after them.
		Assert.Equal("", Log(() => World.Run("frames 190")));   // 201 hours of work make him tired
		string[] day =
		{
			"man----EndWork", "send message to women----GoHome", "women receive message----man goes home",
			"women end rest", "women start boilWater", "women send message to man------ boilWater over", "man bath",
			"man----StartSleep", "women end boilWater", "women start rest", "man----EndSleep",
			"send message to women----GoOut", "women receive message----man goes out", "women end rest",
			"women start cook", "women send message to man------ cook over", "man eat food", "man----StartWork",
			"women end cook", "women start rest", "man----EndWork",
		};
		// Splitting on '\n' and trimming also strips any '\r', and removing the "[Log] " prefix
		// leaves bare messages; only the first day.Length lines are compared, so anything printed
		// later in the 800 frames is ignored.
		string[] lines = Log(() => World.Run("frames 800")).Split('\n', StringSplitOptions.RemoveEmptyEntries)
			.Select(l => l.Trim().Replace("[Log] ", "")).ToArray();
		Assert.Equal(day, lines.Take(day.Length));
	}

	[Fact]
	public void DelayedMessageArrivesOnlyAfterItsDelay()
	{
		World.Start(Scenes.Demo);
		// A message with a 1.0 delay: nothing shows in the first 45 frames, it arrives within the
		// next 10, and the following 50 frames show no second delivery.
		BaseWorld.messageDispatcher.DispatchMessage(1.0, 0, 1, MessageType.MSG_GOOUT, null);
		Assert.DoesNotContain("man goes out", Log(() => World.Run("frames 45")));
		Assert.Contains("women receive message----man goes out", Log(() => World.Run("frames 10")));
		Assert.DoesNotContain("man goes out", Log(() => World.Run("frames 50")));   // and only once
	}

	/// <summary>
	/// Evaluate answers with pass and Tick appends "tick" to output; the assertion on owner shows
	/// the tree hands its owner to Tick as the output list.
	/// </summary>
	class CountNode : BevNode<List<string>>
	{
		public bool pass;
		public override bool Evaluate(List<string> input) { return pass; }
		public override void Tick(List<string> input, List<string> output) { output.Add("tick"); }
	}

	[Fact]
	public void BevTreeTicksItsRootOnlyWhenEvaluatePasses()
	{
		var owner = new List<string>();
		var tree = new BevTree<List<string>>(owner);
		// Update with no Root set must simply return without throwing.
		tree.Update();   // no root: nothing
		var node = new CountNode();
		tree.Root = node;
		// The root is set but pass is false, so Evaluate fails and Tick must not run.
		tree.Update();
		Assert.Empty(owner);
		node.pass = true;
		tree.Update();
		Assert.Equal(new[] { "tick" }, owner);
	}

	class Ping : EventArgs { }

	[Fact]
	public void EventManagerDeliversInOrderUntilRemovedAndRejectsNull()
	{
		var got = new List<string>();
		// Each handler records its letter plus the Parameter, so the list shows both the order of
		// delivery and which sends reached it.
		EventManager.EventDelegate<Ping> a = e => got.Add("a" + e.Parameter);
		EventManager.EventDelegate<Ping> b = e => got.Add("b" + e.Parameter);
		EventManager.Instance.AddListener(a);
		EventManager.Instance.AddListener(b);
		// Expected "a1" then "b1": listeners run in the order they were added; after a is removed
		// only "b2" follows, and after b is removed the send of 3 adds nothing.
		EventManager.Instance.Send(new Ping { Parameter = 1 });
		EventManager.Instance.RemoveListener(a);
		EventManager.Instance.Send(new Ping { Parameter = 2 });
		EventManager.Instance.RemoveListener(b);
		EventManager.Instance.Send(new Ping { Parameter = 3 });
		EventManager.Instance.Send(new EventArgs());   // another type reaches none of them
		Assert.Equal(new[] { "a1", "b1", "b2" }, got);
		// Sending a null event is rejected with ArgumentNullException instead of being delivered.
		Assert.Throws<ArgumentNullException>(() => EventManager.Instance.Send<Ping>(null));
	}
}
