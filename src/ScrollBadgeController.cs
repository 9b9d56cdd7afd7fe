/*
 * Shows the player's earned badges two per row in a tk2d scrolling list, or an alternate panel
 * when none are earned. Start first collects each listed badge whose stored int preference is
 * above zero and reorders them by those values. It then clones a hidden row template once per pair
 * of badges and stacks the rows along the chosen axis. CustomizeListObject fills each new row and
 * advances the shared _indexItem cursor, so rows must be created in list order. Finally the footer
 * item is moved past the last row and the scroll area's content length is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScrollBadgeController : tk2dUIBaseDemoController
{
	#region Variables
	//these badge name should be same as the name in awardsystem
	[System.Serializable]
	public class BadgeInfo
	{
		/// <summary>
		/// Doubles as the preference key read in CreatelistOfBadgeGained and as the key of
		/// listOfBadgeGained_dict.
		/// </summary>
		public string badgeName = string.Empty;
		/// <summary>
		/// textVal and textVal2 are handed to the badge box as its two texts; the embedded \n
		/// characters set where their lines break.
		/// </summary>
		public string textVal = string.Empty;
		public string textVal2 = string.Empty;
		
		public BadgeInfo(string p_badgeName,string p_textVal,string p_textVal2)
		{
			badgeName = p_badgeName;
			textVal = p_textVal;
			textVal2 = p_textVal2;
		}
	}


	/// <summary>
	/// The catalogue of badges that can be shown. Each name must be unique, because every gained
	/// badge is added to a dictionary keyed by name and a repeated key would throw.
	/// </summary>
	List<BadgeInfo> listOfBadgeToCheck = new List<BadgeInfo>()
	{
		new BadgeInfo("badge_Boss_Bronze","\nDon't get\nused to it.","Kill\n1 boss"),
		new BadgeInfo("badge_Boss_Silver","\nOn to the\nnext one.","Kill\n3 bosses"),
		new BadgeInfo("badge_Boss_Gold","\nMediocre.","Kill\n10 bosses"),
		
		new BadgeInfo("badge_Distance_Bronze","Beginner's\nstretch:\nDone","Run\n1000 Yards"),
		new BadgeInfo("badge_Distance_Silver","And I would\n walk 5000 \nYards","Run\n5000 Yards"),
		new BadgeInfo("badge_Distance_Gold","\nGoing The\nDistance","Run\n20000 Yards"),
		
		new BadgeInfo("badge_Kills_Bronze","Okay,\nyou're not\nbad.","Kill\n30 enemies"),
		new BadgeInfo("badge_Kills_Silver","\nJust getting\nloose.","Kill\n100 enemies"),
		new BadgeInfo("badge_Kills_Gold","\nI am become\ndeath.","Kill\n500 enemies"),
		
		new BadgeInfo("badge_Magic_Bronze","\nAll Tingly\nInside","Cast\n10 spells"),
		new BadgeInfo("badge_Magic_Silver","Klaatu\nBarada\nNecktie","Cast\n50 spells"),
		new BadgeInfo("badge_Magic_Gold","\nPositively\nMagical","Cast\n100 spells"),
		
		new BadgeInfo("badge_Score_Bronze","\nProfessional\nSoul Farmer","Score\n2000 points"),
		new BadgeInfo("badge_Score_Silver","\nNow, that's\nreal Nito.","Score\n10000 points"),
		new BadgeInfo("badge_Score_Gold","You're\nGrossly\nIncandescent","Score\n50000 points"),
		
		new BadgeInfo("badge_Pickup_Bronze","\nOoooh,\nshiny","Get\n25 pickups"),
		new BadgeInfo("badge_Pickup_Silver","\nMOAR!","Get\n100 pickups"),
		new BadgeInfo("badge_Pickup_Gold","\nNever. Enough.\nLoot.","Get\n500 pickups"),

		new BadgeInfo("badge_TimesPlayed_Bronze","Praise\nthe sun\n \\[T]/","Play\n10 games"),
		new BadgeInfo("badge_TimesPlayed_Silver","\nSOULS IS\nLIFE","Play\n50 games"),
		new BadgeInfo("badge_TimesPlayed_Gold","The real\nchallenge\nstarts now.","Play\n100 games"),
		
		new BadgeInfo("badge_Weapons_Bronze","\nGittin Gud","Pickup\n10 weapons"),
		new BadgeInfo("badge_Weapons_Silver","A weapon\nfor every\nbuild","Pickup\n25 weapons"),
		new BadgeInfo("badge_Weapons_Gold","There is only\nthe Chaos\nZweihander","Pickup\n50 weapons")		

	};

	/// <summary>
	/// listOfBadgeGained and intValList are filled index-aligned so they can be sorted together.
	/// The dictionary maps a name back to its texts after the names have been reordered.
	/// </summary>
	List<string> listOfBadgeGained = new List<string>();
	List<int> intValList;
	Dictionary<string, BadgeInfo> listOfBadgeGained_dict = new Dictionary<string, BadgeInfo>();
	
	public tk2dUILayout prefabItem;

	public enum Axes
	{
		XAxis=0,
		YAxis=1
	}
	
	public Axes scrollAxes = Axes.YAxis;
	
	public tk2dUIScrollableArea_Ext manualScrollableArea;
	public tk2dUILayout lastListItem;
	
	/// <summary>
	/// Cursor into listOfBadgeGained shared by all CustomizeListObject calls; it starts at 0 and
	/// normally moves by two per row.
	/// </summary>
	int _indexItem;
	[ReadOnly]
	[SerializeField]public int numItem = 10;
	[ReadOnly]
	[SerializeField]public int numItem_x2;

	public GameObject altContent;
	public float initY;

	#endregion

	/// <summary>
	/// Walks the catalogue in order and keeps only the badges that have been earned. It must run
	/// only once, because the lists are never cleared and the dictionary would throw on a repeated
	/// name.
	/// </summary>
	void CreatelistOfBadgeGained()
	{
		intValList = new List<int>();
		
		for(int i=0;i<listOfBadgeToCheck.Count;i++)
		{
			string _badgeName = listOfBadgeToCheck[i].badgeName;
			// A badge counts only when its preference exists and holds a value above zero; missing
			// or zero entries are skipped.
			if(AppManager.HasPlayerPref_int(_badgeName))
			{
				int _value = AppManager.GetPlayerPref_int(_badgeName);
				if(_value>0)
				{
					listOfBadgeGained.Add(_badgeName);
					intValList.Add(_value);
					listOfBadgeGained_dict.Add(listOfBadgeToCheck[i].badgeName,listOfBadgeToCheck[i]);
				}
			}
		}
		DebugTraceList(listOfBadgeGained);
		// SortByTick gets the names and their stored values pairwise. The returned list replaces
		// the original, and the dictionary stays valid because it is keyed by name.
		listOfBadgeGained = ArrayUtil.SortByTick(listOfBadgeGained,intValList);
		DebugTraceList(listOfBadgeGained);
	
	}
	void DebugTraceList(List<string> target)
	{
	}

	#region Prefab Controller
	/// <summary>
	/// Fills the left slot with the badge at the cursor and the right slot with the next one.
	/// Example: with 5 badges the third row gets index 4 on the left, the cursor becomes 5, which
	/// is not below 5, so the right slot is hidden.
	/// </summary>
	private void CustomizeListObject(Transform contentRoot)
	{
		if(contentRoot.GetComponent<BadgeBoxGroup>())
		{
			BadgeBoxGroup badgeBoxGroup = contentRoot.GetComponent<BadgeBoxGroup>();
			
			badgeBoxGroup.Init1(listOfBadgeGained[_indexItem],listOfBadgeGained_dict[listOfBadgeGained[_indexItem]].textVal,listOfBadgeGained_dict[listOfBadgeGained[_indexItem]].textVal2);

			_indexItem++;
			if(_indexItem<numItem)
			{
				badgeBoxGroup.Init2(listOfBadgeGained[_indexItem],listOfBadgeGained_dict[listOfBadgeGained[_indexItem]].textVal,listOfBadgeGained_dict[listOfBadgeGained[_indexItem]].textVal2);
			}else
			{
				badgeBoxGroup.Hide2();
			}
		}
		// Moves past the right slot. If the row has no BadgeBoxGroup, only this increment runs, so
		// the cursor moves by one.
		_indexItem++;
	}
	#endregion
	
	void Start()
	{
		CreatelistOfBadgeGained();
		numItem = listOfBadgeGained.Count;
		
		// With nothing earned, the alternate content is shown, this object is disabled and no rows
		// are built.
		if(numItem == 0)
		{
			
			altContent.SetActive(true);
			gameObject.SetActive(false);
			return;
		}
		altContent.SetActive(false);
		
		// Two badges per row, rounded up: 5 badges give CeilToInt(2.5) = 3 rows.
		numItem_x2 = Mathf.CeilToInt((float)numItem/2); 
		initY = prefabItem.transform.localPosition.y;
		// Detaching and hiding the template keeps it out of the scroll content; each clone is
		// activated separately below.
		prefabItem.transform.parent = null;
		DoSetActive(prefabItem.transform, false);
		
		float position = initY;
		// Size is the template's extent along the scroll axis; the width is the default when the
		// axis matches neither case.
		float size=(prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).x;
		if(scrollAxes==Axes.XAxis)
			size=(prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).x;
		else if (scrollAxes == Axes.YAxis)
			size=(prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).y;

		
		for (int i = 0; i < numItem_x2; ++i)
		{
			tk2dUILayout layout = Instantiate(prefabItem) as tk2dUILayout;
			layout.transform.parent = manualScrollableArea.contentContainer.transform;
			if(scrollAxes==Axes.XAxis)
			{
				layout.transform.localPosition = new Vector3(position, 0, 0);
			}
			
			else if (scrollAxes == Axes.YAxis)
			{
				float offsetVal = 0;
				// A lone row is lowered by 0.8 local units.
				if(numItem_x2 == 1)
				{
					offsetVal = -0.8f;
				}
				layout.transform.localPosition = new Vector3(0, position +offsetVal, 0);
			}
			
			DoSetActive(layout.transform, true);
			
			CustomizeListObject(layout.transform);
			
			// Rows stack downward on Y, so the position decreases; on X they advance to the right.
			if(scrollAxes==Axes.XAxis)
				position += size;
			else if (scrollAxes == Axes.YAxis)
				position -= size;
		}
		
		if(scrollAxes==Axes.XAxis)
			lastListItem.transform.localPosition = new Vector3(position,lastListItem.transform.localPosition.y,0);
		else
			lastListItem.transform.localPosition = new Vector3(lastListItem.transform.localPosition.x,position,0);

		if(scrollAxes==Axes.XAxis)
			position += (lastListItem.GetMaxBounds() - lastListItem.GetMinBounds()).x;
		else if (scrollAxes == Axes.YAxis)
			position -= (lastListItem.GetMaxBounds() - lastListItem.GetMinBounds()).y;
		// Content length is the absolute value of the final position after the footer's extent has
		// been added along the scroll direction.
		manualScrollableArea.ContentLength = Mathf.Abs(position);
	}
	
	IEnumerator AddSomeItemsManual()
	{
		float position, size;
		if(scrollAxes==Axes.XAxis)
		{
			position = lastListItem.transform.localPosition.x;
			size=(prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).x;
		}
		else
		{
			position = lastListItem.transform.localPosition.y;
			size=(prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).y;
		}

		int numToAdd = Random.Range(1,5);
		
		for (int i = 0; i < numToAdd; ++i)
		{
			tk2dUILayout layout = Instantiate(prefabItem) as tk2dUILayout;
			layout.transform.parent = manualScrollableArea.contentContainer.transform;
			if(scrollAxes==Axes.XAxis)
			{
				layout.transform.localPosition = new Vector3(position, 0, 0);
			}
			else if(scrollAxes == Axes.YAxis)
			{
				layout.transform.localPosition = new Vector3(0, position, 0);
			}
			DoSetActive(layout.transform, true);
			
			CustomizeListObject(layout.transform);
			
			if(scrollAxes==Axes.XAxis)
				position += size;
			else if (scrollAxes==Axes.YAxis)
				position -= size;
			
			if(scrollAxes==Axes.XAxis)
			{
				lastListItem.transform.localPosition = new Vector3(position,lastListItem.transform.localPosition.y,0);
				manualScrollableArea.ContentLength = position + (lastListItem.GetMaxBounds() - lastListItem.GetMinBounds()).x;
			}
			else if (scrollAxes== Axes.YAxis)
			{
				lastListItem.transform.localPosition = new Vector3(lastListItem.transform.localPosition.x,position,0);
				manualScrollableArea.ContentLength = Mathf.Abs(position) + (lastListItem.GetMaxBounds() - lastListItem.GetMinBounds()).y;
			}
			yield return new WaitForSeconds(0.2f);
		}
	}

}
