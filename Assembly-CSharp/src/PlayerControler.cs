/*
 * Moves the player around a circle of radius R at constant speed, handles tap jumps on a fixed arc
 * and lands by raycasting down. It ends the run on a fall or a deadly collision. Update calls
 * MoveStep each frame until isGameover. MoveStep snaps the position back onto the circle, takes
 * the vertical step from the jump or fall state, probes for ground, then moves and faces along the
 * move. Triggers collect gems, and every collision clears the jump state. GameOver acts only once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class PlayerControler : MonoBehaviour {

	public bool NoDie = false;

	public float speed;
	public float JumpHeight;
	public float JumpTime;
	public float scale;
	public int jumpMax;
	public Material cubeMat;
	public Material trailMat;
	public LayerMask ignoreLayers;

	public int CoinEarn {get; private set;}

	public float R = 11.5f;
	private int scoreInt = 0;
	private int jumpNumber = 0;
	private int starInt = 0 ;
	private float speedY;
	public float timeJumpCounter;
	public float step;
	public bool isJumping;
	public bool isFalling;
	public bool isGameover;
	public float alpha ;
	public Vector3 translate;
	public MeshRenderer meshRener;
	private Rigidbody rb;
	private Vector3 directOnLand;
	public float maxStepToLanding;


	void Awake(){

		rb = GetComponent<Rigidbody> ();
		transform.localScale = new Vector3 (scale, scale, scale);
		// The start height (scale + 1) / 2 matches the landing height over a block whose pivot is
		// at y 0.
		transform.position = new Vector3 (transform.position.x, (scale + 1) * 0.5f, R);
		transform.LookAt (transform.position + Vector3.left);

		SetMat ();
	}

	void Start () {
		
		CoinEarn = 0;
		// Alpha is the angle in degrees subtended by 0.3 units at radius R, with 57.29578
		// converting radians. For R 11.5, atan(0.3 / 11.5) is about 0.026 rad, or about 1.5°.
		alpha = Mathf.Atan (0.3f / R) * 57.29578f;         
		if (NoDie) {
			// A trigger collider gets no OnCollisionEnter calls, so the player passes through
			// blocks.
			GetComponent<SphereCollider> ().isTrigger = true;
		}
		Reset ();
		StartCoroutine (WaveListen ());
		PatternStrategy.Instance.Reset ();     
	}

	IEnumerator WaveListen(){
		
		// Whenever y drops to 0.12 or lower a wave starts under the player, then 0.18 s pass
		// before checking again. The land sound plays once the loop exits after game over.
		while (!isGameover) {

			while (transform.position.y > 0.12f) {
				yield return null;
			}

			WaveControl.Instance.CallWave (new Vector3 (transform.position.x, -0.15f, transform.position.z), true, true);
		
			yield return new WaitForSeconds (0.18f);

		}
			
		MainAudio.Main.PlaySound (TypeAudio.LandWave);
	}

	void Update () {
		
		if (isGameover) {
			return;
		}

		MoveStep ();
	}

	void SetMat(){  
		
		Vector3 pos = new Vector3 (transform.position.x, 0, transform.position.z);
		cubeMat.SetVector ("_Player", pos);
	}

	void MoveStep () {
		
		SetMat ();
		float dt = TimePolicy.dt;

		// Below y -4 the player has fallen off, and the game ends without the push.
		if (transform.position.y < -4f){
			
			GameOver ();

			return;
		}

		if (Input.GetMouseButtonDown (0)) {

			// A tap jumps only above y -2, only off the UI and only in Play. Jump also caps the
			// count at jumpMax.
			if (transform.position.y > -2f && !EventSystem.current.IsPointerOverGameObject (0) && MainState.state == MainState.State.Play) {
				Jump ();
			}
		} 
		
		if (isJumping){

			timeJumpCounter += dt;
			// speedY = 2H/T − 2H/T² · t falls linearly and reaches 0 at t = T, so the rise totals
			// H. For H 2 and T 0.5, speed is 8 at t 0, 0 at t 0.5 and −8 at t 1.
			speedY = 2 * JumpHeight / JumpTime - 2 * JumpHeight / (JumpTime * JumpTime) * timeJumpCounter;
			step = speedY * dt;

		} else if (isFalling){

			// Fall sets the counter to JumpTime, so a fall starts at speed 0 from the top of the
			// same curve.
			timeJumpCounter += dt;	
			speedY = 2 * JumpHeight / JumpTime - 2 * JumpHeight / (JumpTime * JumpTime) * timeJumpCounter;
			step = speedY * dt;
	
		} else {
			step = 0;
		}

		Vector3 dirPlayer = (new Vector3 (transform.position.x, 0f, transform.position.z)).normalized;
		// The player is snapped back to radius R each frame. directOnLand is the tangent (−z, 0,
		// x) of the unit direction, and movement follows it.
		transform.position = new Vector3(dirPlayer.x * R, transform.position.y, dirPlayer.z * R );

		directOnLand.x = (-dirPlayer.z); 
		directOnLand.y = (dirPlayer.y);
		directOnLand.z = (dirPlayer.x); 

		if (step < 0) {
			
			RaycastHit hit = new RaycastHit ();
			// While moving down, two probes cast down by this frame's drop plus 0.5: one ahead,
			// one 0.35 behind it. If the landing height is reached this frame, step is clipped to
			// land exactly and the jump count resets.
			Vector3 checkLand = transform.position + new Vector3 (directOnLand.x * speed * dt, 0, directOnLand.z * speed * dt);
			Vector3 otherLand = checkLand - directOnLand*0.35f;
			if (Physics.Raycast (checkLand, Vector3.down, out hit, -step + 0.5f) 
				|| Physics.Raycast (otherLand, Vector3.down, out hit, -step + 0.5f)) {
				// The landing height is the hit block's pivot y plus (scale + 1) / 2.
				float heightLand = (hit.collider.gameObject.transform.position.y + 0.5f * (scale + 1));
				if (transform.position.y + step <= heightLand){
					
					CallLand (step);
					step = heightLand - transform.position.y; 			
					jumpNumber = 0;
					isJumping = false;
				} 
			}

		} else if (step == 0 && isJumping == false && !NoDie) {
				
			// On level ground two probes cast 0.6 down: one ahead, and one rotated alpha degrees
			// about the world y axis. If both miss, the player starts falling. NoDie skips this
			// check.
			Vector3 check = transform.position + new Vector3 (directOnLand.x * speed * dt, 0, directOnLand.z * speed * dt);
		
			Vector3 check2 = Quaternion.Euler(0f, alpha, 0f) * check;
			RaycastHit hit = new RaycastHit ();
			if (!Physics.Raycast (check, Vector3.down, out hit, 0.6f)
				&& !Physics.Raycast (check2, Vector3.down, out hit, 0.6f)) {
				Fall ();
			}
		}
		 
		Vector3 move = new Vector3 (directOnLand.x*speed * dt, step, (directOnLand.z*speed * dt));

		// DiskFollow and TrailRenderControler place objects behind the player along translate.
		translate = move;  
		transform.LookAt (transform.position + move);
		transform.Translate (move, Space.World); 
	}

	void CallLand(float thisStep){
		
		PreloadScene.Instance.onland.Landing (thisStep, transform.position, directOnLand);
	}

	void OnTriggerEnter(Collider other){
		
		if (other.CompareTag ("Gem")) {
			GemUnit gemUnit = other.gameObject.GetComponent<GemUnit> ();
			// Only gems in the On state count. The coin is added before the controller gets the
			// gem.
			if (gemUnit.IsOn ()) {
				
				MainAudio.Main.PlaySound (TypeAudio.Gem);
				CoinEarn++;
				PreloadScene.Instance.gemCtr.HitPlayer (other.gameObject, gemUnit);
			}
		} 
		
	}

	void OnCollisionEnter(Collision collision){
			
		foreach (ContactPoint contact in collision.contacts){
			
			Vector3 blockPos = collision.gameObject.transform.position;

			// A contact is deadly if it is side-on, away from the foot height and the player has not
			// passed the block, or if it pushes down (hitting from below).
			if (contact.normal != Vector3.up 
				&& (Mathf.Abs (contact.point.y - (transform.position.y - 0.5f*scale)) > 0.05f && !HasPassed (transform.position, blockPos))
				|| contact.normal.y < -0.5f) {
				
				if (!isGameover) {
					GameOver (true);
					MainAudio.Main.PlaySound (TypeAudio.Die);
				}
			}

		} 

		// Any collision, deadly or not, clears the jump state.
		Reset ();
	}

	void Reset(){
		isJumping = false;
		isFalling = false;
		jumpNumber = 0;
		timeJumpCounter = 0;
	}

	public void Jump () {
		
		if (jumpNumber < jumpMax) {
			isJumping = true;
			isFalling = false;
			timeJumpCounter = 0;
			jumpNumber++;
			MainAudio.Main.PlaySound (TypeAudio.Jump);
			scoreInt++;
		}
	}       

	void Fall(){
		isJumping = false;
		isFalling = true;
		timeJumpCounter = JumpTime;
	}                                                       

	/// <summary>
	/// The isGameover guard makes repeated calls do nothing. Gravity takes over, and a deadly hit
	/// adds a push away from the origin. It then updates counters, schedules the home sequence,
	/// stops the camera and road, captures the screen, may show an ad after 0.5 real seconds, posts
	/// the score and restores the character.
	/// </summary>
	public void GameOver (bool isAddForce = false) {
		
		if (!isGameover) {

			MainState.StateGameOver ();
			isGameover = true;

			rb.useGravity = true;
			if (isAddForce){
				rb.AddForce (transform.position.normalized * 40);
			}

			Settings.IncreasePlayCount ();
			Screw.Heyzap.IncreaseIncentivizedCounter();
			GiftCounter.CheckGift ();

			StartCoroutine (WaitOpenHomeScene());
			MainGameObject.Main.camCtr.DelayStop ();
			PreloadScene.Instance.roadCtr.isGameover = true;
			StartCoroutine( TimeUtils.WaitForRealSeconds (0, ()=>{
				ScreenCapture.Capture();
			}));
			
			if ( Billing.ShouldShowAds() ) {
				StartCoroutine( TimeUtils.WaitForRealSeconds( 0.5f, () =>{
					Screw.Heyzap.CountAndShowInterstitial() ;
				}  ) );

			}

			GameCenter.PostScore(MainMenuCtrl.scoreValue);

			Settings.RestoreRandomCharacter();
		}
	}
		
	bool HasPassed (Vector3 position, Vector3 target){

		// side is target turned 90° about y; the sign of its dot with position says which side of
		// target the player is on.
		Vector3 side = new Vector3 (-target.z, 0, target.x);

		// Side matches directOnLand at the block's angle, so a positive dot means the player lies
		// ahead of the block along the travel direction.
		return Vector3.Dot (side, position) > 0;
	}


	/// <summary>
	/// Stops enemies at once, tells the event controller 0.5 s later, and freezes the body 2 s
	/// after that.
	/// </summary>
	IEnumerator WaitOpenHomeScene(){
		
		PreloadScene.Instance.roadCtr.StopCallEnemy ();
		yield return  new WaitForSeconds (0.5f);
		PreloadScene.Instance.evenCtr.GameOver ();
		yield return  new WaitForSeconds (2f);
		rb.isKinematic = true;
	}

	public void ChangeMaterial(Material newMat){
	
		// Compares with the shared material, since reading meshRener.material makes an instance.
		if (newMat != meshRener.sharedMaterial) {
			meshRener.material = newMat;
		}
	}

}
