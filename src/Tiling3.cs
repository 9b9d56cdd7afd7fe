/*
 * A ground tile of a GroundFactory, with its pivot at its left edge. While it is the factory's
 * latest tile and the factory has reached its right edge, it spawns the next tile there through
 * GroundFactory.Spawn; once the camera has left its right edge despawnDistance behind, it hands
 * itself back to the pool that spawned it. On RESTART the tiles go back to their pools and the
 * ground goes on from the rightmost start tile that GroundReseter puts back.
 */
using UnityEngine;
using PathologicalGames;

public class Tiling3 : MonoBehaviour {

	public GroundFactory groundFactory;
	public float width = 10f;
	public float despawnDistance = 20f;
	[ReadOnly]public int prefabIndex;
	public GameObject leftGround;
	private SpawnPool pool;//The pool that spawned this tile, to despawn it through

	void Awake () {//Not in Start: a tile spawned in the frame before a restart has not started yet
		GlobalEventManager.AddListener("RESTART", OnRestart, this);
	}

	void Start () {
		PreRuntimePoolItem placed = GetComponent<PreRuntimePoolItem>();
		if (placed) pool = placed.pool;//A tile placed in the scene belongs to the pool GroundReseter spawns it back from
	}

	public void OnDestroy() {
		GlobalEventManager.RemoveListenerOnDestroy("RESTART", OnRestart, this);
	}

	void OnRestart() {//Tiles spawned before go back to their pools; GroundReseter puts the scene's start tiles back
		groundFactory.latestTileRight = null;
		if (!GetComponent<PreRuntimePoolItem>()) groundFactory.Despawn(pool, transform);
	}

	public float Get3D_DistForNextGroundRightSpawn() {
		return transform.position.x + width;
	}

	void Update () {
		if (groundFactory.latestTileRight == null || groundFactory.latestTileRight.transform.position.x < transform.position.x) {
			groundFactory.latestTileRight = this;//After a restart, the rightmost start tile put back is the latest again
		}
		if (groundFactory.latestTileRight == this && groundFactory.transform.position.x >= Get3D_DistForNextGroundRightSpawn()) {
			SpawnRight();
		}
		if (AppManager.gameCam.transform.position.x - Get3D_DistForNextGroundRightSpawn() > despawnDistance) {
			groundFactory.Despawn(pool, transform);
		}
	}

	void SpawnRight() {
		Tiling3 right = groundFactory.Spawn(name, prefabIndex).GetComponent<Tiling3>();
		right.pool = groundFactory.GetPool();
		right.transform.position = new Vector3(Get3D_DistForNextGroundRightSpawn(), transform.position.y, transform.position.z);
		right.leftGround = gameObject;
		right.groundFactory = groundFactory;
		groundFactory.latestTileRight = right;
	}
}
