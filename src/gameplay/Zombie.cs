/*
 * Per-zombie component holding the state that ZombieBehaviorMgr reads each frame: a velocity built
 * from a direction and a speed, an acceleration factor, an id, type tags, a state list and the
 * effects attached to it. resetState has to run on every spawn, because pooled objects come back
 * carrying the previous life's values; it takes a new id, clears states and effects, and restores
 * the normal material. Trigger contacts push the zombie into DeadZombieQueue or
 * EnemySkillHitQueue. Animation events added by playAnimation call back into its one-shot center
 * and end callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using gameplay.modeleffect;

namespace gameplay {

	[XLua.LuaCallCSharp(XLua.GenFlag.No)]
	public class Zombie : MonoBehaviour{

		/// <summary>
		/// Taken from CurID in resetState, so the first zombie ever reset gets 0, the same value a
		/// never-reset zombie reports.
		/// </summary>
		public uint id { get { return _id; } }

		/// <summary>
		/// Shared counter across all zombies; each resetState takes the next value, so a reused
		/// object gets a fresh id per life.
		/// </summary>
		static uint CurID = 0;
		private uint _id = 0;

		/// <summary>
		/// Keyed by effect path, so each zombie holds at most one live effect per path; the value is
		/// the effect system's id used to destroy it.
		/// </summary>
		Dictionary<string, uint> _effects = new Dictionary<string, uint>();

		// 敌人所在的图层
		private static int EnemyLayerIndex;
		// 哪一个层级为敌人的技能
		private static int EnemySkillLayerIndex;

		// 黑色材质
		private static Material _blackMaterial;

		// 怪物材质
		private SkinnedMeshRenderer _skinnedMeshRenderer;
		/// <summary>
		/// Captured from sharedMaterial in Awake, so normalStyle can put it back after blackStyle.
		/// </summary>
		private Material _material;

        /// <summary>
        /// Any positive shadowState counts as shadow, and resetState sets it back to 0.
        /// </summary>
        public bool isShadow { get { return shadowState > 0; } }
        public int shadowState = 0;

		// 特效系统
		private EffectSystem _effectSystem;

		public int type = 1;
		public int typeID;
		public int eleType = 1;
		[HideInInspector]
		public string modelID;

		/// <summary>
		/// Holds localScale.x as it was at Awake, before any later scaling.
		/// </summary>
		public float scaleBase;

		public int shield = 0;

		/// <summary>
		/// forSkillID above zero marks a zombie that exists for a skill: it ignores EnemySkill hits
		/// and gets a wider exit margin behind the battlefield.
		/// </summary>
		public bool isForSkill { get { return forSkillID > 0; } }
		public int forSkillID = 0;

		public bool isOutside = false;

		/// <summary>
		/// addState keeps this list free of duplicates, and resetState empties it.
		/// </summary>
		public List<int> _states = new List<int>();

		private ZombieAnimCallback _animCenterCallback;
		private ZombieAnimCallback _animEndCallback;

		[SerializeField]
		private Transform _head;

		public Vector3 headPos{
			// Falls back to the root position while no head transform is set; bodyPos does the
			// same for the body.
			get{ return _head == null ? transform.position : _head.position; }
		}
		public void initHead(Transform newHead){
			_head = newHead;
		}

		[SerializeField]
		private Transform _body;

		public Vector3 bodyPos{
			get{ return _body == null ? transform.position : _body.position; }
		}
		public void initBody(Transform newBody){
			_body = newBody;
		}

		private Animation _animation;

		[HideInInspector]
		public bool isLife = false;

		/// <summary>
		/// _speed is cached as _speedDir times the active magnitude and is rebuilt whenever the
		/// direction, speedValue or speedAdded changes. Acceleration is not folded in here; the
		/// manager applies it when moving.
		/// </summary>
		private Vector3 _speedDir = Vector3.zero;
		private Vector3 _speed = Vector3.zero;
		public Vector3 speed{
			get{ return _speed; }
		}
		private float _speedValue = 1f;
		public float speedValue{
			get{ return _speedValue; }
			set{ _speedValue = value; _refreshSpeed(); }
		}
		private Vector3 _targetPos = Vector3.zero;
		public Vector3 targetPos{
			get{ return _targetPos; }
			set{ 
				_targetPos = value;
				// Direction is taken from the current position, so set position before assigning
				// targetPos; if the two coincide the direction comes out zero and the zombie stands
				// still.
				_speedDir = Vector3.Normalize(targetPos - transform.position);
				_refreshSpeed ();
				transform.LookAt (value);
			}
		}
		private	float _accelerate = 0;
		public float accelerate{
			get{ return _accelerate; }
			set{ _accelerate = value; }
		}
		public void addAccelerate(float addAcc){
			_accelerate += addAcc;
		}
		private float _speedAdded = 0;
		public float speedAdded{
			get{ return _speedAdded; }
			set{ 
				_speedAdded = value;
				_refreshSpeed ();
			}
		}

		/// <summary>
		/// A nonzero speedAdded replaces speedValue rather than adding to it. With speedValue 1 and
		/// speedAdded 3 the speed is the direction times 3, and anything below 0.000001 in
		/// magnitude counts as unset.
		/// </summary>
		private void _refreshSpeed(){
			if (Mathf.Abs (_speedAdded) < 0.000001) {
				_speed = _speedDir * _speedValue;
			} else {
				_speed = _speedDir * _speedAdded;
			}
		}

		void Awake(){
			// The layer indices are static and refreshed on every Awake; OnTriggerEnter compares
			// colliders against them.
			EnemyLayerIndex = LayerMask.NameToLayer("Enemy");
			EnemySkillLayerIndex = LayerMask.NameToLayer ("EnemySkill");

			_animation = GetComponent<Animation> ();
			_skinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer> ();
			if (_skinnedMeshRenderer != null) {
				_material = _skinnedMeshRenderer.sharedMaterial;
			}




			scaleBase = transform.localScale.x;

			// Cached once here; addEffect, delEffect and clearEffect all go through it.
			_effectSystem = utility.Singleton<EffectSystem>.getInstance ();
		}
			

		// Use this for initialization
		void Start () {


		}
			

		/// <summary>
		/// Touching the Enemy layer queues this zombie as dead and clears isLife, so later triggers
		/// in the same life are ignored.
		/// </summary>
		void OnTriggerEnter(Collider collider){
			if (!isLife) {
				return;
			}

			int layer = collider.gameObject.layer;
			if (layer == EnemyLayerIndex) {
				utility.Singleton<DeadZombieQueue> .getInstance().Add (this);

				isLife = false;
				return;
			}
			// Skill hits leave isLife set, so each new EnemySkill contact queues the zombie again.
			if (layer == EnemySkillLayerIndex && !isForSkill) {
				utility.Singleton<EnemySkillHitQueue> .getInstance().Add (this);

				return;
			}
		}

		public void resetState(){
			_id = CurID;
			CurID ++;

			// speedAdded is cleared here, before the manager sets speedValue and targetPos, so the
			// last life's override cannot carry into the new speed.
			accelerate = 0f;
			speedAdded = 0f;
            isLife = true;
            type = 1;
            eleType = 1;
            shield = 0;
            shadowState = 0;
            clearState();
			forSkillID = 0;

			// Restores the material captured in Awake and destroys any effects left over from the
			// previous life.
			normalStyle ();
			clearEffect ();

            isOutside = false;
		}

		private void _refreshAnimation(){
		}

		/// <summary>
		/// Invoked by name through the AnimationEvent that playAnimation adds, and it runs the
		/// callback at most once per playAnimation.
		/// </summary>
		private void _playAnimationCenter(){
			if(_animCenterCallback!=null){
				_animCenterCallback ();
				_animCenterCallback = null;
			}
		}

		private void _playAnimationEnd(){
			// The field is cleared before the call, so an end callback that starts another
			// playAnimation keeps the new end callback it just set.
			ZombieAnimCallback endCallback = _animEndCallback;
			_animEndCallback = null;
			if (endCallback != null) {
				endCallback ();
			}
		}

		public void playAnimation(string animationName
			,ZombieAnimCallback endCallBack = null
			,ZombieAnimCallback centerCallback = null
			,float timeProp =1f
		){
			_animation.Play (animationName);

			// Any callbacks still pending from an earlier call are replaced without being run.
			_animCenterCallback = centerCallback;
			_animEndCallback = endCallBack;

			AnimationClip animClip = _animation.GetClip (animationName);
			AnimationEvent[] animEvents = animClip.events;
			// The first play of a clip adds two events: a center event at length times timeProp
			// and an end event at the clip length. For example, a 2 s clip with timeProp 0.5 fires
			// the center callback at 1 s and the end callback at 2 s.
			if (animEvents.Length == 0) {
				AnimationEvent animEventCenter = new AnimationEvent ();
				animEventCenter.functionName = "_playAnimationCenter";
				animEventCenter.time = animClip.length * timeProp;
				animClip.AddEvent (animEventCenter);

				AnimationEvent animEventEnd = new AnimationEvent ();
				animEventEnd.functionName = "_playAnimationEnd";
				animEventEnd.time = animClip.length;
				animClip.AddEvent (animEventEnd);
			} else {
				// Once the clip already has events, only the first one is moved to the new
				// timeProp and nothing is added.
				animEvents [0].time = animClip.length * timeProp;
				animClip.events = animEvents;
			}
		}

		// 黑色状态
		public void blackStyle(){
			// One black material is built lazily and shared by every zombie.
			if (_blackMaterial == null) {
				_blackMaterial = new Material (Shader.Find ("RALDERO/ColorShadowZombie"));
				_blackMaterial.SetFloat ("_FresnelIntensity", 0.2f);
				_blackMaterial.SetColor ("_Color", new Color (0,0,0,0.4f));
			}

			if (_skinnedMeshRenderer != null) {
				_skinnedMeshRenderer.material = _blackMaterial;
			}
		}

		// 回到正常状态
		public void normalStyle(){
			// With no renderer found in Awake, both styles do nothing.
			if (_skinnedMeshRenderer != null) {
				_skinnedMeshRenderer.material = _material;
			}
		}

		public EffectData addEffect(string effectPath, Vector3 pos, Quaternion rotation, Vector3 scale, float life, bool isReplay = false, ZombiePartPointType ppType = ZombiePartPointType.Root){

			// With isReplay false, an existing effect on the same path wins and null is returned.
			// With isReplay true, the old effect is destroyed and a new one is started.
			if (_effects.ContainsKey(effectPath)) {
				if (!isReplay) {
					return null;
				}
				delEffect (effectPath);
			}

			Transform trans = null;
			switch (ppType) {
			case ZombiePartPointType.Root:
				break;
			case ZombiePartPointType.Body:
				trans = _body;
				break;
			case ZombiePartPointType.Head:
				trans = _head;
				break;
			}
			// Body and Head fall back to the root transform when that part point was never set.
			trans = trans == null ? transform : trans;

			EffectData data = _effectSystem.playEffect (effectPath, trans, pos, rotation, scale, life);
			_effects[effectPath] = data.id;
			// The entry is removed only while it still holds this effect's id. That way the
			// destruction of a replaced effect cannot drop the entry of the effect that followed
			// it.
			data.onDestroy = (uint effectID)=>{
				if(_effects.ContainsKey(effectPath) && _effects[effectPath] == effectID){
					_effects.Remove(effectPath);
				}
			};

			return data;
		}

		public void delEffect(string effectPath){
			// The dictionary entry is not removed here; that is left to the onDestroy handler set
			// in addEffect.
			if (_effects.ContainsKey (effectPath)) {
				_effectSystem.destroyEffectByID (_effects [effectPath]);
			}
		}

		public void clearEffect(){
			if (_effects.Count <= 0) {
				return;
			}
			
			// Entries stay in _effects here; each one goes through its own onDestroy handler.
			foreach (uint effectID in _effects.Values) {
				_effectSystem.destroyEffectByID (effectID);
			}
		}

        // 状态操作
        public void addState(int state){
			// Repeated adds are ignored, so a single delState removes a state however many times
			// it was added.
			if (_states.Contains (state)) {
				return;
			}
			_states.Add (state);
		}
		public void delState(int state){
			if (_states.Contains (state)) {
				_states.Remove (state);
			}
		}
		public bool isInState(int state){
			return _states.Contains (state);
		}
		public void clearState(){
			_states.Clear ();
		}
	}
}
