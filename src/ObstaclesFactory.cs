/*
 * A shared pool for obstacles, following the coin pool. A lazily created singleton keeps a list
 * capped at max_Obstacles, filled with inactive objects under parent and emptied at random by
 * getObstacles.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstaclesFactory {

		public int max_Obstacles;
		public GameObject parent;
		private List<GameObject> ObstaclesList= new List<GameObject>();
		private static ObstaclesFactory obstacleIns;
		public static ObstaclesFactory obstacleInstance{
			get
			{
				if(obstacleIns == null) {
					obstacleIns = new ObstaclesFactory();
				}
				return obstacleIns;
			}
		}

		public void setObstacles(GameObject obstacle){
			// While max_Obstacles is still 0, every object is refused and left where it is.
			if(ObstaclesList.Count < max_Obstacles) {
				ObstaclesList.Add(obstacle);
				obstacle.transform.position = parent.transform.position;
				obstacle.transform.parent = parent.transform;
				obstacle.SetActive(false);
			}
		}

		public  GameObject getObstacles(){
			if(ObstaclesList.Count > 0) {
				GameObject obstacle;
				// The index is drawn within the pool's current Count.
				int randomness=Random.Range(0,ObstaclesList.Count);

				obstacle = ObstaclesList[randomness];
				obstacle.SetActive(true);
				// An object leaves the list once handed out. resetObstaclesFactory only empties
				// the list and leaves the objects in the scene.
				ObstaclesList.RemoveAt(randomness);
				return obstacle;
			}
			return null;
		}

		public void resetObstaclesFactory(){
			ObstaclesList.Clear();
		}


}
