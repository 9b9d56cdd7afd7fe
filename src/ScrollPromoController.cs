/*
 * Builds a scrolling list of promoted items from the XML held in GlobalData.xmlPromoData and then
 * loads their images one at a time. CreatePromoList runs once: it hides the row template, reads
 * the item nodes and clones one row per item along the scroll axis. Each row gets its image path,
 * link, name and the shared image size. The cursor is then reset and StartLoading runs, passing
 * itself as the completion callback, so each image starts only after the previous one reports
 * back. When offline, Start and CreatePromoList show the alternate board instead.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class ScrollPromoController : tk2dUIBaseDemoController
{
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
	/// Used twice: first as the build cursor in CustomizeListObject, then reset to 0 and reused as
	/// the image-load cursor.
	/// </summary>
	int _indexItem;
	public int numItem = 10;

	public GameObject altLeaderBoard;
	public GameObject loadingMsg;
	#region Lazy Create
	public bool isCreated;
	/// <summary>
	/// xmlData is the root of the promo document. itemList holds its item nodes, and
	/// _promoScrollItemList keeps each row's component at its item's index so StartLoading can
	/// reach it later.
	/// </summary>
	public XmlNode xmlData;
	XmlNodeList itemList;
	PromoScrollItem[] _promoScrollItemList;


	#endregion


	#region Prefab Controller
	/// <summary>
	/// When offline at first start, the alternate board replaces this list and the loading message
	/// is hidden.
	/// </summary>
	public void Start()
	{
		if(!InternetUtils.isOnline)
		{
			altLeaderBoard.SetActive(true);
			gameObject.SetActive(false);
			loadingMsg.SetActive(false);
		}
	}


	/// <summary>
	/// Online, the loading message shows only until the list has been built.
	/// </summary>
	public void OnEnable()
	{
		if(InternetUtils.isOnline)
		{
			if(!isCreated)
			{
				loadingMsg.SetActive(true);
			}
			altLeaderBoard.SetActive(false);
		}else
		{
			loadingMsg.SetActive(false);
		}

	}
	
	/// <summary>
	/// Reads the img, link and name child nodes of the item at the cursor, prefixes the image path
	/// with PromoCom's filePath, and stores the row's component at the same index before
	/// initialising it.
	/// </summary>
	private void CustomizeListObject(Transform contentRoot)
	{
		if(contentRoot.GetComponent<PromoScrollItem>())
		{

			string imgUrl = PromoCom.instance.filePath + itemList[_indexItem].SelectSingleNode("img").InnerText;
			string linkUrl = itemList[_indexItem].SelectSingleNode("link").InnerText;
			string itemName = itemList[_indexItem].SelectSingleNode("name").InnerText;
			// Width and height come from the document root, so every item shares one size;
			// int.Parse throws if either text is not a whole number.
			int imgWidth = int.Parse(xmlData.SelectSingleNode("width").InnerText);
			int imgHeight = int.Parse(xmlData.SelectSingleNode("height").InnerText);
			_promoScrollItemList[_indexItem] = contentRoot.GetComponent<PromoScrollItem>();
			_promoScrollItemList[_indexItem].InitItem(imgUrl,linkUrl,itemName,imgWidth,imgHeight);

		}
		_indexItem++;
	}
	#endregion
	
	/// <summary>
	/// Starts the image at the cursor and gives itself as the callback, so loading continues item
	/// by item until the cursor reaches numItem.
	/// </summary>
	public void StartLoading()
	{
		loadingMsg.SetActive(false);
		if(_indexItem < numItem)
		{
			if(_indexItem>0)
			{
				loadingMsg.SetActive(false);
			}
			_promoScrollItemList[_indexItem].LoadImg(StartLoading);
			_indexItem++;

		}
	
	}

	public void CreatePromoList()
	{
		if(!InternetUtils.isOnline)
		{
			altLeaderBoard.SetActive(true);
			gameObject.SetActive(false);
			loadingMsg.SetActive(false);
		}else
		{
			// The isCreated guard makes any later call while online a no-op.
			if(isCreated)
				return;

			altLeaderBoard.SetActive(false);
			gameObject.SetActive(true);

			isCreated = true;
			prefabItem.transform.parent = null;
			DoSetActive(prefabItem.transform, false);
			
			float position = 0;
			float size=(prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).x;
			if(scrollAxes==Axes.XAxis)
				size=(prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).x;
			else if (scrollAxes == Axes.YAxis)
				size=(prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).y;
			
			// Must run before the array is allocated, because it sets numItem from the XML item
			// count and replaces the inspector value.
			SetXmlVal();
			_promoScrollItemList = new PromoScrollItem[numItem];
			for (int i = 0; i < numItem; ++i)
			{
				tk2dUILayout layout = Instantiate(prefabItem) as tk2dUILayout;
				layout.transform.parent = manualScrollableArea.contentContainer.transform;
				if(scrollAxes==Axes.XAxis)
				{
					layout.transform.localPosition = new Vector3(position, 0, 0);
				}
				
				else if (scrollAxes == Axes.YAxis)
				{
					layout.transform.localPosition = new Vector3(0, position, 0);
				}
				
				DoSetActive(layout.transform, true);
				
				CustomizeListObject(layout.transform);
				
				if(scrollAxes==Axes.XAxis)
					position += size;
				else if (scrollAxes == Axes.YAxis)
					position -= size;
			}
			
			lastListItem.transform.localPosition = new Vector3(lastListItem.transform.localPosition.x,position,0);
			if(scrollAxes==Axes.XAxis)
				position += (lastListItem.GetMaxBounds() - lastListItem.GetMinBounds()).x;
			else if (scrollAxes == Axes.YAxis)
				position -= (lastListItem.GetMaxBounds() - lastListItem.GetMinBounds()).y;
			manualScrollableArea.ContentLength = Mathf.Abs(position);

			// The build loop left the cursor at numItem; it is reset so loading starts with the
			// first item.
			_indexItem = 0;
			StartLoading();
		}
	}

	public void SetXmlVal()
	{
		Clear();
		xmlData = GlobalData.xmlPromoData;

		// The items are the item nodes found under a promo node of the stored data.
		XmlNode _node = xmlData.SelectSingleNode("promo");
		itemList = XmlLoader.GetNodeList(_node,"item");
		numItem = itemList.Count;
	}

	void Clear()
	{
	
	
		_indexItem = 0;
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
		
		
		for (int i = 0; i < numItem; ++i)
		{
			tk2dUILayout layout = Instantiate(prefabItem) as tk2dUILayout;
			layout.transform.parent = manualScrollableArea.contentContainer.transform;
			if(scrollAxes==Axes.XAxis)
			{
				layout.transform.localPosition = new Vector3(position, 0, 0);
			}
			
			else if (scrollAxes == Axes.YAxis)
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
