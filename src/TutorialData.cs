/*
 * Asset holding tutorial entries keyed by stage id, each with lists of positions, Japanese lines
 * and rects; FindTutorial returns the first match or null, and HasTutorial reports whether one
 * exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialData : ScriptableObject {
	[Serializable]
	public class StageTutorial {
		public string key;
		public List<string> positions;
		public List<string> serifusJa;
		public List<Rect> rects;
	}
	public List<StageTutorial> tutorials;
	public StageTutorial FindTutorial(string stageId)
	{
		return tutorials.Find(v => v.key == stageId);
	}
	public bool HasTutorial(string stageId)
	{
		return tutorials.Exists(v => v.key == stageId);
	}
}
