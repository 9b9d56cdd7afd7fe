/*
 * A row of the badge list with two badge boxes. Init1 and Init2 show a badge's icon and its two
 * texts in the first and second box; Hide2 hides the second box when the row has one badge.
 */
using UnityEngine;

public class BadgeBoxGroup : MonoBehaviour {

	public tk2dSprite icon1;
	public tk2dTextMesh text1;
	public tk2dTextMesh text1b;
	public GameObject box2;
	public tk2dSprite icon2;
	public tk2dTextMesh text2;
	public tk2dTextMesh text2b;

	public void Init1(string badgeName, string textVal, string textVal2) {
		icon1.SetSprite(badgeName);
		text1.text = textVal;
		text1b.text = textVal2;
	}

	public void Init2(string badgeName, string textVal, string textVal2) {
		box2.SetActive(true);
		icon2.SetSprite(badgeName);
		text2.text = textVal;
		text2b.text = textVal2;
	}

	public void Hide2() {
		box2.SetActive(false);
	}
}
