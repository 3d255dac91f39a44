/*
 * Base class for the selected-card box. It is a scene singleton found by tag, and its add and
 * remove hooks do nothing here, so AddCard returns isSuccessAddCard unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Base_SelectedCardBox : MonoBehaviour {
	
	private static Base_SelectedCardBox instance;

	public static Base_SelectedCardBox GetInstance {
		get {
			if(instance == null) {
				// The tag lookup runs only while instance is null, and later calls reuse the
				// cached component.
				var go = GameObject.FindGameObjectWithTag("SelectedCardBox");
				instance = go.GetComponent<Base_SelectedCardBox>();
			}
			return instance;
		}
	}

	protected bool isSuccessAddCard;

	protected List<GameObject> list_of_selectedCard = new List<GameObject>();

	internal virtual void Init() {

	}

	void Update() {
		
	}

	internal virtual bool AddCard(string cardName) {
		return isSuccessAddCard;
	}

	internal virtual void RemoveCard(string cardName) {

	}
}
