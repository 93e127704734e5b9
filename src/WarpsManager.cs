/*
 * Keeps placed warps in a list where each id is the warp's list index. It pairs consecutive
 * placements as exits, renumbers on removal, and cycles a warp's exit on click.
 */
using UnityEngine;
using System.Collections.Generic;

public class WarpsManager : MonoBehaviour {

	private List<Warp> warps = new List<Warp>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void onWarpPlaced(Warp warp){
		warp.ui.gameObject.SetActive (true);
		warp.onClick += onWarpClick;
		int currentId = warps.Count;
		warps.Add (warp);
		warp.setId (currentId);
		// Even ids open a pair. An odd id exits to the previous warp, which links back only if it
		// has no exit yet. Placing warps 0 and 1 gives 1→0 and 0→1.
		if (currentId == 0 || currentId%2 == 0) {
			//this is a first warp
		} else {
			warp.setExit (warps [currentId - 1]);
			if (warps [currentId - 1].exit == null) {
				warps [currentId - 1].setExit (warp);
			}
		}
	}

	public void onWarpRemoved(Warp warp){
		warp.onClick -= onWarpClick;
		warps.Remove (warp);
		for (int i = 0; i < warps.Count; i++) {
			warps [i].setId (i);
			if (warps [i].exit == warp) {
				warps [i].setExit (null);
			}
		}
		for (int i = 0; i < warps.Count; i++) {
			warps[i].updateUI ();
		}
	}

	public void onWarpClick(Warp warp){
		int currentExitId = -1;
		if (warp.exit != null) {
			currentExitId = warp.exit.getId ();
		} 

		// The exit advances to the next id, skipping the warp itself and wrapping. With three
		// warps, warp 2 going from exit 1 wraps to 0. A lone warp becomes its own exit.
		currentExitId++;
		if (currentExitId == warp.getId ()) {
			currentExitId++;
		}
		if (currentExitId >= warps.Count) {
			currentExitId = 0;
			if (warp.getId () == 0 && warps.Count>1) {
				currentExitId = 1;
			}
		}
		warp.setExit (warps[currentExitId]);

	}
}
