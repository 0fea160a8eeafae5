/*
 * Places a wall obstacle and breaks it apart. On awake it caches GameSceneObjects from the
 * "SceneObjects" tagged object. InitObstracles puts the wall under Obstacles, sends Refresh to
 * every piece and colors it green. Crash sends WallEvent.Crash to each piece with the wall's
 * position. Both walk the children of the wall's first child.
 */
using TorvoNo.MVC;
using UnityEngine;

public class WallView : View {
	private GameSceneObjects _gameSceneObjects;

	public GameObject Interactive;
	public float Offset;

	public WallView () : base () {
	}

	protected override void OnAwake () {
		Init ();
	}

	private void Init () {
		GameObject go = GameObject.FindWithTag ("SceneObjects");
		if (null == go) {
			Debug.LogError ("go is null");
			return;
		}

		_gameSceneObjects = go.GetComponent<GameSceneObjects> ();
		if (null == _gameSceneObjects) {
			Debug.LogError ("GameSceneObjects is null");
			return;
		}
	}

	protected override void InitMediator () {
		BindMediator (typeof(WallMediator));
	}

	public void Crash () {
		// Requires at least one child; its children are the pieces that each get an event.
		GameObject cube = transform.GetChild (0).gameObject;
		int len = cube.transform.childCount;
		for (int i = 0; i < len; i++) {
			GameObject temp = cube.transform.GetChild (i).gameObject;
			// Every piece gets the same wall position, so each can react relative to one shared
			// point.
			DispatchObject (temp, WallEvent.Crash, transform.position);
		}
	}

	private void Refresh () {
		GameObject cube = transform.GetChild (0).gameObject;
		int len = cube.transform.childCount;
		for (int i = 0; i < len; i++) {
			GameObject temp = cube.transform.GetChild (i).gameObject;
			DispatchObject (temp, WallEvent.Refresh, transform.position);
		}
	}

	public void InitObstracles (TappingData data) {
		if (null == _gameSceneObjects) {
			return;
		}

		// Example: Distance 20, Offset 0.5, Y 1 give (20.5, 2.497229, 0).
		float x = data.Distance + Offset;
		transform.position = new Vector3 (x, 2 * data.Y + 0.497229f, 0);
		transform.parent = _gameSceneObjects.Obstacles.transform;
		// Refresh runs after the move and parenting, so the pieces get the wall's new position.
		Refresh ();

		if (null != Interactive) {
			Interactive.GetComponent<MeshRenderer> ().material.color = TorvoNo.Resdef.Color.Green;
		}
	}

	/// <summary>
	/// Called through WallMediator when the player changes color; unset Interactive is ignored.
	/// </summary>
	public void ChangeColor (Color color) {
		if (null == Interactive) {
			return;
		}
		Interactive.GetComponent<MeshRenderer> ().material.color = color;
	}
}
