/*
 * Queues kill hints and shows them oldest first. Spawn only records names and colors, and Update
 * tries each frame to take a pooled hint for the front entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class KillsHintSpawner : EzPool<KillsHint, KillsHintSpawner> {
	private struct HintParam{
		public string killerName;
		public Color killerColor;
		public string deadName;
		public Color deadColor;
	}

	List<HintParam> hintParams = new List<HintParam>();

	void Update(){
		Create();
	}

	public override KillsHint Create(){
		if(hintParams.Count == 0){
			return null;
		}else{
			var hint = base.Create();
			if(hint != null){
				var param = hintParams[0];
				hint.Show(param.killerName, param.killerColor, param.deadName, param.deadColor);
				// The entry is removed only once a hint was shown, so if the pool gives none it
				// waits for the next frame.
				hintParams.RemoveAt(0);
			}
			return hint;
		}
	}

	public static void Spawn(Actor killer, Actor dead){
		var param = new HintParam();
		param.killerName = killer.nickname;
		param.killerColor = killer.color;
		param.deadName = dead.nickname;
		param.deadColor = dead.color;
		GetInstance().hintParams.Add(param);
	}
}
