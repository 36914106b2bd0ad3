/*
 * Drives the opponent boxer and holds its health, power and score, each clamped on update. Each
 * frame while the shared StateManager round is BOXING, it picks a random punch or idle animation,
 * at most one pick per second. Each punch costs 4 power, and an idle pick or a recovery from TIRED
 * gives 6. Once the round is ENDED, it shows the K.O. text and triggers idle once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
	[HideInInspector]
	public float EnemyScore;
	
	[HideInInspector]
	public float EnemyHealth = 100.0f;
	
	[HideInInspector]
	public float EnemyPower = 100.0f;
	
	/// <summary>
	/// UpdateEnemyPower clamps the result to 0..100. For example, power 98 + 6 gives 104, stored as
	/// 100, and power 2 - 4 gives -2, stored as 0.
	/// </summary>
	private float enemyPowerIncrementVal = 6.0f;
	private float enemyPowerDecrementVal = -4.0f;
	
	/// <summary>
	/// While set, Update makes no new random pick, and in the ENDED branch it stops the idle
	/// trigger from firing every frame.
	/// </summary>
	private bool nextAnimation;
	/// <summary>
	/// True while a WaitForTired call is pending, so a TIRED state schedules only one recovery at a
	/// time.
	/// </summary>
	private bool waitForTired;

	void Start () {
		StateManager.enemyState = EnemyState.IDLE; 		
		// The first recovery runs after 2 s. Until then waitForTired stays true, so a TIRED state
		// in that window schedules nothing more.
		Invoke ("WaitForTired",2.0f);
		waitForTired = true;
	}
	
	public void UpdateEnemyPower(float value) {
		EnemyPower = EnemyPower + value;
		if(EnemyPower <= 0.0f)  EnemyPower = 0.0f;
		if(EnemyPower >= 100.0f) EnemyPower = 100.0f;
	}
		
	public float GetEnemyPower() {
		return EnemyPower;
	}	
	
	public void UpdateEnemyScore(float value) {
		EnemyScore = EnemyScore + value;
		// Score has a floor of 0 but no ceiling.
		if(EnemyScore <= 0.0f)  EnemyScore = 0.0f;
	}
		
	public float GetEnemyScore() {
		return EnemyScore;
	}	
	
	public void UpdateEnemyHealth(float value) {
		EnemyHealth = EnemyHealth + value;
		if(EnemyHealth <= 0.0f)  EnemyHealth = 0.0f;
		if(EnemyHealth >= 100.0f) EnemyHealth = 100.0f;
	}
	
	public float GetEnemyHealth() {
		return EnemyHealth;
	}
			
	void Update()
	{	
		// Round already ended - KO
		if(StateManager.matchRoundState == MatchRoundState.ENDED) {
			GameObject.Find ("UI/TextKO").GetComponent<Text>().text = "K.O.";
			if (!nextAnimation) 
			{
					StateManager.enemyState = EnemyState.IDLE;
					GetComponent<Animator>().SetTrigger("enemy_idle");
					nextAnimation = true;
			}
		}
		// On going round
		else if(StateManager.matchRoundState == MatchRoundState.BOXING ) {
			if(StateManager.enemyState == EnemyState.TIRED) {
				// Triggers idle once and schedules WaitForTired for 1 s later, which adds 6 power
				// and returns the state to IDLE.
				if(waitForTired == false) {	
					GetComponent<Animator>().SetTrigger("enemy_idle");
					waitForTired = true;
					Invoke ("WaitForTired",1.0f);
				}
				
			} else {
				if (nextAnimation) return;
				// The integer Random.Range excludes its upper bound, so r is 0..3. That gives
				// three punch choices (3 in 4 odds) and one idle choice.
				int r =  Random.Range(0,4);
					if(r==0) 
					{
						StateManager.enemyState = EnemyState.ATTACKING;
						GetComponent<Animator>().SetTrigger("enemy_right_punch");
						UpdateEnemyPower(enemyPowerDecrementVal);
					}
					else if(r==1) 
					{
						StateManager.enemyState = EnemyState.ATTACKING;
						GetComponent<Animator>().SetTrigger("enemy_left_punch");
						UpdateEnemyPower(enemyPowerDecrementVal);
					}
					else if(r==2) 
					{
						StateManager.enemyState = EnemyState.ATTACKING;
						GetComponent<Animator>().SetTrigger("enemy_right_crochet");
						UpdateEnemyPower(enemyPowerDecrementVal);
					}
					else if(r==3) 
					{
							StateManager.enemyState = EnemyState.IDLE;
							GetComponent<Animator>().SetTrigger("enemy_idle");		
							UpdateEnemyPower(enemyPowerIncrementVal);
					}
					
					nextAnimation = true;
					// Clears the throttle after 1 s, so a new move is picked about once per second
					// instead of every frame.
					Invoke ("nextAnimationFalseEnabler",1.0f);
				}
			}		
		}
		
	void nextAnimationFalseEnabler() {
		nextAnimation = false;
	}

	void WaitForTired()	{
		UpdateEnemyPower(enemyPowerIncrementVal);
		waitForTired = false;
		StateManager.enemyState = EnemyState.IDLE;
	}

	public string GetState () 
	{
		// Reports the base layer's current animator state by name. Any state not listed, such as
		// Enemy_Idle, falls through to "Enemy_Idle".
		if(GetComponent<Animator>()==null) return ("animator == null");
		
		AnimatorStateInfo state = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
		
		if (state.IsName("BoxerEnemy_Idle"))
			return ("BoxerEnemy_Idle");
		if (state.IsName("Enemy_Left_Punch"))
			return ("Enemy_Left_Punch");
		if (state.IsName("Enemy_Right_Punch"))
			return ("Enemy_Right_Punch");
		if (state.IsName("BoxerEnemy_Crochet_Right"))
			return ("BoxerEnemy_Crochet_Right");
		
		return ("Enemy_Idle");
	}	

	public void PlayEnemyWooshSound () {		
		GameObject.Find ("FX/SoundEnemyWoosh").GetComponent<AudioSource>().Play();	
	}

	public void PlayEnemyDefencingSound () {		
		GameObject.Find ("FX/SoundEnemyDefencing").GetComponent<AudioSource>().Play();	
	}
}
