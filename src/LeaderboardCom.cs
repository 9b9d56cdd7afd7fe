/*
 * Talks to a remote leaderboard through LeanLoader. CheckIfCanEnter asks whether a score
 * qualifies. Submit posts a name and score with a salted SHA-256 key. LoadXML fetches the
 * leaderboard XML into GlobalData. Each request stores the caller's Action and runs it from the
 * load or error handler, with results left in the static flags CAN_ENTER and IS_SUBMIT_SUCCESS. An
 * entry check gives up after three failed attempts and shows a fading error message; XML fetches
 * are throttled to one every ten seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

using System;
using System.Xml;

using DG.Tweening;


public class LeaderboardCom : MonoBehaviour {
       
	public static LeaderboardCom instance = null;
	public static bool CAN_ENTER;
	public static bool IS_SUBMIT_SUCCESS;
	private const string _salt = "SALT_PLACEHOLDER";

	public string d_name = "tester";
	public string d_score = "10666";
	/// <summary>
	/// Added to the score sent by CheckIfCanEnter and Submit; 0 sends the real score.
	/// </summary>
	public int addScore_debug;

	private LeanLoading xmlLoading;
	private Action OnCheckIfCanEnterCompleteCallBack;
	private Action OnSubmitCompleteCallBack;
	private Action OnLoadXMLCompleteCallBack;

	public tk2dTextMesh errorMSG;
	/// <summary>
	/// Counts consecutive failed entry checks; reset on success and when the error message is
	/// shown.
	/// </summary>
	private int retry;
	/// <summary>
	/// Raw score of the pending check, reused on retry so addScore_debug is added once per attempt,
	/// not stacked.
	/// </summary>
	private int p_scoreRec;
	private int maxRetry = 3;

	[EasyEditor.Inspector]
	public void Debug_TraceKey(){
		Debug.Log("KEY : "  + Encryption.Sha256 (_salt + d_name + d_score));
	}

	public string filePath {
		get {
			return "https://leaderboard-host.example/leaderboard/";
		}
	}
	
	public string leaderboardPHP{
		get{
			return filePath +  "leaderboard.php";
		}
	}
	
	public string leaderboardXML{
		get{	
			string fileNameXMLLeaderboard = filePath +  "leaderboard.xml";
			
			Debug.Log("------------ fileNameXMLLeaderboard val : " + fileNameXMLLeaderboard);
			return fileNameXMLLeaderboard;
		}
	}

	private static string CalculateHashedPassword(
		string p_name, string p_score
		)
	{
		// Plain concatenation before hashing, e.g. name "a" and score "10" hash the salt followed
		// by "a10".
		return Encryption.Sha256 (_salt + p_name + p_score);
	}


	public void Awake(){
		instance = this;
	}

	void Start () {
	
		// Starts the error text fully transparent; SetUpdate(true) runs this and the later fades
		// on unscaled time, so they play while timeScale is 0.
		errorMSG.DOFade(0f, 0f).SetUpdate(true);

	}

	[EasyEditor.Inspector]
	public void CheckIfCanEnter(
		int p_score,
		Action p_callBack = null
	    )
	{
		OnCheckIfCanEnterCompleteCallBack= p_callBack;
		p_scoreRec = p_score;
		int score = p_score + addScore_debug;
		Dictionary<string, object> postParams = new Dictionary<string, object> {
			{"action", "check"},
			{"score", score.ToString () }
		};
		
		this.xmlLoading = LeanLoader.load (this.leaderboardPHP,
		                                  new LLOptions ().setOnLoad (this.OnCheckIfCanEnterComplete)
		                                  .setOnError (OnCheckIfCanEnterError)
		                                  .setUseCacheAsBackup (false)
		                                  .setPostParams (postParams));

	}
				
	private void OnCheckIfCanEnterError(string p_response){
		Debug.Log("OnCheckIfCanEnterError : " + p_response);
		// First failure sets retry to 1 and retries, second sets 2 and retries, third reaches
		// maxRetry 3, resets the counter and shows the message.
		retry ++;
		if (retry < maxRetry) {
			StartCoroutine ("CheckIfCanEnterAgain");
		} else {
			retry = 0;
			ShowNoInternetMsg(OnCheckIfCanEnterCompleteCallBack);
		}
	}

	public void ShowNoInternetMsg(Action p_callBack = null){
		// Replaces the stored callback, so the caller passed here is the one told of the failure.
		OnCheckIfCanEnterCompleteCallBack= p_callBack;
		Debug.Log("ShowMSG : ");
		errorMSG.gameObject.SetActive(true);
		// Both tweens start now: fade in over 1 s, then fade out over 2 s after a 3 s delay, so
		// the text is gone about 5 s in and the failure is reported.
		errorMSG.DOFade (1f, 1f).SetUpdate (true);
		errorMSG
			.DOFade (0f, 2f)
			.SetUpdate (true)
			.SetDelay (3f)
			.OnComplete (CheckIfCanEnterAgainTooManyTime);
	}

	void CheckIfCanEnterAgainTooManyTime(){
		errorMSG.gameObject.SetActive(false);
		CAN_ENTER = false;
		if(OnCheckIfCanEnterCompleteCallBack != null) OnCheckIfCanEnterCompleteCallBack();
	}
	
	IEnumerator CheckIfCanEnterAgain(){
		yield return null;
		CheckIfCanEnter(p_scoreRec, OnCheckIfCanEnterCompleteCallBack);
	}
	
	private void OnCheckIfCanEnterComplete(string p_response){
		retry = 0;
		// Only the exact reply "true" admits; any other text counts as not entering.
		if (p_response == "true") {
			CAN_ENTER = true;			
		} else {
			CAN_ENTER = false;			
		}

		AnalyticsManager.EnterLeaderBoard(CAN_ENTER);

		if(OnCheckIfCanEnterCompleteCallBack != null) OnCheckIfCanEnterCompleteCallBack();


	}
		
	public bool canSubmit = true;
	
	[EasyEditor.Inspector]
	public void Submit(
		int p_score, 
		string p_name,
		Action p_callBack = null
		)
	{
		// Blocks overlapping submits; in this class only OnSubmitError sets canSubmit back to
		// true.
		if(!canSubmit) return;
		
		canSubmit = false;
		OnSubmitCompleteCallBack = p_callBack;
		int score= p_score + addScore_debug;
		string p_score_str = score.ToString();
		string key = CalculateHashedPassword (p_name, p_score_str);
		Dictionary<string, object> postParams = new Dictionary<string, object> {
			{"action", "submit"},
			{"score", p_score_str},
			{"name", p_name },
			{"key", key}
		};
		
		this.xmlLoading = LeanLoader.load (this.leaderboardPHP,
		               new LLOptions().setOnLoad (this.OnSubmitComplete)
		               .setOnError (OnSubmitError)
		               .setUseCacheAsBackup (false)
		               .setPostParams (postParams)
		               );
	}
	
	private void OnSubmitComplete(string p_response){
		if (p_response == "success") {
			IS_SUBMIT_SUCCESS = true;			
		} else {
			IS_SUBMIT_SUCCESS = false;			
		}

		if(OnSubmitCompleteCallBack != null) OnSubmitCompleteCallBack();


	}
	
	private void OnSubmitError(string p_response){
		Debug.Log("OnSubmitError : " + p_response);
		IS_SUBMIT_SUCCESS = false;
		canSubmit = true;
		if(OnSubmitCompleteCallBack != null) OnSubmitCompleteCallBack();
	}    
	

	#region Xml Loading
	
	private XmlDocument _xmlDoc;
	public XmlDocument xmlDoc {
		get{ return _xmlDoc; }
	}
	
	
	/// <summary>
	/// 0.1 loads per second gives a gap of 1f / 0.1f = 10 s between real fetches.
	/// </summary>
	private float MaxXML_load = 0.1f;//XML loads per second at most
	public bool IsXMLLoadAllow = true;
	public void LoadXML(	Action p_callBack = null	){

		OnLoadXMLCompleteCallBack = p_callBack;
		
		if (IsXMLLoadAllow) {
			StartCoroutine("Set_IsXMLLoadAllow");

			xmlLoading = LeanLoader.load(leaderboardXML, new LLOptions()
				.setOnLoad(OnLoadXMLComplete)
				.setOnError(OnLoadXMLError)
				.setUseCacheAsBackup(false)
				.setUseCache(false)
			);
		} else { 
			// When throttled nothing is fetched; the callback still runs after 0.25 s of real
			// time, against whatever XML was loaded before.
			if(OnLoadXMLCompleteCallBack !=null ) StartCoroutine("OnLoadXMLCompleteCallBack_delay");			
		}
	}	

	private void OnLoadXMLError(
		string p_response
		){
		if(OnLoadXMLCompleteCallBack!=null) OnLoadXMLCompleteCallBack();
	}
	
	IEnumerator OnLoadXMLCompleteCallBack_delay(){		
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(.25f));
		OnLoadXMLCompleteCallBack();		
	}

	private void OnLoadXMLComplete (string p_response)
	{
		_xmlDoc = new XmlDocument ();
		// With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
		// reply.
		_xmlDoc.XmlResolver = null;
		_xmlDoc.LoadXml (p_response);

		GlobalData.xmlLeaderboardData = xmlDoc.DocumentElement;	
		XmlLoader.RemoveCommentFromXmlNodeList(XmlLoader.ConvertNode2NodeList(GlobalData.xmlLeaderboardData));

		if(OnLoadXMLCompleteCallBack!=null) OnLoadXMLCompleteCallBack();
		
	}   
	
	
	
	IEnumerator Set_IsXMLLoadAllow(){
		IsXMLLoadAllow = false;
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1f/MaxXML_load));//Duration between loading
		IsXMLLoadAllow = true;
	}

	public void OnDestroy()	{
		StopAllCoroutines();
	}
	#endregion

}
