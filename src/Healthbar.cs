/*
 * Runs the round: Start caches the sliders, effects and end panel and sets the round to STARTED,
 * and once another script switches the state to BOXING, Update turns each pairing of player and
 * enemy state into damage and effects while LateUpdate counts down the round timer and redraws the
 * four bars. Each exchange is handled once, then the attackable flag blocks further handling until
 * WaitForNewAttack, invoked 0.4 seconds later, resets both boxers to IDLE. The round ends when the
 * timer or either health reaches zero, and RoundEnded shows the end panel with a score that may
 * raise the stored best.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class Healthbar : MonoBehaviour {
    Slider sliderHealthOfEnemy;
    Slider sliderPowerOfEnemy;
    Slider sliderHealthOfPlayer;
    Slider sliderPowerOfPlayer;

    /// <summary>
    /// Round length in display units, set in the Inspector; LateUpdate lowers it by 2.7 units per
    /// real second, so a value of 90 lasts about 33 seconds.
    /// </summary>
    public float MatchRoundBarTimer;
    /// <summary>
    /// Starting value of MatchRoundBarTimer copied in Start, so CalculateCurrentScore can add the
    /// timer units already used up to the player's score.
    /// </summary>
    float MatchRoundBarTimerForCalculation;

    GameObject HitSparkle;
    GameObject BloodSplash;
    GameObject PanelEnd;

    /// <summary>
    /// Base health change per exchange; it is negative so it can be passed straight to the
    /// UpdatePlayerHealth and UpdateEnemyHealth adders.
    /// </summary>
    float healthDamageToBoxers=-2;

    /// <summary>
    /// True when the next exchange may be resolved; Update clears it after one exchange and only
    /// WaitForNewAttack sets it again, so a state held for many frames deals damage once.
    /// </summary>
    bool attackable;
    float waitForNewAttackTime=.4f;

	/// <summary>
	/// Order matters: GameObject.Find cannot see inactive objects, so the end panel is found and
	/// kept before it is deactivated, and RoundEnded later reaches it only through this reference.
	/// </summary>
	void Start () {
        GameObject.Find("FX/SoundIntroMusic").GetComponent<AudioSource>().Play();

        sliderHealthOfEnemy=GameObject.Find("UI/SliderHealthOfEnemy").GetComponent<Slider>();
        sliderPowerOfEnemy=GameObject.Find("UI/SliderPowerOfEnemy").GetComponent<Slider>();

        sliderHealthOfPlayer=GameObject.Find("UI/SliderHealthOfPlayer").GetComponent<Slider>();
        sliderPowerOfPlayer=GameObject.Find("UI/SliderPowerOfPlayer").GetComponent<Slider>();

        HitSparkle=GameObject.Find("CFX_Hit_A Red");
        BloodSplash = GameObject.Find("BloodSplash");

        PanelEnd=GameObject.Find("UI/PanelRoundEnd");
        PanelEnd.SetActive(false);

        StateManager.matchRoundState = MatchRoundState.STARTED;

        attackable = true;

        MatchRoundBarTimerForCalculation = MatchRoundBarTimer;
	}
   
    void LateUpdate() {
        if(StateManager.matchRoundState==MatchRoundState.BOXING){

            // The label shows the rounded-up value before this frame's decrement, so 12.3 shows as
            // 13.
            GameObject.Find("UI/TextKO").GetComponent<Text>().text=Mathf.CeilToInt(MatchRoundBarTimer)+"";
            MatchRoundBarTimer -= Time.deltaTime * 2.7f;

            // Power bars run first and can mark a boxer TIRED; health bars can end the round, and
            // the timer check below still runs in the same call because the round state is only
            // tested at the top.
            UpdatePowerOfEnemySlider();
            UpdatePowerOfPlayerSlider();
            UpdateHealthOfEnemySlider();
            UpdateHealthOfPlayerSlider();

            if (MatchRoundBarTimer <= 0){
                print("Mac bitti");
                StateManager.matchRoundState = MatchRoundState.ENDED;
                GameObject.Find("UI/TextKO").GetComponent<Text>().text="K.O.";
                RoundEnded();
            }
        }
    }

    /// <summary>
    /// Can be reached from the timer, either health bar and the back key. Once the end panel is
    /// shown the round has ended, so a second call in the same frame does nothing.
    /// </summary>
    public void RoundEnded(){
        if (PanelEnd.activeSelf){
            return;
        }
        // Activated before the score text is looked up, because GameObject.Find would not find a
        // child of the still inactive panel.
        PanelEnd.SetActive(true);

        // Show score
        GameObject.Find("UI/PanelRoundEnd/TextScore").GetComponent<Text>().text=""+CalculateCurrentScore();

        // The banner is refreshed and shown on the end screen; the round-start panel's handlers
        // hide it again.
        AdmobAd.Instance().RefreshBannerAd();
        AdmobAd.Instance().ShowBannerAd();

        // Show ADS
        GameObject.Find("UI").GetComponent<AdsManagement>().ShowAdsWithDelay();
    }

    /// <summary>
    /// Resolves one exchange from the pair of player and enemy states. An enemy attack on an idle
    /// player and a player attack on an idle enemy deal fixed damage; an attack met by an attack or
    /// by a defence splits damage by power through HealthDamagePercentUpdate; the other pairings
    /// only play animations or just spend the attackable turn.
    /// </summary>
    void Update () {
        if(StateManager.matchRoundState==MatchRoundState.BOXING){
            // Player Idle
            if(StateManager.playerState==PlayerState.IDLE){
                if(StateManager.enemyState==EnemyState.IDLE){
                    // IsInvoking with no argument is true while any Invoke of this component is
                    // pending, so at most one reset is queued; with both boxers idle this keeps
                    // queueing a reset every 0.4 seconds, which re-arms attackable.
                    if(!IsInvoking()){
                        Invoke("WaitForNewAttack", waitForNewAttackTime);
                    }
                }
                else if (StateManager.enemyState == EnemyState.ATTACKING){
                    // Attack
                    if (attackable==true){
                        // An unguarded enemy hit costs the player 2 × 1.7 = 3.4 health.
                        GameObject.Find("Player").GetComponent<PlayerControls>().UpdatePlayerHealth(healthDamageToBoxers*1.7f);
                        ShowBloodAnimation();
                        attackable=false;
                        
                        if(!IsInvoking()){
                            Invoke("WaitForNewAttack", waitForNewAttackTime);
                        }
                    }
                }
                else if (StateManager.enemyState == EnemyState.DEFENCING){
                    if (attackable==true){
                        attackable=false;
                        if(!IsInvoking()){
                            Invoke("WaitForNewAttack", waitForNewAttackTime);
                        }
                    }
                }
            }
            // Player Attacking
            else if(StateManager.playerState==PlayerState.ATTACKING){
                if (StateManager.enemyState == EnemyState.IDLE){
                    // Attack
                    if (attackable==true){
                        // A hit on an idle enemy removes 2 / 2.3 ≈ 0.87 health, far less than an
                        // enemy hit on an idle player.
                        GameObject.Find("Enemy").GetComponent<Enemy>().UpdateEnemyHealth(healthDamageToBoxers/2.3f);
                        ShowSparkleAnimation();
                        attackable=false;
                        if(!IsInvoking()){
                            Invoke("WaitForNewAttack", waitForNewAttackTime);
                        }
                    }
                }
                else if (StateManager.enemyState == EnemyState.ATTACKING){
                    // Attack Hit Collision
                    if (attackable==true){
                        HealthDamagePercentUpdate();
                        ShowSparkleAnimation();
                        ShowCameraTurnAnimation();
                        ShowBloodAnimation();
                        
                        attackable=false;

                        if(!IsInvoking()){
                            Invoke("WaitForNewAttack", waitForNewAttackTime);
                        }
                    }

                }

                else if (StateManager.enemyState == EnemyState.DEFENCING){
                    // Defence by Enemy
                    if (attackable==true){
                        // The enemy's defence does not cancel the hit; both boxers still lose
                        // their power-weighted share.
                        HealthDamagePercentUpdate();
                        ShowSparkleAnimation();
                        ShowEnemyDefencingAnimation();
                        attackable=false;

                        if(!IsInvoking()){
                            Invoke("WaitForNewAttack", waitForNewAttackTime);
                        }
                    }
                }
            }
            // Player Defencing
            else if(StateManager.playerState==PlayerState.DEFENCING){

                if(StateManager.enemyState==EnemyState.IDLE){
                    if(attackable==true){
                        ShowPlayerDefencingAnimation();
                        attackable=false;

                        if(!IsInvoking()){
                            Invoke("WaitForNewAttack", waitForNewAttackTime);
                        }
                    }
                }else if(StateManager.enemyState==EnemyState.ATTACKING){
                    // Defence By Player
                    if (attackable==true){
                        HealthDamagePercentUpdate();
                        ShowPlayerDefencingAnimation();
                        ShowCameraTurnAnimation();
                        ShowBloodAnimation();
                        attackable=false;

                        if(!IsInvoking()){
                            Invoke("WaitForNewAttack", waitForNewAttackTime);
                        }
                    }
                }
                else if(StateManager.enemyState==EnemyState.DEFENCING){
                    if (attackable==true){
                        ShowPlayerDefencingAnimation();
                        attackable=false;
                        
                        if(!IsInvoking()){
                            Invoke("WaitForNewAttack", waitForNewAttackTime);
                        }
                    }                    
                }
            }  
        }      
    }

    /// <summary>
    /// Besides re-arming attackable it forces both states to IDLE, so an attack or defence lasts
    /// one exchange, and shows the hit buttons that PlayerAttack and PlayerDefense hid.
    /// </summary>
    void WaitForNewAttack(){
           attackable=true;
           StateManager.playerState = PlayerState.IDLE;
           StateManager.enemyState = EnemyState.IDLE;

           GameObject.Find("UI/PanelHitButtons/ButtonAttack").SetActive(true);
           GameObject.Find("UI/PanelHitButtons/ButtonDefense").SetActive(true);
    }

    /// <summary>
    /// Splits the base damage of 2 by power share, and each boxer's share is taken from the other's
    /// health. Example: player power 60 and enemy 40 give a total of 100, so the enemy loses 2 ×
    /// 0.6 = 1.2 health and the player 2 × 0.4 = 0.8.
    /// </summary>
    void HealthDamagePercentUpdate(){
        float percentPlayerPower =GameObject.Find("Player").GetComponent<PlayerControls>().GetPlayerPower();
        float percentEnemyPower =GameObject.Find("Enemy").GetComponent<Enemy>().GetEnemyPower();
        float totalPower = percentPlayerPower + percentEnemyPower;
        percentPlayerPower=healthDamageToBoxers*(percentPlayerPower/totalPower);
        percentEnemyPower=healthDamageToBoxers*(percentEnemyPower/totalPower);


        GameObject.Find("Player").GetComponent<PlayerControls>().UpdatePlayerHealth(percentEnemyPower);
        GameObject.Find("Enemy").GetComponent<Enemy>().UpdateEnemyHealth(percentPlayerPower);
    }

	public void UpdatePowerOfEnemySlider() {
        // The cast truncates, so power 3.9 is shown and compared as 3.
        int enemyPower = (int)GameObject.Find("Enemy").GetComponent<Enemy>().GetEnemyPower();
        sliderPowerOfEnemy.value = enemyPower;

        // At or below the slider's minimum the enemy is set TIRED and the colour is left as it
        // was.
        if (enemyPower <= sliderPowerOfEnemy.minValue){
           StateManager.enemyState = EnemyState.TIRED;
           return;
        }

        // Thresholds are one and two thirds of the slider's range, rounded down: for 0 to 100 they
        // are 33 and 66, so 67 and up is green, 34 to 66 yellow and 33 or less red.
        int twoThirds=((int)(2.0f * (sliderPowerOfEnemy.maxValue -sliderPowerOfEnemy.minValue) )/3) ;
        int oneThird=(int)(((sliderPowerOfEnemy.maxValue - sliderPowerOfEnemy.minValue) )/3);

        ColorBlock c = sliderPowerOfEnemy.colors;

        // disabledColor is the tint a Selectable uses while not interactable, so these colours
        // show only when the slider is not interactable.
        if (sliderPowerOfEnemy.value > twoThirds){
            c.disabledColor=Color.green;
        }else if (sliderPowerOfEnemy.value > oneThird){
            c.disabledColor =Color.yellow;
        }else{
            c.disabledColor = Color.red;
        }

        sliderPowerOfEnemy.colors=c;

    }
	/// <summary>
	/// Same steps as UpdatePowerOfEnemySlider; the TIRED state set here is what
	/// PlayerControls.Update waits on before giving power back.
	/// </summary>
	public void UpdatePowerOfPlayerSlider() {
        int playerPower = (int)GameObject.Find("Player").GetComponent<PlayerControls>().GetPlayerPower();
        sliderPowerOfPlayer.value = playerPower;

        if (playerPower <= sliderPowerOfPlayer.minValue){
            StateManager.playerState = PlayerState.TIRED;
            return;
        }

        int twoThirds = ((int)(2*(sliderPowerOfPlayer.maxValue - sliderPowerOfPlayer.minValue)) / 3);
        int oneThird = (int)((sliderPowerOfPlayer.maxValue - sliderPowerOfPlayer.minValue) / 3);

        ColorBlock c = sliderPowerOfPlayer.colors;

        if (sliderPowerOfPlayer.value > twoThirds){
            c.disabledColor = Color.green;
        }else if (sliderPowerOfPlayer.value > oneThird){
            c.disabledColor = Color.yellow;
        }else{
            c.disabledColor = Color.red;
        }

        sliderPowerOfPlayer.colors=c;  
	}

	public void UpdateHealthOfEnemySlider(){
        int enemyHealthState = (int)GameObject.Find("Enemy").GetComponent<Enemy>().GetEnemyHealth();
        sliderHealthOfEnemy.value = enemyHealthState;

        // Health at 0 ends the round and hides the bar's fill; there is no return, so the colour
        // is still updated. Because the value is truncated first, health 0.5 already counts as 0.
        if (enemyHealthState <= 0){
            print("Mac bitti Health Enemy");
            StateManager.matchRoundState = MatchRoundState.ENDED;
            GameObject.Find("UI/SliderHealthOfEnemy/Fill Area/Fill").SetActive(false);
            GameObject.Find("UI/TextKO").GetComponent<Text>().text = "K.O.";
            RoundEnded();

        }

        int twoThirds = ((int)(2.0f * (sliderHealthOfEnemy.maxValue - sliderHealthOfEnemy.minValue)) / 3);
        int oneThird = (int)(((sliderHealthOfEnemy.maxValue - sliderHealthOfEnemy.minValue)) / 3);

        ColorBlock c = sliderHealthOfEnemy.colors;

        if (sliderHealthOfEnemy.value > twoThirds){
            c.disabledColor = Color.green;
        }else if (sliderHealthOfEnemy.value > oneThird){
            c.disabledColor = Color.yellow;
        }else{
            c.disabledColor = Color.red;
        }

        sliderHealthOfEnemy.colors=c;       
    }

	public void UpdateHealthOfPlayerSlider(){
        int playerHealthState = (int)GameObject.Find("Player").GetComponent<PlayerControls>().GetPlayerHealth();
        sliderHealthOfPlayer.value= playerHealthState  ;

        // Mirrors the enemy check above, truncation included, so player health 0.9 also ends the
        // round.
        if (playerHealthState <= 0){
            print("Mac bitti Health Player");
            StateManager.matchRoundState = MatchRoundState.ENDED;
            GameObject.Find("UI/SliderHealthOfPlayer/Fill Area/Fill").SetActive(false);
            GameObject.Find("UI/TextKO").GetComponent<Text>().text = "K.O.";
            RoundEnded();
        }

        int twoThirds = ((int)(2*(sliderHealthOfPlayer.maxValue - sliderHealthOfPlayer.minValue))/ 3);
        int oneThird = (int)(((sliderHealthOfPlayer.maxValue - sliderHealthOfPlayer.minValue)) / 3);

        ColorBlock c = sliderHealthOfPlayer.colors;

        if (sliderHealthOfPlayer.value > twoThirds){
            c.disabledColor = Color.green;
        }else if (sliderHealthOfPlayer.value > oneThird){
            c.disabledColor = Color.yellow;
        }else{
            c.disabledColor = Color.red;
        }

        sliderHealthOfPlayer.colors=c;     
	}

    void ShowSparkleAnimation(){
        GameObject.Find("Player").GetComponent<Animator>().SetTrigger("player_attack");
        GameObject.Find("FX/SoundEnemyHurt").GetComponent<AudioSource>().Play();

        // Places the sparkle at a random point with x in -0.5 to 0.5 and y in 0.8 to 1.3, then
        // emits 250 particles at once.
        HitSparkle.transform.position = new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(.8f, 1.3f),1);
        HitSparkle.GetComponent<ParticleSystem>().Emit(250);
    }
    void ShowBloodAnimation(){
        GameObject.Find("FX/SoundPlayerHurt").GetComponent<AudioSource>().Play();

        // Scales the splash randomly, up to 3 times on each axis, places it at the sprite's local
        // bounds maximum on x, and lets FadeOut hide it.
        BloodSplash.transform.localScale = new Vector3(Random.Range(.99f, 3f), Random.Range(.9f, 3f),1);
        BloodSplash.transform.position = new Vector3(BloodSplash.GetComponent<SpriteRenderer>().sprite.bounds.max.x, .5f, 6);

        StartCoroutine(FadeOut(BloodSplash));
    }

    void ShowPlayerDefencingAnimation(){
        GameObject.Find("Player").GetComponent<Animator>().SetTrigger("player_defence");
    }
    void ShowCameraTurnAnimation(){
        GameObject.Find("Main Camera").GetComponent<Animator>().SetBool("turn", true);
    }

    void ShowEnemyDefencingAnimation(){
        GameObject.Find("Enemy").GetComponent<Animator>().SetTrigger("enemy_defencing");
    }

    /// <summary>
    /// Lowers alpha by 0.4 every 0.2 seconds: 0.6, 0.2, then below zero, which ends the loop after
    /// three steps, about 0.6 seconds.
    /// </summary>
    IEnumerator FadeOut(GameObject obj){
        float alfa = 1;
        while (alfa > 0){
            alfa -= .4f;
            obj.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, alfa);
            yield return new WaitForSeconds(.2f);
        }
    }

    /// <summary>
    /// The player's score is their stored score plus remaining health plus the timer units used;
    /// the enemy's is score plus health. The difference is scaled by 100 and rounded up. Example:
    /// player 0 + 80 + 30 = 110 against enemy 0 + 50 = 50 gives 6000.
    /// </summary>
    public float CalculateCurrentScore(){
        float playerScore = GameObject.Find("Player").GetComponent<PlayerControls>().GetPlayerScore()
                       + GameObject.Find("Player").GetComponent<PlayerControls>().GetPlayerHealth() +
                       (MatchRoundBarTimerForCalculation - MatchRoundBarTimer);
        float enemyScore = GameObject.Find("Enemy").GetComponent<Enemy>().GetEnemyScore()
                       +  GameObject.Find("Enemy").GetComponent<Enemy>().GetEnemyHealth();

        print("player: "+playerScore+" enemyscore: "+enemyScore);
        
        float bestScore=Mathf.CeilToInt((playerScore-enemyScore)*100);

        // Only a positive result is kept; otherwise 0 is returned and the stored best is
        // untouched.
        if (bestScore>0){

            // When the enemy's score reaches 100 a winning result counts as 0, which SetBestScore
            // cannot store because the stored best starts at 0 and only rises.
            if (enemyScore>=100){
                bestScore=0;
            }
            
            SetBestScore(bestScore);
            return bestScore;
        }else{
           return 0; 
        }
        
    }
    public float GetBestScore(){
        float bestScore=PlayerPrefs.GetFloat("BestScore",0);

        return bestScore;
    }

    /// <summary>
    /// Keeps the highest score under the BestScore key, which ShareLinks reads for its tweet; equal
    /// or lower values are ignored.
    /// </summary>
    public void SetBestScore(float newValue){
        float bestValue=PlayerPrefs.GetFloat("BestScore",0);
        if (newValue>bestValue){
            PlayerPrefs.SetFloat("BestScore", newValue);
        }
    }

    public void GotoFacebookLeaderboardScene(){
        SceneManager.LoadScene("Main");
    }


}
