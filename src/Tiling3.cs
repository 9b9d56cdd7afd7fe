/*
 * A ground tile of a GroundFactory, with its pivot at its left edge. While it is the factory's
 * latest tile and the factory has reached its right edge, it spawns the next tile there through
 * GroundFactory.Spawn; once the camera has left its right edge despawnDistance behind, it hands
 * itself back through GroundFactory.Despawn.
 */
using UnityEngine;

public class Tiling3 : MonoBehaviour {

	public GroundFactory groundFactory;
	public float width = 10f;
	public float despawnDistance = 20f;
	[ReadOnly]public int prefabIndex;
	public GameObject leftGround;

	public float Get3D_DistForNextGroundRightSpawn() {
		return transform.position.x + width;
	}

	void Update () {
		if (groundFactory.latestTileRight == this && groundFactory.transform.position.x >= Get3D_DistForNextGroundRightSpawn()) {
			SpawnRight();
		}
		if (AppManager.gameCam.transform.position.x - Get3D_DistForNextGroundRightSpawn() > despawnDistance) {
			groundFactory.Despawn(transform);
		}
	}

	void SpawnRight() {
		Tiling3 right = groundFactory.Spawn(name, prefabIndex).GetComponent<Tiling3>();
		right.transform.position = new Vector3(Get3D_DistForNextGroundRightSpawn(), transform.position.y, transform.position.z);
		right.leftGround = gameObject;
		right.groundFactory = groundFactory;
		groundFactory.latestTileRight = right;
	}
}
