/*
 * Loads each configured effect prefab asynchronously from Resources when the object is enabled and
 * instantiates it under its bind point. Every path it handles is recorded in _effectsLoaded, so
 * later enables skip it, and once every info has an entry OnEnable does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using core;
using UnityEngine;

namespace gameplay.modeleffect {

	public class ModelEffect : MonoBehaviour {
		[SerializeField]
		[Header("EffectInfos")]
		private EffectInfo[] effectInfos;

		private Dictionary <string, bool> _effectsLoaded = new Dictionary<string, bool>();

		// Use this for initialization
		void Start () {
			
		}

		private IEnumerator LoadEffect(string effectPath, Transform bindPoint){
			ResourceRequest request = Resources.LoadAsync(effectPath,typeof(GameObject));
			yield return request;

			// 加载完成回来时，看看是否已经异常了
			if (_effectsLoaded.Count >= effectInfos.Length || _effectsLoaded.ContainsKey (effectPath)) {
				yield break;
			}

			GameObject effectPrefab = request.asset as GameObject;
			if (!effectPrefab) {
				Debug.LogWarning ("[ModelEffect]: 加载[" + effectPath + "]失败！");
				// Failed loads and a missing target are recorded too, so they are not retried.
				_effectsLoaded.Add (effectPath, true);
				yield break;
			}

			if (this == null || bindPoint == null) {
				_effectsLoaded.Add (effectPath, true);
				yield break;
			}

			GameObject.Instantiate (effectPrefab, bindPoint);

			_effectsLoaded.Add (effectPath, true);
		}

		void OnEnable(){
			int infoNum = effectInfos.Length;
			if (_effectsLoaded.Count >= infoNum) {
				return;
			}

			byte level = 2;
			if (level == 0) {
				return;
			}

			for (int i = 0; i < infoNum; i++) {
				EffectInfo info = effectInfos [i];

				// For example, an info path Fire with level 2 loads Effects/Fire/High.
				string effectPath = "Effects/" + info.effectPath + (level == 2 ? "/High" : "/Low");
				if (_effectsLoaded.ContainsKey (effectPath)) {
					continue;
				}

				StartCoroutine (LoadEffect (effectPath, info.bindPoint));
			}
		}

	}

}
