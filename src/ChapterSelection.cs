/*
 * Keeps the chapter panels tagged Chapter in a sorted list and shows one at a time, hiding the
 * arrow buttons at either end of the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChapterSelection : MonoBehaviour {
	public static List<GameObject> chapterList;
	public GameObject leftArrow, rightArrow;
	private int curPos;
	void Start () {
		chapterList = new List<GameObject> ();
		chapterList.AddRange (GameObject.FindGameObjectsWithTag("Chapter"));
		// Sorting by name length first puts "Chapter2" before "Chapter10", which a plain string
		// order would reverse.
		chapterList.Sort (new ListSort ());
	}

	void Update () {
		// curPos starts at 0 as an unassigned field, so the first chapter in the sorted list
		// counts as current.
		if (curPos ==0) {
			leftArrow.SetActive (false);
			rightArrow.SetActive (true);
		} else if (curPos == chapterList.Count - 1) {
			rightArrow.SetActive (false);
			leftArrow.SetActive (true);
		} else {
			leftArrow.SetActive (true);
			rightArrow.SetActive (true);
		}
	}

	public void SwipeLeft(GameObject panels){
		chapterList[curPos].SetActive (false);
		curPos--;
		chapterList[curPos].SetActive (true);
	}

	public void SwipeRight(GameObject panels){
		chapterList[curPos].SetActive (false);
		curPos++;
		chapterList[curPos].SetActive (true);
	}
}

class ListSort : IComparer<GameObject> {
	public int Compare(GameObject obj1, GameObject obj2) {
		return obj1.name.Length != obj2.name.Length ? obj1.name.Length.CompareTo(obj2.name.Length) : obj1.name.CompareTo(obj2.name);
	}
}
