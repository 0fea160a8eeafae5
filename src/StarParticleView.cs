/*
 * Keeps a star particle effect at a fixed offset from the main camera. On start it records the
 * camera-to-object offset in x and y; while Move is true, each update puts the object back at that
 * offset from the camera. Disable, called by StarParticleMediator, deactivates the object.
 */
using TorvoNo.MVC;
using UnityEngine;

public class StarParticleView : View {
	private GameSceneObjects _gameSceneObjects;
	private float xOffset;
	private float yOffset;

	public bool Move = false;

	public StarParticleView () : base () {
	}

	protected override void InitMediator () {
		BindMediator (typeof(StarParticleMediator));
	}

	protected override void OnStart () {
		Init ();
	}

	protected override void OnUpdate () {
		if (Move) {
			Moving ();
		}
	}

	protected override void OnFixUpdate () {
	}

	private void Init () {
		GameObject go = GameObject.FindWithTag ("SceneObjects");
		if (null == go) {
			return;
		}

		_gameSceneObjects = go.GetComponent<GameSceneObjects> ();
		if (null == _gameSceneObjects || null == _gameSceneObjects.MainCamera) {
			return;
		}

		// Example: camera x 10 and object x 4 store an offset of 6; when the camera reaches 15 the
		// object is placed at 9.
		xOffset = _gameSceneObjects.MainCamera.transform.position.x - transform.position.x;
		yOffset = _gameSceneObjects.MainCamera.transform.position.y - transform.position.y;
	}

	private void Moving () {
		// z is kept as is, so the effect follows the camera only in the x-y plane, and this needs
		// Init to have found the camera.
		transform.position = new Vector3 (_gameSceneObjects.MainCamera.transform.position.x - xOffset, _gameSceneObjects.MainCamera.transform.position.y - yOffset, transform.position.z);
	}

	public void Disable () {
		this.gameObject.SetActive (false);
	}
}
