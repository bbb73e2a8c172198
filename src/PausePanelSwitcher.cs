/*
 * Forwards Show, with the same pack and stage ids, to the single serialized PausePanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanelSwitcher : MonoBehaviour {

    [SerializeField] private PausePanel panelForiPhone6;

    public void Show(string packId, string stageId) {
        panelForiPhone6.Show(packId, stageId);
    }
}
