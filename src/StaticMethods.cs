/*
 * Shared helpers for shuffling lists, random picks that skip a value, choosing localised file
 * names and building URL queries. Also holds coroutines that animate the scale and colour of toys,
 * sprites and plates; these must be started by a MonoBehaviour. RotatePlate blocks input for its
 * whole run by deactivating the EventSystem object through BlockButtons, and turns it back on at
 * the end.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public static class StaticMethods {

	public static Vector3 LastMenuPos = Vector3.zero;

	public static int MojkaNumber = 0;
	public static bool Firsttime = false;

		// расширяем стандартный набор методов IList для перемешивания объектов
		public static void Shuffle<T>(this IList<T> list){
			for (int i = 0; i < list.Count; i++){
				// The int overload of Random.Range excludes the maximum, so indices are
				// i..Count-1 (Fisher-Yates).
				int rnd = UnityEngine.Random.Range (i, list.Count);
				T vol = list [rnd];
				list [rnd] = list [i];
				list [i] = vol;
			}
		}
	//============================================================================


// выборка случайных данных но не даёт выпадать одному и тому же по порядку целому числу
		public static int RandomBeside(int min, int max, int aware) {

			// Seeding rnd with aware forces at least one draw. The int range excludes max, so it
			// must hold some value other than aware or the loop never ends; for example min 0, max
			// 3, aware 1 returns 0 or 2.
			int rnd = aware;

			for (;rnd == aware;) {
				rnd = UnityEngine.Random.Range (min, max);	
			}

			return rnd;
		}

//============================================================================

	// основная функция определения файла с текстами в соответствии
	// с выбранным языком
	
	public static string LocalizedFileName (string filename,string lang) {
		
		// Only names containing this word get a language suffix: ("Enciclopedia", "en") gives
		// "Enciclopedia_en"; all other names return unchanged.
		if(filename.Contains("Enciclopedia")){
			return filename +"_"+ lang;
		}
		else{
			return filename;
		}
		
		
	}
	
	//============================================================================

	// анимированно убираем игрушку

		public static IEnumerator FadeToy (Transform thisTransform, float seconds, bool dirFade) {
			
			Vector3 startScale = thisTransform.localScale;
			Vector3 endScale = Vector3.zero;
			
			Color startColor = new Color(1,1,1,1);
			Color endColor = new Color(1,1,1,0);
			// rate makes t cover 0 to 1 in the given seconds; Lerp clamps t, so an overshoot on
			// the last frame lands on the end value.
			float rate = 1/seconds;
			// true grows from zero to the original scale while alpha rises from 0 to 1; false only
			// shrinks to zero and leaves the colour alone.
			if(dirFade){
				float t = 0;
				
				while(t < 1) {
					t += Time.deltaTime*rate;
					thisTransform.localScale = Vector3.Lerp(endScale, startScale, t);
					thisTransform.GetComponent<Renderer>().material.color = Color.Lerp(endColor, startColor, t);
					yield return null;
				}

			} else {
				
				float t = 1;
				while(t > 0) {
					t -= Time.deltaTime*rate;
					thisTransform.localScale = Vector3.Lerp(endScale, startScale, t);
					yield return null;
				}
			}
		}

	//============================================================================


	// анимированно убираем спрайт

	public static IEnumerator FadeSprite (SpriteRenderer thisSprite, float seconds, bool dirFade) {
		
		Color startColor = new Color(1,1,1,1);
		Color endColor = new Color(1,1,1,0);
		float rate = 1/seconds;
		// true fades alpha in and false fades it out; the colour is reset to white every frame, so
		// any tint on the sprite is replaced.
		if(dirFade){
			float t = 0;

			while(t < 1) {
				t += Time.deltaTime*rate;
				thisSprite.color = Color.Lerp(endColor, startColor, t);
				yield return null;
			}
		} else {
			
			float t = 1;
			while(t > 0) {
				t -= Time.deltaTime*rate;
				thisSprite.color = Color.Lerp(endColor, startColor, t);
				yield return null;
			}
		}
	}
	//============================================================================
		
	
	// анимированно показываем игрушку

	public static IEnumerator BlinkToy (Transform thisTransform, float seconds, bool dirFade) {
		
		// Trace: the first loop lerps from full size toward 0.3 and stops near t 0.3 at about 0.79
		// of the original. The second loop then jumps to 0.51 and grows back to full size at t 1.
		// With dirFade false nothing happens.
		Vector3 startScale = thisTransform.localScale * 0.3f;
		Vector3 endScale = thisTransform.localScale*1f;
		
		float rate = 1/seconds;
		if(dirFade){
			float t = 0;

			while(t < 0.3) {
				t += Time.deltaTime*rate;
				thisTransform.localScale = Vector3.Lerp(endScale, startScale, t);
				yield return null;
			}
			while(t < 1) {
				t += Time.deltaTime*rate;
				thisTransform.localScale = Vector3.Lerp(startScale, endScale, t);
				yield return null;
			}

		}
	
	}

	//============================================================================
	
	
	// анимированно качаем полотно при ошибке

	public static IEnumerator RotatePlate (Transform thisTransform, float seconds) {

		AudioManager.instance.PlayOnce(AudioManager.instance.coupBoards);

		// FindObjectOfType returns only an active EventSystem; the reference is kept so the same
		// object can be turned back on once it has been deactivated.
		EventSystem es = GameObject.FindObjectOfType<EventSystem>();

		BlockButtons(es,true);

		Vector3 startScale = thisTransform.localScale;
		
		float _t = 0;
		while (_t < 1) {
			_t += Time.deltaTime / seconds;

			// Width bounces between 0 and the start width. With a start width of 1, _t of 0.3
			// gives PingPong(1.2, 1) = 0.8, and the run makes two full squeezes.
			thisTransform.localScale = new Vector3(Mathf.PingPong(_t*4, startScale.x), startScale.y, startScale.z);
			yield return null;
		}

		// Restores the exact starting scale, because the last PingPong value rarely equals it, and
		// then re-enables input.
		thisTransform.localScale = startScale;
		BlockButtons(es,false);
	}
	
	//============================================================================

	public static string CompareUrlArg(string url, string nameArg, string valueArg){
		
		// The separator depends on whether a query already exists: ("a?x=1", "y", "2") gives
		// "a?x=1&y=2", while ("a", "y", "2") gives "a?y=2". Name and value are not escaped.
		if (url.Contains("?")) {
			url += "&";
		} else {
			url += "?";
		}
		url = url + nameArg + "=" + valueArg;

		return url;
	}

	//============================================================================

	internal static void BlockButtons(EventSystem es, bool block) {
		// If no EventSystem was found, blocking and unblocking both do nothing.
		if(es){
			es.gameObject.SetActive(!block);
		}
	}


	//============================================================================
}
