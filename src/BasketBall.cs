/*
 * A thrown basketball that scores by passing through pairs of trigger lines and reports the result
 * to the basketball game system. StartObject resets it, frozen in place, and waits for its
 * equipment model; ThrowBall frees the body and applies force, and the collision tags logged in
 * flight decide the goal type. The ball is marked processed when it hits the bottom or stays too
 * long away from the dead-line trigger, and it deactivates itself some time after that.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BasketBall : MonoBehaviourObject {

	private bool m_isActive = false;
	private bool m_isThorwing = false;
	private bool m_isProcessed = false;
	private float m_fProcessedTime = 0.0f;
	private float m_fBallDeadLineTime = 0.0f;
	private int m_goalLine1Count = 0;
	private int m_goalLine2Count = 0;
	private int m_goalLineOnlyScore1Count = 0;
	private int m_goalLineOnlyScore2Count = 0;
	private bool m_isGoal = false;

	private bool m_isStart = false;

	private float throwLifeTime = 1.5f;
	private float forceProcessedTime = 2.0f;
	
	protected BasketBallEquipment m_basketBallEquipment = null;
	private List<string> m_vCollision = new List<string>();
	
	protected LuckySystem.LuckyType m_luckyType = LuckySystem.LuckyType.None;
	
	void Awake() {
		_rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition;
	}

	void Start () {
		if(m_isStart) {
			return;
		}

		this.gameObject.SetActive(true);
		OnInitEquipment();
		m_isStart = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(IsDoneBall()) {
			StopObject();
		}
		UpdateForceProcess();
	}
	
	void OnCollisionEnter(Collision collision) {
		if(collision.collider != null) {
			// Logs every collider hit by tag, duplicates included, so CurrentGoalType can count
			// ring and backboard contacts.
			m_vCollision.Add(collision.collider.tag);
			if(collision.collider.CompareTag("bottom")) {
				Processed();
			}
		}
		m_basketBallEquipment.OnCollision(collision);
	}

	void OnTriggerStay(Collider other) {
		if(other.CompareTag("balldeadline")) {
			// Refreshes the dead-line timestamp on every physics step while the ball is inside the
			// trigger; UpdateForceProcess measures the time since it last did so.
			m_fBallDeadLineTime = BasketBallGameSystem.Instance.CurrentTime;
		}
	}

	void OnTriggerExit(Collider other) {
		// Counts exits through each line; a goal needs both lines of a pair crossed, in either
		// order, and each scored pair is used up by decrementing.
		switch(other.tag) {
		case "goalline1":
			++m_goalLine1Count;
			break;
		case "goalline2":
			++m_goalLine2Count;
			break;
		case "goallineonlyscore1":
			++m_goalLineOnlyScore1Count;
			break;
		case "goallineonlyscore2":
			++m_goalLineOnlyScore2Count;
			break;
		case "balldeadline":
			if(!IsGoal) {
				BasketBallGameSystem.Instance.NoGoal();
			}
			break;
		}

		// The full goal pair is checked first, and the only-score pair counts only when the full
		// pair is not complete on this exit.
		if(m_goalLine1Count > 0 && m_goalLine2Count > 0) {
			ProcessGoal();
		} else if(m_goalLineOnlyScore1Count > 0 && m_goalLineOnlyScore2Count > 0) {
			ProcessOnlyScoreGoal();
		}
	}


	protected virtual void OnInitEquipment() {
		StartCoroutine(InitEquipment());
	}
	
	/// <summary>
	/// Loads the ball model from the current equipment's asset bundle without blocking and parents
	/// it under this ball. If the bundle fails to load, it logs the failure and stops, which leaves
	/// the equipment unset.
	/// </summary>
	private IEnumerator InitEquipment() {
		Equipment		equip = EquipmentManager.Instance.GetCurrentGameEquipment();
		CSApi.Equipment	mequip = CSApi.Instance.GetCurrentInfo().currentEquip[0];
		
		string resourcePath = EquipmentResources.Instance.GetAssetFullPath(mequip.spriteID);
		
		AssetBundleCreateRequest bundleLoadRequest = AssetBundle.LoadFromFileAsync(resourcePath);
		yield return bundleLoadRequest;
		
		AssetBundle myLoadedAssetBundle = bundleLoadRequest.assetBundle;
		
		if (myLoadedAssetBundle == null) {
			Debug.Log("Failed to load AssetBundle!");
			yield break;
		}
		
		AssetBundleRequest assetLoadRequest = myLoadedAssetBundle.LoadAssetAsync<GameObject>("ball");
		yield return assetLoadRequest;
		
		GameObject obj = (GameObject)Instantiate(assetLoadRequest.asset);
		// Saves the local pose before reparenting and restores it afterwards, so the model keeps
		// its prefab offset relative to the ball.
		Vector3 pos = obj.transform.localPosition;
		Quaternion rot = obj.transform.localRotation;
		
		obj.transform.parent = this._transform;
		obj.transform.localPosition = pos;
		obj.transform.localRotation = rot;
		m_basketBallEquipment = obj.GetComponent<BasketBallEquipment>();
		
		
			  
		//force field에 sphere collider 추가
		
		List<ClothSphereColliderPair> tempList = new List<ClothSphereColliderPair>();
		tempList.AddRange(BasketBallGameSystem.Instance.ballCloth.sphereColliders);
		
		// index serves only as a found flag: 99 marks this collider as already registered, so it
		// is not added twice.
		int index = 0;
		for(int i=0; i<tempList.Count; i++){
			if(tempList[i].first == obj.GetComponent<SphereCollider>()){
				index = 99;
				break;
			}
		}	
		if(index != 99){
			tempList.Add(new ClothSphereColliderPair(obj.GetComponent<SphereCollider>()));
			BasketBallGameSystem.Instance.ballCloth.enabled = false;		
			BasketBallGameSystem.Instance.ballCloth.sphereColliders = tempList.ToArray();	 		
			BasketBallGameSystem.Instance.ballCloth.enabled = true;
		}
		
		myLoadedAssetBundle.Unload(false);
	}
	
	private void ProcessGoal() {
		--m_goalLine1Count;
		--m_goalLine2Count;
		BasketBallGameSystem.Instance.Goal(CurrentGoalType, m_luckyType);
		m_basketBallEquipment.OnGoal();
		m_isGoal = true;
	}

	private void ProcessOnlyScoreGoal() {
		--m_goalLineOnlyScore1Count;
		--m_goalLineOnlyScore2Count;
		BasketBallGameSystem.Instance.GoalOnlyScore(m_luckyType);
		m_isGoal = true;
	}

	private bool IsDoneBall() {
		// A processed ball stays visible until DurationTime since processing exceeds
		// throwLifeTime; a ball that is not processed is never deactivated here.
		if(IsProcessed && BasketBallGameSystem.Instance.DurationTime(m_fProcessedTime) > throwLifeTime) {
			return true;
		}
		return false;
	}

	private void UpdateForceProcess() {
		// Forces an end for a thrown ball that has not been processed once DurationTime since the
		// dead-line timestamp exceeds forceProcessedTime. The timestamp is set at the throw and
		// refreshed while the ball stays inside the trigger.
		if(!IsProcessed && IsThrowing && BasketBallGameSystem.Instance.DurationTime(m_fBallDeadLineTime) > forceProcessedTime) {
			Processed();
		}
	}

	public IEnumerator StartObject(Vector3 position) {
		if(!m_isStart) {
			Start();
		}

		gameObject.SetActive(true);

		_position = position;
		_rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition;
		_rigidbody.velocity = Vector3.zero;

		m_isActive = true;
		m_isThorwing = false;
		m_isProcessed = false;
		m_goalLine1Count = 0;
		m_goalLine2Count = 0;
		m_goalLineOnlyScore1Count = 0;
		m_goalLineOnlyScore2Count = 0;
		m_isGoal = false;
		m_vCollision.Clear();

		while(m_basketBallEquipment == null) {
			yield return 0;
		}
		m_basketBallEquipment.OnStart();
	}

	public void StopObject() {
		m_isActive = false;
		this.gameObject.SetActive(false);
	}

	public void CatchBall() {
		_rigidbody.Sleep();
		if(m_basketBallEquipment != null) {
			m_basketBallEquipment.OnTouch();
		}
	}

	public void UnCatchBall() {
		_rigidbody.velocity = Vector3.zero;
		_rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition;
	}

	public void ThrowBall(Vector3 force) {
		_rigidbody.WakeUp();
		// Clears all constraints and the velocity before adding force, so each throw starts from
		// rest, and starts the dead-line timer now.
		_rigidbody.constraints = RigidbodyConstraints.None;
		_rigidbody.velocity = Vector3.zero;
		_rigidbody.AddForce(force);
		m_fBallDeadLineTime = BasketBallGameSystem.Instance.CurrentTime;
		m_isThorwing = true;

		m_basketBallEquipment.OnFly();
	}

	public int GetCollisionTagCount(string tag) {
		int ret = 0;
		foreach(string s in m_vCollision) {
			if(s == tag) {
				++ret;
			}
		}
		
		return ret;
	}

	public void Processed() {
		m_isProcessed = true;
		m_fProcessedTime = BasketBallGameSystem.Instance.CurrentTime;
	}

	bool IsGoal {
		get {
			return m_isGoal;
		}
	}

	/// <summary>
	/// Backboard wins if any backboard contact was logged; otherwise at most one ring contact gives
	/// Clean, and two or more give Normal. Example: tags ring, ring give Normal, and a single ring
	/// gives Clean.
	/// </summary>
	BasketBallDefine.GoalType CurrentGoalType {
		get {
			BasketBallDefine.GoalType ret = BasketBallDefine.GoalType.Normal;
			if(GetCollisionTagCount("backboard") > 0) {
				ret = BasketBallDefine.GoalType.Backboard;
			}
			else if(GetCollisionTagCount("ring") <= 1) {
				ret = BasketBallDefine.GoalType.Clean;
			}
			return ret;
		}
	}
	
	public bool IsThrowing {
		get {
			return m_isThorwing;
		}
	}

	public bool IsProcessed {
		get {
			return m_isProcessed;
		}
	}

	public bool IsActive {
		get {
			return m_isActive;
		}
	}
	
	public LuckySystem.LuckyType LuckyBallType {
		get {
			return m_luckyType;
		}
	}
}
