/*
 * Turns a bag into a one-time pickup: after it has fallen fast enough, its next collision adds its
 * score, hides it, plays an effect and a sound, spills props from one randomly chosen Prop entry,
 * then destroys it.
 */
using UnityEngine;
using System.Collections;
using ZPStudio;

	
	public class Bag : MonoBehaviour {
		public int score = 10;
		public GameObject fxPrefab;
		public AudioClip sound;
	
		public Prop[] prop;
		public Vector3 propMovement;
		
		private bool isTriggered;
		private bool isFall;
		
		void OnCollisionEnter(Collision col) {
			
			if(isFall) {
				OnTrigger();
			}
		}
		
		void Update() {
			if(isTriggered || GetComponent<Rigidbody>().isKinematic) {
				return;	
			}
			
			// A downward speed above 10 arms the bag, and nothing here clears the flag, so a later
			// slower collision still triggers.
			if(GetComponent<Rigidbody>().velocity.y < -10) {
				isFall = true;
			}
		}
		
		void OnTrigger() {
			
			isTriggered = true;
			
			TSingleton<TmpRecordMgr>.Instance.playerStat.Score += score;
			
			StartCoroutine ( ExeOnTrigger() );
		}
		
		IEnumerator ExeOnTrigger() {
			HideBag();
			ShowEffect();	
			// Destroy waits for ShowProp to finish, because destroying the object would stop the
			// coroutines running on it.
			yield return StartCoroutine( ShowProp() );
			
			yield return 1;
			
			Object.Destroy(gameObject);
		}
		
		void HideBag() {
			GetComponent<Rigidbody>().isKinematic  = true;
			GetComponent<Collider>().enabled = false;
			GetComponent<Renderer>().enabled = false;
		}
		 
		void ShowEffect() {
			Object.Instantiate(fxPrefab, transform.position, Quaternion.identity);
			NGUITools.PlaySound(sound, GameRecordUtil.EffectVolumn);
		}
		
		IEnumerator ShowProp() {
			if( prop == null || prop.Length == 0) {
				yield break;	
			}
			int idx = Random.Range(0, prop.Length);
			
			for(int i = 0; i < prop[idx].count; i ++) {
				// One prop spawns per frame, and z is zeroed so the scatter offset stays in the XY
				// plane.
				yield return 1;
				Vector3 dif = Random.onUnitSphere;
				dif.z = 0;
				
				
				
				GameObject go = Object.Instantiate(prop[idx].prop, transform.position+propMovement+dif, Quaternion.identity);
				if(go.GetComponent<Rigidbody>() && !go.GetComponent<Rigidbody>().isKinematic) {
					go.GetComponent<Rigidbody>().velocity = Random.onUnitSphere * 30;
				}
			}
		}
	} 
