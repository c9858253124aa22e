/*
 * Home screen controller. Show puts the title, tap-to-play hint and bottom panel back at fixed
 * anchored positions and syncs the sound icons. Hide slides the title up and the other two down
 * over 0.1 s, then deactivates the menu when the bottom panel's move ends.
 */
using UnityEngine;
using BaseFunc;
using Actions;

public class MenuHomeCtrl : MonoBehaviour {
    public GameObject soundOnBtn;
    public GameObject soundOffBtn;
    public GameObject title;
    public GameObject tapToPlay;
    public GameObject bottomPanel;

    void Reset() 
    {
        // Needed because Hide moves these objects by 50 units, so each Show starts from the same
        // layout.
        SetUIPosition(title, 0, 716);
        SetUIPosition(tapToPlay, 0, -504);
        SetUIPosition(bottomPanel, 0, 255);
    }

    void SetUIPosition(GameObject obj, float x = 0, float y = 0) 
    {
        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
    }

    public void Show()
    {
        Reset();
        gameObject.SetActive(true);
        UpdateSoundBtn();
    }

    public void Hide()
    {
        if (gameObject.activeSelf)
        {
            StartCoroutine(Run.RunAction(new MoveTo(title.transform, title.transform.position + Vector3.up * 50, 0.1f)));
            StartCoroutine(Run.RunAction(new MoveTo(tapToPlay.transform, tapToPlay.transform.position - Vector3.up * 50, 0.1f)));
            StartCoroutine(Run.Sequence(new MoveTo(bottomPanel.transform, bottomPanel.transform.position - Vector3.up * 50, 0.1f), new Function(DeActive)));
        }
    }

    void DeActive()
    {
        gameObject.SetActive(false);
    }

    public void UpdateSoundBtn() 
    {
        // Exactly one of the two sound buttons is visible, matching the mute flag.
        soundOnBtn.SetActive(!MainAudio.Main.isMute);
        soundOffBtn.SetActive(MainAudio.Main.isMute);
    }
}
