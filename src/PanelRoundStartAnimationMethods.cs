/*
 * Public handlers with no callers in these files that step the round through the shared state:
 * PlayBoxingBell stops the intro music, sets STARTED and rings the bell, and StartTheMatch hides
 * the banner and sets BOXING, the state Healthbar acts on. The button handlers start the round,
 * reload it, quit or switch scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PanelRoundStartAnimationMethods : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }

    public void StartTheMatch(){
        AdmobAd.Instance().HideBannerAd();

        StateManager.matchRoundState = MatchRoundState.BOXING;
    }

    public void PlayBoxingBell(){
        GameObject.Find("FX/SoundIntroMusic").GetComponent<AudioSource>().Stop();
        StateManager.matchRoundState = MatchRoundState.STARTED;
        GameObject.Find("FX/SoundBoxingBell").GetComponent<AudioSource>().Play();
    }


    public void OnButtonStartClick(){
        GameObject.Find("UI/PanelRoundStart").GetComponent<Image>().enabled=false;
        GameObject.Find("UI/PanelRoundStart").GetComponent<Animator>().SetBool("panelround_moveup", true);

        AdmobAd.Instance().HideBannerAd();

        GameObject.Find("UI").GetComponent<AdsManagement>().SetAdShown(false);
    }

    public void OnButtonRestartClick(){
        GameObject.Find("UI").GetComponent<AdsManagement>().SetAdShown(false);
        // Reloading Ring runs every Start again, which resets the round state.
        Application.LoadLevel("Ring");
    }

    public void OnButtonExitClick(){
        Application.Quit(); 
    }

    public void OnFacebookLeaderboardClick(){
        Application.LoadLevel("Main");
    }
}
