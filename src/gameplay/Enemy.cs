/*
 * Drives one enemy model. On wake it turns the model around, records its base scale and hooks the
 * ends of its Attack and Flinch clips back to Stand. Zombie-layer colliders that enter its trigger
 * are queued for hurt handling unless flagged for skills. It also exposes its serialized weapon
 * transforms and skill ids.
 */
using UnityEngine;
using utility;
using XLua;

namespace gameplay
{
    [LuaCallCSharp(GenFlag.No)]
    public class Enemy : MonoBehaviour
    {
        /// <summary>
        /// Static, so all enemies share it; every Awake sets it again.
        /// </summary>
        private static int ZombieLayerIndex;
        [HideInInspector]
        public string modelID;
        public float scaleBase;

        private Animation _animation;

        [SerializeField]
        private Transform[] _weapon;
        public int weaponCount
        {
            get { return _weapon.Length; }
        }
        /// <summary>
        /// The index is unsigned, so any value at or past the array length returns null.
        /// </summary>
        public Transform weaponTransformAtIndex(uint index)
        {
            if (index < _weapon.Length)
                return _weapon[index];
            return null;
        }
        public void initWeapon(Transform[] newWeapon)
        {
            _weapon = newWeapon;
        }

        [SerializeField]
        private int[] _skillIDs;
        /// <summary>
        /// Only the first configured id is used; an empty array yields -1.
        /// </summary>
        public int skillID
        {
            get
            {
                if (_skillIDs.Length == 0)
                    return -1;
                return _skillIDs[0];
            }
        }
        public void initSkillIDs(int[] newSkillIDs)
        {
            _skillIDs = newSkillIDs;
        }

        void Awake()
        {
            ZombieLayerIndex = LayerMask.NameToLayer("Zombie");
            transform.Rotate(0, 180, 0);


            _initAnimation();

            // Only the x component is kept, and resetState applies it to all three axes.
            scaleBase = transform.localScale.x;
        }

        // Use this for initialization
        void Start()
        {
        }


        void OnTriggerEnter(Collider collider)
        {
            if (collider.gameObject.layer != ZombieLayerIndex)
            {
                return;
            }

            var zombie = collider.transform.GetComponent<Zombie>();
            // Zombies flagged isForSkill are not queued here.
            if (!zombie.isForSkill)
                EnemyHurtQueue.getInstance().Add(zombie);
        }

        private void _initAnimation()
        {
            _animation = GetComponent<Animation>();
            var attackClip = _animation.GetClip("Attack");
            var attackEvent = new AnimationEvent();
            attackEvent.functionName = "_playAnimationEnd";
            // Each event fires at the clip's last moment and calls _playAnimationEnd, which
            // returns the model to Stand.
            attackEvent.time = attackClip.length;
            attackClip.AddEvent(attackEvent);

            var flinchClip = _animation.GetClip("Flinch");
            var flinchEvent = new AnimationEvent();
            flinchEvent.functionName = "_playAnimationEnd";
            flinchEvent.time = flinchClip.length;
            flinchClip.AddEvent(flinchEvent);
        }

        public void resetState()
        {
            transform.localScale = scaleBase * Vector3.one;
            playStandAnimation();
        }

        /// <summary>
        /// The events set no parameter, so id is not used.
        /// </summary>
        private void _playAnimationEnd(int id)
        {
            _animation.Stop();
            _animation.Play("Stand");
        }


        public void playAttackAnimation()
        {
            if (_animation.IsPlaying("Attack"))
                return;
            _animation.Play("Attack");
        }
        public void playFlinchAnimation()
        {
            // A flinch never interrupts an attack and does not restart a flinch that is already
            // playing.
            if (_animation.IsPlaying("Attack"))
                return;
            if (_animation.IsPlaying("Flinch"))
                return;
            _animation.Play("Flinch");
        }
        public void playStandAnimation()
        {
            _animation.Stop();
            _animation.Play("Stand");
        }
    }
}
