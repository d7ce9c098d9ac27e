/*
 * Exit confirmation dialog. While it is shown, game time is frozen and, if sound is enabled, all
 * audio is muted; hiding it restores both. Quitting first pops the dialog, which runs Off, and
 * then quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using NSGameData;

public class UIExit : UIScreen {
    protected override void OnAwake() {
        base.OnAwake();
    }
	

	public void OnCloseClicked()
    {
        Return();
    }

    public override void On()
    {
        base.On();
        Time.timeScale = 0;
        if (GameData.Instance.SoundEnabled)
        {
			Debug.Log("[UIExit:ON: MasterAudio.MuteEverything()");
            DarkTonic.MasterAudio.MasterAudio.MuteEverything();
        }        
    }

    public override void Off()
    {
        base.Off();
        Time.timeScale = 1;
        if (GameData.Instance.SoundEnabled)
        {
			Debug.Log("[UIExit:Off: MasterAudio.UnmuteEverything()");
            DarkTonic.MasterAudio.MasterAudio.UnmuteEverything();
        }
    }

    public void OnQuitClicked()
    {
        Debug.Log("Application.MoveTaskToBack");
        Return();
        Application.Quit();
    }
}
