using System;
using System.IO;
using UnityEngine;
using Xunit;

public class RaceTests
{
	[Fact]
	public void Scratch()
	{
		World.Start("GameScene_USA");
		var log = new StringWriter();
		var p = World.Find("Player");
		var rb = p.GetComponent<Rigidbody>();
		var cc = p.GetComponent<CharacterContainer>();
		string[] script = File.Exists("/tmp/hrace/script.txt") ? File.ReadAllLines("/tmp/hrace/script.txt") : new string[0];
		int frame = 0;
		foreach (var line in script)
		{
			if (line.StartsWith("trace ")) { p = World.Find(line.Substring(6)); rb = p.GetComponent<Rigidbody>(); cc = p.GetComponent<CharacterContainer>(); }
			else if (line.StartsWith("every "))
			{
				var w = line.Split(' '); int n = int.Parse(w[1]), step = int.Parse(w[2]);
				for (int i = 0; i < n; i += step)
				{
					World.Run("frames " + step); frame += step;
					log.WriteLine($"{frame} pos {p.transform.position} v {rb.velocity} rot {p.transform.eulerAngles} h {cc.charCtrl.heightFromGround:0.00} {cc.CurrMainState}/{cc.CurrChildState} st {cc.charCtrl.currStatus} in {cc.inputCtrl.CurrOnGroundInputting} inner {cc.charCtrl.innerObj.transform.localEulerAngles} tgt {(cc.aiNavi ? cc.aiNavi.currTargetPointIdx : -1)}");
				}
			}
			else if (line == "racers")
				foreach (var n in new[] { "Player", "AiPlayer0", "AiPlayer1", "AiPlayer2" })
				{
					var r = World.Find(n); if (r == null) continue; var c = r.GetComponent<CharacterContainer>();
					log.WriteLine($"{n} pos {r.transform.position} v {r.GetComponent<Rigidbody>().velocity} {c.CurrMainState}/{c.CurrChildState} fin {c.IsFinished} in {c.inputCtrl.CurrOnGroundInputting}");
				}
			else log.Write(World.Run(line));
		}
		File.WriteAllText("/tmp/hrace/out.txt", log.ToString() + "\n---\n" + World.Output.ToString());
	}
}
