/*
 * Pause dialog. While it is shown, game time stops and, when sound is enabled, all audio is muted;
 * Off undoes both. Closing pops it from the UIController stack.
 */
using UnityEngine;
using UnityEngine.UI;
using NSGameData;

public class UIPause : UIScreen {
    protected override void OnAwake() {
        base.OnAwake();
    }
	
	public void OnCloseClicked() {
	    Return();
	}

	public override void On()
    {
        base.On();
        Time.timeScale = 0;
		if(GameData.Instance.SoundEnabled)
        {
			Debug.Log("[UIPause:ON: MasterAudio.MuteEverything()");
            DarkTonic.MasterAudio.MasterAudio.MuteEverything();
        }
    }

    public override void Off()
    {
        base.Off();
        Time.timeScale = 1;
		if(GameData.Instance.SoundEnabled)
        {
			Debug.Log("[UIPause:Off: MasterAudio.UnmuteEverything()");
            DarkTonic.MasterAudio.MasterAudio.UnmuteEverything();
        }
    }
}
