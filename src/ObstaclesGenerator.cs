/*
 * At Start, this object becomes the obstacle pool's parent, the cap is set to the prefab count,
 * and one inactive instance of each prefab is pooled.
 */
using UnityEngine;

public class ObstaclesGenerator : MonoBehaviour {

	public GameObject[] ObstaclesPrefab ;
	private GameObject obstaclesGO;
	private ObstaclesFactory instance = ObstaclesFactory.obstacleInstance;
	// Use this for initialization
	void Start () {
		instance.parent = this.gameObject;
		instance.parent.transform.position = this.gameObject.transform.position;
		// This must come before setObstacles, which refuses objects once Count reaches the cap.
		instance.max_Obstacles = ObstaclesPrefab.Length;
		for(int i=0;i<instance.max_Obstacles;i++)
		{
			obstaclesGO = Instantiate(ObstaclesPrefab[i],this.gameObject.transform.position, Quaternion.identity);
			obstaclesGO.transform.parent = this.gameObject.transform;
			instance.setObstacles(obstaclesGO);
		}
	}
}
