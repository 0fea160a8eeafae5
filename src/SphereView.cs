/*
 * Controls a sphere obstacle and binds it to SphereMediator. On awake it looks up the object
 * tagged "SceneObjects" and caches its GameSceneObjects, which every later call needs.
 * InitObstracles places the sphere from tapping data under the Obstacles container and colors it
 * green. Crash moves the shared emission object to the sphere and hands the sphere to the pool.
 */
using TorvoNo.MVC;
using UnityEngine;

public class SphereView : View {
	private GameSceneObjects _gameSceneObjects;

	public SphereView () : base () {
	}

	protected override void InitMediator () {
		BindMediator (typeof(SphereMediator));
	}

	protected override void OnAwake () {
		Init ();
	}

	protected override void OnUpdate () {
		base.OnUpdate ();
	}

	private void Init () {
		GameObject go = GameObject.FindWithTag ("SceneObjects");
		// A missing tagged object is skipped silently, leaving _gameSceneObjects null so
		// InitObstracles returns without placing the sphere.
		if (null == go) {
			return;
		}

		_gameSceneObjects = go.GetComponent<GameSceneObjects> ();
		if (null == _gameSceneObjects) {
			Debug.LogError ("_gameSceneObjects is null");
			return;
		}

		if (null == _gameSceneObjects.SphereEmission) {
			Debug.LogError ("SphereEmission is null");
			return;
		}
	}

	public void Crash () {
		if (null == _gameSceneObjects || null == _gameSceneObjects.SphereEmission) {
			Debug.LogError ("SphereEmission is null");
			return;
		}

		// The emission object is deactivated, moved 0.5 below the sphere, then reactivated, so its
		// components get OnEnable again at the new spot rather than where it last played.
		_gameSceneObjects.SphereEmission.SetActive (false);
		_gameSceneObjects.SphereEmission.transform.position = transform.position - new Vector3 (0, 0.5f, 0);
		TorvoNo.PoolManager.Destroy (this.gameObject);
		_gameSceneObjects.SphereEmission.SetActive (true);
	}

	public void InitObstracles (TappingData data) {
		if (null == _gameSceneObjects) {
			return;
		}

		float x = data.Distance;
		// Each step in data.Y raises the sphere by 2 units: Distance 12 with Y 1 gives (12, 3, 0).
		transform.position = new Vector3 (x, 2 * data.Y + 1, 0);
		// Assigning parent keeps the world position just set, so the order of these two lines is
		// free.
		transform.parent = _gameSceneObjects.Obstacles.transform;
        // Renderer.material gives this renderer its own material instance, so the color does not
        // spread to other spheres.
        GetComponent<MeshRenderer>().material.color = TorvoNo.Resdef.Color.Green;
	}

	public void ChangeColor (Color color) {
		GetComponent<MeshRenderer> ().material.color = color;
	}
}
