/*
 * Fetches a promo XML file through LeanLoader, stores its root in GlobalData.xmlPromoData, and
 * copies its integer isOrderTime node into UI_Manager and a player pref. LoadXML throttles fetches
 * to one every ten seconds. A throttled call reapplies isOrderTime from the XML already loaded and
 * runs the callback after 0.25 s of real time. PlayerPrefCheck_isPromoOrderTime restores the saved
 * value, or 1 when none is saved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;

using System.Xml;

using DG.Tweening;


public class PromoCom : MonoBehaviour {
       
	public const string IS_PROMO_ORDER_TIME_PlayerPrefName = "isPromoOrderTime";

	#region Singleton

	public static PromoCom instance;

	#endregion


	private LeanLoading xmlLoading;
	private Action OnCheckIfCanEnterCompleteCallBack;
	private Action OnSubmitCompleteCallBack;
	private Action OnLoadXMLCompleteCallBack;

	public string filePath {
		get {
			return "https://leaderboard-host.example/promo/ld/";
		}
	}
	
	public string promoXML{
		get{	
			return filePath +  "promo.xml";
		}
	}

	public void Awake(){
		instance = this;
	}

	void Start () {
	
	}
	

	#region Xml Loading
	
	private XmlDocument _xmlDoc;
	public XmlDocument xmlDoc {
		get{ return _xmlDoc; }
	}
	
	
	private float MaxXML_load = 0.1f;//XML loads per second at most
	public bool IsXMLLoadAllow = true;
	public void LoadXML(	Action p_callBack = null	){

		OnLoadXMLCompleteCallBack = p_callBack;
		Debug.Log("LoadXML : " + IsXMLLoadAllow);
		if (IsXMLLoadAllow) {
			StartCoroutine("Set_IsXMLLoadAllow");
			
			xmlLoading = LeanLoader.load(promoXML, new LLOptions()
			        .setOnLoad(OnLoadXMLComplete)
				.setOnError(OnLoadXMLError)
				.setUseCacheAsBackup(false)
				.setUseCache(false)
			);
		} else {
				Debug.Log("OnLoadXMLCompleteCallBack : " + OnLoadXMLCompleteCallBack);
				
			// Needs xmlPromoData from an earlier successful load.
			CheckIsOrderTime();
			if(OnLoadXMLCompleteCallBack !=null ) StartCoroutine("OnLoadXMLCompleteCallBack_delay");			
		}
	}	
	
	/// <summary>
	/// Only logs the failure; unlike a successful load, it does not run the stored callback.
	/// </summary>
	private void OnLoadXMLError(
		string p_response
		){
		Debug.Log("OnLoadXMLError promo : " + p_response);
	}
	
	IEnumerator OnLoadXMLCompleteCallBack_delay(){		
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(.25f));
		OnLoadXMLCompleteCallBack();		
	}

	private void OnLoadXMLComplete (string p_response)
	{
		_xmlDoc = new XmlDocument ();
		_xmlDoc.XmlResolver = null;
		_xmlDoc.LoadXml (p_response);

		GlobalData.xmlPromoData = xmlDoc.DocumentElement;	
		XmlLoader.RemoveCommentFromXmlNodeList(XmlLoader.ConvertNode2NodeList(GlobalData.xmlPromoData));

		SetXML();

	}
	
	void SetXML(){
		Debug.Log("===============SetXML" );
		CheckIsOrderTime ();

		if(OnLoadXMLCompleteCallBack!=null) OnLoadXMLCompleteCallBack();
	}	
	
	IEnumerator Set_IsXMLLoadAllow(){
		IsXMLLoadAllow = false;
		// Counts real seconds, so the 10 s gap also passes while the game is paused.
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1f/MaxXML_load));//Duration between loading
		IsXMLLoadAllow = true;
	}

	public void OnDestroy()	{
		StopAllCoroutines();
	}

	private void CheckIsOrderTime(){
		// isOrderTime must be a direct child of the root element holding an integer; a missing
		// node or non-integer text throws here.
		int order = int.Parse(GlobalData.xmlPromoData.SelectSingleNode("isOrderTime").InnerText);
		UI_Manager.instance.isPromoOrderTime = order;
		AppManager.SetPlayerPref_int(IS_PROMO_ORDER_TIME_PlayerPrefName, UI_Manager.instance.isPromoOrderTime);
	}

	public void PlayerPrefCheck_isPromoOrderTime(){
		if(AppManager.HasPlayerPref_int(IS_PROMO_ORDER_TIME_PlayerPrefName)){
			UI_Manager.instance.isPromoOrderTime=AppManager.GetPlayerPref_int(IS_PROMO_ORDER_TIME_PlayerPrefName);
		}else{
			UI_Manager.instance.isPromoOrderTime=1;
		}
	}

	#endregion


}
