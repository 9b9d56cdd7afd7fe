using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class GroundFactory : MonoBehaviour {

	[System.Serializable]
	public class PrefabGroup{
		public SpawnPool spawnPool;

		internal List<PathologicalGames.PrefabPool> _perPrefabPoolOptions;
		public string[] prefabNameList;
		[SerializeField][ReadOnly]public string[] prefabNameListAuto;
		[SerializeField][ReadOnly]private string _poolName = string.Empty;
		public string poolName{ get{
				if(string.IsNullOrEmpty(_poolName)){
					_poolName = spawnPool.poolName;
				}
				return _poolName;
				}
		}
	}

	public PrefabGroup[] prefabGroupList;
	public string pooltransitionName;
	private string poolName{get{	return prefabGroupList[indexPrefabGroup].poolName;	}}//Returns the spawnpool name of the prefab based forom the indexPrefabGroup

	private PathologicalGames.SpawnPool pool{get{//Returns the taget spawnpool using name from PatholocialGames.SpawnPool
			return PathologicalGames.PoolManager.Pools [poolName];
		}
	}

	[EasyEditor.Inspector(group="INFO")]
	[ReadOnly][SerializeField] private PathologicalGames.SpawnPool pooltransition;//The spawnpool that holds transition backgrounds
	private PathologicalGames.SpawnPool prevPool;
	[ReadOnly][SerializeField] private Vector3 initPo;
	private bool isTransition;
	public Tiling3 latestTileRight;
	[ReadOnly][SerializeField] private float distForNextGroundRightSpawn;

	public void Awake() {
		if (isSubChange) {
			numMaxPrefabSameGroupNext1 = numMaxPrefabSameGroupNext2 = numMaxPrefabSameGroupNext3 = 9999;
		}
	}
	// Use this for initialization
	void Start () {
		initPo = transform.localPosition;
		
		GlobalEventManager.AddListener("RESTART", OnRestart, this);
		if (pooltransitionName != string.Empty) {
			pooltransition = PathologicalGames.PoolManager.Pools [pooltransitionName];
		}
		
		//Reccord the all prefabs names of an spawnpool for later use
		for (int i = 0; i < prefabGroupList.Length; i++) {
			prefabGroupList [i].prefabNameListAuto = new string[PathologicalGames.PoolManager.Pools [prefabGroupList [i].poolName]._perPrefabPoolOptions.Count];
			for (int j = 0; j < prefabGroupList[i].prefabNameListAuto.Length; j++) {
				prefabGroupList[i].prefabNameListAuto[j] = PathologicalGames.PoolManager.Pools [prefabGroupList [i].poolName]._perPrefabPoolOptions [j].prefab.name;
			}
		}
		if (isListAuto) {
			for (int i=0;i<prefabGroupList.Length;i++) {
				prefabGroupList[i].prefabNameList = prefabGroupList[i].prefabNameListAuto;
			}
		}
		if (!isSubChange) {
			SetStaticBG();//This is a static backgrourd to be used with other parallax script because they can't be infinitely  spawned
		}
	}

	public void OnDestroy() {
		GlobalEventManager.RemoveListenerOnDestroy("RESTART", OnRestart, this);
	}

	void OnRestart() {
		transform.localPosition = initPo;
	}
	
	public bool isRandom = true;
	[EasyEditor.Inspector(group="ENVIRONMENT")]
	public bool isListAuto = true;
	void Set_indexPrefab(){//Determines the index of the next prefab to spawn
		if (isRandom) {
			indexPrefab = Random.Range(0,prefabGroupList[indexPrefabGroup].prefabNameList.Length);
			if (indexPrefabPrev == indexPrefab || indexPrefabGroup == 0 && indexPrefab == 0) {
				indexPrefab = Random.Range(0,prefabGroupList[indexPrefabGroup].prefabNameList.Length);
				if (indexPrefabPrev == indexPrefab || indexPrefabGroup == 0 && indexPrefab == 0) {
					indexPrefab = Random.Range(0,prefabGroupList[indexPrefabGroup].prefabNameList.Length);
					if (indexPrefabPrev == indexPrefab || indexPrefabGroup == 0 && indexPrefab == 0) {
						indexPrefab = Random.Range(0,prefabGroupList[indexPrefabGroup].prefabNameList.Length);
						
					}
				}
			}
			indexPrefabPrev = indexPrefab;
		} else {
			indexPrefab ++;
			if (indexPrefab >= prefabGroupList[indexPrefabGroup].prefabNameList.Length) 
				indexPrefab = 0;
		}
	}

	//MANAGE PREFAB GROUPS
	
	[ReadOnly][SerializeField]int indexPrefab;
	[ReadOnly][SerializeField]int indexPrefabPrev;
	[ReadOnly][SerializeField]int numberPrefabSameGroupCurrent;
	[ReadOnly][SerializeField]public int indexPrefabGroup;
	[ReadOnly][SerializeField]int indexPrefabGroup_Prev;//Index of the previous spawned level prefabGroups//	- Used for transision only

	public GameObject Spawn(string prefabName, int prev_prefabIndex){//Spawns next group based on its name
		if (prefabGroupList.Length <= 1) {
			Set_indexPrefab ();
		} else if (numberPrefabSameGroupCurrent >= numMaxPrefabSameGroupNext1) {
			chanceToChange = UnityEngine.Random.Range (0, 100);
			if (chanceToChange > 25) {
				GotoNextGroup (-1);
			} else {
				Set_indexPrefab ();
			}
		} else if (numberPrefabSameGroupCurrent >= numMaxPrefabSameGroupNext2) {
			chanceToChange = UnityEngine.Random.Range (0, 100);
			if (chanceToChange > 50) {
				GotoNextGroup (-1);
			} else {
				Set_indexPrefab ();
			}
		} else if (numberPrefabSameGroupCurrent >= numMaxPrefabSameGroupNext3) {
			GotoNextGroup (-1);
		} else {
			Set_indexPrefab ();
		}
			
		int sec = 0;// limits the number of re-rolls below
		if (prefabGroupList[indexPrefabGroup].prefabNameList.Length >= 3) {
			while (indexPrefab == prev_prefabIndex) {//prevent next prefab to the sane with the same index
				if(sec>3) break;
				Set_indexPrefab ();
				sec++;
			}
		}
		
		//Since transition uses higher index group, thare are some fore-behind if statement to make it work
		if (indexPrefabGroup_Prev == indexPrefabGroup) {
			isTransition=false;//if current grup index is the same with the previous group, set transitional object to be false
		}
		
		GameObject spawnThis;
		if(isTransition){
			transitionPrefabName = "env"+(indexPrefabGroup_Prev+1)+"_MidgroundTransition_To"+(indexPrefabGroup+1);//generating the name of the transitional pool based on the current and previous index group
			spawnThis = pooltransition.prefabs[transitionPrefabName].gameObject;
			indexPrefabGroup_Prev = indexPrefabGroup;
			
		}else{
			spawnThis = pool.prefabs[prefabGroupList[indexPrefabGroup].prefabNameList[indexPrefab]].gameObject;//Get the prefab to be spawned
			numberPrefabSameGroupCurrent++;//Adds the number of the group only if  its not the transition bg
		}
		
		isTransition = false;
		GameObject spawnedThis = pool.Spawn (spawnThis).gameObject;//Spawn the selected prefab
		spawnedThis.GetComponent<Tiling3> ().prefabIndex=indexPrefab;
		return spawnedThis;
	}

	//	- Used for transision only - END


	public SpawnPool GetPool(){//Returns the pool of the currect prefabGroup.
		return pool;
	}
	
	public void GotoNextGroupIfSub(int val = -1){
		if (isSubChange) {
			GotoNextGroup (val);
		}
	}
	private void GotoNextGroup(int val = -1){//Manages the spawning process based on the index of theh prefab groups
		numberPrefabSameGroupCurrent = 0;//Reset the number of current backgrounds that has been spawned  to the current prefab group count to zero.
		
		if (pooltransition == null) {//If this spawner doesnt have transitnion spawners, sets isTransition to be false;
			isTransition = false;//Transition for transision only pool dont have transision to others since they are used with others.
		} else {
			isTransition = true;//This will be used later for regulating the spawning process
		}
		//Store the previous spawnpool - USE FOR DESTROY FUNCTION
		prevPool = pool;
		if (val == -1) {
			indexPrefabGroup = UnityEngine.Random.Range (0, prefabGroupList.Length);
			if(indexPrefabGroup >= prefabGroupList.Length) { indexPrefabGroup= 0;}
		} else {
			indexPrefabGroup = val;
		}
		if (!isTransition) Set_indexPrefab ();//Picks the next prefab in the new group's list, not the old group's index
		//Makes sure this prefab is not the one who is controlling the groudn swapping
		if (!isSubChange) {
			if (subChangeList != null && subChangeList.Length > 0) {
				for (int i = 0; i < subChangeList.Length; i++) {
					subChangeList[i].GotoNextGroupIfSub(indexPrefabGroup);//only run if subChange is activated.
				}
				GroundSwapZone.groundToSwap = groundToSwap;
			}
		}
	}
	
	//MANAGE PREFAB GROUPS - END
	
	
	public void Despawn(Transform prefabTransform){
		
		if (pool.GetPrefab (prefabTransform) != null) {//Checks if the transform argument is prefab of the current pool
			pool.Despawn (prefabTransform);//Despawn if it is
		} else {//Despawn this transform using previous pool
			prevPool.Despawn (prefabTransform);
		}
	}
	public void Despawn(PathologicalGames.SpawnPool p_pool, Transform prefabTransform){
		p_pool.Despawn (prefabTransform);
	}
	
	[TooltipAttribute("Need a master to be able to change")]
	[EasyEditor.Inspector(group="GROUND TO SWAP")]
	public bool isSubChange = true;//Changed the groun swapper if true
	[EasyEditor.Visibility("isSubChange", false)]
	[EasyEditor.Inspector(group="CHANGE CHANCE")]
	public int numMaxPrefabSameGroupNext1= 4;
	[EasyEditor.Visibility("isSubChange", false)]
	public int numMaxPrefabSameGroupNext2= 5;
	[EasyEditor.Visibility("isSubChange", false)]
	public int numMaxPrefabSameGroupNext3= 6;
	[EasyEditor.Visibility("isSubChange", false)]
	public int chanceToChange;
	
	string transitionPrefabName = string.Empty;
	//ONLY Used BY GroundSwapZone.cs
	[EasyEditor.Visibility("isSubChange", false)]
	[TooltipAttribute(" Used only if isSubChange =  false;")]// This array also manages the swapping sequence for backgrounds stored in here
	public GroundFactory[] subChangeList;
	[EasyEditor.Visibility("isSubChange", false)]
	[TooltipAttribute(" Used only if isSubChange =  false. send this list to the groundSwapCollider. to force the ground to fastforward to swap")]
	public GroundFactory[] groundToSwap;//This array manages the swapping sequence, through its index number
	//ONLY Used BY GroundSwapZone.cs END
	
	[EasyEditor.Visibility("isSubChange", false)]
	public GameObject[] staticBgSwap;
	public int swapIndexDebug = -1;
	public void Swap(){
		if (isSubChange) {
			MoveToLatestTileRight ();//Swap by its origin script
		} else {
			SetStaticBG();//swap host gameobjecty
		}
	}
	void MoveToLatestTileRight(){//Actual swap method
		swapIndexDebug = 0;
		//If ground 3d ... if the game has right moving ground
		if (latestTileRight) {
			swapIndexDebug = 1;
			if(!latestTileRight.gameObject.activeSelf){
				swapIndexDebug = 2;
				latestTileRight = latestTileRight.leftGround.GetComponent<Tiling3>();
				Swap();
				return;
			}else{
				swapIndexDebug = 3;
				distForNextGroundRightSpawn = latestTileRight.Get3D_DistForNextGroundRightSpawn();
				transform.position = new Vector3(distForNextGroundRightSpawn, transform.position.y, transform.position.z);//Teleport infont of the player
			}
		}
	}
	void SetStaticBG(){//For static non infinity spawner, sets the active menu, eg machine at random 
		for (int i = 0; i < staticBgSwap.Length; i++) {
			if(i == indexPrefabGroup){
				staticBgSwap[i].SetActive(true);
			}else{
				staticBgSwap[i].SetActive(false);
			}
		}
	}
}
