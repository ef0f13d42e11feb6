/*
 * A lazily created singleton plays gift animations on the Canvas. For gift ids 1–8 it spawns the
 * ImageGift prefab, scales it by the canvas scale, moves it from start to end, swaps to the end
 * icon, grows it to 1.5 over a second and destroys it. Each move tween is stored against its gift
 * object in dicSend or dicReceive. The Stop methods kill and destroy whatever is still registered,
 * and completion callbacks remove the entries.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GiftAnimUtil {
	private const int gift_maxnum = 8;
	private static GiftAnimUtil instance = null;
	Dictionary<GameObject,Tweener> dicReceive = new Dictionary<GameObject,Tweener>();
	Dictionary<GameObject,Tweener> dicSend = new Dictionary<GameObject,Tweener>();


	public static GiftAnimUtil Instance()
	{
		if (instance == null)
		{
			instance = new GiftAnimUtil ();
		}
		return instance;
	}

	public void PlaySendGiftAnim(Vector3 startPosition,Vector3 endposition,int giftid){
		if (giftid < 1 || giftid > gift_maxnum) {
			return;
		}
		GameObject imagegift = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Gift/ImageGift" + giftid));
		Image image = imagegift.GetComponent<Image>();
		image.sprite = imagegift.GetComponent<AnimGiftEffect>().startIcon;
		imagegift.transform.SetParent(GameObject.Find("Canvas").transform);
		Transform canvas = GameObject.Find("Canvas").transform; 
		// Per-axis product of the gift's local scale and the canvas scale; e.g. 1 × 0.5 gives 0.5.
		imagegift.transform.localScale = new Vector3(imagegift.transform.localScale.x * canvas.localScale.x,imagegift.transform.localScale.y * canvas.localScale.y,imagegift.transform.localScale.z * canvas.localScale.z);
		imagegift.transform.position = startPosition;
		// A straight 2-second move. The send entry is removed when the move ends, before the
		// scale-up, so StopSendGiftAnim no longer reaches a gift while it grows.
		Tweener tweener = imagegift.transform.DOMove (endposition, 2).OnComplete(()=> {
			Image img = imagegift.GetComponent<Image>();
			img.sprite = imagegift.GetComponent<AnimGiftEffect>().endIcon;
			img.transform.DOScale (new Vector3(1.5f,1.5f,1.5f), 1).OnComplete(() => {
				GameObject.Destroy(imagegift);
			});			
			if(dicSend.Count > 0){dicSend.Remove (imagegift);}
		});	
		dicSend.Add(imagegift,tweener);
	}

	public void PlayReceiveGiftAnim(Vector3 startPosition,Vector3 endposition,int giftid){
		if (giftid < 1 || giftid > gift_maxnum) {
			return;
		}
		Tweener tweener = null;
		GameObject imagegift = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Gift/ImageGift" + giftid));
		Image image = imagegift.GetComponent<Image>();
		image.sprite = imagegift.GetComponent<AnimGiftEffect>().startIcon;
		imagegift.transform.SetParent(GameObject.Find("Canvas").transform);
		Transform canvas = GameObject.Find("Canvas").transform; 
		imagegift.transform.localScale = new Vector3(imagegift.transform.localScale.x * canvas.localScale.x,imagegift.transform.localScale.y * canvas.localScale.y,imagegift.transform.localScale.z * canvas.localScale.z);
		imagegift.transform.position = startPosition;
		Vector3[] path = new Vector3[3];
		path[0] = startPosition;
		path[2] = endposition;
		// Identical start and end skip the path: the end icon shows at once, and the stored tween
		// is the scale tween.
		if (endposition == startPosition) {
			Image img = imagegift.GetComponent<Image>();
			img.sprite = imagegift.GetComponent<AnimGiftEffect>().endIcon;
			tweener = img.transform.DOScale (new Vector3(1.5f,1.5f,1.5f), 1).SetEase(Ease.InQuad).OnComplete(() => {
				GameObject.Destroy(imagegift);
				if(dicReceive.Count > 0){dicReceive.Remove (imagegift);}
			});
			dicReceive.Add (imagegift,tweener);
			return;
		}
		// Middle control point: a horizontal path bows 100 units up, a vertical one 100 units
		// right, and a diagonal one uses the plain midpoint. E.g. (0,0)→(200,0) gives (100,100).
		if (endposition.y - startPosition.y == 0) {
			path[1] = new Vector3(startPosition.x + (endposition.x - startPosition.x)/2,startPosition.y + 100,startPosition.z);
		} else if (endposition.x - startPosition.x == 0) {
			path[1] = new Vector3(startPosition.x + 100,startPosition.y + (endposition.y - startPosition.y)/2,startPosition.z);
		} else {
			path[1] = new Vector3(startPosition.x + (endposition.x - startPosition.x)/2,startPosition.y + (endposition.y - startPosition.y)/2,startPosition.z);
		}

		// Catmull-Rom through three points over 2 seconds with one loop. Unlike send, the receive
		// entry is removed only after the scale-up finishes.
		tweener = imagegift.transform.DOPath(path,2,PathType.CatmullRom,PathMode.Full3D,10,null).SetLoops(1,LoopType.Yoyo).SetEase(Ease.InQuad).OnComplete(()=> {
			Image img = imagegift.GetComponent<Image>();
			img.sprite = imagegift.GetComponent<AnimGiftEffect>().endIcon;
			img.transform.DOScale (new Vector3(1.5f,1.5f,1.5f), 1).OnComplete(() => {
				GameObject.Destroy(imagegift);
				if(dicReceive.Count > 0){dicReceive.Remove (imagegift);}
			});
		});
		dicReceive.Add(imagegift,tweener);

	}
	public void StopReceiveGiftAnim(){
		if (dicReceive == null || dicReceive.Count <= 0) {
			return;
		}
		foreach (var item in dicReceive.Keys) {
			// Kill does not complete the tween, so OnComplete does not run and does not remove
			// from the dictionary during enumeration; Clear empties it afterwards.
			dicReceive[item].Kill ();
			GameObject.Destroy (item);
		}
		dicReceive.Clear ();
	}
	public void StopSendGiftAnim(){
		if (dicSend == null || dicSend.Count <= 0) {
			return;
		}
		foreach (var item in dicSend.Keys) {
			dicSend[item].Kill ();
			GameObject.Destroy (item);
		}
		dicSend.Clear ();
	}
	/// <summary>
	/// Combines both stops and clears both dictionaries, even when one is already empty.
	/// </summary>
	public void StopAllAnim(){
		if (dicSend != null && dicSend.Count > 0) {
			foreach (var item in dicSend.Keys) {
				dicSend [item].Kill ();
				GameObject.Destroy (item);
			}
		}
		if (dicReceive != null && dicReceive.Count > 0) {
			foreach (var item in dicReceive.Keys) {
				dicReceive [item].Kill ();
				GameObject.Destroy (item);
			}
		}
		dicSend.Clear ();
		dicReceive.Clear ();
	}
}
