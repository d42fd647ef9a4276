using UnityEngine;

public class EltevelObsgenerator : MonoBehaviour 
{
	public static EltevelObsgenerator ins;
	public bool nowSearch;
	//several variables for cleaner code
	public Transform playerTransform;  //the character transform		
	bool firstTime=true;
    public GameObject[] ObstaclesPrefab;
	public GameObject[] CoinsPrefab;
	public GameObject[] CouplePrefab;
	public GameObject[] PickupsPrefab;
	public float zDistance;  //how far from the player an obstacle gets spawned in the z axis
	public float minSpread;  //the minimum distance between spawned obstacles in the z axis
	public float maxSpread;  //the maximum distance between spawned obstacles in the z axis
	bool ProbsUpdated;
	float startZDistance;
	GameObject obstaclePrefab;  //randomly picked obstacle
	float zSpread;  //used to determine gap between obstacles
	float lastzPos;  //keep track of the last spawn position in the z axis
	float Selected_Value;

	void Start () 
	{
		ins = this;
		// startZDistance keeps the inspector value of zDistance, because zDistance is overwritten
		// before every spawn.
		startZDistance = zDistance;
		// Negative infinity makes the gap check pass on the first Update, so a piece spawns at
		// once.
		lastzPos = float.NegativeInfinity;
		// The float overload can return either limit.
		zSpread = Random.Range (minSpread, maxSpread);
	}
	void Update () 
	{
       
		//if the player has moved a distance greater than the maxSpread distance away from the last spawn position, spawn another
		if (playerTransform.position.z - lastzPos >= zSpread) 
		{
			// The int overload excludes 16 and gives 0-15: 0-3 coins (4 in 16), 4 a pickup (1 in
			// 16), 5-9 obstacles (5 in 16), 10-15 couples (6 in 16).
			Selected_Value = UnityEngine.Random.Range (0, 16);
            
            print("gonna insta");
			//spawn the picked obstacle on the z axis relative to how far the player is and offset by the zDistance variable
			if (firstTime) 
			{
				// The first piece comes 100 units closer. With zDistance 150 it lands 50 ahead of
				// the player.
				zDistance = startZDistance - 100;
				firstTime = false;
 			} 
			else 
			{
				zDistance = startZDistance;
			}
			if (Selected_Value < 4) 
			{
				int RandomCoinsNo = Random.Range (0, CoinsPrefab.Length);

				Instantiate (CoinsPrefab [RandomCoinsNo], new Vector3 (0, 0, playerTransform.position.z + zDistance), Quaternion.identity);
            } 
			else if(Selected_Value >= 4  && Selected_Value <= 4) 
			{
                int RandomPickupsNo = Random.Range(0, PickupsPrefab.Length);
                // Only pickup index 1 sets nowSearch, and nothing here clears it.
                if (RandomPickupsNo == 1)
                {
                    nowSearch = true;
                }
				Instantiate(PickupsPrefab[RandomPickupsNo], new Vector3(0, 0, playerTransform.position.z + zDistance), Quaternion.identity);
            }
            else if (Selected_Value >= 5 && Selected_Value < 10)
            {

                int RandomObstacleNo = Random.Range(0, ObstaclesPrefab.Length);

                Instantiate(ObstaclesPrefab[RandomObstacleNo], new Vector3(0, 0, playerTransform.position.z + zDistance), Quaternion.identity);
            }
            else if (Selected_Value >= 10 && Selected_Value <= 16)
            {
                int RandomCouplesNo = Random.Range(0, CouplePrefab.Length);
                Instantiate(CouplePrefab[RandomCouplesNo], new Vector3(0, 0, playerTransform.position.z + zDistance), Quaternion.identity);
            }

            //update the lastzPos variable to the current z position of the player
            lastzPos = playerTransform.position.z;
			//pick a new z spread for when the new obstacle has spawned
			zSpread = Random.Range (minSpread, maxSpread);
		}
	}
}
