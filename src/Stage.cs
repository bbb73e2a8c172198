/*
 * Runs a single-goal stage. Awake swaps the built-in sprite shaders on child materials for copies
 * loaded from Resources, and Start watches every Sphere-tagged ball and the goal. While
 * GUIController reports playing, the retry arrow appears once every ball has left the screen or
 * come to rest. The first goal contact of a run calls ShowClear, and a stop click makes it ready
 * to fire again.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using Unity.Linq;

public class Stage : MonoBehaviour, IStage
{
	[SerializeField]
	GameObject goalObject;
	IGoal goal;
	bool isClear;

	public string StageId { set; get; }

	void Awake()
	{
		var spritesDefaultShader = Resources.Load<Shader>("Shaders/Sprites-Default");
		var unlitTransparentColoredShader = Resources.Load<Shader>("Shaders/UnlitTransparentColored");
		// Distinct lets each shared material be changed once; shaders are matched by name, and any
		// other shader is left as is.
		foreach (var m in gameObject.Descendants().OfComponent<Renderer>().Select(r => r.sharedMaterial).Distinct()) {
			switch (m.shader.name) {
				case "Sprites/Default":
					m.shader = spritesDefaultShader;
					break;
				case "Unlit/Transparent Colored":
					m.shader = unlitTransparentColoredShader;
					break;
			}
		}
	}

	void Start()
	{
		// Each ball gives only its first off-screen or stationary event, and Zip fires when all
		// have given one; e.g. with three balls it waits for the third. Only balls present at
		// Start are watched.
		var allBallsOutOfScreen =
		GameObject.FindGameObjectsWithTag("Sphere")
			.OfComponent<Sphere>()
			.Select(sphere => Observable.Merge(
				sphere.ObserveOutOfScreen(),
				sphere.ObserveStationary()
			).Take(1))
			.Zip()
			.AsUnitObservable();

		// Switch drops the previous watch whenever playing changes, so stopping hides the arrow at
		// once and each new run starts a fresh watch.
		GUIController.Instance.IsPlaying
			.Select(playing =>
			{
				if (playing)	return allBallsOutOfScreen.SelectTrue();
				else			return Observable.Return(false);
			})
			.Switch()
			.Subscribe(x =>
			{
				GUIController.Instance.retryArrow.SetActive(x);
			}).AddTo(gameObject);

		goal = goalObject.GetComponent<IGoal>();
		goal.CollisionEnterAsObservable().Subscribe(_ => 
		{
			// Collision and trigger paths share isClear, so whichever arrives first clears the
			// stage once.
			if(isClear) return;
			isClear = true;
			GUIController.Instance.ShowClear();
		}).AddTo(this);
		goal.TriggerEnterAsObservable().Subscribe(_ =>
		{
			if(isClear) return;
			isClear = true;
			GUIController.Instance.ShowClear();
		}).AddTo(this);
		GUIController.Instance.ObserveStopClick().Subscribe(_ => 
		{
			isClear = false;
		}).AddTo(this);
	}
}
