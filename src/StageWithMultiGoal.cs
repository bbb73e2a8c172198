/*
 * Clears a stage after enough goal events. Start subscribes to each goal's trigger or collision
 * stream, chosen by goalType. IncrementClearCount counts events whose value is false and calls
 * ShowClear once the count reaches the number of goals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;

public class StageWithMultiGoal : MonoBehaviour, IStage
{
	enum GoalType
	{
		Trigger,
		Collision,
	}

	[SerializeField]
	GoalType goalType;
	[SerializeField]
	Goal[] goals;

	int clearCount;
	List<object> starRequirements;
	int RequiredClearCount
	{
		get { return goals.Length; }
	}

	public string StageId { set; get; }

	void Start()
	{
		foreach (var goal in goals)
		{
			if (goalType == GoalType.Trigger)
			{
				goal.TriggerEnterAsObservable().Subscribe(result =>
				{
					this.IncrementClearCount(result);
				}).AddTo(this);
			}

			if (goalType == GoalType.Collision)
			{
				goal.CollisionEnterAsObservable().Subscribe(result =>
				{
					this.IncrementClearCount(result);
				}).AddTo(this);
			}
		}
	}

	public void Init(string stageId)
	{
		StageId = stageId;
	}

	public string GetStageId()
	{
		return StageId;
	}

	void IncrementClearCount(bool didSendTriggerEvent)
	{
		//トリガー信号はクリアしない
		if (didSendTriggerEvent)
		{
			return;
		}

		clearCount++;
		// The count is not kept per goal: with two goals, two counted events from the same goal
		// also reach 2, and every later event calls ShowClear again.
		if (clearCount >= RequiredClearCount)
		{
			ShowGUIClear();
			SaveClearData();
		}
	}

	void ShowGUIClear()
	{
		GUIController.Instance.ShowClear();
	}

	void SaveClearData()
	{

	}
}
