/*
 * Plays a single stage picked by the id stored in PlayerPrefs under stage_id. Start searches the
 * stages of every pack for the first matching id, initializes the stage screen with it, and then
 * greys out and disables the pause and screenshot buttons.
 */
using UnityEngine;
using System.Linq;

public class StageUnitTest : MonoBehaviour {

	public StageScreen stageScreen;

	private static bool started = false;

	public static string StageId { 
		get {return PlayerPrefs.GetString ("stage_id", null);}
		set {PlayerPrefs.SetString ("stage_id", value);}
	}

	public static bool Started {
		get {return started; }
	}

	void Start(){
		started = true;
		// find stage metadata
		string lookup = StageId;
        StageMetadata stage = PackMetadataContainer.Load().packs.SelectMany(pk => pk.stages)
				.FirstOrDefault (st => st.Id == lookup);
		// An unknown or unset id logs an error and stops here, which leaves both buttons enabled.
		if (stage == null) {
			Debug.LogError(string.Format("Stage `{0}' not found", lookup), this);
			return;
		}
		stageScreen.Initialize (stage.Id, stage.Pack, stage.Asset);

        GUIController.Instance.pauseButton.enabled = false;
        GUIController.Instance.pauseButton.GetComponent<UnityEngine.UI.Image>().color = Color.grey;

        // Turn off ScreenShot button.
        ScreenShot screenShot = GameObject.FindObjectOfType<ScreenShot>();
        screenShot.button.enabled = false;
        screenShot.GetComponentInChildren<UnityEngine.UI.Image>().color = Color.grey;
    }
}
